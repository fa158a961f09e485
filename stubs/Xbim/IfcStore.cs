// Stand-in for Xbim's IfcStore: an in-memory model with transactions, read from the plain STEP text of an IFC file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xbim.Common;
using Xbim.Common.Metadata;
using Xbim.Common.Step21;
using Xbim.Ifc4;

namespace Xbim.Ifc
{
    public class IfcStore
    {
        // Attributes read from the file, by position; every other rooted entity gives GlobalId, Name, Description.
        private static readonly Dictionary<string, string> StepAttributes = new Dictionary<string, string>
        {
            { "IFCSLAB", "GlobalId,,Name,Description,,,,,PredefinedType" },
            { "IFCRELAGGREGATES", "GlobalId,,Name,Description,RelatingObject,RelatedObjects" },
            { "IFCRELCONTAINEDINSPATIALSTRUCTURE", "GlobalId,,Name,Description,RelatedElements,RelatingStructure" },
        };

        private readonly List<IPersistEntity> _instances = new List<IPersistEntity>();
        private Transaction _transaction;

        public XbimSchemaVersion SchemaVersion { get; }
        public ExpressMetaData Metadata { get; }
        public IEntityCollection Instances { get; }

        private IfcStore(XbimSchemaVersion schemaVersion)
        {
            SchemaVersion = schemaVersion;
            Metadata = new ExpressMetaData(schemaVersion);
            Instances = new EntityCollection(this);
        }

        public ITransaction BeginTransaction(string name)
        {
            if (_transaction != null)
                throw new InvalidOperationException("A transaction is already open");
            return _transaction = new Transaction(this);
        }

        /// <summary>Reads the project, spatial elements, products and their relationships from an IFC (STEP) file.</summary>
        public static IfcStore Open(string path)
        {
            // Xbim's Open also reads ifcXML and zipped IFC files, but this reads the file as plain
            // STEP text only. It keeps just the entities derived from IfcRoot whose type the
            // schema metadata knows, so owner histories, placements and other resource entities
            // are never read and stay null.
            string text = File.ReadAllText(path);
            var schema = Regex.Match(text, @"FILE_SCHEMA\s*\(\s*\(\s*'([^']*)'", RegexOptions.IgnoreCase).Groups[1].Value.ToUpperInvariant();
            var store = new IfcStore(schema == "IFC2X3" ? XbimSchemaVersion.Ifc2X3 : schema == "IFC4" ? XbimSchemaVersion.Ifc4
                : schema == "IFC4X1" ? XbimSchemaVersion.Ifc4x1 : schema.StartsWith("IFC4X3") ? XbimSchemaVersion.Ifc4x3 : XbimSchemaVersion.Unsupported);

            var read = new Dictionary<int, (IfcRoot Entity, List<object> Values)>();
            foreach (var record in Records(text.Substring(Math.Max(0, text.IndexOf("DATA;", StringComparison.Ordinal)))))
            {
                var m = Regex.Match(record, @"^\s*#(\d+)\s*=\s*(\w+)\s*(\(.*\))\s*$", RegexOptions.Singleline);
                var type = m.Success ? store.Metadata.ExpressType(m.Groups[2].Value) : null;
                if (type == null || !typeof(IfcRoot).IsAssignableFrom(type.Type))
                    continue;
                int pos = 0;
                var entity = (IfcRoot)Activator.CreateInstance(type.Type);
                store.Add(entity);
                read[int.Parse(m.Groups[1].Value)] = (entity, (List<object>)Value(m.Groups[3].Value, ref pos));
            }

            foreach (var pair in read.Values)
            {
                StepAttributes.TryGetValue(pair.Entity.GetType().Name.ToUpperInvariant(), out var names);
                // Only GlobalId, Name and Description are set, plus the listed attributes of the
                // three types in StepAttributes. Numeric values come back null from Value, so
                // attributes such as Elevation are never filled. Xbim reads every attribute.
                var attributes = (names ?? "GlobalId,,Name,Description").Split(',');
                for (int i = 0; i < attributes.Length && i < pair.Values.Count; i++)
                {
                    var property = attributes[i].Length > 0 ? pair.Entity.GetType().GetProperty(attributes[i]) : null;
                    if (property == null)
                        continue;
                    var value = pair.Values[i];
                    if (value is List<object> items)
                    {
                        var list = (IList)property.GetValue(pair.Entity);
                        var itemType = property.PropertyType.GetGenericArguments()[0];
                        foreach (var item in items.Select(o => Resolve(read, o)).Where(itemType.IsInstanceOfType))
                            list.Add(item);
                        continue;
                    }
                    var target = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                    if (target.IsEnum && value is string token)
                        value = Enum.GetNames(target).Contains(token.Trim('.')) ? Enum.Parse(target, token.Trim('.')) : null;
                    value = Resolve(read, value);
                    if (target.IsInstanceOfType(value))
                        property.SetValue(pair.Entity, value);
                }
            }
            return store;
        }

