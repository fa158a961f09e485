/*
 * Tests the RTF editor entry point and the form interface by running each modal call as the action
 * of Ui.Drive and feeding steps that type into the open editor and press its buttons. Edit takes
 * the RTF by ref: OK must write new RTF back, while Abbrechen keeps the string, or after typing
 * asks in a second dialog whether to keep the changes. The form test also reads the title and
 * location of the shown window, and shows the same instance twice.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using garlaFen.SymerixDevExpress;
using Xunit;

namespace Tests.reports
{
    [Collection("ui")]
    public class RtfTests
    {
        const string Original = @"{\rtf1\ansi Alter Text\par}";

        /// <summary>
        /// Returns a step, not an action: Ui.Drive calls it on every tick until an editor is
        /// visible, then it sets the inner edit control's text, so the typed words reach the RTF as
        /// plain text.
        /// </summary>
        static Func<bool> Type(string text)
        {
            return () =>
            {
                SymerixRtfControl editor = Ui.Open<SymerixRtfControl>();
                if (editor != null)
                    editor.GetEditControl().Text = text;
                return editor != null;
            };
        }

        [Fact]
        public void EditReplacesTheTextOnOk()
        {
            string rtf = Original;
            // The steps run in order, and Drive asserts that all of them ran before Edit returned.
            Ui.Drive(() => SymerixRtfEditor.Edit(ref rtf), Type("Neuer Text"), Ui.Click<SymerixRtfControl>("OK"));
            // Edit writes RTF markup back, not just the typed words.
            Assert.StartsWith(@"{\rtf", rtf);
            Assert.Contains("Neuer Text", rtf);
        }

        [Fact]
        public void CancelKeepsTheTextUnlessChangesAreKept()
        {
            string rtf = Original;
            // With nothing typed, cancelling must close at once; a further prompt would leave a
            // step unmatched.
            Ui.Drive(() => SymerixRtfEditor.Edit(ref rtf), Ui.Click<SymerixRtfControl>("Abbrechen"));
            Assert.Equal(Original, rtf);

            // After typing, cancelling opens a second dialog; No discards the text, so rtf still
            // equals Original.
            Ui.Drive(() => SymerixRtfEditor.Edit(ref rtf), Type("Verworfen"), Ui.Click<SymerixRtfControl>("Abbrechen"), Ui.Click<Form>("No"));
            Assert.Equal(Original, rtf);

            Ui.Drive(() => SymerixRtfEditor.Edit(ref rtf), Type("Behalten"), Ui.Click<SymerixRtfControl>("Abbrechen"), Ui.Click<Form>("Yes"));
            Assert.Contains("Behalten", rtf);
        }

        [Fact]
        public void RtfFormShowsTitleAndLocationAndKeepsOnlyOk()
        {
            // Driven only through IRtfForm; its text starts as Original and lives on between the
            // two ShowDialog calls.
            IRtfForm form = new SymerixRtfForm(Original);
            form.SetTitle("Bemerkung");
            form.SetLocation(new Point(120, 80));
            string title = null;
            Point location = Point.Empty;
            // Captures title and location while the editor is open; the ?? keeps the last location
            // when no editor is visible yet.
            Func<bool> look = () =>
            {
                SymerixRtfControl editor = Ui.Open<SymerixRtfControl>();
                title = editor?.Text;
                location = editor?.Location ?? location;
                return editor != null;
            };

            // The assert sits in the action, so the Cancel result is checked while Drive is
            // running; unlike Edit, no Yes/No step follows Abbrechen here.
            Ui.Drive(() => Assert.Equal(DialogResult.Cancel, form.ShowDialog(null)), look, Type("Verworfen"), Ui.Click<SymerixRtfControl>("Abbrechen"));
            Assert.Equal(Original, form.GetText());
            Assert.Equal("Bemerkung", title);
            Assert.Equal(new Point(120, 80), location);

            // Second showing of the same form: OK must replace the text kept from the cancelled
            // first round.
            Ui.Drive(() => Assert.Equal(DialogResult.OK, form.ShowDialog(null)), Type("Neu"), Ui.Click<SymerixRtfControl>("OK"));
            Assert.Contains("Neu", form.GetText());
        }
    }
}
