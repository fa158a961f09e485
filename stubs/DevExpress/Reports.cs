// Stand-in for DevExpress XtraReports: a report of bands, fields and parameters, saved as plain XML, and a plain designer.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.DataAccess.Native.Sql;
using DevExpress.DataAccess.Sql;
using DevExpress.DataAccess.Sql.DataApi;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.Parameters;

namespace DevExpress.XtraReports.Parameters
{
    public partial class Parameter
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public bool Visible { get; set; } = true;
        public Type Type { get; set; } = typeof(string);
        public object Value { get; set; }
    }

    public partial class ParameterCollection : List<Parameter> { }
}

namespace DevExpress.XtraReports.UI
{
    /// <summary>A report element; its text may hold fields: [Parameters.Name] or [Column] of the report's data member.</summary>
    public partial class XRControl
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public bool Visible { get; set; } = true;
        public Color BorderColor { get; set; } = Color.Black;
        public BorderSide Borders { get; set; }
        public float BorderWidth { get; set; } = 1;

        [Browsable(false)]
        public List<XRControl> Controls { get; } = new List<XRControl>();

        internal virtual IEnumerable<XRControl> Children => Controls;

        internal virtual void AddChild(XRControl child)
        {
            Controls.Add(child);
        }

        public IEnumerable<T> AllControls<T>() where T : XRControl
        {
            foreach (XRControl child in Children)
            {
                if (child is T found)
                    yield return found;
                foreach (T nested in child.AllControls<T>())
                    yield return nested;
            }
        }

        public override string ToString()
        {
            return Name ?? GetType().Name;
        }

