/*
 * Keeps a title, location and RTF text, copies them into a new SymerixRtfControl when ShowDialog
 * is called, shows that control modally, and stores the edited text back only when the dialog
 * returns OK.
 */
using System.Drawing;
using System.Windows.Forms;

namespace garlaFen.SymerixDevExpress
{
    public class SymerixRtfForm : IRtfForm
    {
        string title;
    Point location;
    string rtfText;

        public SymerixRtfForm(string rtfText)
        {
            this.rtfText = rtfText;
        }

        public DialogResult ShowDialog(IWin32Window owner)
        {
            SymerixRtfControl rc = new SymerixRtfControl();

            // A null title leaves the control's own caption unchanged.
            if (this.title != null)
                rc.Text = this.title;

            rc.Location = this.location;
            rc.GetEditControl().RtfText = this.rtfText;
            DialogResult result = rc.ShowDialog(owner);
            // Any other result, such as Cancel, keeps the earlier text, so GetText returns it.
            if (result == DialogResult.OK)
                this.rtfText = rc.GetEditControl().RtfText;
            rc.Dispose();
            return result;
        }

        public string GetText()
        {
            return this.rtfText;
        }

        public void SetTitle(string title)
        {
            this.title = title;
        }

        public void SetLocation(Point location)
        {
            this.location = location;
        }
    }
}
