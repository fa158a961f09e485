using System;
using System.Data.OleDb;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using System.Linq;

namespace garlaFen.SymerixDevExpress
{
  /// <summary>
  ///   Bank-Handling, DB-Zugriffsmethoden.</summary>
  public class TableReader
  {
    private String strDbPath;
    private bool isSqliteDB;
    private bool isChecked;

    /// <summary>
    ///   Erzeugt den Table-Reader.</summary> 
    /// <param name="strDbPath">
    ///   URI des Datenspeichers.</param>
    public TableReader(String strDbPath)
    {
      this.strDbPath = strDbPath;
      this.isSqliteDB = false;
      this.isChecked = false;
    }


    /// <summary>
    ///   Connection-Aufbau zur Datenbank (Access, kuenftig SQL-Server).</summary>
    public String GetConnectionString()
    {
      // Anything not recognised as SQLite, including a file that could not be read, gets the Jet
      // OLE DB connection string.
      if (!IsSqliteDB())
        return "Provider=Microsoft.Jet.OLEDB.4.0;Mode=Share Deny None;Data Source=" + strDbPath + ";User id=;Password=;";
      return "Data Source=" + strDbPath + ";Version=3;";
    }


    /// <summary>
    ///   Connection-Aufbau zur Datenbank (Mit XpoProvider-Zusatz).</summary>
    public String GetConfigConnectionString()
    {
      return (IsSqliteDB() ? "XpoProvider=SQLite;" : "XpoProvider=MSAccess;") + GetConnectionString();
    }


    /// <summary>
    ///   Erzeugte ein (DBMS-abhängiges) neues Connection-Objekt.</summary>
    public static DbConnection NewConnection(String connectionString)
    {
      // The provider is chosen from the text alone. Only strings containing "OLEDB" use OLE DB,
      // and every other string goes to SQLiteConnection.
      if (!connectionString.Contains("OLEDB"))
        return new SQLiteConnection(connectionString, true);
      return new OleDbConnection(connectionString); 
    }


    /// <summary>
    ///   Erzeugte ein (DBMS-abhängiges) neues Adapter-Objekt.</summary>
    public static DbDataAdapter NewDataAdapter(String select, DbConnection conn)
    {
      if (conn is SQLiteConnection)
        return new SQLiteDataAdapter(select, (SQLiteConnection)conn);
      // Every connection that is not a SQLiteConnection must be an OleDbConnection, or this cast
      // throws InvalidCastException.
      return new OleDbDataAdapter(select, (OleDbConnection)conn);
    }


    /// <summary>
    ///   Erzeugte ein (DBMS-abhängiges) neues Command-Objekt.</summary>
    public static DbCommand NewCommand(String sqlCmd, DbConnection conn)
    {
      if (conn is SQLiteConnection)
        return new SQLiteCommand(sqlCmd, (SQLiteConnection)conn);
      return new OleDbCommand(sqlCmd, (OleDbConnection)conn); 
    }


    /// <summary>
    ///   Versucht via Header zu prüfen ob es sich um eine SQLite DB handelt.</summary>
    public bool IsSqliteDB()
    {
      // Once checked, the result is cached. A failed read sets no flag, so the next call tries
      // again.
      if (isChecked)
        return isSqliteDB;

      try
      {
        byte[] sqliteFormat3 = { 0x53, 0x51, 0x4c, 0x69, 0x74, 0x65, 0x20, 0x66, 0x6f, 0x72, 0x6d,
          0x61, 0x74, 0x20, 0x33, 0x00 };

        // FileShare.ReadWrite lets the header be read while another connection holds the file
        // open.
        using (FileStream rd = new FileStream(strDbPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
        {
          // SQLite, Min.-Lenght pruefen, Bytes lesen, vergleichen (ab C#3.5).
          if (rd.Length < sqliteFormat3.Length)
          {
            // A file shorter than the 16-byte signature is treated as not SQLite, and this result
            // is cached.
            isChecked = true;
            return false; // nicht genug Daten
          }
          int headerLength = sqliteFormat3.Length;
          byte[] dataRd = new byte[headerLength];
          rd.Read(dataRd, 0, headerLength); // fehlerhaft im .NET2.0
          rd.Close();

          isChecked = true;
          // Only the first 16 bytes are compared, and they must match the signature exactly.
          return isSqliteDB = sqliteFormat3.SequenceEqual(dataRd);
        }
      } catch (Exception) 
      {
        // isSqliteDB is still false here, and isChecked stays unset.
        return false; // wir sind bereits bei 'false'
      }
    }

    /// <summary>
    ///   Der Datenbankpfad des aktuellen Datenbanknutzers.</summary>
    /// <returns>
    ///   Datenbankpfad als String.</returns>
    public String GetPath()
    {
      return strDbPath;
    }

  }

}
