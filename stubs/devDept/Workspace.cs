// Stand-in for the devDept viewer controls: plain WinForms controls that keep entities and blocks, project through a real camera and paint with System.Drawing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using devDept.Eyeshot.Workspace;
using devDept.Geometry;
using devDept.Graphics;

namespace devDept.Eyeshot.Entities
{
    public partial class Workspace : System.Windows.Forms.Control
    {
        public Workspace()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            BackColor = Color.White;
        }

        public EntityList Entities { get; } = new EntityList();
        public BlockKeyedCollection Blocks { get; } = new BlockKeyedCollection();
        public Camera Camera { get; set; } = new Camera(new Point3D(0, 0, 0), 100, new Quaternion(0.12940952255126034, 0.2241438680420134, 0.4829629131445341, 0.8365163037378079), projectionType.Orthographic, 50, 1);
        public actionType ActionMode { get; set; }
        public bool MultipleSelection { get; set; } = true;
        public RenderContextBase RenderContext { get; private set; }

        BoundingBoxSettings boundingBox;
        public BoundingBoxSettings BoundingBox
        {
            get => boundingBox;
            set { boundingBox = value; value.ParentWorkspace = this; }
        }

        public event EventHandler<CameraMoveEventArgs> CameraChanged;
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        /// <summary>Licence stand-in: always refuses, the control stays locked.</summary>
        public bool Unlock(string serialNumber) => false;

        double Focal => Height / 2.0 / Math.Tan(Camera.FieldOfView * Math.PI / 360);
        double Scale(double depth) => Focal / (Camera.ProjectionMode == projectionType.Perspective ? Camera.Distance - depth : Camera.Distance);

        /// <summary>Screen position in pixels, Y counted from the bottom; Z is the depth towards the viewer.</summary>
        public Point3D WorldToScreen(Point3D p)
        {
            Point3D v = Camera.Rotation.Conjugate.Rotate(p - Camera.Target);
            double s = Scale(v.Z);
            return new Point3D(Width / 2.0 + v.X * s, Height / 2.0 + v.Y * s, v.Z);
        }

        /// <summary>Where the view ray through a client point (Y down) meets the plane.</summary>
        public bool ScreenToPlane(System.Drawing.Point p, Plane plane, out Point3D point)
        {
            double s = Scale(0);
            Point3D q = new Point3D((p.X - Width / 2.0) / s, (Height / 2.0 - p.Y) / s, 0);
            Point3D dir = Camera.Rotation.Rotate(Camera.ProjectionMode == projectionType.Perspective ? q - new Point3D(0, 0, Camera.Distance) : new Point3D(0, 0, -1));
            Point3D origin = Camera.Target + Camera.Rotation.Rotate(q);
            double d = plane.AxisZ.Dot(dir);
            point = d == 0 ? null : origin + dir * (plane.AxisZ.Dot(plane.Origin - origin) / d);
            return point != null;
        }

        public void UpdateBoundingBox() => Entities.UpdateBoundingBox();

        public virtual void ZoomFit() => ZoomFit(0);

        /// <summary>Centres the scene and sets the distance so its box fits with the margin in pixels.</summary>
        public void ZoomFit(int margin)
        {
            UpdateBoundingBox();
            if (Entities.BoxMin == null)
                return;
            Point3D min = Entities.BoxMin, max = Entities.BoxMax;
            Camera.Target = (min + max) * 0.5;
            double ex = 0, ey = 0;
            foreach (double x in new[] { min.X, max.X })
                foreach (double y in new[] { min.Y, max.Y })
                    foreach (double z in new[] { min.Z, max.Z })
                    {
                        Point3D v = Camera.Rotation.Conjugate.Rotate(new Point3D(x, y, z) - Camera.Target);
                        ex = Math.Max(ex, Math.Abs(v.X));
                        ey = Math.Max(ey, Math.Abs(v.Y));
                    }
            double s = Math.Min(Math.Max(1, Width - 2 * margin) / (2 * ex), Math.Max(1, Height - 2 * margin) / (2 * ey));
            if (Height > 0 && !double.IsInfinity(s))
                Camera.Distance = Focal / s;
            OnCameraChanged();
        }

        public void SetView(viewType view)
        {
            // The view argument is ignored here and the rotation is reset to identity, which looks
            // down the Z axis; Eyeshot turns the camera to the named view.
            Camera.Rotation = Quaternion.Identity;
            OnCameraChanged();
        }

        void OnCameraChanged()
        {
            CameraChanged?.Invoke(this, new CameraMoveEventArgs());
            Invalidate();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            Camera.Distance *= e.Delta > 0 ? 0.8 : 1.25;
            OnCameraChanged();
        }