        internal XElement SaveElement()
        {
            XElement element = new XElement(GetType().Name);
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(this))
            {
                if (!property.IsReadOnly && property.Converter.CanConvertFrom(typeof(string)) && property.GetValue(this) != null)
                    element.SetAttributeValue(property.Name, property.Converter.ConvertToInvariantString(property.GetValue(this)));
            }
            foreach (XRControl child in Children)
                element.Add(child.SaveElement());
            return element;
        }

        internal void LoadElement(XElement element)
        {
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(this);
            foreach (XAttribute attribute in element.Attributes())
            {
                PropertyDescriptor property = properties[attribute.Name.LocalName];
                property.SetValue(this, property.Converter.ConvertFromInvariantString(attribute.Value));
            }
            foreach (XElement childElement in element.Elements())
            {
                Type type = typeof(XRControl).Assembly.GetType(typeof(XRControl).Namespace + "." + childElement.Name.LocalName);
                if (type == null || !typeof(XRControl).IsAssignableFrom(type))
                    continue;
                XRControl child = (XRControl)Activator.CreateInstance(type);
                child.LoadElement(childElement);
                AddChild(child);
            }
        }
    }

    public partial class XRLabel : XRControl { }

    /// <summary>A band prints its fields once, then its visible sub bands.</summary>
    public partial class Band : XRControl
    {
        [Browsable(false)]
        public List<SubBand> SubBands { get; } = new List<SubBand>();

        internal override IEnumerable<XRControl> Children => Controls.Concat(SubBands);

        internal override void AddChild(XRControl child)
        {
            if (child is SubBand subBand)
                SubBands.Add(subBand);
            else
                base.AddChild(child);
        }
    }

    /// <summary>Printed once for every row of the report's data member.</summary>
    public partial class DetailBand : Band { }

    public partial class SubBand : Band { }

    public partial class XtraReport : XRControl
    {
        [Browsable(false)]
        public List<Band> Bands { get; } = new List<Band>();

        [Browsable(false)]
        public ParameterCollection Parameters { get; } = new ParameterCollection();

        [Browsable(false)]
        public object DataSource { get; set; }

        public string DataMember { get; set; } = "";

        [Browsable(false)]
        public PrintingSystemBase PrintingSystem { get; } = new PrintingSystemBase();

        /// <summary>The printed fields of the last CreateDocument.</summary>
        [Browsable(false)]
        public List<Brick> Bricks { get; } = new List<Brick>();

        public event EventHandler DocumentCreated;

        internal override IEnumerable<XRControl> Children => Bands;

        internal override void AddChild(XRControl child)
        {
            Bands.Add((Band)child);
        }

        /// <summary>Loads a layout written by SaveLayout; the stand-in always restores the whole layout.</summary>
        public static XtraReport FromFile(string path, bool loadState)
        {
            XtraReport report = new XtraReport();
            report.LoadLayout(path);
            return report;
        }

        public void LoadLayout(string path)
        {
            XElement root = XDocument.Load(path).Root;
            LoadElement(root);
            foreach (XElement element in root.Elements("Parameter"))
            {
                Parameter parameter = new Parameter
                {
                    Name = (string)element.Attribute("Name"),
                    Description = (string)element.Attribute("Description"),
                    Visible = (bool)element.Attribute("Visible"),
                    Type = Type.GetType((string)element.Attribute("Type"), true)
                };
                if (element.Attribute("Value") != null)
                    parameter.Value = Convert.ChangeType((string)element.Attribute("Value"), parameter.Type, CultureInfo.InvariantCulture);
                Parameters.Add(parameter);
            }
            foreach (XElement element in root.Elements("SqlDataSource"))
            {
                SqlDataSource source = new SqlDataSource((string)element.Attribute("ConnectionName")) { Name = (string)element.Attribute("Name") };
                foreach (XElement query in element.Elements("Query"))
                    source.Queries.Add(new CustomSqlQuery((string)query.Attribute("Name"), query.Value));
                DataSource = source;
            }
        }

        public void SaveLayout(string path)
        {
            XElement root = SaveElement();
            foreach (Parameter parameter in Parameters)
            {
                XElement element = new XElement("Parameter", new XAttribute("Name", parameter.Name), new XAttribute("Visible", parameter.Visible),
                    new XAttribute("Type", parameter.Type.FullName));
                element.SetAttributeValue("Description", parameter.Description);
                element.SetAttributeValue("Value", Convert.ToString(parameter.Value, CultureInfo.InvariantCulture));
                root.Add(element);
            }
            if (DataSource is SqlDataSource source)
            {
                XElement element = new XElement("SqlDataSource", new XAttribute("ConnectionName", source.Connection.Name));
                element.SetAttributeValue("Name", source.Name);
                foreach (CustomSqlQuery query in source.Queries)
                    element.Add(new XElement("Query", new XAttribute("Name", query.Name), query.Sql));
                root.Add(element);
            }
            root.Save(path);
        }

        /// <summary>Fills the data source and prints the visible bands into Bricks.</summary>
        public void CreateDocument()
        {
            ResultTable table = null;
            if (DataSource is SqlDataSource source)
            {
                source.Fill();
                source.Result.TryGetValue(DataMember, out table);
            }
            Bricks.Clear();
            foreach (Band band in Bands)
            {
                foreach (ResultRow row in band is DetailBand && table != null ? table.Rows : new List<ResultRow> { null })
                    Print(band, row);
            }
            DocumentCreated?.Invoke(this, EventArgs.Empty);
        }

        private void Print(Band band, ResultRow row)
        {
            if (!band.Visible)
                return;
            foreach (XRControl control in band.Controls.Where(c => c.Visible))
                Bricks.Add(new Brick(control, Regex.Replace(control.Text ?? "", @"\[([^\]]+)\]", m => GetFieldText(m, row)), row));
            foreach (SubBand subBand in band.SubBands)
                Print(subBand, row);
        }

        private string GetFieldText(Match field, ResultRow row)
        {
            string name = field.Groups[1].Value;
            Parameter parameter = Parameters.FirstOrDefault(p => "Parameters." + p.Name == name);
            if (parameter != null)
                return Convert.ToString(parameter.Value);
            IColumn column = row?.Table.Columns.FirstOrDefault(c => c.Name == name);
            return column != null ? Convert.ToString(column.GetValue<object>(row)) : field.Value;
        }

        /// <summary>The stand-in writes no Word files.</summary>
        public void ExportToDocx(string path, DocxExportOptions options)
        {
            throw new NotSupportedException("DOCX export");
        }
    }

    public partial class ReportDesignTool
    {
        private readonly XtraReport report;

        public ReportDesignTool(XtraReport report)
        {
            this.report = report;
        }

        public void ShowDesignerDialog()
        {
            using (UserDesigner.XRDesignForm form = new UserDesigner.XRDesignForm())
            {
                form.OpenReport(report);
                form.ShowDialog();
            }
        }
    }
}

