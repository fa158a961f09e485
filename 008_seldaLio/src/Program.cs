using System;
using System.IO;
using System.Diagnostics;
using CrystalDecisions.Shared;
using CrystalDecisions.CrystalReports.Engine;

namespace seldaLio
{
    class Program
    {
        private static ConnectionInfo AttachDataSet(string dataSetName)
        {
            ConnectionInfo result;

            DbConnectionAttributes dataSetConnectionLogonProperties = new DbConnectionAttributes();
            dataSetConnectionLogonProperties.Collection.Set("Class Name", "garlaFen.ReportDataSet");
            dataSetConnectionLogonProperties.Collection.Set("Internal Connection ID", "{a747a81d-8173-4127-9b30-8ceff697209d}");

            DbConnectionAttributes dataSetConnectionAttributes = new DbConnectionAttributes();
            dataSetConnectionAttributes.Collection.Clear();
            dataSetConnectionAttributes.Collection.Set("Database DLL", "crdb_adoplus.dll");
            dataSetConnectionAttributes.Collection.Set("QE_DatabaseName", "");
            dataSetConnectionAttributes.Collection.Set("QE_DatabaseType", "ADO.NET (XML)");
            dataSetConnectionAttributes.Collection.Set("QE_LogonProperties", dataSetConnectionLogonProperties);
            dataSetConnectionAttributes.Collection.Set("QE_ServerDescription", "ReportDataSet");
            dataSetConnectionAttributes.Collection.Set("QE_SQLDB", false);
            dataSetConnectionAttributes.Collection.Set("SSO Enabled", false);

            result = new ConnectionInfo();
            result.Attributes = dataSetConnectionAttributes;
            result.ServerName = dataSetName;
            result.DatabaseName = "";
            result.UserID = "";
            result.Password = "";
            result.LogonProperties = dataSetConnectionLogonProperties.Collection;
            result.Type = ConnectionInfoType.CRQE;
            
            return result;

        }

        private static void SetLogOnInfo(Table table, string dataSetName)
        {
            TableLogOnInfo logonInfo = table.LogOnInfo;

            logonInfo.ConnectionInfo = AttachDataSet(dataSetName);
            logonInfo.ReportName = table.LogOnInfo.ReportName;
            logonInfo.TableName = table.LogOnInfo.TableName;

            table.ApplyLogOnInfo(logonInfo);
        }

        private static void SetConnectionInfo(ReportDocument reportDoc, int depth, string dataSetName)
        {
            if (reportDoc != null)
            {
                foreach (Table table in reportDoc.Database.Tables)
                {
                    SetLogOnInfo(table, dataSetName);
                }

                foreach (Section section in reportDoc.ReportDefinition.Sections)
                {
                    foreach (ReportObject reportObject in section.ReportObjects)
                    {
                        if (reportObject is SubreportObject)
                        {
                            // recursively process sub-reports
                            SetConnectionInfo((reportObject as SubreportObject).OpenSubreport((reportObject as SubreportObject).SubreportName), depth+1, dataSetName);
                        }
                    }
                }
            }
        }

        static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.WriteLine("usage: seldaLio <path.rpt> --DataSet=<data set name>");
                return 1;
            }
#if DEBUG
            Debug.Listeners.Add(new TextWriterTraceListener(@"seldaLio.log"));
            Debug.AutoFlush = true;
#else
            Debug.Listeners.Add(new TextWriterTraceListener(@"C:\ProgramData\CasCADos\seldaLio.exe.log"));
            Debug.AutoFlush = true;
#endif
            try
            {
                // Arguments: <path to .rpt> and --DataSet<data set name>
                string reportPath = args[0];
                string[] dataSetParameter = args[1].Split(new char[] { '=' });
                if (dataSetParameter.Length != 2)
                {
                    throw new ArgumentException();
                }
                string dataSetName = dataSetParameter[1];

                // initialize the report
                ReportDocument reportDocument = new ReportDocument();
                reportDocument.Load(reportPath);

                // save information from the original report
                string baseName = Path.GetFileName(reportPath);
                string directory = Path.GetDirectoryName(reportPath);

                // perform the migration
                object outDirectory = directory; // need to cast string to object to pass by reference
                SetConnectionInfo(reportDocument, 0, dataSetName); // migrate sub-reports and the main report in the main thread: https://stackoverflow.com/a/36351749
                reportDocument.ReportClientDocument.SaveAs(baseName, ref outDirectory, 1); // https://www.w3schools.com/cs/cs_ref_enumerations.asp
                reportDocument.ReportClientDocument.Close();

                // sometimes the CSAE writes the output to a file with a .rpt extension, so ensure the original file is overwritten
                string possibleFile = Path.Combine(directory, baseName) + ".rpt";
                if (File.Exists(possibleFile))
                {
                    File.Delete(reportPath);
                    File.Move(possibleFile, reportPath);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e);
                return 1;
            }
            return 0;
        }
    }
}
