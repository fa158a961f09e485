namespace dlg
{
    internal unsafe class DrararenPropertyDialogCallback : garlaFen.GarlaFenUtils.IfcDrararenPropertyDialogCallback
    {
        /// <summary>
        /// The pointer is only stored; this class never frees the dialog.
        /// </summary>
        unsafe private IfcGenericPropertyDefsDlg* m_PropDlg;

        public unsafe DrararenPropertyDialogCallback(IfcGenericPropertyDefsDlg* propDlg)
        {
            m_PropDlg = propDlg;
        }
    }

}
