/*
 * Tests the dlg bridge from native structures to the garlaFen dialogs. Callbacks and handlers are
 * built from pointers to native structs, which is why the class is unsafe. The native property
 * dialog prompts on the console, so OnConsole feeds it input lines and captures its prompts.
 * Ui.When drives the definitions form with clicks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using global::garlaFen;
using garlaFen.SymerixDevExpress;
using Tests.garlaFen;
using Xunit;
using Callback = global::dlg.DrararenPropertyDialogCallback;
using Handler = global::dlg.TextChangedHandler;

namespace Tests.dlg
{
    [Collection("WinForms")]
    public unsafe class DlgTests
    {
        /// <summary>Runs act with input on the console; returns what it wrote there.</summary>
        static string OnConsole(string input, Action act)
        {
            // The original reader and writer are saved so that the finally block can restore them
            // even if act throws. Otherwise later tests would write into this StringWriter.
            TextReader stdin = Console.In;
            TextWriter stdout = Console.Out;
            var output = new StringWriter();
            Console.SetIn(new StringReader(input));
            Console.SetOut(output);
            try
            {
                act();
            }
            finally
            {
                Console.SetIn(stdin);
                Console.SetOut(stdout);
            }
            return output.ToString();
        }

        [Fact]
        public void NativePropertyDialogAddsEditsAndDeletesAndCommitsWhatTheDefinitionsDialogStores()
        {
            // Category 1 holds property 5 Hersteller, and category 2 holds property 7 Dichte.
            string db = Ui.Db(@"CREATE TABLE DrararenCategory (id INTEGER PRIMARY KEY, Bez TEXT NOT NULL);
CREATE TABLE DrararenProperty (id INTEGER PRIMARY KEY, idCategory INTEGER NOT NULL, Bez TEXT NOT NULL);
INSERT INTO DrararenCategory VALUES (1,'Allgemein'),(2,'Material');
INSERT INTO DrararenProperty VALUES (5,1,'Hersteller'),(7,2,'Dichte');");
            var utils = new GarlaFenUtils();
            IfcGenericPropertyDefsDlg native = new IfcGenericPropertyDefsDlg();
            // The callback keeps the address of a stack local, which stays valid for as long as
            // this method runs, and that covers the whole dialog.
            var callback = new Callback(&native);
            // When the definitions form appears, New is clicked under the first property of
            // category 2 (input "Farbe"). Edit is clicked on that same first node, which is still
            // Dichte, 7 (input "Masse"). Edit is then clicked on Hersteller, 5, where the empty
            // line deletes it. Finally OK commits.
            Ui.When(f => f is SymerixDrararenPropertyCategoryDefs, f =>
            {
                TreeView tree = Ui.Find<TreeView>(f, "treeView1");
                tree.SelectedNode = tree.Nodes[1].Nodes[0];
                Ui.Find<Button>(f, "buttonNew").PerformClick();
                tree.SelectedNode = tree.Nodes[1].Nodes[0];
                Ui.Find<Button>(f, "buttonEdit").PerformClick();
                tree.SelectedNode = tree.Nodes[0].Nodes[0];
                Ui.Find<Button>(f, "buttonEdit").PerformClick();
                Ui.Find<Button>(f, "buttonOK").PerformClick();
            });
            DialogResult result = DialogResult.None;
            // The input lines are consumed in the order the dialogs prompt: "Farbe" for New,
            // "Masse" for the first edit, and the empty line for the second edit.
            string output = OnConsole("Farbe\nMasse\n\n", () => result = utils.ShowDrararenPropertyDefsDialog(db, IntPtr.Zero, callback));
            Assert.Equal(DialogResult.OK, result);
            // The commit lists 7 renamed to Masse and the new property 8 Farbe. Hersteller is
            // absent because it was deleted.
            Assert.EndsWith("Property 5 'Hersteller', new name (empty deletes): Commit: 7 Masse, 8 Farbe\n", output);
            // Reading the database back shows the commit was stored. Only category 2 keeps
            // properties, and the new one got id 8, the next after 7.
            Assert.Equal(new[] { "7 2 Masse", "8 2 Farbe" }, utils.GetDrararenCategories(db).SelectMany(c => c.Properties).Select(p => p.Id + " " + p.IdCategory + " " + p.Bez));
        }

        [Fact]
        public void NativePropertyDialogCancelsAtTheEndOfInputAndOnAnEmptyNewName()
        {
            IfcGenericPropertyDefsDlg native = new IfcGenericPropertyDefsDlg();
            var callback = new Callback(&native);
            var props = new List<SymerixDrararenProperty> { new SymerixDrararenProperty(5, 1, "Hersteller") };
            bool shown = true, deleted = true;
            // With no input at all, end of input cancels the edit: ShowDialog gives false, deleted
            // stays false and the name is unchanged.
            OnConsole("", () => shown = callback.ShowDialog(IntPtr.Zero, 5, props, out deleted));
            Assert.False(shown);
            Assert.False(deleted);
            Assert.Equal("Hersteller", props[0].Bez);
            // With the new-property overload, an empty name cancels, and the list keeps its single
            // entry.
            OnConsole("\n", () => shown = callback.ShowDialog(IntPtr.Zero, props));
            Assert.False(shown);
            Assert.Single(props);
        }

        [Fact]
        public void RtfTextChangeReachesTheNativeElementAndNoneWithoutOne()
        {
            CfivDevExpressRtfControlElement element = new CfivDevExpressRtfControlElement();
            using (var control = new SymerixRtfControl())
            {
                // With a handler around a native element, each text change prints one line from
                // the element.
                control.TextChangedHandler = new Handler(&element);
                Assert.Equal("RTF element: text changed\n", OnConsole("", () => control.GetEditControl().Text = "Neu"));
                // A handler built from null forwards nothing and does not fail when the text
                // changes.
                control.TextChangedHandler = new Handler(null);
                Assert.Equal("", OnConsole("", () => control.GetEditControl().Text = "Anders"));
            }
        }
    }
}
