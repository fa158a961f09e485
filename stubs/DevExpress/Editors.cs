// Stand-in for the DevExpress editors: the rich text editor box and the input box.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraRichEdit
{
    public partial class RichEditControl : RichTextBox
    {
        /// <summary>The document as RTF.</summary>
        public string RtfText
        {
            get { return Rtf; }
            set { Rtf = value; }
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
