namespace garlaFen.SymerixCrystalReports
{
    public enum ReportMode
    {
        Preview
    }

    /// <summary>
    /// A report to show; carries the mode the host asked for.
    /// </summary>
    public class SymerixReportDocument
    {
        private ReportMode mode;

        public SymerixReportDocument(ReportMode mode)
        {
            this.mode = mode;
        }

        public ReportMode Mode
        {
            get { return mode; }
        }
    }
}
