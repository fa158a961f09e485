/*
 * Saves the report shown in a document viewer as a layout file at the path given to the
 * constructor, in place of the viewer's own Save command.
 */
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Preview;
using DevExpress.XtraReports.UI;

namespace garlaFen.SymerixDevExpress
{
    public class SaveCommandHandler : ICommandHandler //Parametric / Editable Layouts Save Handler Class
    {
        private string fileName;

        public SaveCommandHandler(string fileName)
        {
            this.fileName = fileName;
        }

        #region ICommandHandler Members
        public virtual void HandleCommand(PrintingSystemCommand command, object[] args, IPrintControl printControl, ref bool handled)
        {
            // Other commands return with handled unchanged, so default handling still runs.
            if (!CanHandleCommand(command, printControl))
                return;
            DocumentViewer viewer = printControl as DocumentViewer;
            // A print control that is not a DocumentViewer, or a source that is not an XtraReport,
            // leaves xReport null and nothing is saved.
            XtraReport xReport = viewer != null ? viewer.DocumentSource as XtraReport : null;

            if (xReport != null)
            {
                xReport.SaveLayout(this.fileName);
            }
            // Set even when nothing was saved, so the default save still never runs.
            handled = true;
        }

        public virtual bool CanHandleCommand(PrintingSystemCommand command, IPrintControl printControl)
        {
            return command == PrintingSystemCommand.SaveFile;
        }
        #endregion
    }
}