        System.Drawing.Point? dragStart;
        System.Drawing.Point dragEnd;
        Rectangle DragRectangle => Rectangle.FromLTRB(Math.Min(dragStart.Value.X, dragEnd.X), Math.Min(dragStart.Value.Y, dragEnd.Y),
            Math.Max(dragStart.Value.X, dragEnd.X), Math.Max(dragStart.Value.Y, dragEnd.Y));

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (ActionMode == actionType.SelectWindow && e.Button == MouseButtons.Left)
                dragStart = dragEnd = e.Location;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            dragEnd = e.Location;
            if (dragStart != null)
                Invalidate();
        }

        /// <summary>Window selection: what the dragged rectangle encloses becomes the selection.</summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (dragStart == null)
                return;
            int[] enclosed = GetCrossingEntities(DragRectangle, enclosed: true, selectFilter: true);
            dragStart = null;
            for (int i = 0; i < Entities.Count; i++)
                Entities[i].Selected = enclosed.Contains(i);
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
            Invalidate();
        }

        /// <summary>Indices of the entities that cross (or lie inside) a client rectangle.</summary>
        public int[] GetCrossingEntities(Rectangle rect, bool enclosed, bool selectFilter)
        {
            var result = new List<int>();
            RectangleF r = rect;
            for (int i = 0; i < Entities.Count; i++)
            {
                List<PointF[]> lines = Entities[i].Outline().Select(l => l.Select(p => { Point3D s = WorldToScreen(p); return new PointF((float)s.X, (float)(Height - s.Y)); }).ToArray()).ToList();
                if (enclosed ? lines.All(l => l.All(r.Contains)) : lines.Any(l => l.Skip(1).Where((p, k) => Crosses(r, l[k], p)).Any()))
                    result.Add(i);
            }
            return result.ToArray();
        }

        /// <summary>Whether the segment a-b meets the rectangle (Liang-Barsky clipping).</summary>
        static bool Crosses(RectangleF r, PointF a, PointF b)
        {
            double t0 = 0, t1 = 1, dx = b.X - a.X, dy = b.Y - a.Y;
            double[] p = { -dx, dx, -dy, dy }, q = { a.X - r.Left, r.Right - a.X, a.Y - r.Top, r.Bottom - a.Y };
            for (int k = 0; k < 4; k++)
            {
                if (p[k] == 0)
                {
                    if (q[k] < 0)
                        return false;
                }
                else if (p[k] < 0)
                    t0 = Math.Max(t0, q[k] / p[k]);
                else
                    t1 = Math.Min(t1, q[k] / p[k]);
            }
            return t0 <= t1;
        }

        /// <summary>
        /// RenderContext is set only during OnPaint in this stub, so a call from outside painting
        /// draws nothing, while Eyeshot keeps its render context for the control's lifetime.
        /// </summary>
        public void DrawText(int x, int y, string text, Font font, Color color, ContentAlignment alignment) => RenderContext?.DrawText(x, y, text, font, color, alignment);

        protected virtual void DrawOverlay(DrawSceneParams data) { }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            RenderContext = new RenderContextBase(e.Graphics, Height);
            foreach (Entity entity in Entities)
            {
                RenderContext.SetColorWireframe(entity.Selected ? Color.Orange : entity.Color);
                entity.Draw(RenderContext, this);
            }
            var data = new DrawSceneParams(RenderContext);
            if (BoundingBox != null && Entities.BoxSize != null)
                BoundingBox.Draw(data);
            if (dragStart != null)
                e.Graphics.DrawRectangle(Pens.Gray, DragRectangle);
            DrawOverlay(data);
            RenderContext = null;
        }
    }
}

namespace devDept.Eyeshot.Control
{
    public partial class Design : Entities.Workspace { }
}

namespace devDept.Eyeshot.Workspace
{
    public partial class DrawSceneParams
    {
        internal DrawSceneParams(RenderContextBase renderContext) { RenderContext = renderContext; }

        public RenderContextBase RenderContext { get; }
    }
}

namespace devDept.Eyeshot
{
    public enum actionType { None, SelectWindow }
    public enum viewType { Top }
    public enum viewportLayoutType { SingleFull }

    public partial class CameraMoveEventArgs : EventArgs { }
    public partial class SelectionChangedEventArgs : EventArgs { }

    public partial class Camera
    {
        public Camera(Point3D target, double distance, Quaternion rotation, projectionType projectionMode, double fieldOfView, double zoomFactor)
        {
            Target = target;
            Distance = distance;
            Rotation = rotation;
            ProjectionMode = projectionMode;
            FieldOfView = fieldOfView;
            ZoomFactor = zoomFactor;
        }

