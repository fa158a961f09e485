using System;
using System.Windows.Forms;

namespace garlaFen
{
    public class SymerixRtfReformat
    {
        private System.Windows.Forms.Control m_Owner;
        private System.Drawing.Font m_Font;
        private System.Drawing.Color m_Color;

        public SymerixRtfReformat(IntPtr ownerHandle)
        {
            // A zero handle, or one that is not a managed control, gives a null owner; the dialog
            // and message boxes then show without a parent window.
            m_Owner = (ownerHandle == IntPtr.Zero) ? null :
                System.Windows.Forms.Control.FromHandle(ownerHandle);
        }

        public bool ShowFontDialog()
        {
            using (FontDialog dlg = new FontDialog())
            {
                dlg.FontMustExist = true;
                dlg.ShowColor = true;
                dlg.ShowApply = false;
                dlg.ShowEffects = true;
                dlg.ShowHelp = true;

                DialogResult ret = dlg.ShowDialog(m_Owner);
                if (ret == DialogResult.OK)
                {
                    m_Font = dlg.Font;
                    m_Color = dlg.Color;
                }

                return ret == DialogResult.OK;
            }
        }

        public string Reformat(string str, bool isRtf = true)
        {
            try
            {
                //  Use the richtextbox control as a method to convert font style
                //  and color to a simple rtf string.
                using (RichTextBox box = new RichTextBox())
                {
                    if (isRtf)
                        box.Rtf = str;
                    else
                        box.Text = str;

                    // Select(0, TextLength) is SelectAll; Mono's SelectAll selects nothing once Rtf is set.
                    box.Select(0, box.TextLength);
                    if (m_Font != null)
                        box.SelectionFont = m_Font;

                    // Color is a struct, so it cannot be null; IsEmpty is true until the dialog
                    // returns OK, which leaves the text's own colour untouched.
                    if (!m_Color.IsEmpty)
                        box.SelectionColor = m_Color;

                    // Only the selection is returned, so after SelectAll this is the whole text
                    // with the chosen font and colour applied.
                    return box.SelectedRtf;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(m_Owner, "" + ex.Message + ": " + str);
            }

            // Reached only after the error box, so callers receive null on any conversion failure.
            return null;
        }

        ///     <summary>
        ///         Returns an empty string if the RTF string has no visible text,
        ///         otherwise the RTF string itself.
        ///     </summary>
        public string Simplify(string rtfStr)
        {
            try
            {
                //  Extract the text portion of the Rtf String. Then use this to determine
                //  if the string has any valid characters to display.
                using (RichTextBox box = new RichTextBox())
                {
                    box.Rtf = rtfStr;
                    // IsNullOrWhiteSpace also covers null and empty text, so rich text showing
                    // only spaces or line breaks yields an empty string.
                    return string.IsNullOrEmpty(box.Text) || string.IsNullOrWhiteSpace(box.Text) 
                        ? string.Empty : rtfStr;
                }
            }
            catch (ArgumentException ) { } 
            catch (Exception ex)
            {
                MessageBox.Show(m_Owner, "" + ex.Message + ": " + rtfStr);
            }

            // An ArgumentException, such as from text that is not RTF, is ignored, and the input
            // comes back unchanged.
            return rtfStr;
        }
    }
}
