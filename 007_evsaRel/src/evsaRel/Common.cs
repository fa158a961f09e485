/*
 * Reads a SQLite file that holds a column-schema table plus data tables. It exposes the schema as
 * SchemaRow objects, reads whole tables into DataSets, and builds CREATE TABLE statements from the
 * schema. The SQLiteDB constructor loads the schema once, so the file must contain that table
 * before any other call. Each SchemaRow turns its numeric TYPE code into an ADOX data type, and
 * SQLiteDB turns the same code into a DDL type name. Table-name listing and column order both rely
 * on the schema query's sort by table name, then NUMBER.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Globalization;

namespace evsaRel
{
	/// <summary>
	/// Values count up from dbNull = 0 to dbMemo = 12. dbGUID restarts at 15, so 13 and 14 have no
	/// member, and the members after it run from 16 to dbTimeStamp = 22.
	/// </summary>
	enum MdbDataTypeEnum
	{
		dbNull,//			0
		dbBoolean,
		dbByte,
		dbInteger,
		dbLong,
		dbCurrency,
		dbSingle,
		dbDouble,
		dbDate,
		dbBinary,
		dbText,
		dbLongBinary,
		dbMemo,
		dbGUID=15,
		dbBigInt,
		dbVarBinary,
		dbChar,
		dbNumeric,
		dbDecimal,
		dbFloat,
		dbTime,
		dbTimeStamp
	}

	/// <summary>
	/// One column description from the schema table: owning table, position, name, type code, size,
	/// attributes and required flag.
	/// </summary>
	class SchemaRow
	{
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
		ADOX.DataTypeEnum type;
		MdbDataTypeEnum mdbType;
		int size;
		int attributes;
		bool required;

		/// <summary>
		/// Cells that are DBNull or not integers fall back to defaults: ordinal and size become -1,
		/// attributes 0 and required false. The type code falls back to 0 (dbNull), which has no
		/// case in ToDataTypeEnum, so such a row throws ArgumentException here.
		/// </summary>
		public SchemaRow(DataRow dataRow, DataColumnCollection dataColumns)
		{
			this.tableName = dataRow[dataColumns[TABLE_NAME]].ToString();
			int num;
			this.ordinal = (int.TryParse(dataRow[dataColumns[NUMBER]].ToString(), out num)) ? num : -1;
			this.columnName = dataRow[dataColumns[NAME]].ToString();
			this.size = (int.TryParse(dataRow[dataColumns[SIZE]].ToString(), out num)) ? num : -1;
			// The cast accepts any integer, so a code such as 13 becomes an undefined enum value
			// and throws in ToDataTypeEnum.
			this.mdbType = (MdbDataTypeEnum)((int.TryParse(dataRow[dataColumns[TYPE]].ToString(), out num)) ? num : 0);
			this.type = this.ToDataTypeEnum(this.mdbType, this.size);
			this.attributes = (int.TryParse(dataRow[dataColumns[ATTRIBUTES]].ToString(), out num)) ? num : 0;
			this.required = (int.TryParse(dataRow[dataColumns[REQUIRED]].ToString(), out num)) ? (num != 0) : false;
		}

		public string GetTableName ()
		{
			return this.tableName;
		}

		public string GetColumnName ()
		{
			return columnName;
		}

		public ADOX.DataTypeEnum GetDataType()
		{
			return type;
		}

		public MdbDataTypeEnum GetMdbType()
		{
			return mdbType;
		}

		public int GetSize ()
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

		public int GetOrdinal ()
		{
			return ordinal;
		}

		public override string ToString ()
		{
			return tableName + ", " + ordinal + ", " + columnName + ", " + type + ", " + size + ", " + attributes + ", " +required;
		}

		public static string GetSelect()
		{
			// The sort by table name, then column number, is what GetTableNames and GetCreateTable
			// rely on for grouping and column order.
			return "SELECT * FROM [" + SCHEMA_TABLE + "] ORDER BY [" + TABLE_NAME + "], [" + NUMBER + "];";
		}

		public static List<SchemaRow> ToList(DataTable dataTable)
		{
			List<SchemaRow> list = new List<SchemaRow>();
			foreach (DataRow dataRow in dataTable.Rows)
			{
				list.Add(new SchemaRow(dataRow, dataTable.Columns));
			}
			return list;
		}

		/// <summary>
		/// Several codes share one ADOX type: dbText and dbMemo both give adLongVarWChar, and
		/// dbLongBinary and dbVarBinary both give adLongVarBinary. dbNull and undefined codes throw
		/// ArgumentException.
		/// </summary>
		ADOX.DataTypeEnum ToDataTypeEnum(MdbDataTypeEnum val, int size)
		{
			ADOX.DataTypeEnum ret = ADOX.DataTypeEnum.adEmpty;
			switch(val)
			{
				case MdbDataTypeEnum.dbBigInt			: ret = ADOX.DataTypeEnum.adBigInt			; break;
				case MdbDataTypeEnum.dbBinary			: ret = ADOX.DataTypeEnum.adBinary			; break;
				case MdbDataTypeEnum.dbBoolean			: ret = ADOX.DataTypeEnum.adBoolean			; break;
				case MdbDataTypeEnum.dbByte				: ret = ADOX.DataTypeEnum.adTinyInt			; break;
				case MdbDataTypeEnum.dbChar				: ret = ADOX.DataTypeEnum.adChar			; break;
				case MdbDataTypeEnum.dbCurrency			: ret = ADOX.DataTypeEnum.adCurrency		; break;
				case MdbDataTypeEnum.dbDate 			: ret = ADOX.DataTypeEnum.adDate			; break;
				case MdbDataTypeEnum.dbDecimal			: ret = ADOX.DataTypeEnum.adDecimal			; break;
				case MdbDataTypeEnum.dbDouble			: ret = ADOX.DataTypeEnum.adDouble			; break;
				case MdbDataTypeEnum.dbSingle			:
				case MdbDataTypeEnum.dbFloat 			: ret = ADOX.DataTypeEnum.adSingle			; break;
				case MdbDataTypeEnum.dbGUID				: ret = ADOX.DataTypeEnum.adGUID			; break;
				// Size picks the width: a size of 2 gives adSmallInt, and any other size, e.g. 4
				// or -1, gives adInteger.
				case MdbDataTypeEnum.dbInteger			: ret = (size==2)?ADOX.DataTypeEnum.adSmallInt:ADOX.DataTypeEnum.adInteger		; break;
				case MdbDataTypeEnum.dbLong				: ret = ADOX.DataTypeEnum.adInteger			; break;
				case MdbDataTypeEnum.dbLongBinary		: ret = ADOX.DataTypeEnum.adLongVarBinary	; break;
				case MdbDataTypeEnum.dbMemo 			: ret = ADOX.DataTypeEnum.adLongVarWChar	; break;
				case MdbDataTypeEnum.dbNumeric 			: ret = ADOX.DataTypeEnum.adNumeric			; break;
				case MdbDataTypeEnum.dbText 			: ret = ADOX.DataTypeEnum.adLongVarWChar	; break;
				case MdbDataTypeEnum.dbTime 			: ret = ADOX.DataTypeEnum.adDBTime			; break;
				case MdbDataTypeEnum.dbTimeStamp		: ret = ADOX.DataTypeEnum.adDBTimeStamp		; break;
				case MdbDataTypeEnum.dbVarBinary 		: ret = ADOX.DataTypeEnum.adLongVarBinary	; break;
				default			: throw new System.ArgumentException();
			}
			return ret;
		}

		/// <summary>
		/// Of the types ToDataTypeEnum can produce, only adLongVarWChar and adLongVarBinary match.
		/// That means dbText, dbMemo, dbLongBinary and dbVarBinary columns count as variable
		/// length, while dbBinary does not.
		/// </summary>
		public bool IsVariableLength()
		{
			ADOX.DataTypeEnum type = this.GetDataType();
			return	(ADOX.DataTypeEnum.adVarNumeric		== type) ||
					(ADOX.DataTypeEnum.adVarChar		 == type) || 
					(ADOX.DataTypeEnum.adLongVarChar	== type) || 
					(ADOX.DataTypeEnum.adVarWChar		 == type) || 
					(ADOX.DataTypeEnum.adLongVarWChar	== type) || 
					(ADOX.DataTypeEnum.adVarBinary		 == type) || 
					(ADOX.DataTypeEnum.adLongVarBinary == type);
		}
	}

	class SQLiteDB
	{
		string strDbPath;
		List<SchemaRow> mdbSchemaTable;

		public SQLiteDB(string strDbPath)
		{
			this.strDbPath = strDbPath;
			// Loading in the constructor makes a file without the schema table fail at
			// construction rather than on first use.
			this.ReadSchemaTable();
		}

		string GetConnectionString()
		{
			return @"Data Source=" + this.strDbPath + ";Version=3;";
		}

		void ReadSchemaTable()
		{
			using (SQLiteConnection conn = new SQLiteConnection(GetConnectionString()))
			{
				using (SQLiteDataAdapter adp = new SQLiteDataAdapter(SchemaRow.GetSelect(), conn))
				{
					using (DataSet ds = new DataSet())
					{
						// Fill opens and closes the connection itself, and the query's result
						// lands in the first table of the DataSet.
						adp.Fill(ds);
						this.mdbSchemaTable = SchemaRow.ToList(ds.Tables[0]);
					}
				}
				return;
			}
		}

		string GetSelectAllFrom (string tableName)
		{
			// Double quotes inside the name are doubled so it stays one quoted identifier, e.g.
			// a"b becomes "a""b". A null name becomes "".
			return "SELECT * FROM \"" + (tableName ?? string.Empty).Replace("\"", "\"\"") + "\";";
		}

		/// <summary>
		/// Each call uses its own connection, which the using block disposes after the rows are
		/// copied.
		/// </summary>
		public DataSet ReadTable (string tableName)
		{
			using (SQLiteConnection conn = new SQLiteConnection(GetConnectionString()))
			{
				DataSet dataSet = new DataSet();
				// A failed query throws here instead of returning a DataSet with no tables.
				if (!ReadTable(dataSet, conn, GetSelectAllFrom(tableName), tableName))
				{
					throw new DataException("Cannot read table " + tableName + ".");
				}
				return dataSet;
			}
		}

		/// <summary>
		/// Returns false only when ExecuteReader raises SQLiteException. Other errors, including
		/// those from reading rows, propagate. The DataTable is added to the DataSet only after the
		/// query succeeds.
		/// </summary>
		bool ReadTable (DataSet dataSet, SQLiteConnection conn, string sqlCommand, string strTableName)
		{
			if (conn.State != ConnectionState.Open)
			{
				conn.Open();
			}
			using(SQLiteCommand sqlite_cmd = new SQLiteCommand (sqlCommand, conn))
			{
				SQLiteDataReader sqlite_read = null;
				try
				{
					sqlite_read = sqlite_cmd.ExecuteReader();
				}
				catch (SQLiteException)
				{
					return false;
				}
				using (sqlite_read)
				{
					DataTable dataTable = new DataTable(strTableName);
					dataSet.Tables.Add(dataTable); // テーブルの作成

					// 列作成
					for (int i = 0; i < sqlite_read.FieldCount; i++)
					{
						DataColumn dataColumn = new DataColumn();

						// Column types come from the reader's reported field types, and each row
						// value is later assigned by column name into these typed columns.
						dataColumn.DataType = sqlite_read.GetFieldType(i);
						dataColumn.ColumnName = sqlite_read.GetName(i);

						dataTable.Columns.Add(dataColumn);
					}

					while (sqlite_read.Read())
					{
						DataRow dataRow = dataTable.NewRow(); // 行作成
						for (int i = 0; i < sqlite_read.FieldCount; i++)
						{
							Type fieldType = sqlite_read.GetFieldType(i);
							object val = sqlite_read.GetValue(i);
							string fieldName = sqlite_read.GetName(i);
							// Double columns may hold text values that make GetDouble throw
							// InvalidCastException. The fallback takes a comma or a dot as the decimal
							// mark in any culture and throws FormatException if it is not numeric.
							if (fieldType == typeof(double))
							{
								if( val != System.DBNull.Value )
								{
									double d;
									try
									{
										d = sqlite_read.GetDouble(i);
									}
									catch (System.InvalidCastException)
									{
										// For example, the text "3,5" becomes "3.5" and parses to
										// 3.5 under the invariant culture.
										d = double.Parse( sqlite_read.GetString(i).Replace(',', '.'), CultureInfo.InvariantCulture );
									}
									val = d;
								}
							}
							dataRow[fieldName] = val;
						}
						dataTable.Rows.Add(dataRow); // 行追加
					}
				}
			}
			return true;
		}

		public string GetPath ()
		{
			return strDbPath;
		}

		public List<SchemaRow> GetSchema()
		{
			// Returns the cached list itself, so changes made by a caller affect later
			// GetTableNames and GetCreateTable calls.
			return this.mdbSchemaTable;
		}

		public List<string> GetTableNames()
		{
			// Only adjacent duplicates are removed, which works because the schema is sorted by
			// table name: A, A, B gives [A, B].
			string prevName = null;
			var names = new List<string>();
			foreach( var x in this.mdbSchemaTable)
			{
				if (x.GetTableName() != prevName)
				{
					prevName = x.GetTableName();
					names.Add(prevName);
				}
			}
			return names;
		}

		/// <summary>
		/// Produces DDL type names. The "VOID" initial value is never returned, because every
		/// unlisted code throws. Text-like codes embed the size as read, so a missing size gives
		/// TEXT(-1).
		/// </summary>
		string GetMdbType(MdbDataTypeEnum type, int size)
		{
			string ret = "VOID";
			switch (type)
			{
				case MdbDataTypeEnum.dbBigInt	: ret = "INTEGER"				;break;
				case MdbDataTypeEnum.dbBinary	: ret = "LONGBINARY"			;break;
				case MdbDataTypeEnum.dbBoolean	: ret = "BIT"					;break;
				case MdbDataTypeEnum.dbByte		: ret = "BYTE"					;break;
				case MdbDataTypeEnum.dbChar		: ret = "TEXT(" + size + ")"	;break;
				case MdbDataTypeEnum.dbCurrency	: ret = "CURRENCY"				;break;
				case MdbDataTypeEnum.dbDate		: ret = "DATE"					;break;
				case MdbDataTypeEnum.dbDecimal	: ret = "DECIMAL"				;break;
				case MdbDataTypeEnum.dbDouble	: ret = "DOUBLE"				;break;
				case MdbDataTypeEnum.dbSingle	:
				case MdbDataTypeEnum.dbFloat	: ret = "SINGLE"				;break;
				case MdbDataTypeEnum.dbGUID		: ret = "TEXT(" + size + ")"	;break;
				// A size of 2 gives SMALLINT, 1 gives TINYINT, and anything else gives INTEGER.
				case MdbDataTypeEnum.dbInteger	: ret = (size==2)?"SMALLINT":((size==1)?"TINYINT":"INTEGER")		;break;
				case MdbDataTypeEnum.dbLong		: ret = "INTEGER"				;break;
				case MdbDataTypeEnum.dbLongBinary:ret = "LONGBINARY"			;break;
				case MdbDataTypeEnum.dbMemo		: ret = "MEMO"					;break;
				case MdbDataTypeEnum.dbNumeric	: ret = "NUMERIC"				;break;
				case MdbDataTypeEnum.dbText		: ret = "TEXT(" + size + ")"	;break;
				case MdbDataTypeEnum.dbTime		: ret = "TIME"					;break;
				case MdbDataTypeEnum.dbTimeStamp:ret = "DATETIME"				;break;
				case MdbDataTypeEnum.dbVarBinary:ret = "LONGBINARY"				;break;
				default			: throw new System.ArgumentException();
			}
			return ret;
		}

		/// <summary>
		/// Scans the whole schema and emits matching columns in their stored order. For example, Id
		/// (dbLong, required) and Name (dbText, size 50) give CREATE TABLE [T] ([Id] INTEGER NOT
		/// NULL, [Name] TEXT(50));. A name with no schema rows gives CREATE TABLE [X] ();.
		/// </summary>
		public string GetCreateTable(string tableName)
		{
			string ret = "CREATE TABLE [" + tableName + "] (";
			bool bIsFirst = true;
			foreach (SchemaRow sr in this.mdbSchemaTable)
			{
				if (sr.GetTableName() == tableName)
				{
					ret += (bIsFirst?"[":", [") + sr.GetColumnName() + "] " + this.GetMdbType(sr.GetMdbType(),sr.GetSize());
					if (sr.IsRequired())
					{
						ret += " NOT NULL";
					}
					bIsFirst = false;
				}
			}
			ret += ");";
			return ret;
		}
	}
}
