/*
 * Writes IFC4 files into a per-test folder and tests two things. First, the host, run with "ifc"
 * and a file path, reports the default site, building and storey it creates and where the file's
 * entities are placed. Second, SymerixRoofGuidCache collects roof GlobalIds once and keeps them
 * until Reset.
 */
using System;
using System.IO;
using garlaFen;
using Xbim.Ifc;
using Xunit;

namespace Tests.ifc
{
    public class IfcHandlerTests : IDisposable
    {
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Wraps the given DATA lines in a minimal IFC4 STEP header and footer under a new file
        /// name.
        /// </summary>
        string Write(string data)
        {
            string path = Path.Combine(dir, Guid.NewGuid() + ".ifc");
            File.WriteAllText(path, "ISO-10303-21;\nHEADER;\nFILE_SCHEMA(('IFC4'));\nENDSEC;\nDATA;\n" + data + "ENDSEC;\nEND-ISO-10303-21;\n");
            return path;
        }

        [Fact]
        public void HostOpensTheFileThroughTheHandlerAndPlacesItsBuildingStoreyAndWall()
        {
            string file = Write("#1=IFCBUILDING('b',$,'House',$,$,$,$,$,.ELEMENT.,$,$,$);\n#2=IFCBUILDINGSTOREY('s',$,'Ground',$,$,$,$,$,.ELEMENT.,0.);\n"
                + "#3=IFCWALL('w',$,'Wall',$,$,$,$,$);\n");
            // The path is quoted so that a temp folder with spaces stays one argument.
            string output = HostProcess.Run("ifc \"" + file + "\"");
            // The existing building joins the default site, the existing storey joins the default
            // building, and the wall is contained in the default storey. The output is trimmed and
            // stripped of carriage returns so it splits into lines the same way on any line
            // ending.
            Assert.Equal(new[] { "Site: Standard-Site", "Building: Standard-Gebäude", "Storey: Standard-Geschoss",
                "Aggregation: Standard-Site > House", "Aggregation: Standard-Site > Standard-Gebäude", "Aggregation: Standard-Gebäude > Ground",
                "Aggregation: Standard-Gebäude > Standard-Geschoss", "Containment: Standard-Geschoss > Wall" }, output.TrimEnd().Replace("\r", "").Split('\n'));
        }

        [Fact]
        public void RoofCacheTakesRoofsAndRoofSlabsOfTheFirstCollectionUntilReset()
        {
            var cache = new SymerixRoofGuidCache();
            var first = IfcStore.Open(Write("#1=IFCROOF('r',$,$,$,$,$,$,$,$);\n#2=IFCSLAB('rs',$,$,$,$,$,$,$,.ROOF.);\n"
                + "#3=IFCSLAB('fs',$,$,$,$,$,$,$,.FLOOR.);\n#4=IFCSLAB('ns',$,$,$,$,$,$,$,$);\n#5=IFCWALL('w',$,$,$,$,$,$,$);\n"));
            var second = IfcStore.Open(Write("#1=IFCROOF('r2',$,$,$,$,$,$,$,$);\n"));

            // Only the roof and the slab typed ROOF count; the floor slab, the untyped slab and
            // the wall do not.
            Assert.Equal(new[] { "r", "rs" }, cache.GetGuids(first.Instances));
            // A different collection still yields the first result because the cache is already
            // filled.
            Assert.Equal(new[] { "r", "rs" }, cache.GetGuids(second.Instances));
            cache.Reset();
            // After Reset the cache is rebuilt from the collection passed next.
            Assert.Equal(new[] { "r2" }, cache.GetGuids(second.Instances));
        }
    }
}
