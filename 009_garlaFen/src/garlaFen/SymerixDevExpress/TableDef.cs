using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using DevExpress.DataAccess.Sql.DataApi;
using DevExpress.DataAccess.Native.Sql;


namespace garlaFen.SymerixDevExpress
{
  /// <summary>
  ///   Definition einer (Daten-)Bankentabelle.</summary>
  /// <remarks>
  ///   Das TableDef-Objekt steht zusammen mit dem DataAdapter und einem 
  ///   DataSet der Instanz zur Verfuegung.</remarks>
  public class TableDef : AbstractTable<TableRowDef>
  {
    private TableColumn[] columns;


    /// <summary>
    ///   Erzeugt die Tabellendefinition.</summary>
    /// <param name="rd">
    ///   Der Datenspeicher, der aktuell in Verwendung ist.</param>
    /// <param name="tableName">
    ///   Logischer Tabellenname aka HTML-Ref.</param>
    /// <param name="columnList">
    ///   Liste der angeforderte Spalten.</param>
    public TableDef(TableReader rd, String tableName, List<TableColumn> columnList)
      : base(rd, tableName)
    {
      // A null list leaves columns null. GetSelect, GetColumnNames and GetPrimaryKeys all rely on
      // it being set.
      this.columns = (columnList != null) ? columnList.ToArray() : null;
    }


    /// <summary>
    ///   Liefert einen zusammengesetzten Namen zur eindeutigen Identifikation der Query.</summary>
    public String GetQueryName()
    {
      // Example: table "Kunde" with columns Id and Name gives "Kunde_Id_Name".
      String queryName = GetName();
      foreach (String col in GetColumnNames())
        queryName += "_" + col;
      return queryName;
    }


    /// <summary>
    ///   Liefert Spaltenname der Datenbank.</summary>
    public TableColumn GetColumn(int index)
    {
      return columns[index];
    }


    /// <summary>
    ///   Liste der angeforderten Spaltennamen.</summary>
    public String[] GetColumnNames()
    {
      return columns.Select(x => x.GetName()).ToArray();
    }

    /// <summary>
    ///   Liste der ausgezeichneten Spalten.</summary>
    public TableColumn[] GetPrimaryKeys()
    {
      return columns.Where(x => x.IsPrimaryKey()).ToArray();
    }
 

    /// <summary>
    ///   Definierter SQL-Query zur Abfrage der letztlich erforderlichen (Teil-)Menge der DB.</summary>
    public override String GetSelect()
    {
      String select = "SELECT ";
      bool beginList = true;
      foreach (TableColumn tc in columns)
      {
        // Example: columns Id and Name on Kunde give "SELECT [Id], [Name] FROM [Kunde];".
        String delim = (beginList) ? "[" : ", [";
        select += delim + tc.GetName() + "]";
        beginList = false;
      }
      select += " FROM [" + GetName() + "];";
      return select;
    }


    /// <summary>
    ///   Liefert die mit dem cData-Schema bekannte Spalte.</summary>
    private IColumn GetColumn(ITable table, String columnName)
    {
      // DevEx-Workaround: sonst nicht gelistet, wenn pkey nicht eindeutig scheint.
      IColumn[] columns = table.Columns.Where(x => x.Name == columnName).ToArray();
      // A name found more than once gives its first column; a name not found gives null, and
      // Update then changes nothing.
      return (columns == null || columns.Length == 0) ? null : columns[0];
    }


    /// <summary>
    ///   Aktualisiert den Datensatz in der DB fuer das Feld fieldName.</summary>
    /// <param name="data">
    ///   Der neue Inhalt des Feldes.</param>
    /// <remarks>
    ///   Der (unveraenderte) Primary-Key muss geliefert werden: tabelle.Columns["Key"].GetValue(row).</remarks>
    public bool Update(String fieldName, String data, ITable table, ResultRow row)
    {
      TableColumn[] pkeys = GetPrimaryKeys();
      String where = "";
      bool beginList = true;
      foreach (TableColumn tc in pkeys)
      {
        IColumn col = GetColumn(table, tc.GetName());
        if (col != null)
        {
          Object colVal = col.GetValue<Object>(row);
          // Each key column is compared as quoted text, in parentheses and joined by AND, e.g.
          // ([Id] = '7') AND ([Nr] = '2'). A key that is null, or missing from the result, cannot
          // pick the row, so nothing is updated.
          if (colVal != null)
          {
            where += (beginList) ? "([" : " AND ([";
            where += tc.GetName();
            where += "] = '";
            where += colVal.ToString().Replace("'", "''");
            where += "')";
            beginList = false;
          }
          else
            return false;
        }
        else
          return false;
      }

      // data must not be null. Its single quotes are doubled, and fieldName is only wrapped in
      // brackets.
      String sqlCmd = "UPDATE [" + GetName() + "] " +
        "SET [" + fieldName + "] = '" + data.Replace("'", "''") + "' " +
        "WHERE " + where + ";";
      return ExecuteNonQuery(sqlCmd, GetReader().GetConnectionString());
    }


    protected override TableRowDef NewRow(DataRow dataRow, DataColumnCollection dataColumns)
    {
      // Primary-Key-Metadata koennen nicht direkt uebernommen werden.
      Object[] cols = new Object[dataColumns.Count];
      // Values are copied by position, so TableRowDef gets them in the column order of the SELECT.
      for(int i = 0; i < dataColumns.Count; i++)
      {
        cols[i] = dataRow[dataColumns[i]];
      }
      return new TableRowDef(cols);
    }

  }
}
