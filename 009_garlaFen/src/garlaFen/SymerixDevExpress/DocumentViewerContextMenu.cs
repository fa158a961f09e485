using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Preview;
using DevExpress.XtraReports.UI;
using garlaFen.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace garlaFen.SymerixDevExpress
{
    // Responsible for the context menu, which shows when you  right-click the document viewer's preview
    internal class DocumentViewerContextMenu : ContextMenu
    {
        // this dictionary holds the XrControl field + the original border color, sides and width of the field
        // used by ResetColor to restore the original field's settings
        private class EditablesDict : Dictionary<XRControl, Tuple<Color, BorderSide, float>> { }

        DocumentViewer viewer;
        XtraReport report;
        MouseHandler handler;

        private EditablesDict editableFields;

        public DocumentViewerContextMenu(DocumentViewer viewer, XtraReport report, MouseHandler handler)
        {
            this.viewer = viewer;
            this.report = report;
            this.handler = handler;

            // Creates the 2 menu items when the context menu (right-click) is displayed in the preview and links their corresponding methods
            this.MenuItems.Add(Resources.ShowEditableFieldsMenu, new EventHandler(SetColor));
            this.MenuItems.Add(Resources.RemoveEditableFieldsBorderMenu, new EventHandler(ResetColor));

            // Enables only the first menu item option (to show all editable fields):
            this.MenuItems[0].Enabled = true;
            this.MenuItems[1].Enabled = false;
        }

        // Returns all editable report fields
        private EditablesDict GetEditablesDict()
        {
            if (editableFields == null)
            {
                editableFields = new EditablesDict();
                // Built once, on first use, while every field still has its original border, so
                // later calls never capture the orange border as the original.
                foreach (var control in report.AllControls<XRControl>())
                {
                    if (handler.IsEditable(control))
                    {
                        // Only fields the MouseHandler reports as editable are recorded; the tuple
                        // holds colour, sides and width in that order.
                        editableFields[control] = new Tuple<Color, BorderSide, float>(control.BorderColor, control.Borders, control.BorderWidth);
                    }
                }
            }

            return editableFields;
        }

        private void SetColor(object sender, EventArgs e)
        {
            // If the menu item to show editable fields is clicked, enables the second menu item option and
            // cycles thru the fields to set them with a border colo, make it visible and creates the report again

            foreach (KeyValuePair<XRControl, Tuple<Color, BorderSide, float>> pair in GetEditablesDict())
            {
                XRControl editable = pair.Key;
                editable.BorderColor = Color.Orange;
                editable.Borders = BorderSide.All;
                editable.BorderWidth = 1;
            }

            // With no editable fields the document is not rebuilt and the menu items keep their
            // state, so the show option stays enabled.
            if (GetEditablesDict().Count > 0)
            {
                // Property changes on the controls only appear in the preview after the document
                // is regenerated.
                report.CreateDocument();
                this.MenuItems[0].Enabled = false;
                this.MenuItems[1].Enabled = true;
            }
        }

        private void ResetColor(object sender, EventArgs e)
        {
            // If the menu item to hide editable fields is clicked, enables the first menu item option and
            // cycles thru the fields, resets the original border properties and creates the report again
            foreach (KeyValuePair<XRControl, Tuple<Color, BorderSide, float>> pair in GetEditablesDict())
            {
                XRControl editable = pair.Key;
                // Restores from the snapshot taken on first use, so fields added to the report
                // after that are not touched.
                editable.BorderColor = pair.Value.Item1;
                editable.Borders = pair.Value.Item2;
                editable.BorderWidth = pair.Value.Item3;
            }

            // Same rule as SetColor: the item toggle happens only when there is at least one
            // editable field.
            if (GetEditablesDict().Count > 0)
            {
                report.CreateDocument();
                this.MenuItems[0].Enabled = true;
                this.MenuItems[1].Enabled = false;
            }
        }
    }
}
