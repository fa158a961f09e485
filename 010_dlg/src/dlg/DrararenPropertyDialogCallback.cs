/*
 * Implements the property-dialog callback interface by forwarding to a native dialog held as a raw
 * pointer, which must stay valid while this object is used. Editing runs the dialog modally with
 * the property's current name, adding runs it blank and appends an entry, and committing hands
 * every property over as text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garlaFen;

namespace dlg
{
    internal unsafe class DrararenPropertyDialogCallback : garlaFen.GarlaFenUtils.IfcDrararenPropertyDialogCallback
    {
        unsafe private IfcGenericPropertyDefsDlg* m_PropDlg;

        public unsafe DrararenPropertyDialogCallback(IfcGenericPropertyDefsDlg* propDlg)
        {
            m_PropDlg = propDlg;
        }

        public unsafe bool ShowDialog(IntPtr parentHwnd, int gpdID, List<SymerixDrararenProperty> propList, out bool bDeleted)
        {
            SymerixDrararenProperty prop = propList.Find(p => p.Id == gpdID);
            string name = m_PropDlg->DoModal(parentHwnd, gpdID, prop.Bez);
            // A null result changes nothing and returns false, an empty one reports deletion
            // without renaming, and any other result renames the property.
            bDeleted = "" == name;
            if (null != name && !bDeleted)
                prop.Bez = name;
            return null != name;
        }

        public unsafe bool ShowDialog(IntPtr parentHwnd, List<SymerixDrararenProperty> propList)
        {
            string name = m_PropDlg->DoModal(parentHwnd, 0, null);
            if (string.IsNullOrEmpty(name))
                return false;
            propList.Add(new SymerixDrararenProperty(0, 0, name));
            return true;
        }

        public unsafe bool CommitChanges(List<SymerixDrararenProperty> propList)
        {
            // Each property becomes its id and name joined by a space, so id 7 named Foo yields "7
            // Foo".
            return m_PropDlg->Commit(propList.Select(p => p.Id + " " + p.Bez));
        }
    }

}
