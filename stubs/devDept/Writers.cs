// Stand-in for the devDept writers: OBJ with its .mtl, and a three.js WebGL page, written from the model's entities, blocks and materials.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using devDept.Eyeshot.Entities;
using devDept.Geometry;
using devDept.Graphics;

namespace devDept.Graphics
{
    public partial class Material
    {
        public Material(string name, Color diffuse) { Name = name; Diffuse = diffuse; }

        public string Name { get; }
        public Color Diffuse { get; set; }
    }
}

namespace devDept.Eyeshot
{
    public partial class MaterialKeyedCollection : KeyedCollection<string, Material>
    {
        protected override string GetKeyForItem(Material item) => item.Name;
    }

    /// <summary>Work that Workspace.RunWork does, then hands to WorkCompleted, WorkCancelled or WorkFailed.</summary>
    public abstract partial class WorkUnit
    {
        bool cancel;

        public Exception Error { get; private set; }
        public void Cancel() => cancel = true;
        protected void CheckCancel() { if (cancel) throw new OperationCanceledException(); }

        public abstract void DoWork();
        public virtual void WorkCompleted(object environment) { }
        public virtual void WorkCancelled(object environment) { }
        public virtual void WorkFailed(object environment) { }

        internal void Run(object environment)
        {
            try { DoWork(); }
            catch (OperationCanceledException) { WorkCancelled(environment); return; }
            catch (Exception e) { Error = e; WorkFailed(environment); return; }
            WorkCompleted(environment);
        }
    }
}

namespace devDept.Eyeshot.Entities
{
    public partial class Workspace
    {
        public MaterialKeyedCollection Materials { get; } = new MaterialKeyedCollection();

        /// <summary>Does the work now (no background thread), then calls its outcome method with this workspace.</summary>
        public void RunWork(WorkUnit work) => work.Run(this);
    }

    public abstract partial class Entity
    {
        public string MaterialName { get; set; }
    }

    /// <summary>Places the entities of a block, untransformed.</summary>
    public partial class BlockReference : Entity
    {
        public BlockReference(string blockName) { BlockName = blockName; }

        public string BlockName { get; set; }

        public IList<Entity> GetEntities(BlockKeyedCollection blocks) => blocks.Contains(BlockName) ? blocks[BlockName].Entities : null;
    }
}

namespace devDept.Eyeshot.Translators
{
    /// <summary>The entities, blocks and materials of a model, for a writer.</summary>
    public partial class WriteParamsWithMaterials
    {
        public WriteParamsWithMaterials(Entities.Workspace workspace)
        {
            Entities = workspace.Entities;
            Blocks = workspace.Blocks;
            Materials = workspace.Materials;
        }

        public EntityList Entities { get; }
        public BlockKeyedCollection Blocks { get; }
        public MaterialKeyedCollection Materials { get; }
    }

    /// <summary>Builds the file's text in DoWork; WorkCompleted writes it.</summary>
    public abstract partial class WriteFileAsync : WorkUnit
    {
        protected EntityList entities;
        protected BlockKeyedCollection blocks;
        protected MaterialKeyedCollection materials;
        readonly StringBuilder log = new StringBuilder();

        protected WriteFileAsync(WriteParamsWithMaterials writeParams, string fileName)
        {
            entities = writeParams.Entities;
            blocks = writeParams.Blocks;
            materials = writeParams.Materials;
            FileName = fileName;
        }

        public string FileName { get; }
        /// <summary>One line per block that could not be written.</summary>
        public string Log => log.ToString();

        /// <summary>The top-level entities in order, a block reference giving its block's entities (inBlock); a missing block is logged and skipped.</summary>
        protected IEnumerable<(Entity entity, bool inBlock)> Written()
        {
            foreach (Entity e in entities)
            {
                CheckCancel();
                IList<Entity> members = (e as BlockReference)?.GetEntities(blocks);
                if (e is BlockReference && members == null)
                    log.Append("Errors writing the Block " + ((BlockReference)e).BlockName + "\r\n");
                else if (members != null)
                    foreach (Entity member in members)
                        yield return (member, true);
                else
                    yield return (e, false);
            }
        }

