using System.ComponentModel;
using System.Data;

namespace garlaFen
{
    /// <summary>Typed data set of the rooms report, filled and written by RoomsReportDataSetTableAdapters.</summary>
    [DesignerCategory("code")]
    public class RoomsReportDataSet : DataSet
    {
        public RoomsReportDataSet()
        {
            DataSetName = "RoomsReportDataSet";
            // The getters find the tables by these names; if a name changes, the lookup gives null
            // and the typed property returns null.
            Tables.Add(new EigenschaftenDataTable());
            Tables.Add(new EinbauluftDataTable());
        }

        public EigenschaftenDataTable Eigenschaften
        {
            get { return (EigenschaftenDataTable)Tables["Eigenschaften"]; }
        }

        public EinbauluftDataTable Einbauluft
        {
            get { return (EinbauluftDataTable)Tables["Einbauluft"]; }
        }

        public class EigenschaftenDataTable : DataTable
        {
            public EigenschaftenDataTable()
                : base("Eigenschaften")
            {
                Columns.Add("Eigenschaft_ID", typeof(string));
                Columns.Add("Bezeichnung", typeof(string));
                Columns.Add("Code", typeof(string));
                Columns.Add("Beschreibung", typeof(string));
                // Bool and long columns hold DBNull, not null, when a row leaves them empty;
                // readers must check before casting.
                Columns.Add("Privat", typeof(bool));
                Columns.Add("AlleTypen", typeof(bool));
                Columns.Add("AlsMasse", typeof(bool));
                Columns.Add("Einheit", typeof(string));
                Columns.Add("gpvt", typeof(long));
            }
        }

        public class EinbauluftDataTable : DataTable
        {
            public EinbauluftDataTable()
                : base("Einbauluft")
            {
                // Rows here are keyed by Bauteil_ID alone; the table declares no primary key, so
                // duplicates are accepted.
                Columns.Add("Bauteil_ID", typeof(string));
                Columns.Add("Side", typeof(long));
                Columns.Add("Width", typeof(double));
            }
        }
    }
}
