/*
 * Adds the calmevex host command: an XmlReader walks the file and calls the visitor's Visit
 * overloads, each of which prints a line and then defers to the base visitor. The command then
 * reports the material names the visitor collected.
 */
using System;
using System.Collections.Generic;
using Calmevex;

namespace host
{
    static partial class Commands
    {
        /// <summary>calmevex &lt;file.xml&gt;: reads a Calmevex project file and hands it to the calmevex visitor, printing each visit and the materials found.</summary>
        public static int calmevex(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("usage: host calmevex <file.xml>");
                return 1;
            }
            // The using disposes the visitor only after the listing, so GetMaterial is called
            // while the visitor is still alive.
            using (var visitor = new PrintingVisitor(args[0]))
            {
                new XmlReader(args[0]).Accept(visitor);
                // Materials is created only when a project is visited, so a file without a project
                // gives exit code 1.
                if (visitor.Materials == null)
                    return 1;
                foreach (string name in visitor.Materials)
                    Console.WriteLine("material found: " + visitor.GetMaterial(name).Name);
            }
            return 0;
        }
    }

    /// <summary>The calmevex visitor, as the native program hands it in, printing each visit first.</summary>
    unsafe class PrintingVisitor : calmevex.XmlVisitorImpl
    {
        /// <summary>
        /// Null until Visit(ProjectType) runs; each visited material appends its name here.
        /// </summary>
        public List<string> Materials;

        public PrintingVisitor(string path) : base(null, path) { }

        /// <summary>
        /// Each override prints before calling base, so a node's line comes ahead of whatever the
        /// base does with that node.
        /// </summary>
        public override void Visit(ProjectType project) { Materials = new List<string>(); Console.WriteLine("project"); base.Visit(project); }
        public override void Visit(MaterialType material) { Materials.Add(material.Name); Console.WriteLine("material " + material.Name); base.Visit(material); }
        public override void Visit(Object3DType obj3D) { Console.WriteLine("3-D object"); base.Visit(obj3D); }
        public override void Visit(BuildingType building) { Console.WriteLine("building"); base.Visit(building); }
        public override void Visit(StoryType storey) { Console.WriteLine("storey " + storey.Name); base.Visit(storey); }
        public override void Visit(WallType wall) { Console.WriteLine("wall " + wall.UID + " (" + wall.Description + ")"); base.Visit(wall); }
        public override void Visit(OpeningType opening) { Console.WriteLine("opening"); base.Visit(opening); }
        public override void Visit(RoofType roof) { Console.WriteLine("roof"); base.Visit(roof); }
    }
}
