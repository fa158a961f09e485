using System;
using Xbim.Common;
using Xbim.Common.Metadata;

namespace garlaFen.SymerixEyeshot
{
    public partial class IfcEntityFactory
    {
        public enum IfcVersion
        {
            IFC2X3,
            IFC4,
            IFC4X1,
            IFC4X3,
            Unknown
        }

        /// <summary>
        /// The value or entity of the model's own schema, as dynamic so that the setters bind to its concrete type
        /// </summary>
        private dynamic GetVersionedType(IfcTypeEnum kind, IPersistEntity entity = null)
        {
            switch (kind)
            {
                case IfcTypeEnum.ChangeAction:
                    return GetSchemaEnum(_ownerHistoryType, "ChangeAction", "ADDED");
                case IfcTypeEnum.ElementComposition:
                    return GetSchemaEnum(_siteType, "CompositionType", "ELEMENT");
                default:
                    return entity;
            }
        }

        // The named value of the enum that the schema's type uses for the attribute
        private static object GetSchemaEnum(ExpressType type, string attribute, string value)
        {
            Type enumType = type.Type.GetProperty(attribute).PropertyType;
            return Enum.Parse(Nullable.GetUnderlyingType(enumType) ?? enumType, value);
        }
    }
}
