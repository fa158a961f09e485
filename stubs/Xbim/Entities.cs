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

    public partial interface IIfcRelContainedInSpatialStructure : IIfcRoot
    {
        IEnumerable<IIfcProduct> RelatedElements { get; }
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

    /// <summary>
    /// Decomposes here scans every instance of the model for IfcRelAggregates that list this
    /// product and yields them as IPersistEntity. In Xbim it is an inverse attribute typed as
    /// IIfcRelAggregates.
    /// </summary>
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

    public class IfcRelContainedInSpatialStructure : IfcRoot, IIfcRelContainedInSpatialStructure
    {
        public List<IfcProduct> RelatedElements { get; } = new List<IfcProduct>();
        public IfcSpatialStructureElement RelatingStructure { get; set; }

        IEnumerable<IIfcProduct> IIfcRelContainedInSpatialStructure.RelatedElements => RelatedElements;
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
        /// <summary>
        /// These are plain fields here, with no Coordinates or DirectionRatios list behind them as
        /// in Xbim, and SetXYZ sets just these three.
        /// </summary>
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

namespace Xbim.Ifc4.UtilityResource
{
    public partial struct IfcGloballyUniqueId
    {
        private const string Digits = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz_$";

        /// <summary>The compressed IFC form of a GUID: its 128 bits, in the order of its text form, as 22 base-64
        /// digits, most significant first; the first digit holds only the top 2 bits.</summary>
        public static string ConvertToBase64(System.Guid guid)
        {
            byte[] b = guid.ToByteArray();
            byte[] bits = { b[3], b[2], b[1], b[0], b[5], b[4], b[7], b[6], b[8], b[9], b[10], b[11], b[12], b[13], b[14], b[15] };
            var chars = new char[22];
            // Digit i holds bits 6i-4 to 6i+1 of the 128, counted from the top; those before bit 0 are zero.
            for (int i = 0; i < chars.Length; i++)
            {
                int value = 0;
                for (int bit = i * 6 - 4; bit < i * 6 + 2; bit++)
                    value = value << 1 | (bit >= 0 ? bits[bit >> 3] >> (7 - (bit & 7)) & 1 : 0);
                chars[i] = Digits[value];
            }
            return new string(chars);
        }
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
