using DevExpress.DataAccess.Sql;
using DevExpress.XtraPrinting.Preview;
using DevExpress.XtraReports.UI;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace garlaFen.SymerixDevExpress
{
    /// <summary>
    /// Preview of a report template, filled from the report database; its editable fields can be
    /// changed with a click and its layout saved with the preview's Save command.
    /// </summary>
    public class SymerixDocumentViewer : UserControl
    {
        private DocumentViewer documentViewer;
        private MouseHandler mouseHandler;

        public SymerixDocumentViewer(float zoom, int col, int row)
        {
            documentViewer = new DocumentViewer();
            documentViewer.Dock = DockStyle.Fill;
            documentViewer.Zoom = zoom;
            documentViewer.ViewColumns = col;
            documentViewer.ViewRows = row;
            // Clicks go to the handler of the report shown at the time.
            documentViewer.BrickClick += (sender, e) => mouseHandler.OnBrickClick(e.Brick);
            Controls.Add(documentViewer);
        }

        public DocumentViewer GetDocumentViewer()
        {
            return documentViewer;
        }

        /// <summary>
        /// Report templates are .repx files; a name without that extension gets it.
        /// </summary>
        public static string CheckExtension(string reportName)
        {
            if (!reportName.EndsWith(".repx", StringComparison.OrdinalIgnoreCase))
                reportName += ".repx";
            return reportName;
        }

        /// <summary>
        /// Loads the template, fills its parameters and queries from reportDb and shows it. False,
        /// after a message, when the template can't be loaded or filled.
        /// </summary>
        public static bool SetReport(SymerixDocumentViewer viewer, SymerixCrystalReports.SymerixReportDocument reportDoc, string reportPath, string reportDb, List<string> editableColumns)
        {
            try
            {
                reportPath = CheckExtension(reportPath);
                XtraReport report = XtraReport.FromFile(reportPath, true);
                AutotexteTable autotexteTable = SymerixReportDesignTool.SetReportParameters(report, reportDb);
                SymerixReportDesignTool.SetReportQueries(report, reportDb, editableColumns);

                // The report's named connection is the report database.
                TableReader rd = new TableReader(reportDb);
                if (report.DataSource is SqlDataSource)
                    ((SqlDataSource)report.DataSource).Connection.ConnectionString = rd.GetConfigConnectionString();

                report.PrintingSystem.AddCommandHandler(new SaveCommandHandler(reportPath));
                viewer.mouseHandler = new MouseHandler(report, autotexteTable, new EditableColumns(editableColumns), rd);
                viewer.documentViewer.ContextMenu = new DocumentViewerContextMenu(viewer.documentViewer, report, viewer.mouseHandler);
                report.CreateDocument();
                viewer.documentViewer.DocumentSource = report;
                return true;
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
                return false;
            }
        }
    }
}
