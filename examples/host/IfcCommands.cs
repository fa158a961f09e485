/*
 * Opens the file's IfcStore through the handler and builds an owner history, then a site, building
 * and storey on it, each created with its parent. It then prints their names and the relations
 * that tie them together.
 */
using System;
using System.Linq;
using garlaFen.SymerixEyeshot;
using Xbim.Common;
using Xbim.Ifc4;

namespace host
{
    static partial class Commands
    {
        /// <summary>ifc &lt;file&gt;: opens an IFC file through the IFC handler and gives its model the default site, building and storey.</summary>
        public static unsafe int ifc(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("usage: host ifc <file.ifc>");
                return 1;
            }
            using (var handler = new Eyeshot.EventHandlerIfc(args[0], "", null))
            {
                // Called directly because no form is shown; this call opens the store that
                // GetDatabase returns.
                handler.OnLoadInit();
                var db = handler.GetDatabase();
                var factory = new IfcEntityFactory(db);
                IPersistEntity ownerHistory = factory.CreateOwnerHistory();
                IPersistEntity site = factory.CreateDefaultSite(ownerHistory);
                IPersistEntity building = factory.CreateDefaultBuilding(ownerHistory, site);
                IPersistEntity storey = factory.CreateDefaultStorey(ownerHistory, building);
                // Prints "none" for an entity that is not an IFC4 IfcRoot or that has no name.
                Func<IPersistEntity, string> name = e => (e as IfcRoot)?.Name ?? "none";
                Console.WriteLine("Site: " + name(site));
                Console.WriteLine("Building: " + name(building));
                Console.WriteLine("Storey: " + name(storey));
                var made = new[] { site, building, storey };
                // Only aggregation relations whose relating object is one of the three entities
                // just made are printed, so relations among the file's other entities are left
                // out.
                foreach (var r in db.Instances.OfType<IfcRelAggregates>().Where(r => made.Contains(r.RelatingObject)))
                    Console.WriteLine("Aggregation: " + name(r.RelatingObject) + " > " + string.Join(", ", r.RelatedObjects.Select(name)));
                foreach (var r in db.Instances.OfType<IfcRelContainedInSpatialStructure>().Where(r => made.Contains(r.RelatingStructure)))
                    Console.WriteLine("Containment: " + name(r.RelatingStructure) + " > " + string.Join(", ", r.RelatedElements.Select(name)));
            }
            return 0;
        }
    }
}
