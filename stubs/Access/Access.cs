// Stand-in for the Access engine (ADOX, ADODB and the Jet OLE DB provider), which can't be had here.
// An "Access" file of this stand-in is the header below followed by a SQLite database image; a
// connection loads the image into memory on Open and writes it back on Close.
using System;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text;

namespace Access
{
    static class AccessFile
    {
        public static readonly byte[] Header = Encoding.ASCII.GetBytes("Access stand-in\0");

        public static string GetDataSource(string connectionString)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            return ((string)builder["Data Source"]).Trim();
        }

        public static byte[] Read(string path)
        {
            byte[] bytes = File.ReadAllBytes(path);
            if (bytes.Length < Header.Length || !Header.SequenceEqual(bytes.Take(Header.Length)))
            {
                throw new OleDb.OleDbException("Unrecognized database format '" + path + "'.");
            }
            return bytes.Skip(Header.Length).ToArray();
        }

        public static void Write(string path, byte[] image)
        {
            File.WriteAllBytes(path, Header.Concat(image).ToArray());
        }
    }
}

namespace ADOX
{
    public enum DataTypeEnum
    {
        adEmpty, adBigInt, adBinary, adBoolean, adTinyInt, adChar, adCurrency, adDate, adDecimal, adDouble,
        adSingle, adGUID, adSmallInt, adInteger, adLongVarBinary, adLongVarWChar, adNumeric, adDBTime,
        adDBTimeStamp, adVarNumeric, adVarChar, adLongVarChar, adVarWChar, adVarBinary
    }

    public class Catalog
    {
        public object ActiveConnection { get; private set; }

        /// <summary>Creates an empty database file at the connection string's Data Source.</summary>
        public object Create(string connectString)
        {
            string path = Access.AccessFile.GetDataSource(connectString);
            if (File.Exists(path))
            {
                throw new Access.OleDb.OleDbException("Database already exists.");
            }
            Access.AccessFile.Write(path, new byte[0]);
            ActiveConnection = new ADODB.Connection();
            return ActiveConnection;
        }
    }
}

namespace ADODB
{
    public class Connection
    {
        public void Close()
        {
        }
    }
}

namespace Access.OleDb
{
    public class OleDbException : DbException
    {
        public OleDbException(string message, Exception inner = null) : base(message, inner)
        {
        }
    }

    public class OleDbConnection : DbConnection
    {
        byte[] loaded;

        internal SQLiteConnection Inner { get; private set; }

        public OleDbConnection()
        {
        }

        public OleDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString { get; set; }
        public override string Database => "";
        public override string DataSource => AccessFile.GetDataSource(ConnectionString);
        public override string ServerVersion => "4.0";
        public override ConnectionState State => Inner == null ? ConnectionState.Closed : ConnectionState.Open;

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException();
        }

        public override void Open()
        {
            loaded = AccessFile.Read(DataSource);
            var inner = new SQLiteConnection("Data Source=:memory:");
            inner.Open();
            if (loaded.Length > 0)
            {
                inner.Deserialize("main", loaded, false);
            }
            Inner = inner;
        }

        public override void Close()
        {
            if (Inner == null)
            {
                return;
            }
            byte[] image = Inner.Serialize("main");
            Inner.Dispose();
            Inner = null;
            if (!image.SequenceEqual(loaded))
            {
                AccessFile.Write(DataSource, image);
            }
        }

        public override DataTable GetSchema(string collectionName)
        {
            return Inner.GetSchema(collectionName);
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return Inner.BeginTransaction(isolationLevel);
        }

        protected override DbCommand CreateDbCommand()
        {
            return new OleDbCommand(null, this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }
            base.Dispose(disposing);
        }
    }

    public class OleDbCommand : DbCommand
    {
        readonly SQLiteCommand inner = new SQLiteCommand();
        OleDbConnection connection;

        public OleDbCommand()
        {
        }

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            CommandText = cmdText;
            Connection = connection;
        }

        public override string CommandText { get => inner.CommandText; set => inner.CommandText = value; }
        public override int CommandTimeout { get => inner.CommandTimeout; set => inner.CommandTimeout = value; }
        public override CommandType CommandType { get => inner.CommandType; set => inner.CommandType = value; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get => inner.UpdatedRowSource; set => inner.UpdatedRowSource = value; }
        protected override DbParameterCollection DbParameterCollection => inner.Parameters;
        protected override DbTransaction DbTransaction { get => inner.Transaction; set => inner.Transaction = (SQLiteTransaction)value; }

        public new OleDbConnection Connection
        {
            get => connection;
            set => connection = value;
        }

        protected override DbConnection DbConnection
        {
            get => connection;
            set => connection = (OleDbConnection)value;
        }

        public override void Cancel()
        {
            inner.Cancel();
        }

        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter()
        {
            return inner.CreateParameter();
        }

        T Run<T>(Func<T> action)
        {
            if (connection == null || connection.State != ConnectionState.Open)
            {
                throw new InvalidOperationException("The connection is not open.");
            }
            inner.Connection = connection.Inner;
            try
            {
                return action();
            }
            catch (SQLiteException ex)
            {
                throw new OleDbException(ex.Message, ex);
            }
        }

        public override int ExecuteNonQuery()
        {
            return Run(inner.ExecuteNonQuery);
        }

        public override object ExecuteScalar()
        {
            return Run(inner.ExecuteScalar);
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return Run(() => inner.ExecuteReader(behavior));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    public class OleDbDataAdapter : DbDataAdapter
    {
        internal event EventHandler<RowUpdatingEventArgs> RowUpdating;

        public OleDbDataAdapter()
        {
        }

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
        {
            SelectCommand = new OleDbCommand(selectCommandText, selectConnection);
        }

        protected override void OnRowUpdating(RowUpdatingEventArgs value)
        {
            RowUpdating?.Invoke(this, value);
        }
    }

    public class OleDbCommandBuilder : DbCommandBuilder
    {
        EventHandler<RowUpdatingEventArgs> rowUpdatingHandler;

        public OleDbCommandBuilder(OleDbDataAdapter adapter)
        {
            DataAdapter = adapter;
        }

        protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause)
        {
        }

        protected override string GetParameterName(int parameterOrdinal)
        {
            return "@p" + parameterOrdinal;
        }

        protected override string GetParameterName(string parameterName)
        {
            return "@" + parameterName;
        }

        protected override string GetParameterPlaceholder(int parameterOrdinal)
        {
            return GetParameterName(parameterOrdinal);
        }

        protected override void SetRowUpdatingHandler(DbDataAdapter adapter)
        {
            var oleDbAdapter = (OleDbDataAdapter)adapter;
            if (rowUpdatingHandler == null)
            {
                rowUpdatingHandler = (sender, e) => RowUpdatingHandler(e);
                oleDbAdapter.RowUpdating += rowUpdatingHandler;
            }
            else
            {
                oleDbAdapter.RowUpdating -= rowUpdatingHandler;
                rowUpdatingHandler = null;
            }
        }
    }
}
