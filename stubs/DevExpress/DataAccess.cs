// Stand-in for DevExpress DataAccess: result tables of a data source, read by column name.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DevExpress.DataAccess.Native.Sql;

namespace DevExpress.DataAccess.Sql.DataApi
{
    public partial interface IColumn
    {
        string Name { get; }
        T GetValue<T>(ResultRow row);
    }

    public partial interface ITable
    {
        IEnumerable<IColumn> Columns { get; }
    }
}

namespace DevExpress.DataAccess.Native.Sql
{
    using DevExpress.DataAccess.Sql.DataApi;

    public partial class ResultRow
    {
        internal readonly DataRow Row;

        public ResultRow(DataRow row) { Row = row; }
    }

    public partial class ResultColumn : IColumn
    {
        public ResultColumn(string name) { Name = name; }

        public string Name { get; }

        public T GetValue<T>(ResultRow row) => row.Row[Name] is DBNull ? default(T) : (T)row.Row[Name];
    }

    public partial class ResultTable : ITable
    {
        public ResultTable(DataTable table) { Columns = table.Columns.Cast<DataColumn>().Select(c => new ResultColumn(c.ColumnName)).ToList(); }

        public IEnumerable<IColumn> Columns { get; }
    }
}
