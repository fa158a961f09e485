/*
 * Checks the Calmevex XML reader and visitor: the host's output order over a sample project,
 * material lookup by name, repeated names and repeated visits, and reading files that are open
 * elsewhere or do not parse. The last two tests start a WinForms timer, whose Tick runs on this
 * thread's message loop while the read is in progress, so that any form the reader shows can be
 * closed.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Calmevex;
using Xunit;

namespace Tests.calmevex
{
    public class CalmevexTests
    {
        static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;
        static readonly string Sample = Path.Combine(Dir, "calmevex", "sample.xml");

        /// <summary>
        /// Overrides only the project visit, without calling base, so that the parse-error test can
        /// tell whether any visit reached the project.
        /// </summary>
        class Seen : XmlVisitor
        {
            public bool Project;
            public override void Visit(ProjectType project) { Project = true; }
        }

        /// <summary>
        /// Counts buildings and keeps the first material seen. It calls base.Visit for materials,
        /// so the base visitor still registers them for GetMaterial.
        /// </summary>
        class Counted : XmlVisitor
        {
            public int Buildings;
            public MaterialType First;
            public override void Visit(BuildingType building) { Buildings++; }
            public override void Visit(MaterialType material) { First = First ?? material; base.Visit(material); }
        }

        [Fact]
        public void HostVisitsTheSampleMaterialsFirstThenObjectsBuildingsStoreysWallsRoofs()
        {
            // The sample path is quoted so that a folder with spaces stays one argument. The
            // expected lines list every material before objects and buildings, and the "material
            // found" lookups come last.
            string output = HostProcess.Run("calmevex \"" + Sample + "\"");
            // TrimEnd and removing carriage returns make the comparison ignore the final newline
            // and the line-ending style.
            Assert.Equal(new[] { "project", "material Brick", "material Roof tiles", "3-D object", "building", "storey Ground floor",
                "wall W1 (Front wall)", "opening", "wall W2 (Side wall)", "storey Attic", "wall W3 (Knee wall)", "roof", "3-D object",
                "material found: Brick", "material found: Roof tiles" }, output.TrimEnd().Replace("\r", "").Split('\n'));
        }

        [Fact]
        public void GetMaterialFindsOnlyVisitedNames()
        {
            // A visitor that has visited nothing finds no material. After the sample is read, only
            // names in the sample are found, and a null name gives null rather than an exception.
            var visitor = new XmlVisitor();
            Assert.Null(visitor.GetMaterial("Brick"));
            new XmlReader(Sample).Accept(visitor);
            Assert.Equal("Brick", visitor.GetMaterial("Brick").Name);
            Assert.Null(visitor.GetMaterial("Glass"));
            Assert.Null(visitor.GetMaterial(null));
        }

        [Fact]
        public void RepeatedMaterialNameAndASecondVisitKeepTheFirstMaterialAndVisitOn()
        {
            string path = Path.GetTempFileName();
            // Two materials share the name Brick, and there is one building to count visits.
            File.WriteAllText(path, "<Project><Material Name=\"Brick\" /><Material Name=\"Brick\" /><Building /></Project>");
            var visitor = new Counted();
            new XmlReader(path).Accept(visitor);
            // The second Accept with the same visitor counts the building again, so Buildings is
            // 2. GetMaterial still returns the very first Brick instance, across both duplicates
            // and both visits.
            new XmlReader(path).Accept(visitor);
            File.Delete(path);
            Assert.Equal(2, visitor.Buildings);
            Assert.Same(visitor.First, visitor.GetMaterial("Brick"));
        }

        [Fact]
        public void FileOpenForReadingElsewhereIsRead()
        {
            // Every 100 ms the timer closes the first open form. The break is needed because
            // closing a form removes it from OpenForms while the loop is enumerating it.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) => { foreach (Form form in Application.OpenForms) { form.Close(); break; } };
            timer.Start();
            ProjectType project;
            // The file is held open with FileShare.Read, so the reader has to manage with shared
            // read access.
            using (new FileStream(Sample, FileMode.Open, FileAccess.Read, FileShare.Read))
                project = new XmlReader(Sample).Read();
            // Disposing the timer stops it from closing forms in later tests.
            timer.Dispose();
            Assert.NotNull(project);
        }

        [Fact]
        public void FileThatDoesNotParseShowsTheErrorAndVisitsNothing()
        {
            string path = Path.GetTempFileName();
            // The elements are never closed, so the parse fails.
            File.WriteAllText(path, "<Project><Building>");
            bool shown = false;
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Ticks that come before the error form opens do nothing and leave the timer
                // running.
                if (Application.OpenForms.Count == 0)
                    return;
                // Stopping first means that exactly one form is closed and then counted as shown.
                timer.Stop();
                shown = true;
                Application.OpenForms[0].Close();
            };
            timer.Start();
            var visitor = new Seen();
            new XmlReader(path).Accept(visitor);
            File.Delete(path);
            Assert.True(shown);
            Assert.False(visitor.Project);
        }
    }
}
