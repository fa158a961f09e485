/*
 * Builds the viewer window: a model control plus a tool bar whose unit list and calibration button
 * drive the model's units and scale, while the handler does the file-specific work. The
 * constructor wires everything and calls handler.Init last, then OnLoad hands over to
 * handler.OnLoadInit, so a handler finds the model fully set up in both calls. The PDF subclass
 * adds a top view and a menu that its handler fetches through GetContextMenuStrip2.
 */
using devDept.Eyeshot;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace garlaFen.SymerixEyeshot
{
    /// <summary>
    /// Form with the model and a tool bar for the unit and the scale calibration; its handler loads the file.
    /// </summary>
    public class SymerixViewportLayoutForm : Form
    {
        private readonly EventHandler handler;
        private readonly ToolStrip toolStrip = new ToolStrip();
        private readonly ToolStripComboBox unitsComboBox = new ToolStripComboBox();

        public SymerixModel Model { get; } = new SymerixModel();

        public SymerixViewportLayoutForm(EventHandler handler)
        {
            this.handler = handler;
            Text = Path.GetFileName(handler.GetFileName());
            ClientSize = new Size(800, 600);
            // Lets the form see key presses before the focused model does, which is how Escape
            // reaches OnKeyDown below.
            KeyPreview = true;

            Model.BoundingBox = new SymerixBoundingBoxSettings();
            Model.NeedDrawScaleBar = true;
            Model.MouseClick += handler.OnMouseClick;
            // Any change of the scale factor, for example from a calibration, runs the measurement
            // again.
            Model.OnUnitScaleFactorChanged += (sender, e) => Model.Measure();

            // Units whose display string is "-" are left out; the entry equal to the model's
            // current unit is preselected.
            foreach (SymerixModel.SymerixLinearUnitsType unit in Enum.GetValues(typeof(SymerixModel.SymerixLinearUnitsType)))
                if (SymerixModel.UnitsString(unit) != "-")
                {
                    unitsComboBox.Items.Add(new linearUnitsTypeComboData(unit));
                    if (unit == Model.SymerixUnits)
                        unitsComboBox.SelectedIndex = unitsComboBox.Items.Count - 1;
                }
            unitsComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            // Attached after the preselection above, so filling the list does not trigger a
            // Measure.
            unitsComboBox.SelectedIndexChanged += (sender, e) =>
            {
                Model.SymerixUnits = ((linearUnitsTypeComboData)unitsComboBox.SelectedItem).Unit;
                Model.Measure();
            };
            toolStrip.Items.Add(new ToolStripLabel("Einheit:"));
            toolStrip.Items.Add(unitsComboBox);
            toolStrip.Items.Add(new ToolStripButton("Maßstab kalibrieren", null, (sender, e) => Model.PickUnitScale()));

            Controls.Add(Model);
            Controls.Add(toolStrip);
            // Called last, so the handler gets a form whose model and controls are already in
            // place.
            handler.Init(this);
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            handler.OnLoadInit();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Escape)
                Model.CancelScalePicking();
        }
    }

    /// <summary>
    /// The PDF form: top view, and a context menu its handler shows on a right click.
    /// </summary>
    public class SymerixPdfViewportLayoutForm : SymerixViewportLayoutForm
    {
        private readonly ContextMenuStrip contextMenuStrip2 = new ContextMenuStrip();

        public SymerixPdfViewportLayoutForm(EventHandlerPdf handler) : base(handler)
        {
            // Runs after the base constructor, so handler.Init has already bound this form by the
            // time SetForm is called.
            handler.SetForm(this);
            Model.SetView(viewType.Top);
            contextMenuStrip2.Items.Add("Maßstab kalibrieren", null, (sender, e) => Model.PickUnitScale());
            contextMenuStrip2.Items.Add("Alles zeigen", null, (sender, e) => Model.ZoomFit());
        }

        public ContextMenuStrip GetContextMenuStrip2() => contextMenuStrip2;
    }
}
