using DevExpress.XtraEditors;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

namespace garlaFen.SymerixDevExpress
{
    /// <summary>
    /// Editable fields of a preview: a field showing an Autotexte parameter
    /// ("[Parameters.Autotexte_X]") or an editable column of the report's table ("[Column]").
    /// A click on one asks for the new value and writes it to the report database.
    /// </summary>
    internal class MouseHandler
    {
        private XtraReport report;
        private AutotexteTable autotexteTable;
        private EditableColumns editableColumns;
        private TableReader rd;

        public MouseHandler(XtraReport report, AutotexteTable autotexteTable, EditableColumns editableColumns, TableReader rd)
        {
            this.report = report;
            this.autotexteTable = autotexteTable;
            this.editableColumns = editableColumns;
            this.rd = rd;
        }

        public bool IsEditable(XRControl control)
        {
            return autotexteTable.FindRow(control.Text) != null || GetColumnName(control) != null;
        }

        // The column a field shows as "[Column]", if it is editable in the report's table.
        private string GetColumnName(XRControl control)
        {
            string text = control.Text;
            if (text == null || !text.StartsWith("[") || !text.EndsWith("]"))
                return null;
            string columnName = text.Substring(1, text.Length - 2);
            return editableColumns.IsEditable(report.DataMember, columnName) ? columnName : null;
        }

        public void OnBrickClick(Brick brick)
        {
            AutotexteRow autotexteRow = autotexteTable.FindRow(brick.Control.Text);
            string columnName = GetColumnName(brick.Control);
            if (autotexteRow == null && (columnName == null || brick.Row == null))
                return;

            string value = XtraInputBox.Show(brick.Control.Name, "Feld bearbeiten", brick.Text);
            if (value == null)
                return;

            if (autotexteRow != null)
            {
                if (!autotexteTable.Update(autotexteRow.Autotext, value))
                    return;
                autotexteTable = SymerixReportDesignTool.SetReportParameters(report, rd.GetPath());
            }
            else if (!editableColumns.GetTable(rd, report.DataMember).Update(columnName, value, brick.Row.Table, brick.Row))
            {
                return;
            }
            report.CreateDocument();
        }
    }
}
