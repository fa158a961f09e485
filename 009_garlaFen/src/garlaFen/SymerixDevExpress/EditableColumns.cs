using System;
using System.Collections.Generic;


namespace garlaFen.SymerixDevExpress
{
  /// <summary>
  ///   Liste der Tabellennamen und deren editierbaren Spaltennamen.</summary>
  public class EditableColumns : Dictionary<String, List<TableColumn>>
  {
    /// <summary>
    ///   Aus der 'App.config' geladene Zuordnungen von Tabellennamen zu editierbaren Spalten.</summary>
    public EditableColumns(List<String> editableColumns)
    {
      foreach (String name in editableColumns)
        Add(name);
    }


    private void Add(String editableColumn)
    {
      // aus Elem="a\b\c" ermittle { Tablename="a", Pkey="b", ColumnName="c" }
      String[] colMember = editableColumn.Split(new char[] { '\\' });
      // Each entry has the form "table\pkey\column". An entry with fewer than three parts throws
      // IndexOutOfRangeException.
      String tableName = colMember[0];
      String pkeyCol = colMember[1];
      String dataCol = colMember[2];

      List<TableColumn> columns = null;
      if (!TryGetValue(tableName, out columns))
      {
        // The key column comes from the first entry of a table and always stays first in the list.
        // Key parts of later entries are ignored.
        columns = new List<TableColumn>();
        columns.Add(new TableColumn(pkeyCol, true));
        this[tableName] = columns;
      }

      TableColumn found = columns.Find(x => x.GetName() == dataCol);
      // Each column name is added only once. A data column named like the key is not added, so it
      // stays a key and is not editable.
      if (found == null)
        columns.Add(new TableColumn(dataCol, false));
    }


    /// <summary>
    ///   Prüfen ob Spalte (String columnName) in der Tabelle (String tableName) editierbar ist.</summary>
    public bool IsEditable(String tableName, String columnName)
    {
      List<TableColumn> columns = null;
      if (TryGetValue(tableName, out columns))
      {
        TableColumn found = columns.Find(x => x.GetName() == columnName);
        // Key columns are never editable. Unknown tables or columns give false.
        return (found == null) ? false : !found.IsPrimaryKey();
      }
      return false;
    }


    /// <summary>
    ///   Liefert eine Tabellendefinition.</summary>
    public TableDef GetTable(TableReader rd, String tableName)
    {
      TableDef table = null;
      List<TableColumn> columns = null;
      if (TryGetValue(tableName, out columns))
      {
        table = new TableDef(rd, tableName, columns);
      }
      // Returns null when no columns are configured for the table.
      return table;
    }
  }
}
