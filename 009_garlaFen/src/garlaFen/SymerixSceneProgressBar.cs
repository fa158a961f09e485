/*
 * Two Eyeshot subclasses: a progress bar that starts hidden and exposes its protected Draw through
 * a public method, and bounding-box settings that leave scene extents alone and label the box with
 * its width by depth in the model's units.
 */
using devDept.Eyeshot;
using devDept.Eyeshot.Workspace;

namespace garlaFen
{
    public class SymerixProgressBar : devDept.Eyeshot.ProgressBar
    {
        public SymerixProgressBar() : base()
        {
            Visible = false;
        }

        public void DrawInternal (DrawSceneParams myParams)
        {
            Draw(myParams);
        }
    }

    public class SymerixBoundingBoxSettings : devDept.Eyeshot.BoundingBoxSettings
    {
        public SymerixBoundingBoxSettings() : base()
        {
            this.OverrideSceneExtents = false;
        }

        protected override void DrawLabel(DrawSceneParams myParams)
        {
            // Only a SymerixModel parent gets a label; any other workspace draws nothing.
            var model = this.ParentWorkspace as SymerixModel;
            if (model != null)
            {
                // A zero diagonal means the box is empty, so no label is drawn.
                if (model.Entities.BoxSize.Diagonal > 0)
                {
                    var min = model.WorldToScreen(model.Entities.BoxMin);
                    var max = model.WorldToScreen(model.Entities.BoxMax);
                    // X and Y sizes are scaled by UnitScaleFactor and shown with at most one
                    // decimal, anchored at the max corner's screen X and 20 pixels off the min
                    // corner's screen Y.
                    model.DrawScreenText
                    (
                        (int)max.X,
                        (int)min.Y - 20,
                        string.Format
                        (
                            "{0:0.#} x {1:0.#} {2}",
                            model.Entities.BoxSize.X * model.UnitScaleFactor,
                            model.Entities.BoxSize.Y * model.UnitScaleFactor,
                            SymerixModel.UnitsString(model.SymerixUnits, false)
                        ),
                        LabelFont,
                        System.Drawing.Color.Black,
                        System.Drawing.ContentAlignment.BottomRight
                    );
                }
            }
        }
    }
}
