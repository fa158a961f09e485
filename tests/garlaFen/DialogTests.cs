/*
 * Drives the garlaFen dialogs on real WinForms forms built over temporary SQLite files. Each test
 * registers a Ui.When action before calling the method that shows a modal dialog. The action then
 * inspects the form and clicks a button from inside the dialog's own message loop, and the test
 * checks the returned DialogResult and output. The property-definition test plugs in a recording
 * host callback, so the test can see which callbacks the dialog makes and what ends up in the
 * database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using global::garlaFen;
using Xunit;

namespace Tests.garlaFen
{
    /// <summary>
    /// Tests in the same xUnit collection never run in parallel, which keeps their forms and timers
    /// apart.
    /// </summary>
    [Collection("WinForms")]
    public class DialogTests
    {
        /// <summary>
        /// Node 1 is the root with idParent -1; 310 hangs under 300 (id 2), and 400 hangs under the
        /// root (id 1).
        /// </summary>
        const string KG = @"CREATE TABLE KG (id INTEGER PRIMARY KEY, idParent INTEGER NOT NULL, KGNr TEXT, Bez TEXT NOT NULL);
INSERT INTO KG VALUES (1,-1,NULL,'Kostengruppen'),(2,0,'300','Bauwerk'),(3,2,'310','Baugrube'),(4,1,'400','Technik');";

        [Fact]
        public void CostGroupsDialogHandsOutTheSelectionOnlyOnOK()
        {
            string db = Ui.Db(KG);
            var utils = new GarlaFenUtils();
            TreeNode shown = null;
            // The action must be registered before ShowCostGroupsDialog, which blocks until the
            // form closes. button1 is the OK button, and the node selected when the form appears
            // is recorded first.
            Ui.When(f => f is SymerixCostGroupsDialog, f => { shown = Ui.Find<TreeView>(f, "treeView1").SelectedNode; Ui.Find<Button>(f, "button1").PerformClick(); });
            // Passing "310" preselects that group, so the tree opens on "310 Baugrube" and OK
            // hands out that group.
            Assert.Equal(DialogResult.OK, utils.ShowCostGroupsDialog(db, IntPtr.Zero, "310", out CostGroup selected));
            Assert.Equal("310 Baugrube", shown.Text);
            Assert.Equal("Baugrube", selected.GetBez());

            Ui.When(f => f is SymerixCostGroupsDialog, f => Ui.Find<Button>(f, "button2").PerformClick());
            // Closing with button2 cancels, and the out value is then null, although "300" was
            // asked for.
            Assert.Equal(DialogResult.Cancel, utils.ShowCostGroupsDialog(db, IntPtr.Zero, "300", out selected));
            Assert.Null(selected);
        }

        [Fact]
        public void GetCostGroupReadsTheDatabaseAskedFor()
        {
            var utils = new GarlaFenUtils();
            string db = Ui.Db(KG);
            // The group for "400" is "Technik", and its parent is id 1.
            Assert.Equal("Technik", utils.GetCostGroup(db, "400").GetBez());
            Assert.Equal(1, utils.GetCostGroup(db, "400").GetParent());
            // An unknown number gives null.
            Assert.Null(utils.GetCostGroup(db, "999"));
            string other = Ui.Db(KG.Replace("'Technik'", "'Gebaeudetechnik'"));
            // A second database with a different name for 400 gives that name, so each call reads
            // the path it is given.
            Assert.Equal("Gebaeudetechnik", utils.GetCostGroup(other, "400").GetBez());
        }

        /// <summary>
        /// Host-side property dialog that records each call it receives as a short string so the
        /// test can check the order and content.
        /// </summary>
        class PropertyDialog : GarlaFenUtils.IfcDrararenPropertyDialogCallback
        {
            public List<string> Calls = new List<string>();

            /// <summary>
            /// Edit path: records the id being edited and reports the property as deleted.
            /// </summary>
            public bool ShowDialog(IntPtr parentHwnd, int gpdID, List<SymerixDrararenProperty> propList, out bool bDeleted)
            {
                Calls.Add("edit " + gpdID);
                bDeleted = true;
                return true;
            }

            /// <summary>
            /// New path: records how many properties it was handed and appends "Farbe" with id and
            /// category 0, leaving the dialog to place it.
            /// </summary>
            public bool ShowDialog(IntPtr parentHwnd, List<SymerixDrararenProperty> propList)
            {
                Calls.Add("new " + propList.Count);
                propList.Add(new SymerixDrararenProperty(0, 0, "Farbe"));
                return true;
            }

            /// <summary>
            /// Records the final list as id followed by name, so a property with id 7 named Dichte
            /// reads "7Dichte".
            /// </summary>
            public bool CommitChanges(List<SymerixDrararenProperty> propList)
            {
                Calls.Add("commit " + string.Join(",", propList.Select(p => p.Id + p.Bez)));
                return true;
            }
        }

        [Fact]
        public void PropertyDefsDialogStoresWhatTheHostDialogChanged()
        {
            string db = Ui.Db(@"CREATE TABLE DrararenCategory (id INTEGER PRIMARY KEY, Bez TEXT NOT NULL);
CREATE TABLE DrararenProperty (id INTEGER PRIMARY KEY, idCategory INTEGER NOT NULL, Bez TEXT NOT NULL);
INSERT INTO DrararenCategory VALUES (1,'Allgemein'),(2,'Material');
INSERT INTO DrararenProperty VALUES (5,1,'Hersteller'),(7,2,'Dichte');");
            var utils = new GarlaFenUtils();
            var host = new PropertyDialog();
            Ui.When(f => f is SymerixDrararenPropertyCategoryDefs, f =>
            {
                TreeView tree = Ui.Find<TreeView>(f, "treeView1");
                // Selects Dichte under Material and asks for a new property, which is why the host
                // sees a list of one.
                tree.SelectedNode = tree.Nodes[1].Nodes[0];
                Ui.Find<Button>(f, "buttonNew").PerformClick();
                // Selects Hersteller under Allgemein and edits it; the host answers that it was
                // deleted.
                tree.SelectedNode = tree.Nodes[0].Nodes[0];
                Ui.Find<Button>(f, "buttonEdit").PerformClick();
                Ui.Find<Button>(f, "buttonOK").PerformClick();
            });
            Assert.Equal(DialogResult.OK, utils.ShowDrararenPropertyDefsDialog(db, IntPtr.Zero, host));
            // The commit sees Dichte and the new Farbe, which now has id 8, and no longer sees
            // Hersteller.
            Assert.Equal(new[] { "new 1", "edit 5", "commit 7Dichte,8Farbe" }, host.Calls);
            List<SymerixDrararenCategory> categories = utils.GetDrararenCategories(db);
            Assert.Equal(new[] { "Allgemein", "Material" }, categories.Select(c => c.Bez));
            // Allgemein loses its only property, and Farbe is stored under Material's category 2
            // with id 8.
            Assert.Empty(categories[0].Properties);
            Assert.Equal(new[] { "7 2 Dichte", "8 2 Farbe" }, categories[1].Properties.Select(p => p.Id + " " + p.IdCategory + " " + p.Bez));
        }

        [Fact]
        public void WindowListShowsTheOpenWindowsAndOtherNamesNothing()
        {
            var utils = new GarlaFenUtils();
            // An extra visible form, so the window list has something to show.
            using (var viewer = new Form { Text = "Ansicht 1" })
            {
                viewer.Show();
                object[] listed = null;
                Ui.When(f => f is SymerixWindowList, f => { var list = Ui.Find<ListBox>(f, "listBox1"); listed = list.Items.Cast<object>().ToArray(); list.SelectedIndex = 0; Ui.Find<Button>(f, "button1").PerformClick(); });
                Assert.Equal(DialogResult.OK, utils.ShowDialog("windowlist", IntPtr.Zero));
                // The list holds exactly the viewer form, meaning neither the test host nor the
                // list dialog itself is listed.
                Assert.Equal(new object[] { viewer }, listed);
            }
            // A dialog name that is not recognised shows nothing and returns DialogResult.None.
            Assert.Equal(DialogResult.None, utils.ShowDialog("Fensterliste", IntPtr.Zero));
        }

        [Fact]
        public void RtfReformatAppliesTheChosenFontAndSimplifies()
        {
            var rtf = new SymerixRtfReformat(IntPtr.Zero);
            // Matches any visible form other than a plain Form, here the font dialog, and confirms
            // it with OK.
            Ui.When(f => f.GetType() != typeof(Form), f => Ui.Click(f, "OK"));
            Assert.True(rtf.ShowFontDialog());
            // Plain text is wrapped into an RTF document.
            string result = rtf.Reformat("Hallo Welt", false);
            Assert.StartsWith("{\\rtf", result);
            Assert.Contains("Hallo Welt", result);
            // The chosen font replaces the input's Courier font table entry, so the name Courier
            // is gone while the text survives.
            string courier = rtf.Reformat(@"{\rtf1\ansi{\fonttbl{\f0 Courier;}}\f0\fs40 Hallo Welt\par}");
            Assert.Contains("Hallo Welt", courier);
            Assert.DoesNotContain("Courier", courier);
            // Simplify leaves already reformatted RTF as it is.
            Assert.Equal(result, rtf.Simplify(result));
            // Whitespace-only input simplifies to an empty string.
            Assert.Equal("", rtf.Simplify(rtf.Reformat(" \n ", false)));
            // Text that is not RTF passes through Simplify unchanged.
            Assert.Equal("kein rtf", rtf.Simplify("kein rtf"));
        }
    }
}
