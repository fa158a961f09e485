/*
 * Describes one column of one table as recorded in a catalogue table inside the SQLite file, and
 * maps its stored type code to an ADOX type value. ToList turns every row of the catalogue query
 * into a SchemaRow; the query from GetSelect sorts by table name and column number, an order
 * SQLiteDB depends on. Each instance is filled once in its constructor and is read only through
 * getters afterwards. SQLiteDB turns the raw code into DDL text, while the ADOX value derived here
 * feeds GetDataType and IsVariableLength.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

using ADOX;

namespace tordeNor
{
    /// <summary>
    /// Type codes as stored in the catalogue's TYPE column; values are cast straight from that
    /// integer, so 0 and the gaps 13 and 14 have no mapping and make both type switches throw.
    /// </summary>
    enum MdbDataTypeEnum
    {
        dbNull = 0,           // Null value
        dbBoolean = 1,       // True or False
        dbByte = 2,            // 1 byte, 0..255
        dbInteger = 3,        // 2 bytes, -32,768..32,767
        dbLong = 4,            // 4 bytes, -2,147,483,648..2,147,483,647
        dbCurrency = 5,   // 8 bytes, -922,337,203,685,477.5808..922,337,203,685,477.5807
        dbSingle = 6,       // 4 bytes, -3.402823E38..-1.401298E-45
        dbDouble = 7,       // 8 bytes, -1.79769313486232E308..-4.94065645841247E-324
        dbDate = 8,           // 8 bytes, Jan 1, 100..Dec 31, 9999
        dbBinary = 9,
        dbText = 10,         // Between 0 and 255 characters
        dbLongBinary = 11, // 2 gigabytes
        dbMemo = 12,        // 1 GB de texto o 64000 caracteres si se accesa a través de ODBC.
        dbGUID = 15,

        dbBigInt = 16,   // 8 bytes
        dbVarBinary = 17,
        dbChar = 18,       // Between 0 and 255 characters
        dbNumeric = 19,  // Exact numeric data type
        dbDecimal = 20,  // Exact numeric data type
        dbFloat = 21,
        dbTime = 22,      // "hh:mm:ss"
        dbTimeStamp = 23 // "yyyy-mm-dd hh:mm:ss"
    }

    class SchemaRow
    {
        /// <summary>
        /// Catalogue table and column names; the constructor looks up all seven columns by these
        /// names, so a catalogue missing any of them makes construction throw.
        /// </summary>
        const string SCHEMA_TABLE = "MdbSchemaTableColumns";
        const string TABLE_NAME = "TABLE_NAME";
        const string NUMBER = "NUMBER";
        const string NAME = "NAME";
        const string TYPE = "TYPE";
        const string SIZE = "SIZE";
        const string ATTRIBUTES = "ATTRIBUTES";
        const string REQUIRED = "REQUIRED";

        string tableName;
        int ordinal;
        string columnName;
        /// <summary>
        /// Holds the ADOX value derived from mdbType, while mdbType keeps the stored code itself.
        /// </summary>
        DataTypeEnum type;
        MdbDataTypeEnum mdbType;
        int size;
        int attributes;
        bool required;

        /// <summary>
        /// Every field goes through ToString and TryParse, so numbers stored as integers or as text
        /// both work. Null or unparsable values fall back: ordinal and size to -1, type to 0,
        /// attributes to 0, required to false. REQUIRED is true for any nonzero integer, such as
        /// "1" or "-1".
        /// </summary>
        public SchemaRow(DataRow dataRow, DataColumnCollection dataColumns)
        {
            tableName = dataRow[dataColumns[TABLE_NAME]].ToString();
            int val;
            ordinal = Int32.TryParse(dataRow[dataColumns[NUMBER]].ToString(), out val) ? val : -1;
            columnName = dataRow[dataColumns[NAME]].ToString();
            size = Int32.TryParse(dataRow[dataColumns[SIZE]].ToString(), out val) ? val : -1;
            // The cast accepts any integer, so an undefined code, or the fallback 0, passes here
            // and fails only in ToDataTypeEnum on the next line.
            mdbType = (MdbDataTypeEnum)(Int32.TryParse(dataRow[dataColumns[TYPE]].ToString(), out val) ? val : 0);
            type = ToDataTypeEnum(mdbType, size);
            attributes = Int32.TryParse(dataRow[dataColumns[ATTRIBUTES]].ToString(), out val) ? val : 0;
            required = Int32.TryParse(dataRow[dataColumns[REQUIRED]].ToString(), out val) ? val != 0 : false;
        }

        public string GetTableName()
        {
            return tableName;
        }

        public string GetColumnName()
        {
            return columnName;
        }

        public DataTypeEnum GetDataType()
        {
            return type;
        }

        public MdbDataTypeEnum GetMdbType()
        {
            return mdbType;
        }

        public int GetSize()
        {
            return size;
        }

        public int GetAttributes()
        {
            return attributes;
        }

        public bool IsRequired()
        {
            return required;
        }

        public int GetOrdinal()
        {
            return ordinal;
        }

        public override string ToString()
        {
            // Prints the derived ADOX type, not the stored code.
            return tableName + ", " + ordinal.ToString() + ", " + columnName + ", " + type.ToString() + ", " + size.ToString() + ", " + attributes.ToString() + ", " + required.ToString();
        }

        public static string GetSelect()
        {
            // Sorting by table name and then column number lets SQLiteDB.GetTableNames group
            // tables in one pass and lets GetCreateTable emit columns in order.
            return "SELECT * FROM [" + SCHEMA_TABLE + "] ORDER BY [" + TABLE_NAME + "], [" + NUMBER + "];";
        }

        public static List<SchemaRow> ToList(DataTable dataTable)
        {
            var list = new List<SchemaRow>();
            foreach (DataRow row in dataTable.Rows)
            {
                list.Add(new SchemaRow(row, dataTable.Columns));
            }
            return list;
        }

        /// <summary>
        /// dbText and dbMemo both map to adLongVarWChar, and dbInteger depends on size: 2 gives
        /// adSmallInt, any other size adInteger. Unknown codes throw ArgumentException.
        /// </summary>
        DataTypeEnum ToDataTypeEnum(MdbDataTypeEnum val, int size)
        {
            DataTypeEnum type = DataTypeEnum.adEmpty;
            switch (val)
            {
                case MdbDataTypeEnum.dbBigInt:
                    type = DataTypeEnum.adBigInt;
                    break;
                case MdbDataTypeEnum.dbBinary:
                    type = DataTypeEnum.adBinary;
                    break;
                case MdbDataTypeEnum.dbBoolean:
                    type = DataTypeEnum.adBoolean;
                    break;
                case MdbDataTypeEnum.dbByte:
                    type = DataTypeEnum.adTinyInt;
                    break;
                case MdbDataTypeEnum.dbChar:
                    type = DataTypeEnum.adChar;
                    break;
                case MdbDataTypeEnum.dbCurrency:
                    type = DataTypeEnum.adCurrency;
                    break;
                case MdbDataTypeEnum.dbDate:
                    type = DataTypeEnum.adDate;
                    break;
                case MdbDataTypeEnum.dbDecimal:
                    type = DataTypeEnum.adDecimal;
                    break;
                case MdbDataTypeEnum.dbDouble:
                    type = DataTypeEnum.adDouble;
                    break;
                case MdbDataTypeEnum.dbFloat:
                case MdbDataTypeEnum.dbSingle:
                    type = DataTypeEnum.adSingle;
                    break;
                case MdbDataTypeEnum.dbGUID:
                    type = DataTypeEnum.adGUID;
                    break;
                case MdbDataTypeEnum.dbInteger:
                    type = (size == 2) ? DataTypeEnum.adSmallInt : DataTypeEnum.adInteger;
                    break;
                case MdbDataTypeEnum.dbLong:
                    type = DataTypeEnum.adInteger;
                    break;
                case MdbDataTypeEnum.dbLongBinary:
                    type = DataTypeEnum.adLongVarBinary;
                    break;
                case MdbDataTypeEnum.dbMemo:
                    type = DataTypeEnum.adLongVarWChar;
                    break;
                case MdbDataTypeEnum.dbNumeric:
                    type = DataTypeEnum.adNumeric;
                    break;
                case MdbDataTypeEnum.dbText:
                    type = DataTypeEnum.adLongVarWChar;
                    break;
                case MdbDataTypeEnum.dbTime:
                    type = DataTypeEnum.adDBTime;
                    break;
                case MdbDataTypeEnum.dbTimeStamp:
                    type = DataTypeEnum.adDBTimeStamp;
                    break;
                case MdbDataTypeEnum.dbVarBinary:
                    type = DataTypeEnum.adLongVarBinary;
                    break;
                default:
                    throw new ArgumentException();
            }
            return type;
        }

        /// <summary>
        /// Given ToDataTypeEnum's mapping, only dbText, dbMemo, dbLongBinary and dbVarBinary
        /// columns return true; every other mapped code yields a fixed-length ADOX type.
        /// </summary>
        public bool IsVariableLength()
        {
            DataTypeEnum adoxDataType = GetDataType();
            return adoxDataType == DataTypeEnum.adVarNumeric ||
                   adoxDataType == DataTypeEnum.adVarChar ||
                   adoxDataType == DataTypeEnum.adLongVarChar ||
                   adoxDataType == DataTypeEnum.adVarWChar ||
                   adoxDataType == DataTypeEnum.adLongVarWChar ||
                   adoxDataType == DataTypeEnum.adVarBinary ||
                   adoxDataType == DataTypeEnum.adLongVarBinary;
        }
    }
}
