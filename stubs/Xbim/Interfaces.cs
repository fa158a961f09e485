// Stand-in for the Xbim IFC interfaces: the members garlaFen's caches use.
using System.Collections.Generic;

namespace Xbim.Common
{
    public partial interface IPersistEntity { }

    public partial interface IEntityCollection : IEnumerable<IPersistEntity> { }
}

namespace Xbim.Ifc4.Interfaces
{
    public enum IfcSlabTypeEnum { FLOOR, ROOF, LANDING, BASESLAB, USERDEFINED, NOTDEFINED }

    public partial interface IIfcRoot : Xbim.Common.IPersistEntity
    {
        string GlobalId { get; }
    }

    public partial interface IIfcRoof : IIfcRoot { }

    public partial interface IIfcWall : IIfcRoot { }

    public partial interface IIfcSlab : IIfcRoot
    {
        IfcSlabTypeEnum? PredefinedType { get; }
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
