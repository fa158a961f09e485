// Stand-in for the DevExpress editors: the rich text editor box and the input box.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraRichEdit
{
    public partial class RichEditControl : RichTextBox
    {
        private string rtfText;

        /// <summary>The document as RTF: as it was set, until the text is edited.</summary>
        public string RtfText
        {
            get { return rtfText ?? Rtf; }
            set
            {
                Rtf = value;
                rtfText = value;
            }
        }

        protected override void OnTextChanged(System.EventArgs e)
        {
            rtfText = null;
            base.OnTextChanged(e);
        }
    }
}

namespace DevExpress.XtraEditors
{
    public static partial class XtraInputBox
    {
        /// <summary>Asks for one line of text; null when cancelled.</summary>
        public static string Show(string prompt, string title, string defaultResponse)
        {
            using (Form form = new Form { Text = title, ClientSize = new Size(360, 100), FormBorderStyle = FormBorderStyle.FixedDialog,
                StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false })
            {
                TextBox box = new TextBox { Text = defaultResponse, Location = new Point(10, 32), Width = 340 };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(194, 66) };
                Button cancel = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Location = new Point(275, 66) };
                form.Controls.AddRange(new Control[] { new Label { Text = prompt, Location = new Point(10, 10), AutoSize = true }, box, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                return form.ShowDialog() == DialogResult.OK ? box.Text : null;
            }
        }
    }
}
