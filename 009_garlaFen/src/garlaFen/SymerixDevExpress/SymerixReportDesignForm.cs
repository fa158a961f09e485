using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.UserDesigner;
using System.Collections.Generic;

namespace garlaFen.SymerixDevExpress
{
    /// <summary>
    /// Designer for a report template, with the parameters and queries of the report database.
    /// Without a template it starts on a new report; Save asks for its file.
    /// </summary>
    public class SymerixReportDesignForm : XRDesignForm
    {
        public SymerixReportDesignForm(string repName, string repDbName, List<string> editableColumns)
        {
            if (repName == null)
            {
                DesignMdiController.CreateNewReportWizard();
            }
            else
            {
                OpenReport(XtraReport.FromFile(repName, true));
                ActiveDesignPanel.FileName = repName;
            }

            if (repDbName != null)
            {
                SymerixReportDesignTool.SetReportParameters(ActiveDesignPanel.Report, repDbName);
                SymerixReportDesignTool.SetReportQueries(ActiveDesignPanel.Report, repDbName, editableColumns ?? new List<string>());
            }
        }
    }
}
