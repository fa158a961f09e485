// Stand-in for the devDept file readers: DXF text files read plainly (DWG refused), PDF text read through PdfPig.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using devDept.Eyeshot.Entities;
using devDept.Geometry;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;

namespace devDept.Eyeshot.Translators
{
    /// <summary>Reads a file into entities (DoWork, possibly on another thread), then adds them to a scene.</summary>
    public abstract partial class ReadFileAsync
    {
        protected ReadFileAsync(string fileName) { FileName = fileName; }

        public string FileName { get; }
        public Entity[] Entities { get; protected set; } = new Entity[0];

        public abstract void DoWork();

        /// <summary>
        /// Only the entities are added here, in the given colour; Eyeshot's AddToScene also brings
        /// the read layers and blocks into the workspace.
        /// </summary>
        public void AddToScene(Entities.Workspace workspace, Color color) => workspace.Entities.AddRange(Entities, color);
    }

    /// <summary>Reads the LINE, LWPOLYLINE and TEXT entities of a DXF text file.</summary>
    public partial class ReadAutodesk : ReadFileAsync
    {
        /// <summary>
        /// The password, fixErrors and skipProxies arguments are ignored in this stub, whereas
        /// Eyeshot's reader uses them while opening the drawing.
        /// </summary>
        public ReadAutodesk(string fileName, string password, bool fixErrors, bool skipProxies) : base(fileName) { }

        /// <summary>Releases the reader's shared resources; the stand-in holds none.</summary>
        public static void OnApplicationExit(object sender, EventArgs e) { }

        public override void DoWork()
        {
            string[] lines = File.ReadAllLines(FileName);
            if (lines.Length < 2 || lines[0].Trim() != "0")
                throw new NotSupportedException(FileName + ": only DXF text files can be read (DWG is a closed binary format).");
            var entities = new List<Entity>();
            var groups = new List<KeyValuePair<int, string>>();
            string type = null;
            bool inEntities = false;
            for (int i = 0; i + 1 < lines.Length; i += 2)
            {
                int code = int.Parse(lines[i].Trim(), CultureInfo.InvariantCulture);
                string value = lines[i + 1].Trim();
                if (code == 0)
                {
                    if (inEntities && Make(type, groups) is Entity e)
                        entities.Add(e);
                    inEntities &= value != "ENDSEC";
                    type = value;
                    groups.Clear();
                }
                else if (code == 2 && type == "SECTION")
                    inEntities = value == "ENTITIES";
                else
                    groups.Add(new KeyValuePair<int, string>(code, value));
            }
            Entities = entities.ToArray();
        }

        static Entity Make(string type, List<KeyValuePair<int, string>> groups)
        {
            Func<int, double> g = code => groups.Where(p => p.Key == code).Select(p => double.Parse(p.Value, CultureInfo.InvariantCulture)).FirstOrDefault();
            switch (type)
            {
                case "LINE":
                    return new Line(new Point3D(g(10), g(20), g(30)), new Point3D(g(11), g(21), g(31)));
                case "TEXT":
                    return new Text(new Point3D(g(10), g(20), g(30)), groups.FirstOrDefault(p => p.Key == 1).Value ?? "", g(40));
                case "LWPOLYLINE":
                    var xs = groups.Where(p => p.Key == 10).Select(p => double.Parse(p.Value, CultureInfo.InvariantCulture));
                    var ys = groups.Where(p => p.Key == 20).Select(p => double.Parse(p.Value, CultureInfo.InvariantCulture));
                    List<Point3D> vertices = xs.Zip(ys, (x, y) => new Point3D(x, y, 0)).ToList();
                    if (((int)g(70) & 1) != 0)
                        vertices.Add(vertices[0]);
                    return new LinearPath(vertices.ToArray());
            }
            return null;
        }
    }

    /// <summary>Reads the words of a PDF as texts, in PDF points, the pages stacked downwards.</summary>
    public partial class ReadPDF : ReadFileAsync
    {
        public ReadPDF(string fileName) : base(fileName) { }

        public override void DoWork()
        {
            var entities = new List<Entity>();
            double top = 0;
            using (PdfDocument document = PdfDocument.Open(FileName))
                foreach (Page page in document.GetPages())
                {
                    top -= page.Height;
                    // Only words become entities here; lines and curves drawn on the PDF pages are
                    // not read, as they are by Eyeshot's PDF reader.
                    foreach (Word word in page.GetWords())
                        entities.Add(new Text(new Point3D(word.BoundingBox.Left, top + word.BoundingBox.Bottom, 0), word.Text, word.BoundingBox.Height));
                }
            Entities = entities.ToArray();
        }
    }
}
