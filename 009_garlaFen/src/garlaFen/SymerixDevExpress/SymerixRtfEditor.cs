/*
 * Edits an RTF string in one shared SymerixRtfControl dialog and writes the result back through
 * the ref argument. Cancelling with changed text asks whether to save; Yes counts as OK, otherwise
 * rtfData stays as passed.
 */
using garlaFen.Properties;
using System.Windows.Forms;

namespace garlaFen.SymerixDevExpress
{
    public static class SymerixRtfEditor
    {
        /// <summary>
        /// Created once with the class and reused by every Edit call.
        /// </summary>
        private static SymerixRtfControl rtfCtrl = new SymerixRtfControl();

        public static void Edit(ref string rtfData)
        {
            rtfCtrl.GetEditControl().RtfText = rtfData;
            DialogResult dr = rtfCtrl.ShowDialog();

            if (dr == DialogResult.Cancel &&
                rtfData != rtfCtrl.GetEditControl().RtfText &&
                MessageBox.Show(Resources.SaveChangesQuestionMessage, "Speichern", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                dr = DialogResult.OK;
            }

            if (dr == DialogResult.OK)
            {
                rtfData = rtfCtrl.GetEditControl().RtfText;
            }
        }
    }
}
