// Stand-in for Xbim's common model types (entities, instance collection, transactions, schema metadata).
using System;
using System.Collections.Generic;
using System.Linq;
using Xbim.Common.Step21;
using Xbim.Ifc;

namespace Xbim.Common
{
    public partial interface IPersistEntity
    {
    }

    public partial interface IEntityCollection : IEnumerable<IPersistEntity>
    {
        IPersistEntity New(Type type);
    }

    public partial interface ITransaction : IDisposable
    {
        void Commit();
        void RollBack();
    }

    /// <summary>Base of the stand-in's entity classes; knows the model it belongs to.</summary>
    public abstract class PersistEntity : IPersistEntity
    {
        internal IfcStore Model;
    }
}

namespace Xbim.Common.Step21
{
    public enum XbimSchemaVersion
    {
        Ifc2X3,
        Ifc4,
        Ifc4x1,
        Ifc4x3,
        Unsupported
    }
}

namespace Xbim.Common.Metadata
{
    public class ExpressType
    {
        public Type Type { get; }

        internal ExpressType(Type type)
        {
            Type = type;
        }
    }

    public class ExpressMetaData
    {
        private readonly Dictionary<string, ExpressType> _types = new Dictionary<string, ExpressType>();

        /// <summary>The entity classes of a schema: those of Xbim.Ifc4, with Xbim.Ifc2x3's in their place for IFC2X3.</summary>
        internal ExpressMetaData(XbimSchemaVersion version)
        {
            string own = version == XbimSchemaVersion.Ifc2X3 ? "Xbim.Ifc2x3" : "Xbim.Ifc4";
            foreach (var t in typeof(PersistEntity).Assembly.GetTypes()
                .Where(t => !t.IsAbstract && typeof(PersistEntity).IsAssignableFrom(t) && (t.Namespace == "Xbim.Ifc4" || t.Namespace == own))
                .OrderBy(t => t.Namespace == own))
                _types[t.Name.ToUpperInvariant()] = new ExpressType(t);
        }

        public ExpressType ExpressType(string name)
        {
            _types.TryGetValue(name.ToUpperInvariant(), out var type);
            return type;
        }
    }
}