namespace DevExpress.XtraReports.UserDesigner
{
    using DevExpress.XtraReports.UI;

    /// <summary>Plain designer: the report's bands and fields as a tree, the selected one's properties, Save and a new field.</summary>
    public partial class XRDesignPanel : UserControl
    {
        private readonly TreeView tree = new TreeView { Dock = DockStyle.Left, Width = 220, HideSelection = false };
        private readonly PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Fill };

        public XRDesignPanel()
        {
            ToolStrip tools = new ToolStrip();
            tools.Items.Add("Speichern", null, (s, e) => SaveReport());
            tools.Items.Add("Neues Feld", null, (s, e) => AddLabel());
            tree.AfterSelect += (s, e) => grid.SelectedObject = e.Node.Tag;
            Controls.AddRange(new Control[] { grid, tree, tools });
        }

        public XtraReport Report { get; private set; }

        /// <summary>The layout file Save writes; with none, Save asks for one.</summary>
        public string FileName { get; set; }

        public void OpenReport(XtraReport report)
        {
            Report = report;
            tree.Nodes.Clear();
            tree.Nodes.Add(NewNode(report));
            tree.ExpandAll();
            grid.SelectedObject = report;
        }

        private static TreeNode NewNode(XRControl control)
        {
            TreeNode node = new TreeNode(control.ToString()) { Tag = control };
            foreach (XRControl child in control.Children)
                node.Nodes.Add(NewNode(child));
            return node;
        }

        public void SaveReport()
        {
            if (FileName == null)
            {
                using (SaveFileDialog dialog = new SaveFileDialog { Filter = "Report|*.repx" })
                {
                    if (dialog.ShowDialog(this) != DialogResult.OK)
                        return;
                    FileName = dialog.FileName;
                }
            }
            Report.SaveLayout(FileName);
        }

        private void AddLabel()
        {
            if (tree.SelectedNode?.Tag is Band band)
            {
                XRLabel label = new XRLabel { Name = "label" + (Report.AllControls<XRLabel>().Count() + 1), Text = "" };
                band.Controls.Add(label);
                tree.SelectedNode.Nodes.Add(new TreeNode(label.Name) { Tag = label });
            }
        }
    }

    public partial class XRDesignForm : Form
    {
        public XRDesignForm()
        {
            Text = "Report Designer";
            Size = new Size(800, 600);
            ActiveDesignPanel = new XRDesignPanel { Dock = DockStyle.Fill };
            Controls.Add(ActiveDesignPanel);
            DesignMdiController = new XRDesignMdiController(this);
            // Reading Handle creates it, so the panel takes posted work (BeginInvoke) before the form is shown.
            ActiveDesignPanel.Handle.ToInt64();
        }

        public XRDesignMdiController DesignMdiController { get; }
        public XRDesignPanel ActiveDesignPanel { get; }

        public void OpenReport(XtraReport report)
        {
            ActiveDesignPanel.OpenReport(report);
        }
    }

    public partial class XRDesignMdiController
    {
        private readonly XRDesignForm form;

        public XRDesignMdiController(XRDesignForm form)
        {
            this.form = form;
        }

        /// <summary>The stand-in's wizard opens a new report with a report header, a detail band and a report footer.</summary>
        public void CreateNewReportWizard()
        {
            XtraReport report = new XtraReport { Name = "Report" };
            report.Bands.Add(new Band { Name = "ReportHeader" });
            report.Bands.Add(new DetailBand { Name = "Detail" });
            report.Bands.Add(new Band { Name = "ReportFooter" });
            form.OpenReport(report);
        }
    }
}