        /// <summary>The polylines written for an entity (none for texts and block references); closed ones are faces.</summary>
        protected static IEnumerable<Point3D[]> Lines(Entity e) => e is Text ? new Point3D[0][] : e.Outline();

        protected static bool Closed(Point3D[] line) => line.Length > 3 && line[0].DistanceTo(line[line.Length - 1]) == 0;

        protected static string Number(double d) => d.ToString("R", CultureInfo.InvariantCulture);
    }

    /// <summary>Writes vertices, faces (closed polylines, mapped to their box) and lines, and a .mtl block per material.</summary>
    public partial class WriteOBJ : WriteFileAsync
    {
        string obj, mtl;

        public WriteOBJ(WriteParamsWithMaterials writeParams, string fileName) : base(writeParams, fileName) { }

        public override void DoWork()
        {
            var sb = new StringBuilder("mtllib " + Path.GetFileName(Path.ChangeExtension(FileName, ".mtl")) + "\r\n");
            int vertices = 0, textureVertices = 0;
            string current = null;
            foreach (var (e, _) in Written())
            {
                Point3D[][] lines = Lines(e).ToArray();
                if (lines.Length > 0 && e.MaterialName != null && e.MaterialName != current)
                    sb.Append("usemtl " + (current = e.MaterialName) + "\r\n");
                foreach (Point3D[] line in lines)
                {
                    bool face = Closed(line);
                    Point3D[] points = face ? line.Take(line.Length - 1).ToArray() : line;
                    foreach (Point3D p in points)
                        sb.Append("v " + Number(p.X) + " " + Number(p.Y) + " " + Number(p.Z) + "\r\n");
                    if (face)
                    {
                        Utility.BoundingBox(points, out Point3D min, out Point3D max);
                        foreach (Point3D p in points)
                            sb.Append("vt " + Number((p.X - min.X) / (max.X - min.X == 0 ? 1 : max.X - min.X)) + " " + Number((p.Y - min.Y) / (max.Y - min.Y == 0 ? 1 : max.Y - min.Y)) + "\r\n");
                    }
                    sb.Append(face ? "f" : "l");
                    for (int i = 0; i < points.Length; i++)
                        sb.Append(" " + (vertices + i + 1) + (face ? "/" + (textureVertices + i + 1) : ""));
                    sb.Append("\r\n");
                    vertices += points.Length;
                    textureVertices += face ? points.Length : 0;
                }
            }
            obj = sb.ToString();
            mtl = string.Concat(materials.Select(m => "newmtl " + m.Name + "\r\nKd " + Number(m.Diffuse.R / 255.0) + " " + Number(m.Diffuse.G / 255.0) + " " + Number(m.Diffuse.B / 255.0) + "\r\n\r\n"));
        }

        public override void WorkCompleted(object environment)
        {
            File.WriteAllText(FileName, obj);
            File.WriteAllText(Path.ChangeExtension(FileName, ".mtl"), mtl);
        }
    }

    /// <summary>Writes an HTML page that draws the entities with three.js; block members get a texture slot.</summary>
    public partial class WriteWebGL : WriteFileAsync
    {
        const string Marker = "<!-- Eyeshot geometry starts here -->";
        readonly Material defaultMaterial;
        readonly Color? htmlBodyColor;
        readonly string htmlTemplate;
        string html;

        public WriteWebGL(WriteParamsWithMaterials writeParams, Material defaultMaterial, string fileName, Color? htmlBodyColor = null, string htmlTemplate = null)
            : base(writeParams, fileName)
        {
            this.defaultMaterial = defaultMaterial;
            this.htmlBodyColor = htmlBodyColor;
            this.htmlTemplate = htmlTemplate ?? Template;
        }

