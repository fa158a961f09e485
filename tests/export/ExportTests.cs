/*
 * Runs the host's obj and webgl export commands on a small DXF drawing and checks the material
 * file, the texture it references and how the WebGL page embeds the texture. It also calls
 * symerixWriteWebGL directly, to check which entities get textures and what is left in the texture
 * map afterwards.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using devDept.Eyeshot;
using devDept.Eyeshot.Control;
using devDept.Eyeshot.Entities;
using devDept.Eyeshot.Translators;
using devDept.Geometry;
using devDept.Graphics;
using garlaFen;
using Tests;
using Xunit;

namespace tests.export
{
    [Collection("WinForms")]
    public class ExportTests
    {
        /// <summary>Runs the host on a drawing of a line and two closed outlines (the textured material, listed first in the .mtl); returns the output folder.</summary>
        static string Host(string command, string outName)
        {
            // The folder has a fixed name, so it is cleared first, so that files from an earlier
            // run cannot satisfy the checks.
            string dir = Path.Combine(Path.GetTempPath(), "export-test");
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
            Directory.CreateDirectory(dir);
            // The format is a closed LWPOLYLINE (flag 70 = 1), where {0} and {1} are the left and
            // right x and the height is 10. The arguments 0, 10 and 20, 30 give two squares, and
            // the LINE runs from (0, -5) to (30, -5).
            string square = "0\nLWPOLYLINE\n70\n1\n10\n{0}\n20\n0\n10\n{1}\n20\n0\n10\n{1}\n20\n10\n10\n{0}\n20\n10\n";
            File.WriteAllText(Path.Combine(dir, "plan.dxf"), "0\nSECTION\n2\nENTITIES\n0\nLINE\n10\n0\n20\n-5\n11\n30\n21\n-5\n"
                + string.Format(square, 0, 10) + string.Format(square, 20, 30) + "0\nENDSEC\n0\nEOF\n");
            // Both paths are quoted so that spaces in the temporary folder stay within one
            // argument.
            HostProcess.Run($"{command} \"{Path.Combine(dir, "plan.dxf")}\" \"{Path.Combine(dir, outName)}\"");
            return dir;
        }

        [Fact]
        public void ObjMtlKeepsBothMaterialsAndPointsAtTheWrittenPng()
        {
            string dir = Host("obj", "plan.obj");
            string mtl = File.ReadAllText(Path.Combine(dir, "plan.mtl"));
            // The .mtl lists exactly two materials, the textured one first.
            Assert.Equal(new[] { "Texture_Checker", "Drawing" }, Regex.Matches(mtl, @"newmtl (\S+)").Cast<Match>().Select(m => m.Groups[1].Value));
            // Single requires exactly one map_Kd, meaning only the textured material has a map.
            // Its path is relative to the .mtl folder, so combining it with dir finds the 64 by 64
            // PNG.
            string map = Regex.Matches(mtl, @"map_Kd (\S+)").Cast<Match>().Single().Groups[1].Value;
            Assert.Equal("plan/Texture_Checker.png", map);
            using (var png = new Bitmap(Path.Combine(dir, map)))
                Assert.Equal(new Size(64, 64), png.Size);
        }

        [Fact]
        public void WebGLPageInlinesTheTextureOnceForBothOutlines()
        {
            string html = File.ReadAllText(Path.Combine(Host("webgl", "plan.html"), "plan.html"));
            // The PNG is inlined once as a data URI. Exactly two material lines reuse the loaded
            // image, one for each square. There is exactly one reset to null, and no
            // loadImage(textureImage) call remains.
            Assert.Single(Regex.Matches(html, "data:image/png;base64,"));
            Assert.Equal(2, Regex.Matches(html, @"textureImage = symerixLoadedTextureImage0;\nmaterial = new THREE.MeshPhongMaterial\(\{ map: textureImage,").Count);
            Assert.Single(Regex.Matches(html, @"textureImage = null;"));
            Assert.DoesNotContain("loadImage(textureImage)", html);
        }

        [Fact]
        public void WebGLPairsTexturesWithTheMembersOfWrittenBlocksOnlyAndClearsThem()
        {
            using (var model = new Design())
            {
                var block = new Block("B");
                // The closed four-point path, whose first and last points match, gets the prefixed
                // material T_a. It lives only inside block B.
                block.Entities.Add(new LinearPath(new[] { new Point3D(0, 0), new Point3D(1, 0), new Point3D(1, 1), new Point3D(0, 0) }) { MaterialName = "T_a" });
                model.Blocks.Add(block);
                model.Entities.Add(new Line(new Point3D(0, 0), new Point3D(1, 0)));
                model.Entities.Add(new BlockReference("Missing"));
                model.Entities.Add(new BlockReference("B"));
                model.Materials.Add(new Material("T_a", Color.White));
                // T_a carries the prefix, and a bitmap for T_a is placed in TextureMapFwgld.
                var data = new symerixWriteWebGLData { TexturePrefix = "T_" };
                data.TextureMapFwgld.Add("T_a", new Bitmap(2, 2));
                string file = Path.Combine(Path.GetTempPath(), "export-test.html");
                var writer = new symerixWriteWebGL(new WriteParamsWithMaterials(model), new Material("Default", Color.Gray), file, null, null, data);
                // RunWork returns only after the writer has finished, so the file and the log can
                // be checked right away.
                model.RunWork(writer);
                // The reference to the missing block is logged once and skipped, without failing
                // the write.
                Assert.Equal("Errors writing the Block Missing\r\n", writer.Log);
                Assert.Contains("textureImage = symerixLoadedTextureImage0;", File.ReadAllText(file));
                // The writer empties the texture map once the page is written.
                Assert.Empty(data.TextureMapFwgld);
            }
        }
    }
}
