// Stand-in for Xbim's IFC entity classes and interfaces: the types and attributes the spatial structure uses.
using System.Collections.Generic;
using System.Linq;
using Xbim.Common;
using Xbim.Ifc4.Interfaces;

namespace Xbim.Ifc4.Interfaces
{
    public enum IfcSlabTypeEnum { FLOOR, ROOF, LANDING, BASESLAB, USERDEFINED, NOTDEFINED }
    public enum IfcChangeActionEnum { NOCHANGE, MODIFIED, ADDED, DELETED, NOTDEFINED }
    public enum IfcElementCompositionEnum { COMPLEX, ELEMENT, PARTIAL }

    public partial interface IIfcRoot : IPersistEntity
    {
        string GlobalId { get; }
    }

    public partial interface IIfcProduct : IIfcRoot
    {
        IEnumerable<IPersistEntity> Decomposes { get; }
    }

    public partial interface IIfcSite : IIfcProduct { }
    public partial interface IIfcBuilding : IIfcProduct { }
    public partial interface IIfcBuildingStorey : IIfcProduct { }
    public partial interface IIfcWall : IIfcProduct { }
    public partial interface IIfcRoof : IIfcProduct { }

    public partial interface IIfcSlab : IIfcProduct
    {
        IfcSlabTypeEnum? PredefinedType { get; }
    }
}

namespace Xbim.Ifc4
{
    public abstract class IfcRoot : PersistEntity, IIfcRoot
    {
        public string GlobalId { get; set; }
        public IfcOwnerHistory OwnerHistory { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    public abstract class IfcProduct : IfcRoot, IIfcProduct
    {
        public IfcLocalPlacement ObjectPlacement { get; set; }

        /// <summary>The aggregations that hold this product as a part.</summary>
        public IEnumerable<IPersistEntity> Decomposes => Model.Instances.OfType<IfcRelAggregates>().Where(r => r.RelatedObjects.Contains(this));
    }

    public abstract class IfcSpatialStructureElement : IfcProduct
    {
        public IfcElementCompositionEnum CompositionType { get; set; }
    }

    public class IfcProject : IfcRoot { }
    public class IfcSite : IfcSpatialStructureElement, IIfcSite { }
    public class IfcBuilding : IfcSpatialStructureElement, IIfcBuilding { }

    public class IfcBuildingStorey : IfcSpatialStructureElement, IIfcBuildingStorey
    {
        public double Elevation { get; set; }
    }

    public class IfcWall : IfcProduct, IIfcWall { }
    public class IfcWallStandardCase : IfcWall { }
    public class IfcRoof : IfcProduct, IIfcRoof { }

    public class IfcSlab : IfcProduct, IIfcSlab
    {
        public IfcSlabTypeEnum? PredefinedType { get; set; }
    }

    public class IfcRelAggregates : IfcRoot
    {
        public IfcRoot RelatingObject { get; set; }
        public List<IfcRoot> RelatedObjects { get; } = new List<IfcRoot>();
    }

    public class IfcRelContainedInSpatialStructure : IfcRoot
    {
        public List<IfcProduct> RelatedElements { get; } = new List<IfcProduct>();
        public IfcSpatialStructureElement RelatingStructure { get; set; }
    }

    public class IfcOwnerHistory : PersistEntity
    {
        public IfcPersonAndOrganization OwningUser { get; set; }
        public IfcApplication OwningApplication { get; set; }
        public IfcChangeActionEnum? ChangeAction { get; set; }
        public int CreationDate { get; set; }
    }

    public class IfcPerson : PersistEntity
    {
        public string Identification { get; set; }
        public string GivenName { get; set; }
        public string FamilyName { get; set; }
    }

    public class IfcOrganization : PersistEntity
    {
        public string Identification { get; set; }
        public string Name { get; set; }
    }

    public class IfcPersonAndOrganization : PersistEntity
    {
        public PersistEntity ThePerson { get; set; }
        public PersistEntity TheOrganization { get; set; }
    }

    public class IfcApplication : PersistEntity
    {
        public PersistEntity ApplicationDeveloper { get; set; }
        public string Version { get; set; }
        public string ApplicationFullName { get; set; }
        public string ApplicationIdentifier { get; set; }
    }

    public abstract class IfcCoordinates : PersistEntity
    {
        public double X, Y, Z;

        public void SetXYZ(double x, double y, double z)
        {
            X = x; Y = y; Z = z;
        }
    }

    public class IfcCartesianPoint : IfcCoordinates { }
    public class IfcDirection : IfcCoordinates { }

    public class IfcAxis2Placement3D : PersistEntity
    {
        public IfcCartesianPoint Location { get; set; }
        public IfcDirection Axis { get; set; }
        public IfcDirection RefDirection { get; set; }
    }

    public class IfcLocalPlacement : PersistEntity
    {
        public IfcAxis2Placement3D RelativePlacement { get; set; }
    }
}

namespace Xbim.Ifc2x3
{
    // IFC2X3 names the identifier of people and organisations Id.
    public class IfcPerson : PersistEntity
    {
        public string Id { get; set; }
        public string GivenName { get; set; }
        public string FamilyName { get; set; }
    }

    public class IfcOrganization : PersistEntity
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}

namespace Xbim.Ifc4.GeometricModelResource
{
    internal static class NamespacePlaceholder_GeometricModelResource { }
}

namespace Xbim.Ifc4.GeometryResource
{
    internal static class NamespacePlaceholder_GeometryResource { }
}
