/*
 * Builds an Access database file at a chosen path from a SQLite source. It first creates the empty
 * file through ADOX, then issues one CREATE TABLE per source table, then copies each table's rows
 * in. Table names, column definitions and row data all come from the SQLiteDB instance, so both
 * sides follow its schema list. Creation must come before copying, because the copy's SELECT reads
 * the new table's column layout.
 */
using System;
using System.Data;
using System.Data.OleDb;

using ADOX;
using tordeNor;

namespace evsaRel
{
    class AccessDB
    {
        /// <summary>
        /// Source of table names, CREATE TABLE text and row data; every step in this class reads
        /// through it.
        /// </summary>
        tordeNor.SQLiteDB sqliteDB;
        string strDbPath;

        public AccessDB(tordeNor.SQLiteDB sqliteDB, string strDbPath)
        {
            this.sqliteDB = sqliteDB;
            this.strDbPath = strDbPath;
        }

        /// <summary>
        /// Any exception from either step yields false. A failure in CreateDB skips CopyData, while
        /// a failure midway through CopyData leaves the file with its tables created and the rows
        /// of earlier tables already inserted.
        /// </summary>
        public bool Convert()
        {
            try
            {
                CreateDB();
                CopyData();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        string GetConnectionString()
        {
            // The same string serves ADOX creation and both later OleDb connections, so all of
            // them address the one file at GetPath().
            return "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + GetPath() + "; Jet OLEDB:Engine Type=5";
        }

        void CreateAdoxDB()
        {
            Catalog catalog = new Catalog();
            catalog.Create(GetConnectionString());
            // The catalog's connection is closed right after creation so it does not stay open
            // while CreateDB opens its own connection to the same file.
            ADODB.Connection connection = catalog.ActiveConnection as ADODB.Connection;
            if (connection != null)
            {
                connection.Close();
            }
        }

        void CreateDB()
        {
            CreateAdoxDB();
            using (OleDbConnection conn = new OleDbConnection(GetConnectionString()))
            {
                conn.Open();

                // https://stackoverflow.com/questions/5532307/create-an-mdb-file-ms-access-without-adox-com
                // https://msdn.microsoft.com/en-us/library/windows/desktop/ee390005(v=vs.85).aspx
                // https://docs.microsoft.com/en-us/office/vba/language/reference/user-interface-help/supported-field-types
                foreach (string strTableName in sqliteDB.GetTableNames())
                {
                    // Each table's DDL comes whole from SQLiteDB.GetCreateTable; a schema row
                    // whose type code cannot be mapped throws there, which ends Convert with
                    // false.
                    using (OleDbCommand cmd = new OleDbCommand(sqliteDB.GetCreateTable(strTableName), conn))
                    {
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }

        void CopyData()
        {
            using (OleDbConnection conn = new OleDbConnection(GetConnectionString()))
            {
                using (OleDbCommand cmd = new OleDbCommand())
                {
                    conn.Open();
                    cmd.Connection = conn;

                    foreach (string strTableName in sqliteDB.GetTableNames())
                    {
                        DataSet dataSet = sqliteDB.ReadTable(strTableName);
                        DataTable dataTable = new DataTable();
                        // WHERE 1=0 returns no rows but still gives the adapter and command
                        // builder the new table's columns, from which the INSERT command is
                        // derived.
                        using (OleDbDataAdapter dataAdapter = new OleDbDataAdapter("SELECT * FROM [" + strTableName + "] WHERE 1=0;", conn))
                        {
                            using (OleDbCommandBuilder cmdBuilder = new OleDbCommandBuilder(dataAdapter))
                            {
                                // Bracket quoting lets table and column names with spaces or
                                // reserved words appear in the generated INSERT.
                                cmdBuilder.QuotePrefix = "[";
                                cmdBuilder.QuoteSuffix = "]";
                                dataAdapter.InsertCommand = cmdBuilder.GetInsertCommand(true);
                                // Filling from the empty query only sets up dataTable's columns,
                                // so imported rows are matched to them by column name.
                                dataAdapter.Fill(dataTable);

                                // https://support.microsoft.com/en-us/help/326685

                                foreach (DataRow row in dataSet.Tables[0].Rows)
                                {
                                    // Rows built by ReadTable are in Added state, and SetAdded
                                    // works only on unchanged rows, so AcceptChanges comes first;
                                    // ImportRow keeps the Added state, so Update sends one INSERT
                                    // per row.
                                    row.AcceptChanges();
                                    row.SetAdded();
                                    dataTable.ImportRow(row);
                                }
                                dataAdapter.Update(dataTable);
                            }
                        }
                    }
                }
            }
        }

        public string GetPath()
        {
            return strDbPath;
        }
    }
}
