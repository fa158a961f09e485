/*
 * Moves rows between the SQLite tables Eigenschaften and Einbauluft and the matching typed tables
 * of RoomsReportDataSet, with one adapter class per table built on the same pattern. Each class
 * creates its connection, its SELECT command and its SQLiteDataAdapter lazily, the first time a
 * property needs them, using the connection string from the application settings. Fill and GetData
 * read every row with a single SELECT. Insert binds its arguments to the INSERT command by
 * position and runs it, opening the connection only when it is not already open. The Update
 * overloads hand DataRows to the data adapter, where an insert command is the only one configured.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;

namespace garlaFen.RoomsReportDataSetTableAdapters
{
    /// <summary>
    /// Reads and inserts rows of the nine-column Eigenschaften table.
    /// </summary>
    [DesignerCategory("code")]
    [ToolboxItem(true)]
    [DataObject(true)]
    [Designer("Microsoft.VSDesigner.DataSource.Design.TableAdapterDesigner, Microsoft.VSDesigner, Version=10.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    [System.ComponentModel.Design.HelpKeyword("vs.data.TableAdapter")]
    public class EigenschaftenTableAdapter : Component
    {
        /// <summary>
        /// Stays null until Adapter is first read. It then holds the table mapping and the insert
        /// command.
        /// </summary>
        private SQLiteDataAdapter _adapter;
        private SQLiteConnection _connection;
        private SQLiteTransaction _transaction;
        /// <summary>
        /// Has one element: index 0 is the full-table SELECT that Fill and GetData install as the
        /// adapter's select command.
        /// </summary>
        private SQLiteCommand[] _commandCollection;
        private bool _clearBeforeFill;

        public EigenschaftenTableAdapter()
        {
            // Defaults to true, so calling Fill again on the same table replaces its rows instead
            // of adding a second copy of them.
            ClearBeforeFill = true;
        }

        protected internal SQLiteDataAdapter Adapter
        {
            get
            {
                // The first access builds the mapping and the INSERT command. Every caller reads
                // the adapter through this getter, never through the field.
                if (_adapter == null) InitAdapter();
                return _adapter;
            }
        }

        internal SQLiteConnection Connection
        {
            get
            {
                if (_connection == null) InitConnection();
                return _connection;
            }
            set
            {
                // The field is assigned before Adapter is read. If the adapter gets built here,
                // the Connection getter inside InitAdapter then returns this new connection, not a
                // fresh one made from settings.
                _connection = value;
                if (Adapter.InsertCommand != null) Adapter.InsertCommand.Connection = value;
                if (Adapter.DeleteCommand != null) Adapter.DeleteCommand.Connection = value;
                if (Adapter.UpdateCommand != null) Adapter.UpdateCommand.Connection = value;
                // Reading CommandCollection may build the SELECT command here too, and that
                // command also picks up the field that was just set.
                foreach (SQLiteCommand command in CommandCollection)
                {
                    if (command != null) command.Connection = value;
                }
            }
        }

        internal SQLiteTransaction Transaction
        {
            get { return _transaction; }
            set
            {
                // Assigning null removes the transaction from the SELECT command and from
                // whichever adapter commands exist.
                _transaction = value;
                foreach (SQLiteCommand command in CommandCollection)
                {
                    command.Transaction = _transaction;
                }
                if (Adapter != null && Adapter.DeleteCommand != null) Adapter.DeleteCommand.Transaction = _transaction;
                if (Adapter != null && Adapter.InsertCommand != null) Adapter.InsertCommand.Transaction = _transaction;
                if (Adapter != null && Adapter.UpdateCommand != null) Adapter.UpdateCommand.Transaction = _transaction;
            }
        }

        protected SQLiteCommand[] CommandCollection
        {
            get
            {
                if (_commandCollection == null) InitCommandCollection();
                return _commandCollection;
            }
        }

        public bool ClearBeforeFill
        {
            get { return _clearBeforeFill; }
            set { _clearBeforeFill = value; }
        }

        private void InitAdapter()
        {
            _adapter = new SQLiteDataAdapter();
            DataTableMapping mapping = new DataTableMapping();
            // "Table" is the name a DbDataAdapter gives the first result set of a query. This
            // mapping sends that result set into the Eigenschaften DataTable, and every column
            // keeps its own name.
            mapping.SourceTable = "Table";
            mapping.DataSetTable = "Eigenschaften";
            foreach (string column in new[] { "Eigenschaft_ID", "Bezeichnung", "Code", "Beschreibung", "Privat", "AlleTypen", "AlsMasse", "Einheit", "gpvt" })
            {
                mapping.ColumnMappings.Add(column, column);
            }
            _adapter.TableMappings.Add(mapping);

            SQLiteCommand insert = new SQLiteCommand();
            insert.Connection = Connection;
            // The column and parameter order here fixes the positional indexes 0 to 8 that Insert
            // writes to.
            insert.CommandText = "INSERT INTO [main].[sqlite_default_schema].[Eigenschaften] ([Eigenschaft_ID], [Bezeichnung], [Code], [Beschreibung], [Privat], [AlleTypen], [AlsMasse], [Einheit], [gpvt]) VALUES (@Eigenschaft_ID, @Bezeichnung, @Code, @Beschreibung, @Privat, @AlleTypen, @AlsMasse, @Einheit, @gpvt)";
            insert.CommandType = CommandType.Text;
            // The third argument is the source column. When Adapter.Update inserts a DataRow, each
            // parameter reads its value from that column of the row.
            insert.Parameters.Add(new SQLiteParameter("@Eigenschaft_ID", DbType.String, "Eigenschaft_ID"));
            insert.Parameters.Add(new SQLiteParameter("@Bezeichnung", DbType.String, "Bezeichnung"));
            insert.Parameters.Add(new SQLiteParameter("@Code", DbType.String, "Code"));
            insert.Parameters.Add(new SQLiteParameter("@Beschreibung", DbType.String, "Beschreibung"));
            // The three flag columns bind as Boolean and gpvt binds as Int64, which match the
            // bool? and long? parameters of Insert.
            insert.Parameters.Add(new SQLiteParameter("@Privat", DbType.Boolean, "Privat"));
            insert.Parameters.Add(new SQLiteParameter("@AlleTypen", DbType.Boolean, "AlleTypen"));
            insert.Parameters.Add(new SQLiteParameter("@AlsMasse", DbType.Boolean, "AlsMasse"));
            insert.Parameters.Add(new SQLiteParameter("@Einheit", DbType.String, "Einheit"));
            insert.Parameters.Add(new SQLiteParameter("@gpvt", DbType.Int64, "gpvt"));
            _adapter.InsertCommand = insert;
        }

        private void InitConnection()
        {
            _connection = new SQLiteConnection();
            // Only a connection object is created here, and it is not opened. Each adapter
            // instance builds its own connection from the same setting.
            _connection.ConnectionString = garlaFen.Properties.Settings.Default.RoomsReportConnectionString;
        }

        private void InitCommandCollection()
        {
            _commandCollection = new SQLiteCommand[1];
            _commandCollection[0] = new SQLiteCommand();
            _commandCollection[0].Connection = Connection;
            // There is no WHERE or ORDER BY, so every row comes back in whatever order SQLite
            // returns it.
            _commandCollection[0].CommandText = "SELECT [Eigenschaft_ID], [Bezeichnung], [Code], [Beschreibung], [Privat], [AlleTypen], [AlsMasse], [Einheit], [gpvt] FROM [Eigenschaften]";
            _commandCollection[0].CommandType = CommandType.Text;
        }

        [DataObjectMethod(DataObjectMethodType.Fill, true)]
        public virtual int Fill(RoomsReportDataSet.EigenschaftenDataTable dataTable)
        {
            // The select command is assigned on every call, because the adapter holds no select
            // command until one of the read methods sets it.
            Adapter.SelectCommand = CommandCollection[0];
            // When ClearBeforeFill is false, existing rows stay in the table next to the fetched
            // ones.
            if (ClearBeforeFill) dataTable.Clear();
            // Returns the number of rows the adapter added to the table.
            return Adapter.Fill(dataTable);
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public virtual RoomsReportDataSet.EigenschaftenDataTable GetData()
        {
            Adapter.SelectCommand = CommandCollection[0];
            // A new table is always created, so ClearBeforeFill has no effect here.
            RoomsReportDataSet.EigenschaftenDataTable dataTable = new RoomsReportDataSet.EigenschaftenDataTable();
            Adapter.Fill(dataTable);
            return dataTable;
        }

        public virtual int Update(RoomsReportDataSet.EigenschaftenDataTable dataTable)
        {
            // The adapter picks a command for each row by its RowState. Rows in the Added state
            // are written with the INSERT built in InitAdapter.
            return Adapter.Update(dataTable);
        }

        public virtual int Update(RoomsReportDataSet dataSet)
        {
            // The string names the table inside the DataSet whose changed rows are sent.
            return Adapter.Update(dataSet, "Eigenschaften");
        }

        public virtual int Update(DataRow dataRow)
        {
            // Wraps the single row in an array so it goes through the same array overload.
            return Adapter.Update(new DataRow[] { dataRow });
        }

        public virtual int Update(DataRow[] dataRows)
        {
            return Adapter.Update(dataRows);
        }

        [DataObjectMethod(DataObjectMethodType.Insert, true)]
        public virtual int Insert(string Eigenschaft_ID, string Bezeichnung, string Code, string Beschreibung, bool? Privat, bool? AlleTypen, bool? AlsMasse, string Einheit, long? gpvt)
        {
            SQLiteParameterCollection parameters = Adapter.InsertCommand.Parameters;
            // The (object) cast lets ?? test the boxed value, and a nullable with no value boxes
            // to null. So Privat = null binds DBNull and is stored as SQL NULL, while Privat =
            // true binds true.
            parameters[0].Value = (object)Eigenschaft_ID ?? DBNull.Value;
            parameters[1].Value = (object)Bezeichnung ?? DBNull.Value;
            parameters[2].Value = (object)Code ?? DBNull.Value;
            parameters[3].Value = (object)Beschreibung ?? DBNull.Value;
            parameters[4].Value = (object)Privat ?? DBNull.Value;
            parameters[5].Value = (object)AlleTypen ?? DBNull.Value;
            parameters[6].Value = (object)AlsMasse ?? DBNull.Value;
            parameters[7].Value = (object)Einheit ?? DBNull.Value;
            parameters[8].Value = (object)gpvt ?? DBNull.Value;
            // Returns the affected-row count from ExecuteNonQuery, which is 1 for a single
            // inserted row.
            return ExecuteInsert();
        }

        private int ExecuteInsert()
        {
            SQLiteConnection connection = Adapter.InsertCommand.Connection;
            // Remembers the state before any Open call, so the finally block can put the
            // connection back the way the caller left it.
            ConnectionState previousState = connection.State;
            // State is a flags enum, so a bitwise test checks whether the Open bit is set.
            if ((connection.State & ConnectionState.Open) != ConnectionState.Open)
            {
                connection.Open();
            }
            try
            {
                return Adapter.InsertCommand.ExecuteNonQuery();
            }
            finally
            {
                // The connection is closed only if it was closed on entry, and this runs even when
                // the insert throws. A connection the caller opened, for example for a
                // Transaction, stays open.
                if (previousState == ConnectionState.Closed) connection.Close();
            }
        }
    }

    /// <summary>
    /// Same pattern as the adapter above, for the three-column Einbauluft table.
    /// </summary>
    [DesignerCategory("code")]
    [ToolboxItem(true)]
    [DataObject(true)]
    [Designer("Microsoft.VSDesigner.DataSource.Design.TableAdapterDesigner, Microsoft.VSDesigner, Version=10.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    [System.ComponentModel.Design.HelpKeyword("vs.data.TableAdapter")]
    public class EinbauluftTableAdapter : Component
    {
        private SQLiteDataAdapter _adapter;
        private SQLiteConnection _connection;
        private SQLiteTransaction _transaction;
        private SQLiteCommand[] _commandCollection;
        private bool _clearBeforeFill;

        public EinbauluftTableAdapter()
        {
            ClearBeforeFill = true;
        }

        protected internal SQLiteDataAdapter Adapter
        {
            get
            {
                if (_adapter == null) InitAdapter();
                return _adapter;
            }
        }

        internal SQLiteConnection Connection
        {
            get
            {
                if (_connection == null) InitConnection();
                return _connection;
            }
            set
            {
                _connection = value;
                if (Adapter.InsertCommand != null) Adapter.InsertCommand.Connection = value;
                if (Adapter.DeleteCommand != null) Adapter.DeleteCommand.Connection = value;
                if (Adapter.UpdateCommand != null) Adapter.UpdateCommand.Connection = value;
                foreach (SQLiteCommand command in CommandCollection)
                {
                    if (command != null) command.Connection = value;
                }
            }
        }

        internal SQLiteTransaction Transaction
        {
            get { return _transaction; }
            set
            {
                _transaction = value;
                foreach (SQLiteCommand command in CommandCollection)
                {
                    command.Transaction = _transaction;
                }
                if (Adapter != null && Adapter.DeleteCommand != null) Adapter.DeleteCommand.Transaction = _transaction;
                if (Adapter != null && Adapter.InsertCommand != null) Adapter.InsertCommand.Transaction = _transaction;
                if (Adapter != null && Adapter.UpdateCommand != null) Adapter.UpdateCommand.Transaction = _transaction;
            }
        }

        protected SQLiteCommand[] CommandCollection
        {
            get
            {
                if (_commandCollection == null) InitCommandCollection();
                return _commandCollection;
            }
        }

        public bool ClearBeforeFill
        {
            get { return _clearBeforeFill; }
            set { _clearBeforeFill = value; }
        }

        private void InitAdapter()
        {
            _adapter = new SQLiteDataAdapter();
            DataTableMapping mapping = new DataTableMapping();
            mapping.SourceTable = "Table";
            mapping.DataSetTable = "Einbauluft";
            // Each of the three columns is mapped to the column of the same name in the Einbauluft
            // DataTable.
            mapping.ColumnMappings.Add("Bauteil_ID", "Bauteil_ID");
            mapping.ColumnMappings.Add("Side", "Side");
            mapping.ColumnMappings.Add("Width", "Width");
            _adapter.TableMappings.Add(mapping);

            SQLiteCommand insert = new SQLiteCommand();
            insert.Connection = Connection;
            // Bauteil_ID, Side and Width are parameters 0, 1 and 2. Insert writes them by those
            // indexes.
            insert.CommandText = "INSERT INTO [main].[sqlite_default_schema].[Einbauluft] ([Bauteil_ID], [Side], [Width]) VALUES (@Bauteil_ID, @Side, @Width)";
            insert.CommandType = CommandType.Text;
            insert.Parameters.Add(new SQLiteParameter("@Bauteil_ID", DbType.String, "Bauteil_ID"));
            // Side binds as Int64 and Width as Double, which match the long? and double?
            // parameters of Insert.
            insert.Parameters.Add(new SQLiteParameter("@Side", DbType.Int64, "Side"));
            insert.Parameters.Add(new SQLiteParameter("@Width", DbType.Double, "Width"));
            _adapter.InsertCommand = insert;
        }

        private void InitConnection()
        {
            _connection = new SQLiteConnection();
            _connection.ConnectionString = garlaFen.Properties.Settings.Default.RoomsReportConnectionString;
        }

        private void InitCommandCollection()
        {
            _commandCollection = new SQLiteCommand[1];
            _commandCollection[0] = new SQLiteCommand();
            _commandCollection[0].Connection = Connection;
            // Reads all rows with no filter or ordering.
            _commandCollection[0].CommandText = "SELECT [Bauteil_ID], [Side], [Width] FROM [Einbauluft]";
            _commandCollection[0].CommandType = CommandType.Text;
        }

        [DataObjectMethod(DataObjectMethodType.Fill, true)]
        public virtual int Fill(RoomsReportDataSet.EinbauluftDataTable dataTable)
        {
            Adapter.SelectCommand = CommandCollection[0];
            // With ClearBeforeFill left at its default of true, the passed table is emptied first,
            // so only freshly read rows remain.
            if (ClearBeforeFill) dataTable.Clear();
            return Adapter.Fill(dataTable);
        }

        [DataObjectMethod(DataObjectMethodType.Select, true)]
        public virtual RoomsReportDataSet.EinbauluftDataTable GetData()
        {
            Adapter.SelectCommand = CommandCollection[0];
            RoomsReportDataSet.EinbauluftDataTable dataTable = new RoomsReportDataSet.EinbauluftDataTable();
            Adapter.Fill(dataTable);
            return dataTable;
        }

        public virtual int Update(RoomsReportDataSet.EinbauluftDataTable dataTable)
        {
            return Adapter.Update(dataTable);
        }

        public virtual int Update(RoomsReportDataSet dataSet)
        {
            // Sends the changed rows of the DataSet's Einbauluft table through the adapter's
            // commands.
            return Adapter.Update(dataSet, "Einbauluft");
        }

        public virtual int Update(DataRow dataRow)
        {
            return Adapter.Update(new DataRow[] { dataRow });
        }

        public virtual int Update(DataRow[] dataRows)
        {
            return Adapter.Update(dataRows);
        }

        [DataObjectMethod(DataObjectMethodType.Insert, true)]
        public virtual int Insert(string Bauteil_ID, long? Side, double? Width)
        {
            SQLiteParameterCollection parameters = Adapter.InsertCommand.Parameters;
            // For example, Insert(id, null, 2.5) binds id, DBNull for Side and 2.5 for Width, so
            // Side is stored as NULL.
            parameters[0].Value = (object)Bauteil_ID ?? DBNull.Value;
            parameters[1].Value = (object)Side ?? DBNull.Value;
            parameters[2].Value = (object)Width ?? DBNull.Value;
            return ExecuteInsert();
        }

        private int ExecuteInsert()
        {
            SQLiteConnection connection = Adapter.InsertCommand.Connection;
            ConnectionState previousState = connection.State;
            if ((connection.State & ConnectionState.Open) != ConnectionState.Open)
            {
                connection.Open();
            }
            try
            {
                return Adapter.InsertCommand.ExecuteNonQuery();
            }
            finally
            {
                // Leaves a connection that was already open on entry open, and closes one that
                // this method opened, even if ExecuteNonQuery fails.
                if (previousState == ConnectionState.Closed) connection.Close();
            }
        }
    }
}
