/*
 * Builds the minimal spatial hierarchy of a new IFC model through xbim: an owner history, then a
 * site, a building aggregated into the site, and a storey aggregated into the building. Entities
 * are created from ExpressType metadata looked up in the store's own schema and filled through
 * dynamic, so the code is not bound to one schema's generated classes; the few attribute
 * differences branch on the version detected in the constructor. Each creator works in its own
 * named transaction, commits, then gathers existing unattached buildings, storeys or products and
 * hands them to CreateRelationship. Callers create the owner history first, then site, building
 * and storey, since each takes the entity returned before it; a failure inside a creator is
 * printed and yields null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xbim.Ifc;
using Xbim.Ifc4.Interfaces;
using Xbim.Ifc4.UtilityResource;
using Xbim.Common;
using Xbim.Common.Metadata;
using Xbim.Common.Step21;

namespace garlaFen.SymerixEyeshot
{
    /// <summary>
    /// Creates and initializes IFC building entities and spatial hierarchy
    /// These methods are designed for newly created IFC models
    /// </summary>
    public partial class IfcEntityFactory
    {
        /// <summary>
        /// Every entity is created in this store and every transaction is opened on it; the factory
        /// never disposes it.
        /// </summary>
        private readonly IfcStore _db;
        /// <summary>
        /// Set once in the constructor; CreateOwnerHistory reads it to pick the person and
        /// organization identifier attribute.
        /// </summary>
        private readonly IfcVersion _ifcVersion;

        // Cache type information for better performance
        private readonly ExpressType _localPlacementType;
        /// <summary>
        /// Each field holds metadata resolved by upper-case EXPRESS name against the store's
        /// schema, and its Type is what Instances.New receives.
        /// </summary>
        private readonly ExpressType _axis2PlacementType;
        private readonly ExpressType _cartesianPointType;
        private readonly ExpressType _directionType;
        private readonly ExpressType _relAggregatesType;
        private readonly ExpressType _siteType;
        private readonly ExpressType _buildingType;
        private readonly ExpressType _storeyType;
        private readonly ExpressType _relContainedType;
        private readonly ExpressType _personType;
        private readonly ExpressType _orgType;
        private readonly ExpressType _personAndOrgType;
        private readonly ExpressType _appType;
        private readonly ExpressType _ownerHistoryType;

        /// <summary>
        /// Chooses in CreateRelationship between IfcRelAggregates, filled through RelatingObject
        /// and RelatedObjects, and IfcRelContainedInSpatialStructure, filled through
        /// RelatingStructure and RelatedElements.
        /// </summary>
        public enum IfcRelationType
        {
            Aggregation,
            Containment
        }

        /// <summary>
        /// Selector handed to GetVersionedType, sometimes with an entity; its result is assigned to
        /// OwnerHistory, ChangeAction, CompositionType and relationship ends.
        /// </summary>
        private enum IfcTypeEnum
        {
            OwnerHistory,
            ChangeAction,
            ElementComposition,
            Entity
        }

        /// <summary>
        /// Constructor that initializes the factory with an IFC model
        /// </summary>
        /// <param name="db">The IFC model store</param>
        public IfcEntityFactory(IfcStore db)
        {
            _db = db;
            // The version has to be known before any creator runs, because CreateOwnerHistory
            // branches on it.
            _ifcVersion = DetermineIfcVersion(db.SchemaVersion);

            // Cache metadata information for better performance
            _localPlacementType = db.Metadata.ExpressType("IFCLOCALPLACEMENT");
            _axis2PlacementType = db.Metadata.ExpressType("IFCAXIS2PLACEMENT3D");
            _cartesianPointType = db.Metadata.ExpressType("IFCCARTESIANPOINT");
            _directionType = db.Metadata.ExpressType("IFCDIRECTION");
            _relAggregatesType = db.Metadata.ExpressType("IFCRELAGGREGATES");
            _siteType = db.Metadata.ExpressType("IFCSITE");
            _buildingType = db.Metadata.ExpressType("IFCBUILDING");
            _storeyType = db.Metadata.ExpressType("IFCBUILDINGSTOREY");
            // Only CreateRelationship uses this type, for the containment case.
            _relContainedType = db.Metadata.ExpressType("IFCRELCONTAINEDINSPATIALSTRUCTURE");
            _personType = db.Metadata.ExpressType("IFCPERSON");
            _orgType = db.Metadata.ExpressType("IFCORGANIZATION");
            _personAndOrgType = db.Metadata.ExpressType("IFCPERSONANDORGANIZATION");
            _appType = db.Metadata.ExpressType("IFCAPPLICATION");
            _ownerHistoryType = db.Metadata.ExpressType("IFCOWNERHISTORY");
        }

        /// <summary>
        /// Determine IFC version from schema version
        /// </summary>
        private IfcVersion DetermineIfcVersion(XbimSchemaVersion schemaVersion)
        {
            // Only four schema values are mapped; any other falls to Unknown, which
            // CreateOwnerHistory handles like IFC4 and so writes Identification.
            switch (schemaVersion)
            {
                case XbimSchemaVersion.Ifc2X3:
                    return IfcVersion.IFC2X3;
                case XbimSchemaVersion.Ifc4:
                    return IfcVersion.IFC4;
                case XbimSchemaVersion.Ifc4x1:
                    return IfcVersion.IFC4X1;
                case XbimSchemaVersion.Ifc4x3:
                    return IfcVersion.IFC4X3;
                default:
                    return IfcVersion.Unknown;
            }
        }

        /// <summary>
        /// Creates OwnerHistory
        /// </summary>
        public IPersistEntity CreateOwnerHistory()
        {
            // All five entities share one transaction, so a failure part way also rolls back the
            // person and organization already created.
            using (var txn = _db.BeginTransaction("Add Default OwnerHistory"))
            {
                try
                {
                    // Create Person
                    dynamic person = _db.Instances.New(_personType.Type);
                    // The IFC2X3 person has Id where later schemas have Identification; setting an
                    // attribute the runtime type lacks throws a binder exception through dynamic,
                    // which the catch turns into a null return.
                    if (_ifcVersion == IfcVersion.IFC2X3)
                        person.Id = "1";
                    else
                        person.Identification = "1";
                    person.GivenName = "Default";
                    person.FamilyName = "User";

                    // Create Organization
                    dynamic org = _db.Instances.New(_orgType.Type);
                    if (_ifcVersion == IfcVersion.IFC2X3)
                        org.Id = "1";
                    else
                        org.Identification = "1";
                    org.Name = "Default Organization";

                    // Link Person and Organization
                    dynamic personAndOrg = _db.Instances.New(_personAndOrgType.Type);
                    personAndOrg.ThePerson = person;
                    personAndOrg.TheOrganization = org;

                    // Create Application
                    dynamic app = _db.Instances.New(_appType.Type);
                    // The same organization is both the owning user's organization and the
                    // application developer.
                    app.ApplicationDeveloper = org;
                    app.Version = "1.0";
                    app.ApplicationFullName = "Default Application";
                    app.ApplicationIdentifier = "APP";

                    // Create OwnerHistory
                    dynamic ownerHistory = _db.Instances.New(_ownerHistoryType.Type);
                    ownerHistory.OwningUser = personAndOrg;
                    ownerHistory.OwningApplication = app;
                    ownerHistory.ChangeAction = GetVersionedType(IfcTypeEnum.ChangeAction);
                    // Creation date is stored as whole seconds since 1970-01-01 UTC; a moment ten
                    // seconds after that origin gives 10.
                    // The int cast overflows for dates after early 2038.
                    ownerHistory.CreationDate = (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;

                    // The owner history is returned only after commit; on failure the null
                    // returned here reaches the other creators as their ownerHistory argument.
                    txn.Commit();

                    return ownerHistory;
                }
                catch (Exception ex)
                {
                    txn.RollBack();
                    Console.WriteLine($"Exception: {ex.Message}");
                    return null;
                }
            }
        }

        /// <summary>
        /// Creates an initializes a Site with a global placement only
        /// </summary>
        /// <param name="ownerHistory">An instance of IfcOwnerHistory</param>
        /// <returns>A Site</returns>
        public IPersistEntity CreateDefaultSite(IPersistEntity ownerHistory)
        {
            // The site needs no parent, so only its placement and attributes are written in this
            // transaction.
            using (var txn = _db.BeginTransaction("Add Default Site"))
            {
                try
                {
                    //Create the placements
                    dynamic origin = _db.Instances.New(_cartesianPointType.Type);
                    origin.SetXYZ(0, 0, 0);
                    dynamic zDirection = _db.Instances.New(_directionType.Type);
                    zDirection.SetXYZ(0, 0, 1);
                    dynamic xDirection = _db.Instances.New(_directionType.Type);
                    xDirection.SetXYZ(1, 0, 0);
                    dynamic globalPlacement = _db.Instances.New(_axis2PlacementType.Type);
                    globalPlacement.Location = origin;
                    globalPlacement.Axis = zDirection;
                    globalPlacement.RefDirection = xDirection;
                    dynamic localPlacement = _db.Instances.New(_localPlacementType.Type);
                    localPlacement.RelativePlacement = globalPlacement;

                    //Create and initialise the Site
                    dynamic ifcSite = _db.Instances.New(_siteType.Type);
                    // A fresh GUID is compressed by IfcGloballyUniqueId into the 22-character IFC
                    // identifier form.
                    ifcSite.GlobalId = IfcGloballyUniqueId.ConvertToBase64(Guid.NewGuid());
                    ifcSite.OwnerHistory = GetVersionedType(IfcTypeEnum.OwnerHistory, ownerHistory);
                    ifcSite.Name = "Standard-Site";
                    ifcSite.Description = "Automatically created default site";
                    ifcSite.ObjectPlacement = localPlacement;
                    ifcSite.CompositionType = GetVersionedType(IfcTypeEnum.ElementComposition);

                    // Commit comes before the sweep below, so the site exists when
                    // CreateRelationship opens its own transaction.
                    txn.Commit();

                    // Aggregate existing buildings into the Site, those not already part of an aggregation
                    var buildings = _db.Instances.OfType<IIfcBuilding>().Where(b => !b.Decomposes.Any()).ToList();
                    if (buildings.Any())
                    {
                        // A failure inside CreateRelationship is caught and logged there and never
                        // reaches the catch below, so the site is still returned.
                        CreateRelationship(IfcRelationType.Aggregation, ifcSite, buildings, ownerHistory);
                    }

                    return ifcSite;
                }
                catch (Exception ex)
                {
                    txn.RollBack();
                    Console.WriteLine($"Exception: {ex.Message}");
                    return null;
                }
            }
        }

        /// <summary>
        /// Creates and initializes a Building in a Site
        /// </summary>
        /// <param name="ownerHistory">An instance of IfcOwnerHistory</param>
        /// <param name="site">The site where the building is placed</param>
        /// <returns>A building</returns>
        public IPersistEntity CreateDefaultBuilding(IPersistEntity ownerHistory, IPersistEntity site)
        {
            // Unlike the site, the building is linked to its parent in the same transaction that
            // creates it, so a failed link also discards the building.
            using (var txn = _db.BeginTransaction("Add Default Building"))
            {
                try
                {
                    // Create placements
                    dynamic origin = _db.Instances.New(_cartesianPointType.Type);
                    // Same origin-based placement as the site's; without PlacementRelTo it is not
                    // expressed relative to the site's placement.
                    origin.SetXYZ(0, 0, 0);
                    dynamic zDirection = _db.Instances.New(_directionType.Type);
                    zDirection.SetXYZ(0, 0, 1);
                    dynamic xDirection = _db.Instances.New(_directionType.Type);
                    xDirection.SetXYZ(1, 0, 0);
                    dynamic globalPlacement = _db.Instances.New(_axis2PlacementType.Type);
                    globalPlacement.Location = origin;
                    globalPlacement.Axis = zDirection;
                    globalPlacement.RefDirection = xDirection;
                    dynamic localPlacement = _db.Instances.New(_localPlacementType.Type);
                    localPlacement.RelativePlacement = globalPlacement;

                    // Create and initialise the Building
                    dynamic ifcBuilding = _db.Instances.New(_buildingType.Type);
                    ifcBuilding.GlobalId = IfcGloballyUniqueId.ConvertToBase64(Guid.NewGuid());
                    ifcBuilding.OwnerHistory = GetVersionedType(IfcTypeEnum.OwnerHistory, ownerHistory);
                    ifcBuilding.Name = "Standard-Gebäude";
                    ifcBuilding.Description = "Automatisch erstelltes Standardgebäude";
                    ifcBuilding.ObjectPlacement = localPlacement;
                    ifcBuilding.CompositionType = GetVersionedType(IfcTypeEnum.ElementComposition);

                    // Create a IfcRelAggregates and insert Building in Site
                    dynamic relAgg = _db.Instances.New(_relAggregatesType.Type);
                    relAgg.GlobalId = IfcGloballyUniqueId.ConvertToBase64(Guid.NewGuid());
                    relAgg.OwnerHistory = GetVersionedType(IfcTypeEnum.OwnerHistory, ownerHistory);
                    relAgg.RelatingObject = GetVersionedType(IfcTypeEnum.Entity, site);
                    // The new building is the only related object here; buildings that already
                    // existed are attached to a site by CreateDefaultSite instead.
                    relAgg.RelatedObjects.Add(ifcBuilding);

                    txn.Commit();

                    // Aggregate existing storeys into the Building, those not already part of an aggregation
                    var storeys = _db.Instances.OfType<IIfcBuildingStorey>().Where(s => !s.Decomposes.Any()).ToList();
                    if (storeys.Any())
                    {
                        CreateRelationship(IfcRelationType.Aggregation, ifcBuilding, storeys, ownerHistory);
                    }

                    return ifcBuilding;
                }
                catch (Exception ex)
                {
                    txn.RollBack();
                    Console.WriteLine($"Exception: {ex.Message}");
                    return null;
                }
            }
        }

        /// <summary>
        /// Create initial storey
        /// </summary>
        /// <param name="ownerHistory">An instance of IfcOwnerHistory</param>
        /// <param name="building">The building where the storey is placed</param>
        /// <returns>A storey</returns>
        public IPersistEntity CreateDefaultStorey(IPersistEntity ownerHistory, IPersistEntity building)
        {
            // The storey and its aggregation under the building are written together, so either
            // both exist after commit or neither does.
            using (var txn = _db.BeginTransaction("Add Default Storey"))
            {
                try
                {
                    // Create placements
                    dynamic origin = _db.Instances.New(_cartesianPointType.Type);
                    origin.SetXYZ(0, 0, 0);
                    dynamic zDirection = _db.Instances.New(_directionType.Type);
                    zDirection.SetXYZ(0, 0, 1);
                    dynamic xDirection = _db.Instances.New(_directionType.Type);
                    xDirection.SetXYZ(1, 0, 0);
                    dynamic globalPlacement = _db.Instances.New(_axis2PlacementType.Type);
                    globalPlacement.Location = origin;
                    globalPlacement.Axis = zDirection;
                    globalPlacement.RefDirection = xDirection;
                    dynamic localPlacement = _db.Instances.New(_localPlacementType.Type);
                    localPlacement.RelativePlacement = globalPlacement;

                    // Create and initialise the Storey
                    dynamic ifcStorey = _db.Instances.New(_storeyType.Type);
                    ifcStorey.GlobalId = IfcGloballyUniqueId.ConvertToBase64(Guid.NewGuid());
                    ifcStorey.OwnerHistory = GetVersionedType(IfcTypeEnum.OwnerHistory, ownerHistory);
                    ifcStorey.Name = "Standard-Geschoss";
                    ifcStorey.Description = "Automatisch erstelltes Standard-Geschoss";
                    ifcStorey.ObjectPlacement = localPlacement;
                    ifcStorey.CompositionType = GetVersionedType(IfcTypeEnum.ElementComposition);
                    // The storey stands at elevation zero in the model's length unit.
                    ifcStorey.Elevation = 0d;

                    // Create a IfcRelAggregates and insert Storey in Building
                    dynamic relAgg = _db.Instances.New(_relAggregatesType.Type);
                    relAgg.GlobalId = IfcGloballyUniqueId.ConvertToBase64(Guid.NewGuid());
                    relAgg.OwnerHistory = GetVersionedType(IfcTypeEnum.OwnerHistory, ownerHistory);
                    relAgg.RelatingObject = GetVersionedType(IfcTypeEnum.Entity, building);
                    relAgg.RelatedObjects.Add(GetVersionedType(IfcTypeEnum.Entity, ifcStorey));

                    txn.Commit();

                    // Contain other elements in the Storey
                    var products = _db.Instances.OfType<IIfcProduct>()
                        .Where(p => !(p is IIfcSite) && !(p is IIfcBuilding) && !(p is IIfcBuildingStorey)
                        && !p.Decomposes.Any() // Only elements not already part of an aggregation
                        && !_db.Instances.OfType<IIfcRelContainedInSpatialStructure>().Any(r => r.RelatedElements.Contains(p))); // nor already contained in a spatial structure

                    if (products.Any())
                    {
                        // The containment relationship receives the owner history, as the
                        // aggregations in the site and building methods do.
                        CreateRelationship(IfcRelationType.Containment, ifcStorey, products, ownerHistory);
                    }

                    return ifcStorey;
                }
                catch (Exception ex)
                {
                    txn.RollBack();
                    Console.WriteLine($"Exception: {ex.Message}");
                    return null;
                }
            }
        }

        /// <summary>
        /// Creates an aggregation or containment relationship between a parent and a list of children
        /// </summary>
        public void CreateRelationship<T>(IfcRelationType relationTypeEnum,
                                IPersistEntity parent,
                                IEnumerable<T> children,
                                IPersistEntity ownerHistory = null)
            where T : IIfcProduct
        {
            // An empty sequence returns before any transaction, so no relationship with an empty
            // related set is ever written.
            if (!children.Any()) return;

            using (var txn = _db.BeginTransaction("Add Elements to Spatial Structure"))
            {
                try
                {
                    // Any value other than Aggregation selects the containment type.
                    Type relType = relationTypeEnum == IfcRelationType.Aggregation ?
                                  _relAggregatesType.Type : _relContainedType.Type;
                    dynamic relationship = _db.Instances.New(relType);
                    relationship.GlobalId = IfcGloballyUniqueId.ConvertToBase64(Guid.NewGuid());

                    // With no owner history, as when CreateOwnerHistory returned null, the
                    // attribute stays unset.
                    if (ownerHistory != null)
                    {
                        relationship.OwnerHistory = GetVersionedType(IfcTypeEnum.OwnerHistory, ownerHistory);
                    }

                    if (relationTypeEnum == IfcRelationType.Aggregation)
                    {
                        relationship.RelatingObject = GetVersionedType(IfcTypeEnum.Entity, parent);

                        // All children go into one relationship instance; three storeys give one
                        // IfcRelAggregates with three related objects.
                        foreach (var child in children)
                        {
                            relationship.RelatedObjects.Add(GetVersionedType(IfcTypeEnum.Entity, child));
                        }
                    }
                    else
                    {
                        relationship.RelatingStructure = GetVersionedType(IfcTypeEnum.Entity, parent);

                        foreach (var child in children)
                        {
                            relationship.RelatedElements.Add(GetVersionedType(IfcTypeEnum.Entity, child));
                        }
                    }

                    // A failure rolls back the whole relationship and is only printed; the method
                    // returns normally, so callers cannot tell whether the link was made.
                    txn.Commit();
                }
                catch (Exception ex)
                {
                    txn.RollBack();
                    Console.WriteLine($"Exception: {ex.Message}");
                }
            }
        }
    }
}
