/*
 * Opens DevExpress report layouts from .repx files for design, filling their parameters and
 * queries from the database named by repDBName. ShowDialogSimple loads the file itself, runs
 * SetReportParameters and then SetReportQueries, and opens DevExpress's ReportDesignTool.
 * ShowDialog instead passes the names to SymerixReportDesignForm. SetReportParameters copies each
 * AutotexteTable row's Wert into the report parameter whose Description equals the row's key,
 * adding a hidden string parameter when none matches. SetReportQueries ensures a SqlDataSource and
 * adds a select-all query for each table key from EditableColumns. A missing file shows a message
 * box instead of a designer.
 */
using DevExpress.DataAccess.Sql;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;
using garlaFen.Properties;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace garlaFen.SymerixDevExpress
{
    public class SymerixReportDesignTool
    {
        public static void ShowDialogSimple(SymerixCrystalReports.SymerixReportDocument reportDoc, string repName, string repDBName, List<string> editableColumns)
        {
            repName = SymerixDocumentViewer.CheckExtension(repName);

            // Versuch, Datei von Proramdata zu öffnen
            if (File.Exists(repName))
            {
                XtraReport report = XtraReport.FromFile(repName, true);

                if (report != null)
                {
                    // Überschreibt alle Parameter Konstanten mit der aus der Datenbank
                    SetReportParameters(report, repDBName);

                    // Setzt alle Injection Queries 
                    SetReportQueries(report, repDBName, editableColumns);

                    // Open Report Designer
                    new ReportDesignTool(report).ShowDesignerDialog();
                }
            }

            else
            {
                // The second argument is the caption, so the message box title shows the report
                // path.
                MessageBox.Show(Resources.ReportNotFoundMessage, repName);
            }
        }

        public static void ShowDialog()
        {
            // This overload opens the form without checking for any file, unlike the overloads
            // that take a report name.
            using (SymerixReportDesignForm designer = new SymerixReportDesignForm(null, null, null))
                designer.ShowDialog();
        }

        public static void ShowDialog(SymerixCrystalReports.SymerixReportDocument reportDoc, string repName, string repDBName, List<string> editableColumns)
        {
            repName = SymerixDocumentViewer.CheckExtension(repName);

            // Versuch, Datei von Proramdata zu öffnen
            if (File.Exists(repName))
            {
                using (SymerixReportDesignForm designer = new SymerixReportDesignForm(repName, repDBName, editableColumns))
                    designer.ShowDialog();
            }

            else
            {
                MessageBox.Show(Resources.ReportNotFoundMessage, repName);
            }
        }

        public static AutotexteTable SetReportParameters(XtraReport report, string repDBName)
        {
            AutotexteTable autotexteTable = new AutotexteTable(new TableReader(repDBName));
            // All rows are loaded before the loop, so each parameter update sees the full table.
            autotexteTable.Read();

            foreach (AutotexteRow autotexteRow in autotexteTable.GetRows())
            {
                string key = autotexteTable.GetParamKey(autotexteRow);

                // Lookup is by Description, not Name, and a new parameter stores the key there, so
                // a later call updates it instead of adding a duplicate.
                Parameter parameter = Find(report.Parameters, key);

                if (parameter == null)
                {
                    parameter = new Parameter();
                    parameter.Name = autotexteTable.GetParamName(autotexteRow, true);
                    parameter.Description = key;
                    // A hidden parameter is kept out of the parameter panel that report users see.
                    parameter.Visible = false;
                    parameter.Type = typeof(string);
                    parameter.Value = autotexteRow.Wert;

                    report.Parameters.Add(parameter);
                }
                else
                {
                    parameter.Value = autotexteRow.Wert;
                }
            }

            // The filled table is returned so callers can reuse its rows without reading again.
            return autotexteTable;
        }

        private static TableQuery GetTableQuery(TableDef table)
        {
            TableQuery tableQuery = new TableQuery(table.GetQueryName());
            tableQuery.AddTable(table.GetName()).SelectColumns(table.GetColumnNames());

            return tableQuery;
        }

        private static CustomSqlQuery GetCustomQuery(TableDef table)
        {
            string queryString = "SELECT";
            bool first = true;

            foreach (string columnName in table.GetColumnNames())
            {
                // Example: table Walls with columns Id and Len gives SELECT Walls.Id, Walls.Len
                // FROM Walls.
                queryString += (first ? " " : ", ") + table.GetName() + "." + columnName;
                first = false;
            }

            queryString += " FROM " + table.GetName();

            return new CustomSqlQuery(table.GetQueryName(), queryString);
        }

        private static CustomSqlQuery GetCustomQuery(string table)
        {
            // For Walls this yields SELECT Walls.* FROM Walls; and the query takes the table's
            // name, which the ContainsName check in SetReportQueries matches on later calls.
            string queryString = "SELECT " + table + ".* FROM " + table + ";";

            return new CustomSqlQuery(table, queryString);
        }

        public static SqlDataSource CreateSqlDataSource(string connName, TableReader rd)
        {
            SqlDataSource sqlDataSource = new SqlDataSource(connName);
            sqlDataSource.Name = "sqlDataSource1";
            sqlDataSource.Connection.CreateDataConnectionParameters();

            return sqlDataSource;
        }

        public static void SetReportQueries(XtraReport report, string repDBName, List<string> editableColumns)
        {
            TableReader rd = new TableReader(repDBName);
            SqlDataSource sqlDataSource = null;

            // DataSource erstellen, falls nicht vorhanden
            if (report.DataSource == null)
            {
                sqlDataSource = CreateSqlDataSource("casReport", rd);
                report.DataSource = sqlDataSource;
            }

            // Berichtsdatenquelle holen
            else if (report.DataSource is SqlDataSource)
            {
                // If the report holds a data source of another kind, sqlDataSource stays null and
                // the report is left unchanged.
                sqlDataSource = (SqlDataSource)report.DataSource;
            }

            if (sqlDataSource != null)
            {
                EditableColumns editCols = new EditableColumns(editableColumns);

                // Bindung setzen
                if (report.DataSource is SqlDataSource)
                {
                    // Alle Query's ersetzen
                    foreach (string tableName in editCols.Keys)
                    {
                        // EnEVThermalBridges zur Zeit überspringen
                        if (!string.Equals(tableName, "EnEVThermalBridges", System.StringComparison.OrdinalIgnoreCase))
                        {
                            // A query that already exists under the table's name is kept as it is,
                            // so queries edited in the layout are not replaced.
                            if (!sqlDataSource.Queries.ContainsName(tableName))
                            {
                                CustomSqlQuery query = GetCustomQuery(tableName);
                                sqlDataSource.Queries.Add(query);
                            }

                            // Verwende Wärmebrücken
                            if (report.DataMember == "" && string.Equals(tableName, "ThermalBridges", System.StringComparison.OrdinalIgnoreCase))
                            {
                                report.DataMember = tableName;
                            }
                        }
                    }
                }

                // Schema aktualisieren
                sqlDataSource.RebuildResultSchema();
            }
        }

        private static Parameter Find(ParameterCollection coll, string descr)
        {
            foreach (Parameter parameter in coll)
            {
                // Ordinal, case-sensitive comparison; the first match wins and null is returned
                // when nothing matches.
                if (string.Equals(parameter.Description, descr, System.StringComparison.Ordinal))
                {
                    return parameter;
                }
            }

            return null;
        }
    }
}
