// Stand-in for the CrystalDecisions report engine, which can't be had here; it reads and writes its own XML form of a report.
// <Report> holds <Table Name=".."/> and <Section> elements; a section holds report objects, <Subreport Name=".."> holding
// tables and sections of its own. ApplyLogOnInfo writes a <LogOnInfo> into the table; SaveAs writes the whole report.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace CrystalDecisions.Shared
{
    public enum ConnectionInfoType { CRQE }

    public class NameValuePairs : List<KeyValuePair<string, object>>
    {
        public void Set(string name, object value)
        {
            RemoveAll(p => p.Key == name);
            Add(new KeyValuePair<string, object>(name, value));
        }

        internal IEnumerable<XElement> ToXml()
        {
            return this.Select(p => new XElement("Property", new XAttribute("Name", p.Key),
                p.Value is DbConnectionAttributes a ? (object)a.Collection.ToXml() : new XAttribute("Value", p.Value)));
        }
    }

    public class DbConnectionAttributes
    {
        public NameValuePairs Collection { get; } = new NameValuePairs();
    }

    public class ConnectionInfo
    {
        public DbConnectionAttributes Attributes { get; set; }
        public string ServerName { get; set; }
        public string DatabaseName { get; set; }
        public string UserID { get; set; }
        public string Password { get; set; }
        public NameValuePairs LogonProperties { get; set; }
        public ConnectionInfoType Type { get; set; }

        internal XElement ToXml()
        {
            return new XElement("ConnectionInfo", new XAttribute("ServerName", ServerName), new XAttribute("DatabaseName", DatabaseName),
                new XAttribute("UserID", UserID), new XAttribute("Password", Password), new XAttribute("Type", Type),
                new XElement("Attributes", Attributes.Collection.ToXml()), new XElement("LogonProperties", LogonProperties.ToXml()));
        }
    }

    public class TableLogOnInfo
    {
        public ConnectionInfo ConnectionInfo { get; set; }
        public string ReportName { get; set; }
        public string TableName { get; set; }
    }
}

namespace CrystalDecisions.CrystalReports.Engine
{
    using CrystalDecisions.Shared;

    public class ReportDocument
    {
        public Database Database { get; private set; }
        public ReportDefinition ReportDefinition { get; private set; }
        public ReportClientDocument ReportClientDocument { get; private set; }

        public void Load(string fileName)
        {
            XDocument document = XDocument.Load(fileName);
            if (document.Root.Name != "Report")
                throw new InvalidDataException(fileName + " is not a report");
            Open(document.Root, "");
            ReportClientDocument = new ReportClientDocument(document);
        }

        internal void Open(XElement report, string name)
        {
            Database = new Database { Tables = report.Elements("Table").Select(t => new Table(t, name)).ToList() };
            ReportDefinition = new ReportDefinition { Sections = report.Elements("Section").Select(s => new Section(s)).ToList() };
        }
    }

    public class Database
    {
        public List<Table> Tables { get; internal set; }
    }

    public class Table
    {
        readonly XElement element;
        readonly string reportName;

        internal Table(XElement element, string reportName)
        {
            this.element = element;
            this.reportName = reportName;
        }

        public TableLogOnInfo LogOnInfo
        {
            get { return new TableLogOnInfo { ReportName = reportName, TableName = (string)element.Attribute("Name") }; }
        }

        public void ApplyLogOnInfo(TableLogOnInfo logOnInfo)
        {
            element.Elements("LogOnInfo").Remove();
            element.Add(new XElement("LogOnInfo", new XAttribute("ReportName", logOnInfo.ReportName),
                new XAttribute("TableName", logOnInfo.TableName), logOnInfo.ConnectionInfo.ToXml()));
        }
    }

    public class ReportDefinition
    {
        public List<Section> Sections { get; internal set; }
    }

    public class Section
    {
        public List<ReportObject> ReportObjects { get; }

        internal Section(XElement section)
        {
            ReportObjects = section.Elements().Select(o => o.Name == "Subreport" ? new SubreportObject(o) : new ReportObject(o)).ToList();
        }
    }

    public class ReportObject
    {
        internal readonly XElement element;

        internal ReportObject(XElement element)
        {
            this.element = element;
        }
    }

    public class SubreportObject : ReportObject
    {
        internal SubreportObject(XElement element) : base(element) { }

        public string SubreportName
        {
            get { return (string)element.Attribute("Name"); }
        }

        public ReportDocument OpenSubreport(string subreportName)
        {
            var subreport = new ReportDocument();
            subreport.Open(element.Document.Descendants("Subreport").First(s => (string)s.Attribute("Name") == subreportName), subreportName);
            return subreport;
        }
    }

    public class ReportClientDocument
    {
        XDocument document;

        internal ReportClientDocument(XDocument document)
        {
            this.document = document;
        }

        // Writes the report to folder/name; option 1 allows overwriting.
        public void SaveAs(string name, ref object folder, int options)
        {
            string path = Path.Combine((string)folder, name);
            if ((options & 1) == 0 && File.Exists(path))
                throw new IOException(path + " exists");
            document.Save(path);
        }

        public void Close()
        {
            document = null;
        }
    }
}
