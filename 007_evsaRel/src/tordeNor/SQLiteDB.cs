/*
 * Reads a SQLite file's column catalogue and table contents and turns them into Access DDL and
 * DataSets. The constructor loads the rows of a catalogue table, sorted by table name and column
 * number, into a list that GetTableNames, GetCreateTable and GetSchema all read; table names
 * therefore come from that list, not from SQLite's own table listing. ReadTable opens a fresh
 * connection per call and builds a DataTable by hand from a data reader, repairing date and double
 * values the reader cannot convert. IsSqliteDB is static and checks only the file header, so it
 * can run before any instance exists.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Text;

namespace tordeNor
{
    class SQLiteDB
    {
        private string strDbPath;
        /// <summary>
        /// Loaded once in the constructor and never refreshed; its order, by table and then column
        /// number, is what GetTableNames relies on to group tables.
        /// </summary>
        private List<SchemaRow> mdbSchemaTable;

        public SQLiteDB(string strDbPath)
        {
            this.strDbPath = strDbPath;
            // Runs at construction, so a file that lacks the catalogue table makes the constructor
            // throw.
            ReadSchemaTable();
        }

        private string GetConnectionString()
        {
            return "Data Source=" + strDbPath + ";Version=3;";
        }

        private void ReadSchemaTable()
        {
            using (SQLiteConnection conn = new SQLiteConnection(GetConnectionString(), true))
            {
                using (SQLiteDataAdapter dataAdapter = new SQLiteDataAdapter(SchemaRow.GetSelect(), conn))
                {
                    using (DataSet dataSet = new DataSet())
                    {
                        dataAdapter.Fill(dataSet);
                        // Only the first result table is used; each of its rows becomes one
                        // SchemaRow, and a type code SchemaRow cannot map throws here.
                        this.mdbSchemaTable = SchemaRow.ToList(dataSet.Tables[0]);
                    }
                }
            }
        }

        private string GetSelectAllFrom(string tableName)
        {
            // The name is wrapped in double quotes with any inner quote doubled, so a name a"b
            // becomes "a""b" and cannot end the identifier early.
            return "SELECT * FROM \"" + (tableName ?? "").Replace("\"", "\"\"") + "\";";
        }

        public DataSet ReadTable(string tableName)
        {
            using (SQLiteConnection conn = new SQLiteConnection(GetConnectionString(), true))
            {
                DataSet dataSet = new DataSet();
                // A statement that fails to execute, such as one naming an unknown table, comes
                // back as false and is raised as DataException; errors raised later while reading
                // rows propagate unchanged.
                if (!ReadTable(dataSet, conn, GetSelectAllFrom(tableName), tableName))
                {
                    throw new DataException("Cannot read table " + tableName + ".");
                }
                return dataSet;
            }
        }

        /// <summary>
        /// The value is taken as seconds after 1970-01-01 UTC and then shifted to local time; for
        /// example, 86400 gives 1970-01-02 00:00 UTC, expressed in the machine's time zone.
        /// </summary>
        DateTime UnixTimeStampToDateTime(double unixTimeStamp)
        {
            // Unix timestamp is seconds past epoch
            System.DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
            dtDateTime = dtDateTime.AddSeconds(unixTimeStamp).ToLocalTime();
            return dtDateTime;
        }

        bool ReadTable(DataSet dataSet, SQLiteConnection conn, string sqlCommand, string strTableName)
        {
            // The connection is opened only when needed, so a caller may pass one that is already
            // open.
            if (conn.State != ConnectionState.Open)
            {
                conn.Open();
            }

            using (SQLiteCommand cmd = new SQLiteCommand(sqlCommand, conn))
            {
                SQLiteDataReader reader = null;
                try
                {
                    reader = cmd.ExecuteReader();
                }
                catch (SQLiteException)
                {
                    return false;
                }

                using (reader)
                {
                    // The table takes the source table's name and is the only table
                    // ReadTable(string) puts in its DataSet, which is why CopyData reads
                    // Tables[0].
                    DataTable dataTable = new DataTable(strTableName);
                    dataSet.Tables.Add(dataTable);

                    // define the schema table

                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        // Columns take the reader's names and reported .NET types; each row's
                        // values are later stored into them by name.
                        DataColumn column = new DataColumn();
                        column.DataType = reader.GetFieldType(i);
                        column.ColumnName = reader.GetName(i);
                        dataTable.Columns.Add(column);
                    }

                    while (reader.Read())
                    {
                        // add row
                        DataRow row = dataTable.NewRow();

                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            Type fieldType = reader.GetFieldType(i);
                            string fieldName = reader.GetName(i);

                            object value = null;
                            try
                            {
                                // GetValue can throw FormatException when a stored value does not
                                // fit the declared type. For DateTime columns the raw value is
                                // then reread as an integer of Unix seconds; for any other type,
                                // value stays null.
                                value = reader.GetValue(i);
                            }
                            catch (System.FormatException)
                            {
                                if (fieldType == typeof(System.DateTime))
                                {
                                    long longDateTime = reader.GetInt64(i);
                                    value = UnixTimeStampToDateTime(longDateTime);
                                }
                            }

                            // float/double workaround reading comma separated numbers
                            if ((fieldType == typeof(System.Double)) && (value != System.DBNull.Value))
                            {
                                double val;
                                try
                                {
                                    val = reader.GetDouble(i);
                                }
                                catch (System.InvalidCastException)
                                {
                                    val = Double.Parse(reader.GetString(i).Replace(',', '.'), CultureInfo.InvariantCulture);
                                }
                                value = val;
                            }

                            row[fieldName] = value;
                        }

                        // Rows added this way stay in Added state until a caller accepts them.
                        dataTable.Rows.Add(row);
                    }
                }
            }

            return true;
        }

        public string GetPath()
        {
            return strDbPath;
        }

        public List<SchemaRow> GetSchema()
        {
            return mdbSchemaTable;
        }

        /// <summary>
        /// A name is emitted each time it differs from the previous row's, so each table appears
        /// once only because the schema list is sorted by table name; an empty schema gives an
        /// empty list.
        /// </summary>
        public List<string> GetTableNames()
        {
            var list = new List<string>();
            string prevTableName = null;
            foreach (SchemaRow row in mdbSchemaTable)
            {
                if (row.GetTableName() != prevTableName)
                {
                    prevTableName = row.GetTableName();
                    list.Add(prevTableName);
                }
            }
            return list;
        }

        /// <summary>
        /// Maps a catalogue type code and size to the SQL type text used in CREATE TABLE. Text-like
        /// codes carry the size, so dbText with size 50 gives TEXT(50); dbNull and any unlisted
        /// code throw ArgumentException.
        /// </summary>
        string GetMdbType(MdbDataTypeEnum type, int size)
        {
            string _type = "VOID";
            switch (type)
            {
                case MdbDataTypeEnum.dbBigInt:
                    _type = "INTEGER";
                    break;
                case MdbDataTypeEnum.dbBinary:
                    _type = "LONGBINARY";
                    break;
                case MdbDataTypeEnum.dbBoolean:
                    _type = "BIT";
                    break;
                case MdbDataTypeEnum.dbByte:
                    _type = "BYTE";
                    break;
                case MdbDataTypeEnum.dbChar:
                    _type = "TEXT(" + size.ToString() + ")";
                    break;
                case MdbDataTypeEnum.dbCurrency:
                    _type = "CURRENCY";
                    break;
                case MdbDataTypeEnum.dbDate:
                    _type = "DATE";
                    break;
                case MdbDataTypeEnum.dbDecimal:
                    _type = "DECIMAL";
                    break;
                case MdbDataTypeEnum.dbDouble:
                    _type = "DOUBLE";
                    break;
                case MdbDataTypeEnum.dbFloat:
                case MdbDataTypeEnum.dbSingle:
                    _type = "SINGLE";
                    break;
                case MdbDataTypeEnum.dbGUID:
                    _type = "TEXT(" + size.ToString() + ")";
                    break;
                case MdbDataTypeEnum.dbInteger:
                    // Size 2 gives SMALLINT and size 1 gives TINYINT; any other size, including
                    // the fallback -1, gives INTEGER.
                    _type = size == 2 ? "SMALLINT" : size == 1 ? "TINYINT" : "INTEGER";
                    break;
                case MdbDataTypeEnum.dbLong:
                    _type = "INTEGER";
                    break;
                case MdbDataTypeEnum.dbLongBinary:
                    _type = "LONGBINARY";
                    break;
                case MdbDataTypeEnum.dbMemo:
                    _type = "MEMO";
                    break;
                case MdbDataTypeEnum.dbNumeric:
                    _type = "NUMERIC";
                    break;
                case MdbDataTypeEnum.dbText:
                    _type = "TEXT(" + size.ToString() + ")";
                    break;
                case MdbDataTypeEnum.dbTime:
                    _type = "TIME";
                    break;
                case MdbDataTypeEnum.dbTimeStamp:
                    _type = "DATETIME";
                    break;
                case MdbDataTypeEnum.dbVarBinary:
                    _type = "LONGBINARY";
                    break;
                default:
                    throw new ArgumentException();
            }
            return _type;
        }

        /// <summary>
        /// Columns are appended in schema-list order, that is, by column number. For example, a
        /// table T with rows (Id, dbLong, required) and (Name, dbText, 50) gives CREATE TABLE [T]
        /// ([Id] INTEGER NOT NULL, [Name] TEXT(50));.
        /// </summary>
        public string GetCreateTable(string tableName)
        {
            string createTable = "CREATE TABLE [" + tableName + "] (";
            bool firstColumn = true;
            foreach (SchemaRow row in mdbSchemaTable)
            {
                if (row.GetTableName() == tableName)
                {
                    createTable += (firstColumn ? "[" : ", [") + row.GetColumnName() + "] " + GetMdbType(row.GetMdbType(), row.GetSize());
                    if (row.IsRequired())
                    {
                        createTable += " NOT NULL";
                    }
                    firstColumn = false;
                }
            }
            return createTable += ");";
        }

        /// <summary>
        /// Compares the file's first bytes with the fixed signature array; a file shorter than the
        /// array, a path that cannot be opened, or any other exception gives false.
        /// FileShare.ReadWrite lets the check open a file that another process holds open for
        /// writing.
        /// </summary>
        public static bool IsSqliteDB(string path)
        {
            try
            {
                byte[] sqliteSignature = new byte[] {
                    0x53, 0x51, 0x4C, 0x69, 0x74, 0x65, 0x20, 0x66, 0x6F, 0x72, 0x6D, 0x61, 0x74, 0x20, 0x33, 0x00 
                };
                using (FileStream fs = new FileStream(path, System.IO.FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    if (fs.Length < sqliteSignature.Length)
                    {
                        return false;
                    }
                    int nreaded = sqliteSignature.Length;
                    byte[] readed = new byte[nreaded];
                    fs.Read(readed, 0, nreaded);
                    return sqliteSignature.SequenceEqual(readed);
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
