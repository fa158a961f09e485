/*
 * Drives the DevExpress report dialogs against a temporary SQLite database and three saved report
 * layouts. The constructor builds the layouts: each has a header with an Autotexte parameter label
 * and a title subband, plus a detail band bound to ThermalBridges. Each test hands Ui.Drive the
 * call that opens a dialog, followed by steps that act on the open form, often reaching private
 * menu items, handlers and the viewer's mouse click by reflection. After the dialog closes, the
 * test checks the layout files and database.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.DataAccess.Sql;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Preview;
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.UserDesigner;
using garlaFen.SymerixCrystalReports;
using garlaFen.SymerixDevExpress;
using Xunit;

namespace Tests.reports
{
    /// <summary>
    /// Tests in the "ui" collection run one after another, since they share open forms.
    /// </summary>
    [Collection("ui")]
    public class ReportDialogTests : IDisposable
    {
        readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        readonly string db;
        /// <summary>
        /// Marks Psi as editable, keyed by ID, in ThermalBridges and in EnEVThermalBridges, a table
        /// the database does not have.
        /// </summary>
        readonly List<string> columns = new List<string> { @"ThermalBridges\ID\Psi", @"EnEVThermalBridges\ID\Psi" };
        /// <summary>
        /// Set by the first step once the report dialog is visible; the helpers below search it for
        /// controls.
        /// </summary>
        SymerixDlgReport dialog;

        public ReportDialogTests()
        {
            db = Path.Combine(dir, "report.db");
            using (var conn = new SQLiteConnection("Data Source=" + db))
            {
                conn.Open();
                new SQLiteCommand(@"CREATE TABLE Autotexte (Autotext TEXT, Wert TEXT, RWID INTEGER);
INSERT INTO Autotexte VALUES ('Gruss','Mit freundlichen Gruessen',1), (NULL,'ohne Namen',2);
CREATE TABLE ThermalBridges (ID INTEGER PRIMARY KEY, Psi REAL, Laenge REAL);
INSERT INTO ThermalBridges VALUES (1,0.5,2.0), (2,0.25,4.0);", conn).ExecuteNonQuery();
            }
            // Sub_Teil has a Sub_ prefix, and the browser test expects it to be left out of the
            // top-level list.
            foreach (string name in new[] { "Brief", "Sub_Teil", "Liste" })
            {
                var header = new Band { Name = "Kopf" };
                header.Controls.Add(new XRLabel { Name = "gruss", Text = "[Parameters.Autotexte_Gruss]" });
                header.SubBands.Add(new SubBand { Name = "Unterkopf" });
                header.SubBands[0].Controls.Add(new XRLabel { Name = "titel", Text = name });
                var detail = new DetailBand { Name = "Details" };
                foreach (string field in new[] { "[ID]", "[Psi]", "[Laenge]" })
                    detail.Controls.Add(new XRLabel { Name = field.Trim('[', ']'), Text = field });
                var report = new XtraReport { Name = name };
                report.Bands.AddRange(new Band[] { header, detail });
                report.SaveLayout(Path.Combine(dir, name + ".repx"));
            }
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        string Repx(string name) => Path.Combine(dir, name + ".repx");

        /// <summary>
        /// Opens the report browser in preview mode over the three layouts; the window position,
        /// zoom and column/row arguments go in and come back by reference.
        /// </summary>
        DialogResult ShowBrowser(ref Rectangle winPos, ref float zoom, ref int col, ref int row)
        {
            var paths = new List<string> { Repx("Brief"), Repx("Sub_Teil"), Repx("Liste") };
            return SymerixDlgReport.ShowDialogModal(ReportMode.Preview, columns, paths, db, true, IntPtr.Zero, ref winPos, ref zoom, ref col, ref row);
        }

        /// <summary>
        /// Opens the browser with default view values, runs the given steps between finding the
        /// dialog and clicking its OK button.
        /// </summary>
        void ShowBrowser(params Func<bool>[] steps)
        {
            Rectangle winPos = Rectangle.Empty;
            float zoom = 1;
            int col = 1, row = 1;
            Ui.Drive(() => ShowBrowser(ref winPos, ref zoom, ref col, ref row), new Func<bool>[] { () => (dialog = Ui.Open<SymerixDlgReport>()) != null }.Concat(steps)
                .Concat(new[] { Ui.Click<SymerixDlgReport>("OK") }).ToArray());
        }

        T Find<T>() => Ui.All(dialog).OfType<T>().First();
        /// <summary>
        /// Matches the exact ListBox type, so the band CheckedListBox, which derives from ListBox,
        /// is never taken for the report list.
        /// </summary>
        ListBox Reports => Ui.All(dialog).OfType<ListBox>().First(l => l.GetType() == typeof(ListBox));
        DocumentViewer Viewer => Find<DocumentViewer>();
        /// <summary>
        /// The texts of the bricks the preview currently shows, in viewer order.
        /// </summary>
        string[] Printed => Viewer.Items.Cast<Brick>().Select(b => b.Text).ToArray();
        /// <summary>
        /// Finds a brick by the expression text of its report control, for example "[Psi]", rather
        /// than by the printed value.
        /// </summary>
        Brick Field(string text) => Viewer.Items.Cast<Brick>().First(b => b.Control.Text == text);
        /// <summary>
        /// Menu items are private fields of the owner, so they are fetched by field name and
        /// clicked.
        /// </summary>
        void Menu(object owner, string item) => ((ToolStripMenuItem)owner.GetType().GetField(item, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner)).PerformClick();

        /// <summary>
        /// Turns an action into a step that always reports success.
        /// </summary>
        static Func<bool> Step(Action action)
        {
            return () => { action(); return true; };
        }

        /// <summary>
        /// Fills and confirms the "Feld bearbeiten" box if it is open; it reports false while no
        /// such box is visible.
        /// </summary>
        static Func<bool> Answer(string text)
        {
            return () =>
            {
                Form box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Text == "Feld bearbeiten");
                if (box != null)
                {
                    Ui.All(box).OfType<TextBox>().First().Text = text;
                    Ui.All(box).OfType<Button>().First(b => b.Text == "OK").PerformClick();
                }
                return box != null;
            };
        }

        [Fact]
        public void BrowserPreviewsTopLevelReportsTogglesAndSavesBandsAndReturnsTheView()
        {
            Rectangle winPos = new Rectangle(50, 60, 500, 400);
            float zoom = 1.5f;
            int col = 2, row = 3;
            string[] listed = null, printed = null, withoutHeader = null;
            // The dialog must return OK for the reference values to be taken over.
            Ui.Drive(() => Assert.Equal(DialogResult.OK, ShowBrowser(ref winPos, ref zoom, ref col, ref row)),
                () => (dialog = Ui.Open<SymerixDlgReport>()) != null,
                Step(() =>
                {
                    listed = Reports.Items.Cast<object>().Select(i => i.ToString()).ToArray();
                    printed = Printed;
                    ((CheckedListBox)Find<CheckedListBox>()).SetItemChecked(0, false);
                    withoutHeader = Printed;
                    // Saves the current band visibility into the Brief layout file.
                    Ui.All(dialog).OfType<Button>().First(b => b.Text == "Sichtbarkeit speichern").PerformClick();
                    Viewer.Zoom = 2;
                    dialog.Size = new Size(600, 450);
                }),
                Ui.Click<SymerixDlgReport>("OK"));

            // Sub_Teil is not listed, leaving Brief and Liste.
            Assert.Equal(new[] { "Brief", "Liste" }, listed);
            // The header prints the Autotexte value and the report name, followed by ID, Psi and
            // Laenge for the two rows; 2.0 and 4.0 print as "2" and "4".
            Assert.Equal(new[] { "Mit freundlichen Gruessen", "Brief", "1", "0.5", "2", "2", "0.25", "4" }, printed);
            Assert.Equal(new[] { "1", "0.5", "2", "2", "0.25", "4" }, withoutHeader);
            // The saved layout's first band is now hidden.
            Assert.False(XtraReport.FromFile(Repx("Brief"), true).Bands[0].Visible);
            // The position passed in stays at (50, 60), while the size is taken from the resized
            // dialog.
            Assert.Equal(new Rectangle(50, 60, 600, 450), winPos);
            // Zoom comes back as 2 from the viewer; column and row stay 2 and 3.
            Assert.Equal(new object[] { 2f, 2, 3 }, new object[] { zoom, col, row });
        }

        [Fact]
        public void TemplatesAreCopiedRenamedDeletedAndCreated()
        {
            ShowBrowser(
                Step(() => Menu(dialog, "toolStripMenuItem2")),
                Step(() =>
                {
                    Rename(1, "Sub_Liste");
                    Rename(1, "Kopie");
                    Reports.SelectedIndex = 0;
                }),
                Ui.Later(() => Menu(dialog, "toolStripMenuItem1")),
                Ui.Click<Form>("Yes"),
                Step(() => dialog.GetType().GetMethod("NewReport_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { null, EventArgs.Empty })),
                () => File.Exists(Repx("Neuer Report")),
                Step(() => Assert.Equal(new[] { "Kopie", "Neuer Report" }, Reports.Items.Cast<object>().Select(i => i.ToString()))));

            // The copy of Brief became Kopie, Liste became Sub_Liste, Brief was deleted, and the
            // new report was added. Because Sub_Liste leaves the list, both renames could use
            // index 1.
            Assert.Equal(new[] { "Kopie", "Neuer Report", "Sub_Liste", "Sub_Teil" }, Directory.GetFiles(dir, "*.repx").Select(Path.GetFileNameWithoutExtension).OrderBy(n => n));
            // The renamed copy still holds the report name Brief inside its layout.
            Assert.Equal("Brief", XtraReport.FromFile(Repx("Kopie"), true).Name);
            // A new report starts with a report header, a detail band and a report footer.
            Assert.Equal(new[] { "ReportHeader", "Detail", "ReportFooter" }, XtraReport.FromFile(Repx("Neuer Report"), true).Bands.Select(b => b.Name));
        }

        void Rename(int index, string name)
        {
            // Opens the in-place edit box over the selected entry, puts the new name in it, and
            // commits by passing Enter to the private handler.
            Reports.SelectedIndex = index;
            Menu(dialog, "toolStripMenuItem3");
            TextBox edit = Ui.All(Reports).OfType<TextBox>().First();
            edit.Text = name;
            dialog.GetType().GetMethod("EditDone", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { edit, new KeyPressEventArgs('\r') });
        }

        [Fact]
        public void DesignersOpenTheTemplateWithParametersAndQueries()
        {
            // The template path is given without its .repx extension.
            Ui.Drive(() => SymerixReportDesignTool.ShowDialog(new SymerixReportDocument(ReportMode.Preview), Path.Combine(dir, "Liste"), db, columns),
                () => Ui.Open<SymerixReportDesignForm>() != null,
                Step(() =>
                {
                    // Clicks the toolbar's Speichern item to write the layout back before closing
                    // the designer.
                    Ui.All(Ui.Open<SymerixReportDesignForm>()).OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).First(i => i.Text == "Speichern").PerformClick();
                    Ui.Open<SymerixReportDesignForm>().Close();
                }));

            XtraReport saved = XtraReport.FromFile(Repx("Liste"), true);
            // The one Autotexte row with a name becomes a hidden parameter whose value is its
            // Wert; the row without a name adds none.
            var parameter = saved.Parameters.Single();
            Assert.Equal(new object[] { "Autotexte_Gruss", "Autotexte.Gruss", false, "Mit freundlichen Gruessen" },
                new object[] { parameter.Name, parameter.Description, parameter.Visible, parameter.Value });
            var query = ((SqlDataSource)saved.DataSource).Queries.Single();
            // Only ThermalBridges gets a query, even though columns also names EnEVThermalBridges,
            // which the database lacks; the report's data member is set to that query.
            Assert.Equal(new[] { "ThermalBridges", "SELECT ThermalBridges.* FROM ThermalBridges;" }, new[] { query.Name, query.Sql });
            Assert.Equal("ThermalBridges", saved.DataMember);

            XtraReport simple = null;
            // The simple designer gets the same parameter and query on the report it opens.
            Ui.Drive(() => SymerixReportDesignTool.ShowDialogSimple(null, Repx("Brief"), db, columns),
                () => (simple = Ui.Open<XRDesignForm>()?.ActiveDesignPanel.Report) != null, Step(() => Ui.Open<XRDesignForm>().Close()));
            Assert.Equal("Autotexte_Gruss", simple.Parameters.Single().Name);
            Assert.Equal("ThermalBridges", ((SqlDataSource)simple.DataSource).Queries.Single().Name);

            string caption = null;
            // A missing template shows a message whose caption is the expected .repx path, closed
            // with OK.
            Ui.Drive(() => SymerixReportDesignTool.ShowDialog(null, Path.Combine(dir, "Fehlt"), db, columns),
                () => (caption = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible)?.Text) != null, Ui.Click<Form>("OK"));
            Assert.Equal(Repx("Fehlt"), caption);
        }

        [Fact]
        public void ParametersAndQueriesAreAddedOnceAndRefreshed()
        {
            // Starts from a layout with neither parameters nor data source and sets a data member
            // in advance.
            XtraReport report = XtraReport.FromFile(Repx("Liste"), true);
            report.DataMember = "Walls";
            SymerixReportDesignTool.SetReportParameters(report, db);
            SymerixReportDesignTool.SetReportQueries(report, db, new List<string> { @"Walls\ID\U", @"ThermalBridges\ID\Psi" });
            using (var conn = new SQLiteConnection("Data Source=" + db))
            {
                conn.Open();
                // Changes every Wert between the two runs, so the second run has a new value to
                // refresh.
                new SQLiteCommand("UPDATE Autotexte SET Wert = 'Hallo'", conn).ExecuteNonQuery();
            }
            SymerixReportDesignTool.SetReportParameters(report, db);
            SymerixReportDesignTool.SetReportQueries(report, db, new List<string> { @"Walls\ID\U", @"ThermalBridges\ID\Psi" });

            // After two runs there is still one parameter, now holding the updated value.
            Assert.Equal("Hallo", report.Parameters.Single().Value);
            // Each listed table has one query, in list order, and the preset data member is kept.
            Assert.Equal(new[] { "Walls", "ThermalBridges" }, ((SqlDataSource)report.DataSource).Queries.Select(q => q.Name));
            Assert.Equal("Walls", report.DataMember);
        }

        [Fact]
        public void EditableFieldsAreMarkedEditedAndSaved()
        {
            Color[] marked = null, unmarked = null;
            ShowBrowser(
                Step(() =>
                {
                    // The first context menu item marks the editable fields; the second clears the
                    // marks again.
                    Viewer.ContextMenu.MenuItems[0].PerformClick();
                    marked = Viewer.Items.Cast<Brick>().Take(5).Select(b => b.Control.BorderColor).ToArray();
                    Viewer.ContextMenu.MenuItems[1].PerformClick();
                    unmarked = Viewer.Items.Cast<Brick>().Take(5).Select(b => b.Control.BorderColor).ToArray();
                }),
                Ui.Later(() => Click(Field("[Psi]"))),
                Answer("0.75"),
                Ui.Later(() => Click(Field("[Parameters.Autotexte_Gruss]"))),
                Answer("Hallo"),
                Step(() => ((XtraReport)Viewer.DocumentSource).PrintingSystem.ExecCommand(PrintingSystemCommand.SaveFile, Viewer)),
                Step(() => Assert.Equal(new[] { "Hallo", "Brief", "1", "0.75", "2" }, Printed.Take(5))));

            // The first five bricks are the greeting, title, ID, Psi and Laenge; the greeting
            // parameter and Psi get an orange border.
            Assert.Equal(new[] { Color.Orange, Color.Black, Color.Black, Color.Orange, Color.Black }, marked);
            Assert.All(unmarked, c => Assert.Equal(Color.Black, c));
            // The edited parameter value was written into the Brief layout.
            Assert.Equal("Hallo", XtraReport.FromFile(Repx("Brief"), true).Parameters.Single().Value);
            using (var conn = new SQLiteConnection("Data Source=" + db))
            {
                conn.Open();
                // Psi of row 1 and Wert of Gruss hold the values typed into the edit box.
                Assert.Equal(0.75, new SQLiteCommand("SELECT Psi FROM ThermalBridges WHERE ID = 1", conn).ExecuteScalar());
                Assert.Equal("Hallo", new SQLiteCommand("SELECT Wert FROM Autotexte WHERE Autotext = 'Gruss'", conn).ExecuteScalar());
            }
        }

        void Click(Brick brick)
        {
            // Clicks one pixel inside the brick's top-left corner by calling the viewer's
            // protected OnMouseClick with a left-button event.
            Rectangle item = Viewer.GetItemRectangle(Viewer.Items.IndexOf(brick));
            typeof(DocumentViewer).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Viewer, new object[] { new MouseEventArgs(MouseButtons.Left, 1, item.X + 1, item.Y + 1, 0) });
        }
    }
}
