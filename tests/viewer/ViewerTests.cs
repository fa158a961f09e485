/*
 * Tests the Eyeshot-based viewer model and its forms: scale bar text and length, unit names and
 * meter factors, calibrating UnitScaleFactor from two snapped clicks and a typed distance, the
 * cancel paths of that calibration, loading DXF and PDF files into viewport forms, the context
 * menu and wrapping a window handle as a dialog owner. Mouse and key input is fed through the
 * non-public handlers via reflection (Call), and private state is read the same way (Field), so no
 * real input is needed. LineModel gives a fixed geometry whose screen positions the click
 * coordinates rely on; Wait pumps messages for asynchronous loading.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using devDept.Eyeshot;
using devDept.Eyeshot.Entities;
using devDept.Geometry;
using devDept.Graphics;
using garlaFen;
using garlaFen.SymerixEyeshot;
using Xunit;
using Units = garlaFen.SymerixModel.SymerixLinearUnitsType;

namespace tests.viewer
{
    [Collection("WinForms")]
    public class ViewerTests
    {
        /// <summary>
        /// The method is found by the exact runtime type of arg, so the event-args type picks the
        /// overload; a null arg throws before the call.
        /// </summary>
        static object Call(object target, string method, object arg) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { arg.GetType() }, null).Invoke(target, new[] { arg });

        /// <summary>
        /// GetField with these flags finds fields declared on the runtime type, not private fields
        /// of its base classes.
        /// </summary>
        static object Field(object target, string name) =>
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

        /// <summary>800x600 model, line (0,0)-(1000,0), top view at 0.5 px per unit: the line spans screen x 150..650 at y 300.</summary>
        static SymerixModel LineModel()
        {
            var model = new SymerixModel { Size = new Size(800, 600) };
            model.Entities.Add(new Line(new Point3D(0, 0, 0), new Point3D(1000, 0, 0)));
            // Targets the line's midpoint so it lies centred on screen; the scale and positions in
            // the summary follow from this camera and the 800x600 size.
            model.Camera = new Camera(new Point3D(500, 0, 0), 600, Quaternion.Identity, projectionType.Orthographic, 90, 1);
            // Measure refreshes the private scale bar fields, so it must run again after any unit
            // change.
            model.Measure();
            return model;
        }

        /// <summary>
        /// Moves first so the hover and snap position is at the point before the click handler
        /// runs.
        /// </summary>
        static void Click(SymerixModel model, int x, int y)
        {
            Call(model, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, x, y, 0));
            Call(model, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
        }

        /// <summary>
        /// Returns silently after 20 s, leaving the following assertion to fail.
        /// </summary>
        static void Wait(Func<bool> done)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < 20000)
                Application.DoEvents();
        }

        [Fact]
        public void ScaleBarShowsTheNearestStepInTheUnitOfItsDecade()
        {
            SymerixModel model = LineModel();
            model.SymerixUnits = Units.Millimeters;
            model.Measure();
            // 200 px show 400 mm = 0.4 m: the bar shows 40 cm, 200 px long.
            Assert.Equal("40Zentimeter", Field(model, "scaleBarText"));
            Assert.Equal(200, Field(model, "scaleBarLen"));

            // NotSupported has a meter factor of 0 (see UnitsRules), so the text shows dashes
            // while the bar keeps its 200 px length.
            model.SymerixUnits = Units.NotSupported;
            model.Measure();
            Assert.Equal("---", Field(model, "scaleBarText"));
            Assert.Equal(200, Field(model, "scaleBarLen"));
        }

        [Fact]
        public void UnitsRules()
        {
            // The true argument selects the short name; Nanometers gives "-" in that form.
            Assert.Equal("mm", SymerixModel.UnitsString(Units.Millimeters, true));
            Assert.Equal("Zentimeter", SymerixModel.UnitsString(Units.Centimeters));
            Assert.Equal("-", SymerixModel.UnitsString(Units.Nanometers, true));
            var model = new SymerixModel();
            // Compared to 12 decimal places because the factor is a double.
            Assert.Equal(0.3048, model.GetSymerixLinearUnitToMeterFactor(Units.Feet), 12);
            Assert.Equal(100, model.GetSymerixLinearUnitToMeterFactor(Units.Meters100));
            Assert.Equal(0, model.GetSymerixLinearUnitToMeterFactor(Units.NotSupported));
        }

        [Fact]
        public void CalibrationByTwoSnappedClicksAndATypedDistance()
        {
            SymerixModel model = LineModel();
            model.SymerixUnits = Units.Meters;
            int changed = 0;
            model.OnUnitScaleFactorChanged += (sender, e) => changed++;
            // The clicks fall a few pixels off the line ends at x 150 and 650, y 300; only
            // snapping to the endpoints gives the exact 1000 units behind the expected factor.
            model.PickUnitScale();
            Click(model, 153, 297);
            Click(model, 647, 304);
            // Single also proves that picking adds only one input box.
            var box = model.Controls.OfType<SuffixedNumericUpDown>().Single();
            Assert.True(box.Visible);
            // The suffix follows SymerixUnits, " m" for Meters.
            Assert.EndsWith(" m", box.Text);

            box.Text = "2";
            Call(box, "OnKeyDown", new KeyEventArgs(Keys.Return));
            // 2 m over the 1000 units between the snapped line ends.
            Assert.Equal(0.002, model.UnitScaleFactor, 9);
            // Counts the event at least once, not exactly once.
            Assert.True(changed > 0);
            Assert.False(box.Visible);
        }

        [Fact]
        public void EscapeCancelsTheCalibrationAndRestoresTheActionMode()
        {
            SymerixModel model = LineModel();
            model.ShowSelectionBounds = true;
            // Starting a pick twice must not store the picking mode as the mode to return to:
            // Escape still has to restore SelectWindow.
            model.PickUnitScale();
            model.PickUnitScale();
            Click(model, 150, 300);
            Click(model, 650, 300);
            var box = model.Controls.OfType<SuffixedNumericUpDown>().Single();
            Call(box, "OnKeyDown", new KeyEventArgs(Keys.Escape));
            Assert.False(box.Visible);
            // No distance was typed, so the factor keeps its default of 1.
            Assert.Equal(1, model.UnitScaleFactor);
            Assert.Equal(actionType.SelectWindow, model.ActionMode);
        }

        [Fact]
        public void CancelAfterTheSecondPointLetsANewPickStartClean()
        {
            SymerixModel model = LineModel();
            model.PickUnitScale();
            Click(model, 150, 300);
            Click(model, 650, 300);
            // Cancels while the box is waiting for a distance, after both points were taken.
            model.CancelScalePicking();
            model.PickUnitScale();
            // One click of the new pick must not show the box, and the old second point must have
            // been cleared.
            Click(model, 150, 300);
            var box = model.Controls.OfType<SuffixedNumericUpDown>().Single();
            Assert.False(box.Visible);
            Assert.Null(Field(model, "pickSecondPoint"));
        }

        [Fact]
        public void DxfOpensGreyInTopView()
        {
            string file = Path.Combine(Path.GetTempPath(), "viewer-test.dxf");
            // A line plus a closed three-vertex polyline; four Line entities and nothing else mean
            // the polyline was split into its three segments.
            File.WriteAllText(file, "0\nSECTION\n2\nENTITIES\n0\nLINE\n10\n0\n20\n0\n11\n100\n21\n0\n"
                + "0\nLWPOLYLINE\n70\n1\n10\n0\n20\n10\n10\n50\n20\n10\n10\n50\n20\n60\n0\nENDSEC\n0\nEOF\n");
            using (var handler = new Eyeshot.EventHandlerDwg(file, ""))
            using (var form = new SymerixDwgViewportLayoutForm(handler))
            {
                form.Show();
                Application.DoEvents();
                EntityList entities = form.Model.Entities;
                Assert.Equal(4, entities.OfType<Line>().Count());
                Assert.Equal(4, entities.Count);
                // Every entity is recoloured to the same grey, whatever colour the file gives.
                Assert.All(entities, e => Assert.Equal(Color.FromArgb(44, 44, 44), e.Color));
                // A quaternion W of 1 is the identity rotation, the top view as in LineModel.
                Assert.Equal(1, form.Model.Camera.Rotation.W);
            }
        }

        /// <summary>
        /// Builds a one-page PDF by hand, recording each object's start offset for the xref table;
        /// the text is ASCII, so string length equals byte length once written.
        /// </summary>
        static string WritePdf()
        {
            string content = "BT /F1 12 Tf 20 40 Td (Hallo Welt) Tj ET";
            string[] objects = { "<</Type/Catalog/Pages 2 0 R>>", "<</Type/Pages/Kids[3 0 R]/Count 1>>",
                "<</Type/Page/Parent 2 0 R/MediaBox[0 0 200 100]/Contents 4 0 R/Resources<</Font<</F1 5 0 R>>>>>>",
                $"<</Length {content.Length}>>stream\n{content}\nendstream", "<</Type/Font/Subtype/Type1/BaseFont/Helvetica>>" };
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }
            int xref = pdf.Length;
            // "0 6" covers the free entry 0 plus the five objects, matching Size 6 in the trailer.
            pdf.Append("xref\n0 6\n0000000000 65535 f \n" + string.Concat(offsets.Select(o => $"{o:D10} 00000 n \n")));
            pdf.Append($"trailer\n<</Size 6/Root 1 0 R>>\nstartxref\n{xref}\n%%EOF\n");
            string file = Path.Combine(Path.GetTempPath(), "viewer-test.pdf");
            File.WriteAllText(file, pdf.ToString());
            return file;
        }

        [Fact]
        public void PdfTextIsReadIntoTheModel()
        {
            using (var handler = new Eyeshot.EventHandlerPdfWrapper(WritePdf(), ""))
            using (var form = new SymerixPdfViewportLayoutForm(handler))
            {
                form.Show();
                // Loading runs asynchronously, so the test pumps messages until entities appear.
                Wait(() => form.Model.Entities.Count > 0);
                // The string becomes one Text entity per word.
                Assert.Equal(new[] { "Hallo", "Welt" }, form.Model.Entities.Cast<Text>().Select(t => t.TextString));
                Assert.True(form.Model.ContainsTexts);
                Assert.Equal(actionType.None, form.Model.ActionMode);
            }
        }

        [Fact]
        public void RightClickShowsTheContextMenu()
        {
            using (var handler = new Eyeshot.EventHandlerPdfWrapper(WritePdf(), ""))
            using (var form = new SymerixPdfViewportLayoutForm(handler))
            {
                form.Show();
                Application.DoEvents();
                // A left click first, to show that only the right button opens the menu.
                Call(form.Model, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
                Assert.False(form.GetContextMenuStrip2().Visible);
                Call(form.Model, "OnMouseClick", new MouseEventArgs(MouseButtons.Right, 1, 10, 10, 0));
                Assert.True(form.GetContextMenuStrip2().Visible);
                // Closed before the form is disposed so the menu does not stay open.
                form.GetContextMenuStrip2().Close();
            }
        }

        [Fact]
        public unsafe void HiddenViewportFormServesAsOwnerThroughWindowWrapper()
        {
            using (var owner = new Eyeshot.CfesViewportForm())
            using (var dialog = new Form())
            {
                Assert.Contains(owner.m_Viewport, owner.Controls.Cast<Control>());
                Assert.Equal(projectionType.Perspective, owner.m_Viewport.Camera.ProjectionMode);
                owner.Show();
                // The wrapper gets only the raw window handle; the pointer cast is why the test is
                // unsafe.
                var wrapper = new Eyeshot.WindowWrapper((HWND__*)owner.Handle.ToPointer());
                // Closing on Shown lets the modal ShowDialog return at once.
                dialog.Shown += (sender, e) => dialog.Close();
                dialog.ShowDialog(wrapper);
                // The owner taken from the handle must resolve to the same form object.
                Assert.Same(owner, dialog.Owner);
            }
        }
    }
}
