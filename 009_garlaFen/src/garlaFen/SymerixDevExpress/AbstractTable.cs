/*
 * Loads a database table into a list of typed row objects and runs single non-query commands
 * against a connection string. AbstractTable<R> keeps a reader, a table name and one row list;
 * Read gets a connection and an adapter from static TableReader factories, fills a DataSet with
 * the GetSelect query, and hands each DataRow to the subclass's NewRow. The parameterless and
 * reader overloads both end in the connection-string overload. TableColumn pairs a column name
 * with a primary-key flag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;

namespace garlaFen.SymerixDevExpress
{

    public class TableColumn
    {
        private string name;
        private bool isPrimaryKey;

        public TableColumn(string name, bool isPrimaryKey)
        {
            this.name = name;
            this.isPrimaryKey = isPrimaryKey;
        }

        public string GetName()
        {
            return name;
        }

        public bool IsPrimaryKey()
        {
            return isPrimaryKey;
        }
    }

    public abstract class AbstractTable<R> where R : ITableRow
    {
        //********************************************************************

        private TableReader rd;
        private string name;
        private List<R> rows;

        //********************************************************************

        public AbstractTable(TableReader rd, string name)
        {
            // Both arguments are required: either being null throws an ArgumentNullException with
            // no parameter name, and no field is set.
            if (rd == null || name == null)
            {
                throw new ArgumentNullException();
            }
            else
            {
                this.rd = rd;
                this.name = name;
                // The list is created once here and later refilled in place by ToList, so a list
                // taken from GetRows before a Read shows the new rows afterwards.
                this.rows = new List<R>();
            }
        }

        //********************************************************************

        protected abstract R NewRow(DataRow dataRow, DataColumnCollection dataColumns);

        //********************************************************************

        public TableReader GetReader()
        {
            return rd;
        }

        public string GetName()
        {
            return name;
        }

        public virtual string GetSelect()
        {
            // Selects every column of the whole table, with the name in brackets so names
            // containing spaces still parse; for the name Walls it yields SELECT * FROM [Walls];
            // and subclasses may override it to narrow the query.
            return "SELECT * FROM [" + name + "];";
        }

        //********************************************************************

        public AbstractTable<R> Read(string connectionString)
        {
            // Any failure while loading goes on to the caller; the rows may then be stale or
            // partly filled.
            try
            {
                // The connection is not opened here because DbDataAdapter.Fill opens a closed
                // connection itself and closes it again when done.
                using (DbConnection conn = TableReader.NewConnection(connectionString))
                {
                    using (DbDataAdapter adapter = TableReader.NewDataAdapter(GetSelect(), conn))
                    {
                        using (DataSet set = new DataSet())
                        {
                            adapter.Fill(set);
                            // Only the first result set of the query is turned into rows.
                            rows = ToList(set.Tables[0]);
                        }
                    }
                }
            }
            catch
            {
                throw;
            }

            return this;
        }

        public virtual AbstractTable<R> Read(TableReader rd)
        {
            return Read(rd.GetConnectionString());
        }

        public virtual AbstractTable<R> Read()
        {
            return Read(GetReader());
        }

        /// <summary>
        ///     DELETE, SELECT, INSERT
        /// </summary>
        public bool ExecuteNonQuery(string sqlCommand, string connectionString)
        {
            try
            {
                using (DbConnection conn = TableReader.NewConnection(connectionString))
                {
                    // Unlike Read, this path opens the connection explicitly, since a DbCommand
                    // needs an open connection.
                    conn.Open();

                    using (DbCommand cmd = TableReader.NewCommand(sqlCommand, conn))
                    {
                        // Providers return the affected row count, or -1 for statements that
                        // report none, so only a count of zero or more gives true.
                        return cmd.ExecuteNonQuery() >= 0;
                    }
                }
            }
            catch (DbException ex)
            {
                // A database error shows its message and falls through to false; any other
                // exception is swallowed with the same false result.
                MessageBox.Show(ex.Message);
            }
            catch
            { }

            return false;
        }

        //********************************************************************

        public List<R> GetRows()
        {
            return rows;
        }

        private List<R> ToList(DataTable dataTable)
        {
            rows.Clear();

            foreach (DataRow dataRow in dataTable.Rows)
            {
                // Rows are appended in the DataTable's order, and each call also passes the
                // table's column collection to the subclass.
                rows.Add(NewRow(dataRow, dataTable.Columns));
            }

            return rows;
        }
    }
}
