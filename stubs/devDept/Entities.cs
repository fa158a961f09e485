// Stand-in for devDept entities, entity lists and blocks: plain geometry that keeps its colour, selection and box.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using devDept.Geometry;
using devDept.Graphics;

namespace devDept.Eyeshot.Entities
{
    public abstract partial class Entity
    {
        public Color Color { get; set; } = Color.Black;
        public bool Selected { get; set; }
        public Point3D BoxMin { get; protected set; }
        public Point3D BoxMax { get; protected set; }

        public void UpdateBoundingBox(object data)
        {
            Utility.BoundingBox(Outline().SelectMany(p => p).ToList(), out Point3D min, out Point3D max);
            BoxMin = min;
            BoxMax = max;
        }

        /// <summary>Polylines the entity is drawn, boxed and picked by.</summary>
        internal virtual IEnumerable<Point3D[]> Outline() => new Point3D[0][];

        internal virtual void Draw(RenderContextBase rc, Workspace ws)
        {
            foreach (Point3D[] line in Outline())
                for (int i = 1; i < line.Length; i++)
                    rc.DrawLine(ws.WorldToScreen(line[i - 1]), ws.WorldToScreen(line[i]));
        }
    }

    public partial interface ICurve
    {
        Point3D StartPoint { get; }
        Point3D EndPoint { get; }
        ICurve[] GetIndividualCurves();
    }

    public partial class Line : Entity, ICurve
    {
        public Point3D StartPoint { get; set; }
        public Point3D EndPoint { get; set; }

        public Line(Point3D start, Point3D end) { StartPoint = start; EndPoint = end; }

        public ICurve[] GetIndividualCurves() => new ICurve[] { this };
        internal override IEnumerable<Point3D[]> Outline() => new[] { new[] { StartPoint, EndPoint } };
    }

    /// <summary>Open or closed polyline (closed: the first vertex repeated at the end).</summary>
    public partial class LinearPath : Entity, ICurve
    {
        public Point3D[] Vertices { get; set; }

        public LinearPath(Point3D[] vertices) { Vertices = vertices; }

        public Point3D StartPoint => Vertices[0];
        public Point3D EndPoint => Vertices[Vertices.Length - 1];
        public ICurve[] GetIndividualCurves() => Vertices.Skip(1).Select((p, i) => (ICurve)new Line(Vertices[i], p)).ToArray();
        internal override IEnumerable<Point3D[]> Outline() => new[] { Vertices };
    }

    public partial class Region : Entity
    {
        public List<ICurve> ContourList { get; } = new List<ICurve>();

        internal override IEnumerable<Point3D[]> Outline() =>
            ContourList.SelectMany(c => c.GetIndividualCurves()).Select(c => new[] { c.StartPoint, c.EndPoint });
    }

    /// <summary>One line of text; its box is estimated from the height.</summary>
    public partial class Text : Entity
    {
        public Point3D InsertionPoint { get; set; }
        public string TextString { get; set; }
        public double Height { get; set; }

        public Text(Point3D insertionPoint, string textString, double height)
        {
            InsertionPoint = insertionPoint;
            TextString = textString;
            Height = height;
        }

        internal override IEnumerable<Point3D[]> Outline()
        {
            // Each text box here is 0.6 × Height wide per character and Height tall, so height 10
            // with "ABC" gives an 18 × 10 box; Eyeshot sizes text from the font's glyphs instead.
            Point3D p = InsertionPoint, w = new Point3D(0.6 * Height * TextString.Length, 0, 0), h = new Point3D(0, Height, 0);
            return new[] { new[] { p, p + w, p + w + h, p + h, p } };
        }

        internal override void Draw(RenderContextBase rc, Workspace ws)
        {
            Point3D a = ws.WorldToScreen(InsertionPoint);
            rc.DrawString(TextString, Point2D.Distance(a, ws.WorldToScreen(InsertionPoint + new Point3D(0, Height, 0))), a);
        }
    }
}

namespace devDept.Eyeshot
{
    public partial class EntityList : List<Entities.Entity>
    {
        public Size3D BoxSize { get; private set; }
        public Point3D BoxMin { get; private set; }
        public Point3D BoxMax { get; private set; }

        /// <summary>Adds the entities in the given colour.</summary>
        public void AddRange(Entities.Entity[] entities, Color color)
        {
            foreach (Entities.Entity e in entities)
                e.Color = color;
            AddRange(entities);
            BoxSize = null;
        }

        /// <summary>Removes the polylines (all, or only the selected ones) and returns their single lines.</summary>
        public Entities.Entity[] Explode(bool selectedOnly)
        {
            List<Entities.LinearPath> paths = this.OfType<Entities.LinearPath>().Where(p => p.Selected || !selectedOnly).ToList();
            RemoveAll(e => paths.Contains(e));
            BoxSize = null;
            return paths.SelectMany(p => p.GetIndividualCurves()).Cast<Entities.Entity>().ToArray();
        }

        internal void UpdateBoundingBox()
        {
            BoxMin = BoxMax = BoxSize = null;
            if (Count == 0)
                return;
            var corners = new List<Point3D>();
            foreach (Entities.Entity e in this)
            {
                e.UpdateBoundingBox(null);
                corners.Add(e.BoxMin);
                corners.Add(e.BoxMax);
            }
            Utility.BoundingBox(corners, out Point3D min, out Point3D max);
            BoxMin = min;
            BoxMax = max;
            Point3D size = max - min;
            BoxSize = new Size3D(size.X, size.Y, size.Z);
        }
    }

    public partial class Block
    {
        public Block(string name) { Name = name; }

        public string Name { get; }
        public EntityList Entities { get; } = new EntityList();
    }

    public partial class BlockKeyedCollection : KeyedCollection<string, Block>
    {
        protected override string GetKeyForItem(Block item) => item.Name;
    }
}