        public Point3D Target { get; set; }
        public double Distance { get; set; }
        public Quaternion Rotation { get; set; }
        public projectionType ProjectionMode { get; set; }
        /// <summary>Vertical field of view in degrees; with the distance it gives the pixels per unit at the target.</summary>
        public double FieldOfView { get; set; }
        public double ZoomFactor { get; set; }
    }

    /// <summary>The older viewer control.</summary>
    public partial class ViewportLayout : Entities.Workspace
    {
        public List<Viewport> Viewports { get; } = new List<Viewport>();
        public viewportLayoutType LayoutMode { get; set; }
        public Color AmbientLight { get; set; }
        public void BeginInit() => SuspendLayout();
        public void EndInit() => ResumeLayout(false);
    }

    public partial class Viewport { }

    public partial class ProgressBar
    {
        public bool Visible { get; set; } = true;

        /// <summary>Draws the bar's frame at the bottom left.</summary>
        protected void Draw(DrawSceneParams data)
        {
            // Only an empty frame is drawn at a fixed place, with no fill or text showing
            // progress, unlike Eyeshot's progress bar.
            data.RenderContext.SetColorWireframe(Color.Gray);
            data.RenderContext.DrawLineLoop(new[] { new Point2D(10, 10), new Point2D(210, 10), new Point2D(210, 24), new Point2D(10, 24) });
        }
    }

    public partial class BoundingBoxSettings
    {
        public bool OverrideSceneExtents { get; set; }
        public Font LabelFont { get; set; } = new Font("Tahoma", 8.25F);
        public Entities.Workspace ParentWorkspace { get; internal set; }

        protected virtual void DrawLabel(DrawSceneParams data) { }
        /// <summary>
        /// Only the DrawLabel hook runs here: the box edges that Eyeshot draws around the scene are
        /// not drawn, and OverrideSceneExtents has no effect.
        /// </summary>
        internal void Draw(DrawSceneParams data) => DrawLabel(data);
    }
}

namespace devDept.Graphics
{
    public enum projectionType { Perspective, Orthographic }

    /// <summary>Draws in screen pixels with Y counted from the bottom, through System.Drawing.</summary>
    public partial class RenderContextBase
    {
        readonly System.Drawing.Graphics g;
        readonly int height;
        Color color = Color.Black;
        float lineSize = 1;

        internal RenderContextBase(System.Drawing.Graphics g, int height) { this.g = g; this.height = height; }

        PointF P(Point2D p) => new PointF((float)Math.Max(-1e6, Math.Min(1e6, p.X)), (float)Math.Max(-1e6, Math.Min(1e6, height - p.Y)));

        public void SetColorWireframe(Color color, bool blend = false) => this.color = color;
        public void SetLineSize(float size, bool smooth, bool scaled) => lineSize = size;

        public void DrawLine(Point2D a, Point2D b)
        {
            using (var pen = new Pen(color, lineSize))
                g.DrawLine(pen, P(a), P(b));
        }

        public void DrawLineLoop(Point2D[] points)
        {
            using (var pen = new Pen(color, lineSize))
                g.DrawPolygon(pen, points.Select(P).ToArray());
        }

        public void DrawQuad(RectangleF r)
        {
            using (var brush = new SolidBrush(color))
                g.FillRectangle(brush, r.X, height - r.Bottom, r.Width, r.Height);
        }

        internal void DrawText(int x, int y, string text, Font font, Color color, ContentAlignment alignment)
        {
            SizeF size = g.MeasureString(text, font);
            int a = (int)alignment;
            float left = (a & 0x444) != 0 ? x - size.Width : (a & 0x222) != 0 ? x - size.Width / 2 : x;
            float top = (a & 0x700) != 0 ? height - y - size.Height : (a & 0x70) != 0 ? height - y - size.Height / 2 : height - y;
            using (var brush = new SolidBrush(color))
                g.DrawString(text, font, brush, left, top);
        }

        /// <summary>Text of the given pixel height with its baseline's start at p.</summary>
        internal void DrawString(string text, double pixelHeight, Point2D p)
        {
            if (pixelHeight < 2 || pixelHeight > 2000)
                return;
            using (var font = new Font(FontFamily.GenericSansSerif, (float)pixelHeight, GraphicsUnit.Pixel))
            using (var brush = new SolidBrush(color))
                g.DrawString(text, font, brush, P(new Point2D(p.X, p.Y + pixelHeight)));
        }
    }
}
