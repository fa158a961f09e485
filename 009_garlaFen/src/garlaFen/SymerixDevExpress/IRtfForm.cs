using System.Drawing;
using System.Windows.Forms;

namespace garlaFen.SymerixDevExpress
{
    /// <summary>
    /// An RTF text edited in a dialog: the host sets title and position, shows it and reads the
    /// text back.
    /// </summary>
    public interface IRtfForm
    {
        DialogResult ShowDialog(IWin32Window owner);
        string GetText();
        void SetTitle(string title);
        void SetLocation(Point location);
    }
}
