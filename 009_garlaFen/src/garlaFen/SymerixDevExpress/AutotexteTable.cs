/*
 * AutotexteRow holds one entry of the Autotexte table: its Autotext name, its Wert text and an
 * RWID. AutotexteTable lets the base class read the table with GetSelect and turns each DataRow
 * into an AutotexteRow through NewRow. It maps those rows to report parameter names with the
 * "Autotexte_" prefix and finds a row again from a "[Parameters.Autotexte_…]" reference. Update
 * writes a new Wert back by Autotext. withRWID becomes true only inside NewRow, so WithRWID is
 * false until a row with three columns has been built.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.Common;
using DevExpress.DataAccess.Sql.DataApi;
using DevExpress.DataAccess.Native.Sql;


namespace garlaFen.SymerixDevExpress
{
  public class AutotexteRow : ITableRow
  {
    private String autotext;
    private String wert;
    private int rwid;

    public AutotexteRow(String autotext, String wert, int rwid)
    {
      this.autotext = autotext;
      this.wert = wert;
      this.rwid = rwid;
    }

    public String Autotext { get => autotext; }
    public String Wert { get => wert; }
    public int RWID { get => rwid; }

    public override string ToString()
    {
      return "[\"" + Autotext + "\", \"" + Wert + "\", " + RWID.ToString() + "]";
    }

  }

  public class AutotexteTable : AbstractTable<AutotexteRow>
  {
    private const String ParamNamePrefix = "Autotexte_";

    private bool withRWID;

    public AutotexteTable(TableReader rd)
      : base(rd, "Autotexte")
    {
      // Stays false until NewRow meets a three-column table.
      withRWID = false;
    }


    public override String GetSelect()
    {
      return "SELECT * FROM [" + GetName() + "] WHERE Autotext IS NOT NULL;";
    }

    public bool WithRWID()
    {
      return withRWID;
    }

    public bool Update(String autotext, String wert)
    {
      // Quotes are doubled inside the literals, and a null wert becomes empty text, not SQL NULL.
      // Every row with that Autotext is changed.
      String sqlCmd = "UPDATE [" + GetName() + "] SET Wert = '" + (wert == null ? null : wert.Replace("'", "''")) +
        "' WHERE Autotext = '" + (autotext == null ? null : autotext.Replace("'", "''")) + "';";
      return ExecuteNonQuery(sqlCmd, GetReader().GetConnectionString());
    }

    public String GetParamKey(AutotexteRow row)
    {
      if (row == null) return null;
      return "Autotexte." + row.Autotext;
    }

    public String GetParamName(AutotexteRow row, bool bWithPrefix = true)
    {
      if (row == null) return null;
      if (!bWithPrefix) return row.Autotext;
      return ParamNamePrefix + row.Autotext;
    }

    public static bool StartsWithParamNamePrefix(String name)
    {
      if (name == null) return false;
      return name.StartsWith(ParamNamePrefix);
    }

    public String GetParamName(String name)
    {
      if (StartsWithParamNamePrefix(name))
        name = name.Substring(ParamNamePrefix.Length, name.Length - ParamNamePrefix.Length);
      return name;
    }

    public AutotexteRow FindRow(String name)
    {
      if (name != null)
      {
        foreach (AutotexteRow row in GetRows())
        {
          // The ordinal comparison is case-sensitive. Row "Anrede" matches only
          // "[Parameters.Autotexte_Anrede]", and the first matching row wins.
          if (String.Equals("[Parameters." + ParamNamePrefix + row.Autotext + "]", name, StringComparison.Ordinal))
            return row;
        }
      }
      return null;
    }

    public bool IsKeyDescr(String descr)
    {
      return (descr != null) && descr.StartsWith("Autotexte.");
    }

    protected override AutotexteRow NewRow(DataRow dataRow, DataColumnCollection dataColumns)
    {
      String autotext = dataRow[dataColumns["Autotext"]].ToString();
      String wert = dataRow[dataColumns["Wert"]].ToString();
      int rwid = 0;

      // Any three-column table counts as having RWID. A value that does not parse gives -1;
      // without the column, rwid stays 0.
      if (dataColumns.Count == 3)
      {
        withRWID = true; // Haetten wir im Konstruktor anhand der Tabellendefinition machen koennen.
        int n;
        rwid = Int32.TryParse(dataRow[dataColumns["RWID"]].ToString(), out n) ? n : -1;
      }
      return new AutotexteRow(autotext, wert, rwid);
    }

  }
}
