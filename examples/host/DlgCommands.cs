using System.Windows.Forms;
using garlaFen.SymerixDevExpress;

namespace host
{
    static partial class Commands
    {
        /// <summary>The native program's RTF element: its control tells it of each text change through the dlg glue; OK keeps the text.</summary>
        static unsafe void EditInRtfElement(ref string text)
        {
            CfivDevExpressRtfControlElement element = new CfivDevExpressRtfControlElement();
            using (SymerixRtfControl control = new SymerixRtfControl())
            using (dlg.TextChangedHandler handler = new dlg.TextChangedHandler(&element))
            {
                control.GetEditControl().RtfText = text;
                control.TextChangedHandler = handler;
                if (control.ShowDialog() == DialogResult.OK)
                    text = control.GetEditControl().RtfText;
            }
        }
    }
}
