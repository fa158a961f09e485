using System;
using System.Drawing;
using devDept.Eyeshot;
using devDept.Eyeshot.Entities;
using devDept.Eyeshot.Translators;
using devDept.Graphics;
using garlaFen;

namespace host
{
    static partial class Commands
    {
        /// <summary>obj &lt;drawing&gt; &lt;out.obj&gt;: writes the drawing as OBJ with its .mtl and the texture PNG in folder &lt;out&gt;.</summary>
        public static int obj(string[] args) =>
            Export(args, "obj <file.dxf> <out.obj>", (writeParams, data) => new symerixWriteOBJ(writeParams, args[1], data));

        /// <summary>webgl &lt;drawing&gt; &lt;out.html&gt;: writes the drawing as a WebGL page with the texture inlined.</summary>
        public static int webgl(string[] args) =>
            Export(args, "webgl <file.dxf> <out.html>", (writeParams, data) =>
                new symerixWriteWebGL(writeParams, new Material("Default", Color.Gray), args[1], Color.White, null, data));

        /// <summary>Reads the drawing into a model as the viewer does, puts it in a block with two materials (closed outlines textured) and writes it.</summary>
        static int Export(string[] args, string usage, Func<WriteParamsWithMaterials, symerixWriteWebGLData, WriteFileAsync> writer)
        {
            if (args.Length != 2)
            {
                Console.WriteLine("usage: host " + usage);
                return 1;
            }
            using (var model = new SymerixModel())
            {
                var reader = new ReadAutodesk(args[0], null, false, true);
                reader.DoWork();
                reader.AddToScene(model, Color.FromArgb(44, 44, 44));
                var block = new Block("Drawing");
                block.Entities.AddRange(model.Entities);
                model.Entities.Clear();
                model.Blocks.Add(block);
                model.Entities.Add(new BlockReference(block.Name));

                var data = new symerixWriteWebGLData { TexturePrefix = "Texture_" };
                string textured = data.TexturePrefix + "Checker";
                model.Materials.Add(new Material(textured, Color.White));
                model.Materials.Add(new Material("Drawing", Color.FromArgb(44, 44, 44)));
                data.TextureMapFwgld.Add(textured, Checker());
                foreach (Entity e in block.Entities)
                    e.MaterialName = e is LinearPath path && path.StartPoint.DistanceTo(path.EndPoint) == 0 ? textured : "Drawing";

                WriteFileAsync work = writer(new WriteParamsWithMaterials(model), data);
                model.RunWork(work);
                if (work.Error != null)
                {
                    Console.WriteLine(work.Error.Message);
                    return 1;
                }
                Console.WriteLine("written " + work.FileName);
                return 0;
            }
        }

        /// <summary>64x64 checkerboard, 8 squares a side.</summary>
        static Bitmap Checker()
        {
            var bitmap = new Bitmap(64, 64);
            for (int x = 0; x < 64; x++)
                for (int y = 0; y < 64; y++)
                    bitmap.SetPixel(x, y, (x / 8 + y / 8) % 2 == 0 ? Color.SteelBlue : Color.White);
            return bitmap;
        }
    }
}
