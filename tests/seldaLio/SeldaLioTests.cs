/*
 * Runs the seldaLio program's entry point in this process against small XML report files,
 * capturing console output and exit code. Each test gets its own temporary folder, which Run makes
 * the current directory for the call and Dispose deletes. One test checks that every Table,
 * including one nested in a Subreport, gets LogOnInfo and ConnectionInfo naming the data set. The
 * others check that a wrong argument count prints usage, and that a malformed --DataSet or a
 * missing file exits with 1 and leaves the report unchanged.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Xunit;

namespace Tests.seldaLio
{
    public class SeldaLioTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a fresh folder named by a
        /// new Guid.
        /// </summary>
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Set by Run and read by the asserts after it.
        /// </summary>
        int exitCode;

        // Runs Main in the temp folder, where the DEBUG build writes seldaLio.log.
        string Run(params string[] args)
        {
            // Current directory and Console.Out are process-wide, so both are restored in finally;
            // a throwing Main would otherwise leave later tests in a deleted folder writing to
            // this StringWriter.
            string previousDir = Environment.CurrentDirectory;
            TextWriter previousOut = Console.Out;
            var output = new StringWriter();
            Environment.CurrentDirectory = dir;
            Console.SetOut(output);
            try
            {
                // Main receives args wrapped in an object array as its single string[] parameter;
                // the cast needs Main to return int, and an exception in Main surfaces as
                // TargetInvocationException.
                exitCode = (int)Assembly.Load("seldaLio").EntryPoint.Invoke(null, new object[] { args });
            }
            finally
            {
                Console.SetOut(previousOut);
                Environment.CurrentDirectory = previousDir;
            }
            return output.ToString();
        }

        [Fact]
        public void EveryTableOfReportAndSubreportGetsTheDataSet()
        {
            // Two tables at the top level and one inside a Subreport; the Text element has no
            // table and must stay as it is.
            string report = Path.Combine(dir, "orders.rpt");
            File.WriteAllText(report, @"<Report><Table Name=""Orders""/><Table Name=""Customers""/>
  <Section Name=""Header""><Text Name=""Title""/></Section>
  <Section Name=""Details""><Subreport Name=""Lines""><Table Name=""Lines""/></Subreport></Section></Report>");

            Run(report, "--DataSet=Shop");
            Assert.Equal(0, exitCode);

            // The program rewrites the file in place; Descendants yields tables in document order,
            // nested one last.
            var tables = XDocument.Load(report).Descendants("Table").ToList();
            Assert.Equal(new[] { "Orders", "Customers", "Lines" }, tables.Select(t => (string)t.Attribute("Name")));
            foreach (XElement table in tables)
            {
                XElement info = table.Element("LogOnInfo").Element("ConnectionInfo");
                Assert.Equal("Shop", (string)info.Attribute("ServerName"));
                Assert.Equal("CRQE", (string)info.Attribute("Type"));
                Assert.Equal(7, info.Element("Attributes").Elements().Count());
                Assert.Equal("garlaFen.ReportDataSet", info.Element("LogonProperties").Elements().Select(p => (string)p.Attribute("Value")).First());
            }
            // Only the nested table is checked for ReportName, which names its Subreport.
            Assert.Equal("Lines", (string)tables[2].Element("LogOnInfo").Attribute("ReportName"));
        }

        [Fact]
        public void WrongArgumentCountPrintsUsage()
        {
            // One argument is a wrong count: usage must print before any file is touched, since
            // orders.rpt does not exist here.
            Assert.Contains("usage: seldaLio <path.rpt> --DataSet=<data set name>", Run("orders.rpt"));
            Assert.Equal(1, exitCode);
        }

        [Fact]
        public void MalformedDataSetArgumentOrMissingReportFails()
        {
            string report = Path.Combine(dir, "orders.rpt");
            File.WriteAllText(report, "<Report><Table Name=\"Orders\"/></Report>");

            // "--DataSet" lacks "=" and a name; the file must match its written text exactly,
            // proving nothing was saved.
            Run(report, "--DataSet");
            Assert.Equal(1, exitCode);
            Assert.Equal("<Report><Table Name=\"Orders\"/></Report>", File.ReadAllText(report));

            Run(Path.Combine(dir, "missing.rpt"), "--DataSet=Shop");
            Assert.Equal(1, exitCode);
        }
    }
}