        // A reference gives the entity read under its number, or null; any other value is kept.
        private static object Resolve(Dictionary<int, (IfcRoot Entity, List<object> Values)> read, object value)
        {
            if (!(value is int label))
                return value;
            return read.TryGetValue(label, out var pair) ? pair.Entity : null;
        }

        // The records of the DATA section, split at the semicolons outside of strings.
        private static IEnumerable<string> Records(string data)
        {
            bool quoted = false;
            int start = data.IndexOf(';') + 1;
            for (int i = start; i < data.Length; i++)
            {
                if (data[i] == '\'')
                    quoted = !quoted;
                else if (data[i] == ';' && !quoted)
                {
                    yield return data.Substring(start, i - start);
                    start = i + 1;
                }
            }
        }

        // One parameter: a list, a quoted string, a reference (its number), an enum (.NAME.), a typed value (its
        // inner value); anything else ($, *, numbers) is null.
        private static object Value(string s, ref int i)
        {
            while (char.IsWhiteSpace(s[i])) i++;
            if (s[i] == '(')
            {
                var list = new List<object>();
                for (i++; ; i++)
                {
                    while (char.IsWhiteSpace(s[i])) i++;
                    if (s[i] == ')') { i++; return list; }
                    list.Add(Value(s, ref i));
                    while (char.IsWhiteSpace(s[i])) i++;
                    if (s[i] == ')') { i++; return list; }
                }
            }
            if (s[i] == '\'')
            {
                var sb = new StringBuilder();
                // A doubled quote stands for one quote; a single one ends the string.
                for (i++; !(s[i] == '\'' && s[++i] != '\''); i++)
                    sb.Append(s[i]);
                return sb.ToString();
            }
            int start = i;
            while (",()".IndexOf(s[i]) < 0) i++;
            if (s[i] == '(')
                return ((List<object>)Value(s, ref i)).FirstOrDefault();
            string token = s.Substring(start, i - start).Trim();
            if (token.StartsWith("#"))
                return int.Parse(token.Substring(1));
            return token.StartsWith(".") ? token : null;
        }

        private void Add(IPersistEntity entity)
        {
            ((PersistEntity)entity).Model = this;
            _instances.Add(entity);
        }

        private class EntityCollection : IEntityCollection
        {
            private readonly IfcStore _store;

            public EntityCollection(IfcStore store)
            {
                _store = store;
            }

            public IPersistEntity New(Type type)
            {
                if (_store._transaction == null)
                    throw new InvalidOperationException("New instances need an open transaction");
                var entity = (IPersistEntity)Activator.CreateInstance(type);
                _store.Add(entity);
                return entity;
            }

            public IEnumerator<IPersistEntity> GetEnumerator() => _store._instances.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }

        // Keeps the instances made while it is open on Commit; RollBack (or Dispose without Commit) drops them.
        private class Transaction : ITransaction
        {
            private readonly IfcStore _store;
            private readonly int _start;

            public Transaction(IfcStore store)
            {
                _store = store;
                _start = store._instances.Count;
            }

            public void Commit()
            {
                if (_store._transaction == this)
                    _store._transaction = null;
            }

            public void RollBack()
            {
                if (_store._transaction != this)
                    return;
                // RollBack drops only the instances added since the transaction began, and
                // property changes made during it stay. Xbim undoes those changes as well.
                _store._instances.RemoveRange(_start, _store._instances.Count - _start);
                _store._transaction = null;
            }

            public void Dispose() => RollBack();
        }
    }
}