        public override void DoWork()
        {
            if (!htmlTemplate.Contains(Marker))
                throw new ArgumentException("The HTML template lacks the line " + Marker);
            var sb = new StringBuilder(Marker + "\n<script>\n");
            foreach ((Entity e, bool inBlock) in Written())
            {
                Material m = e.MaterialName != null && materials.Contains(e.MaterialName) ? materials[e.MaterialName] : defaultMaterial;
                sb.Append(inBlock ? "textureImage = null;\nmaterial = new THREE.MeshPhongMaterial({ map: loadImage(textureImage), " : "material = new THREE.MeshPhongMaterial({ ");
                sb.Append("color: 0x" + (m.Diffuse.ToArgb() & 0xffffff).ToString("x6") + ", side: THREE.DoubleSide });\n");
                sb.Append("addEntity(material, [" + string.Join(", ", Lines(e).Select(l => "[" + string.Join(", ", l.Select(p => Number(p.X) + ", " + Number(p.Y) + ", " + Number(p.Z))) + "]")) + "]);\n");
            }
            sb.Append("show();\n</script>");
            html = htmlTemplate.Replace(Marker, sb.ToString()).Replace("BODY_COLOR", "#" + ((htmlBodyColor ?? Color.White).ToArgb() & 0xffffff).ToString("x6"));
        }

        public override void WorkCompleted(object environment) => File.WriteAllText(FileName, html);

        const string Template = @"<!DOCTYPE html>
<html>
<head>
<meta charset=""utf-8"">
<title>WebGL</title>
<script src=""https://unpkg.com/three@0.128.0/build/three.min.js""></script>
</head>
<body style=""margin: 0; background: BODY_COLOR"">
<script>
var scene = new THREE.Scene(), box = new THREE.Box3(), textureImage = null, material, renderer, camera;
function render() { if (renderer) renderer.render(scene, camera); }
function loadImage(src) { return src ? new THREE.TextureLoader().load(src, render) : null; }
// Lines are arrays of x, y, z; a closed one becomes a face in its plane z, the texture stretched over its box.
function addEntity(material, lines) {
  lines.forEach(function (l) {
    var p = [];
    for (var i = 0; i < l.length; i += 3) p.push(new THREE.Vector3(l[i], l[i + 1], l[i + 2]));
    p.forEach(function (v) { box.expandByPoint(v); });
    if (p.length > 3 && p[0].equals(p[p.length - 1])) {
      var g = new THREE.ShapeGeometry(new THREE.Shape(p.map(function (v) { return new THREE.Vector2(v.x, v.y); })));
      var b = new THREE.Box2().setFromPoints(p), s = b.getSize(new THREE.Vector2()), uv = g.attributes.uv;
      for (var k = 0; k < uv.count; k++) uv.setXY(k, (uv.getX(k) - b.min.x) / (s.x || 1), (uv.getY(k) - b.min.y) / (s.y || 1));
      scene.add(new THREE.Mesh(g.translate(0, 0, p[0].z), material));
    } else scene.add(new THREE.Line(new THREE.BufferGeometry().setFromPoints(p), new THREE.LineBasicMaterial({ color: material.color })));
  });
}
// Top view of the whole box.
function show() {
  renderer = new THREE.WebGLRenderer({ alpha: true });
  renderer.setSize(innerWidth, innerHeight);
  document.body.appendChild(renderer.domElement);
  var c = box.getCenter(new THREE.Vector3()), s = box.getSize(new THREE.Vector3());
  var h = 0.55 * Math.max(s.x * innerHeight / innerWidth, s.y) || 1, w = h * innerWidth / innerHeight;
  camera = new THREE.OrthographicCamera(-w, w, h, -h, -1e9, 1e9);
  camera.position.set(c.x, c.y, c.z);
  scene.add(new THREE.AmbientLight(0xffffff, 0.7));
  var light = new THREE.DirectionalLight(0xffffff, 0.3);
  light.position.set(0, 0, 1);
  scene.add(light);
  render();
}
</script>
<!-- Eyeshot geometry starts here -->
</body>
</html>
";
    }
}
