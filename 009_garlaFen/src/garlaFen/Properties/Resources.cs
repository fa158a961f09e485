using System.Resources;

namespace garlaFen.Properties
{
    /// <summary>
    /// The texts of Resources.resx.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The base name must match the embedded resource's name, or the first lookup throws
        /// MissingManifestResourceException.
        /// </summary>
        private static ResourceManager resourceManager = new ResourceManager("garlaFen.Properties.Resources", typeof(Resources).Assembly);

        /// <summary>
        /// GetString looks up the current UI culture on every call and returns null for a missing
        /// key.
        /// </summary>
        internal static string ShowEditableFieldsMenu => resourceManager.GetString("ShowEditableFieldsMenu");
        internal static string RemoveEditableFieldsBorderMenu => resourceManager.GetString("RemoveEditableFieldsBorderMenu");
        internal static string SaveChangesQuestionMessage => resourceManager.GetString("SaveChangesQuestionMessage");
        internal static string OpenExportedFileQuestionMessage => resourceManager.GetString("OpenExportedFileQuestionMessage");
        internal static string ReportDoesExistMessage => resourceManager.GetString("ReportDoesExistMessage");
        internal static string DeleteReportQuestionMessage => resourceManager.GetString("DeleteReportQuestionMessage");
        internal static string ReportNotFoundMessage => resourceManager.GetString("ReportNotFoundMessage");
    }
}
