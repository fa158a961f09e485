/*
 * Builds small IFC files in IFC2X3 or IFC4 and runs IfcEntityFactory on them to create an owner
 * history and a default site, building and storey. The tests check how existing entities get
 * placed under that structure: buildings under the site, storeys under the building, and top-level
 * products in the storey. They also check the new GlobalIds, that a repeated run leaves already
 * placed entities alone, and that a failed creation leaves the store unchanged. Parts reads
 * aggregation results back by name.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using garlaFen.SymerixEyeshot;
using Xbim.Common;
using Xbim.Ifc;
using Xbim.Ifc4;
using Xunit;

namespace Tests.ifc
{
    public class IfcEntityFactoryTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder, and Dispose
        /// removes it with its model file.
        /// </summary>
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        // A project with one building, one storey, a wall and a roof made of one slab; nothing placed yet.
        IfcStore Open(string schema)
        {
            // The schema name goes into the FILE_SCHEMA header, which decides how IfcStore reads
            // the DATA section.
            string path = Path.Combine(dir, "model.ifc");
            File.WriteAllText(path, "ISO-10303-21;\nHEADER;\nFILE_SCHEMA(('" + schema + @"'));
ENDSEC;
DATA;
#1=IFCPROJECT('p',$,'P',$,$,$,$,$,$);
#2=IFCBUILDING('b',$,'B',$,$,$,$,$,.ELEMENT.,$,$,$);
#3=IFCBUILDINGSTOREY('s',$,'S',$,$,$,$,$,.ELEMENT.,0.);
#4=IFCWALL('w',$,'W',$,$,$,$,$);
#5=IFCROOF('r',$,'R',$,$,$,$,$,$);
#6=IFCSLAB('rs',$,'RS',$,$,$,$,$,.ROOF.);
#7=IFCRELAGGREGATES('a',$,$,$,#5,(#6));
ENDSEC;
END-ISO-10303-21;
");
            return IfcStore.Open(path);
        }

        /// <summary>
        /// Collects the names of the objects aggregated under the given parent, across all its
        /// aggregation relationships.
        /// </summary>
        static string[] Parts(IfcStore store, IPersistEntity parent)
        {
            return store.Instances.OfType<IfcRelAggregates>().Where(r => r.RelatingObject == parent)
                .SelectMany(r => r.RelatedObjects).Select(o => o.Name).ToArray();
        }

        /// <summary>
        /// The person's identifying attribute is named Id in IFC2X3 and Identification in IFC4, so
        /// the theory passes the name and reads it by reflection.
        /// </summary>
        [Theory]
        [InlineData("IFC2X3", "Id")]
        [InlineData("IFC4", "Identification")]
        public void PlacesExistingBuildingsStoreysAndProductsUnderTheDefaultStructure(string schema, string idAttribute)
        {
            var store = Open(schema);
            var factory = new IfcEntityFactory(store);

            var ownerHistory = (IfcOwnerHistory)factory.CreateOwnerHistory();
            var site = factory.CreateDefaultSite(ownerHistory);
            var building = factory.CreateDefaultBuilding(ownerHistory, site);
            var storey = (IfcBuildingStorey)factory.CreateDefaultStorey(ownerHistory, building);

            var person = ownerHistory.OwningUser.ThePerson;
            // The owning person is created with the identifier "1".
            Assert.Equal("1", person.GetType().GetProperty(idAttribute).GetValue(person));
            Assert.Equal(Xbim.Ifc4.Interfaces.IfcChangeActionEnum.ADDED, ownerHistory.ChangeAction);
            Assert.Equal(Xbim.Ifc4.Interfaces.IfcElementCompositionEnum.ELEMENT, storey.CompositionType);
            // The file's building B comes first, followed by the new default building under the
            // site; the same order holds for storey S under the building.
            Assert.Equal(new[] { "B", "Standard-Gebäude" }, Parts(store, site));
            Assert.Equal(new[] { "S", "Standard-Geschoss" }, Parts(store, building));
            // The roof's slab is part of the roof, so only the wall and the roof go into the storey.
            var contained = store.Instances.OfType<IfcRelContainedInSpatialStructure>().Single();
            Assert.Same(storey, contained.RelatingStructure);
            Assert.Same(ownerHistory, contained.OwnerHistory);
            Assert.Equal(new[] { "W", "R" }, contained.RelatedElements.Select(e => e.Name));
        }

        [Fact]
        public void GivesTheNewEntitiesCompressedGlobalIds()
        {
            var store = Open("IFC4");
            var factory = new IfcEntityFactory(store);
            var ownerHistory = factory.CreateOwnerHistory();
            factory.CreateDefaultStorey(ownerHistory, factory.CreateDefaultBuilding(ownerHistory, factory.CreateDefaultSite(ownerHistory)));

            // The file's seven entities keep their ids; the site, building, storey and their five relationships get
            // 22 base-64 digits, the first of them 0 to 3.
            var ids = store.Instances.OfType<IfcRoot>().Select(e => e.GlobalId).ToList();
            Assert.Equal(8, ids.Count(id => Regex.IsMatch(id, "^[0-3][0-9A-Za-z_$]{21}$")));
            // 7 ids from the file plus 8 new ones gives 15, so no new id repeats another.
            Assert.Equal(15, ids.Distinct().Count());
        }

        [Fact]
        public void SecondStructureTakesNothingThatHasAParent()
        {
            var store = Open("IFC4");
            var factory = new IfcEntityFactory(store);
            var ownerHistory = factory.CreateOwnerHistory();
            var storey = factory.CreateDefaultStorey(ownerHistory, factory.CreateDefaultBuilding(ownerHistory, factory.CreateDefaultSite(ownerHistory)));

            var site = factory.CreateDefaultSite(ownerHistory);
            var building = factory.CreateDefaultBuilding(ownerHistory, site);
            factory.CreateDefaultStorey(ownerHistory, building);

            // Buildings, storeys and products placed by the first run stay where they are.
            Assert.Equal(new[] { "Standard-Gebäude" }, Parts(store, site));
            Assert.Equal(new[] { "Standard-Geschoss" }, Parts(store, building));
            // The second storey gets no containment relationship, because the wall and roof are
            // already contained in the first storey.
            Assert.Same(storey, store.Instances.OfType<IfcRelContainedInSpatialStructure>().Single().RelatingStructure);
        }

        [Fact]
        public void FailedCreationRollsBackItsTransaction()
        {
            var store = Open("IFC4");
            var factory = new IfcEntityFactory(store);
            var ownerHistory = factory.CreateOwnerHistory();
            int count = store.Instances.Count();

            // An owner history is no site: the building's aggregation fails and nothing made for it stays.
            Assert.Null(factory.CreateDefaultBuilding(ownerHistory, ownerHistory));
            // The instance count matches the count from before the call, so the entities made
            // before the failure were rolled back.
            Assert.Equal(count, store.Instances.Count());
            // A later creation still succeeds, so the failed call left no transaction open.
            Assert.NotNull(factory.CreateDefaultSite(ownerHistory));
        }
    }
}
