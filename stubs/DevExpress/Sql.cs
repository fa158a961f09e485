// Stand-in for the DevExpress SQL data source: runs its queries on SQLite or on the Access stand-in, as its connection string's XpoProvider names.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Linq;
using DevExpress.DataAccess.Native.Sql;
using DevExpress.DataAccess.Sql.DataApi;

namespace DevExpress.DataAccess.Sql
{
    public partial class CustomSqlQuery
    {
        public CustomSqlQuery(string name, string sql)
        {
            Name = name;
            Sql = sql;
        }

        public string Name { get; set; }
        public string Sql { get; set; }
    }

    public partial class TableQuery
    {
        public TableQuery(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public List<TableInfo> Tables { get; } = new List<TableInfo>();

        public TableInfo AddTable(string table)
        {
            TableInfo info = new TableInfo(table);
            Tables.Add(info);
            return info;
        }
    }

    public partial class TableInfo
    {
        public TableInfo(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public List<string> SelectedColumns { get; } = new List<string>();

        public void SelectColumns(params string[] columns)
        {
            SelectedColumns.AddRange(columns);
        }
    }

    public partial class SqlQueryCollection : List<CustomSqlQuery>
    {
        public bool ContainsName(string name)
        {
            return this.Any(q => q.Name == name);
        }
    }

    /// <summary>A named connection; its connection string is "XpoProvider=SQLite;..." or "XpoProvider=MSAccess;...".</summary>
    public partial class SqlDataConnection
    {
        public SqlDataConnection(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public string ConnectionString { get; set; }

        /// <summary>Takes the connection string of this name from the program's configuration, where it has one.</summary>
        public string CreateDataConnectionParameters()
        {
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[Name];
            if (settings != null)
                ConnectionString = settings.ConnectionString;
            return ConnectionString;
        }

        public DbConnection Open()
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder { ConnectionString = ConnectionString };
            string provider = (string)builder["XpoProvider"];
            builder.Remove("XpoProvider");
            DbConnection connection;
            // Only SQLite and MSAccess are opened here, and any other XpoProvider throws
            // NotSupportedException; DevExpress connects through many more providers.
            if (provider == "SQLite")
                connection = new SQLiteConnection(builder.ConnectionString);
            else if (provider == "MSAccess")
                connection = new Access.OleDb.OleDbConnection(builder.ConnectionString);
            else
                throw new NotSupportedException("XpoProvider " + provider);
            connection.Open();
            return connection;
        }
    }

    public partial class SqlDataSource
    {
        public SqlDataSource(string connectionName)
        {
            Connection = new SqlDataConnection(connectionName);
        }

        public string Name { get; set; }
        public SqlDataConnection Connection { get; }
        public SqlQueryCollection Queries { get; } = new SqlQueryCollection();

        /// <summary>The result of each query, by query name, from the last Fill.</summary>
        public Dictionary<string, ResultTable> Result { get; } = new Dictionary<string, ResultTable>();

        /// <summary>Runs every query and keeps its result.</summary>
        public void Fill()
        {
            Result.Clear();
            if (Queries.Count == 0)
                return;
            using (DbConnection connection = Connection.Open())
            {
                // Only CustomSqlQuery objects can be in Queries here, so a TableQuery is never
                // run. In DevExpress, TableQuery is a kind of SqlQuery and runs from Queries like
                // the others.
                foreach (CustomSqlQuery query in Queries)
                {
                    DataTable table = new DataTable(query.Name);
                    using (DbCommand command = connection.CreateCommand())
                    {
                        command.CommandText = query.Sql;
                        using (DbDataReader reader = command.ExecuteReader())
                            table.Load(reader);
                    }
                    Result[query.Name] = new ResultTable(table);
                }
            }
        }

        /// <summary>Runs the queries again once the connection is known, so the result columns follow the queries.</summary>
        public void RebuildResultSchema()
        {
            // DevExpress rebuilds only the result schema here, but this stub runs every query in
            // full and replaces Result. With no connection string it does nothing.
            if (Connection.ConnectionString != null)
                Fill();
        }
    }
}

namespace DevExpress.DataAccess.Sql.DataApi
{
    public partial interface ITable
    {
        IEnumerable<IColumn> Columns { get; }
    }

    public partial interface IColumn
    {
        string Name { get; }
        T GetValue<T>(ResultRow row);
    }
}

namespace DevExpress.DataAccess.Native.Sql
{
    public partial class ResultTable : ITable
    {
        private readonly List<ResultColumn> columns;

        public ResultTable(DataTable table)
        {
            Name = table.TableName;
            columns = table.Columns.Cast<DataColumn>().Select(c => new ResultColumn(c.ColumnName, c.Ordinal)).ToList();
            Rows = table.Rows.Cast<DataRow>().Select(r => new ResultRow(this, r.ItemArray)).ToList();
        }

        public string Name { get; }
        public IEnumerable<IColumn> Columns => columns;
        public List<ResultRow> Rows { get; }
    }

    public partial class ResultColumn : IColumn
    {
        private readonly int ordinal;

        public ResultColumn(string name, int ordinal)
        {
            Name = name;
            this.ordinal = ordinal;
        }

        public string Name { get; }

        /// <summary>The row's value of this column; a database NULL gives default(T).</summary>
        public T GetValue<T>(ResultRow row)
        {
            object value = row.Values[ordinal];
            return value is DBNull ? default(T) : (T)value;
        }
    }

    public partial class ResultRow
    {
        public ResultRow(ResultTable table, object[] values)
        {
            Table = table;
            Values = values;
        }

        public ResultTable Table { get; }
        public object[] Values { get; }
    }
}
