/*
 * Returns the full path of one fixed report layout file under a hard-coded reports folder.
 */
namespace garlaFen.SymerixDevExpress
{
    internal static class TestReport
    {
        private const string Path = @"C:\ProgramData\CasCADos\Reports\";

        public static string Get()
        {
            return Path + "XtraReport2.repx";
        }

        public static void AddConnection()
        {

        }
    }
}
