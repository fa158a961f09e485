/*
 * Extends the Eyeshot Design viewport with overlay drawing and an interactive calibration of model
 * units. Each overlay pass may draw a progress bar, a box around the selected entities, a scale
 * bar, the pick line and snap marker while calibrating, and a blue selection rectangle. Measure
 * runs on camera change, mouse wheel and resize. It converts a 200-pixel span into meters, then
 * chooses a round length and a display unit for the scale bar. Calibration runs in order:
 * PickUnitScale enters picking mode, and two left clicks fix two points, snapped to nearby line or
 * region ends. A numeric box then takes the real length, and UpdateScaleFactor stores
 * UnitScaleFactor before OnUnitScaleFactorChanged is raised.
 */
using devDept.Eyeshot.Entities;
using devDept.Eyeshot;
using devDept.Eyeshot.Control;
using devDept.Eyeshot.Translators;
using devDept.Eyeshot.Workspace;
using devDept.Geometry;
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO.Compression;
using System.Linq;
using System.Runtime;
using Color = System.Drawing.Color;
using Control = System.Windows.Forms.Control;
using Region = devDept.Eyeshot.Entities.Region;

namespace garlaFen
{
    /// <summary>
    /// Design subclass that owns the calibration numeric box as a child control and holds the
    /// overlay state shared by the drawing, mouse and selection handlers.
    /// </summary>
    public class SymerixModel : Design
    {
        /// <summary>
        /// Byte codes 11 and 16 to 20 are skipped; UnitsString has labels for only some of these
        /// values and returns "-" for Microinches, Mils, Nanometers and NotSupported.
        /// </summary>
        public enum SymerixLinearUnitsType : byte
        {
            Inches = 1,   // <summary>Inches.</summary>
            Feet = 2,   // <summary>Feet.</summary>
            Miles = 3,   // <summary>Miles.</summary>
            Millimeters = 4,   // <summary>Millimeters.</summary>
            Centimeters = 5,   // <summary>Centimeters.</summary>
            Meters = 6,   // <summary>Meters.</summary>
            Kilometers = 7,   // <summary>Kilometers.</summary>
            Microinches = 8,   // <summary>Micro Inches.</summary>
            Mils = 9,   // <summary>Mils (thousands of an inch).</summary>
            Yards = 10,   // <summary>Yards.</summary>
            Nanometers = 12,   // <summary>Nanometer.</summary>
            Microns = 13,   // <summary>Micron.</summary>
            Decimeters = 14,   // <summary>Decimeter.</summary>
            Decameters = 15,   // <summary>Decameter.</summary>
            NotSupported = 21, // <summary>Not supported units.</summary>
            Meters100 = 22,   // <summary>100s of Meters</summary>
        }

        /// <summary>
        /// Corners of the box around the selected entities; they are recomputed only on passes
        /// where NeedDrawOverlay is true and are reused on the others.
        /// </summary>
        Point3D bbMinSelected;
        Point3D bbMaxSelected;

        public double GetSymerixLinearUnitToMeterFactor(SymerixLinearUnitsType val)
        {
            // SymerixLinearUnitsType shares byte values with Eyeshot's linearUnitsType, so defined
            // values cast straight across. Meters100 is not one of them and is mapped to 100 by
            // hand. Any other value returns 0; Measure then takes Log10(0) = -Infinity, which
            // lands in the default case and shows "---".
            if (Enum.IsDefined(typeof(linearUnitsType), (byte)val))
                return Utility.GetLinearUnitsConversionFactor((linearUnitsType)val, linearUnitsType.Meters);
            else if (val == SymerixLinearUnitsType.Meters100)
                return 100;

            return 0;
        }

        public bool NeedDrawScaleBar { get; set; }
        /// <summary>
        /// Starts true so the first overlay pass collects the selection; DrawOverlay clears it at
        /// the end of every pass, so the selected-entity box is rebuilt only when a caller sets it
        /// again.
        /// </summary>
        public bool NeedDrawOverlay { get; set; } = true;

        /// <summary>
        /// Filled by UpdateSelectedEntities; it stays null until the first overlay pass that runs
        /// with NeedDrawOverlay set.
        /// </summary>
        private List<Entity> SelectedEntities { get; set; }
        /// <summary>
        /// Scratch list of box corners, two per selected entity, cleared and refilled on each
        /// rebuild.
        /// </summary>
        private List<Point3D> PointList { get; } = new List<Point3D>();
        private IEnumerable<Block> SelectedBlocks { get; set; }

        /// <summary>
        /// Hidden child control where the user types the real length between the two picked points;
        /// its suffix shows the compact unit label.
        /// </summary>
        private SuffixedNumericUpDown pickingNumericBox = new SuffixedNumericUpDown();

        /// <summary>
        /// Multiplier applied on top of the unit-to-meter factor in Measure; 1 takes model units at
        /// face value, and UpdateScaleFactor overwrites it after a calibration.
        /// </summary>
        public double UnitScaleFactor { get; set; } = 1;
        public SymerixProgressBar SymerixProgressBar { get; } = new SymerixProgressBar();

        /// <summary>
        /// Pixel width of the drawn bar as set by the last Measure; it starts at the default of
        /// 200.
        /// </summary>
        int scaleBarLen = 200;
        string scaleBarText;

        /// <summary>
        /// Round lengths, in the display unit chosen by Measure, that the scale bar may show.
        /// </summary>
        List<int> scaleBarSteps = new List<int> { 1, 10, 20, 40, 50, 100, 200, 500, 1000 };
        /// <summary>
        /// Unit of the scale bar label, chosen per decade in Measure; it is separate from
        /// SymerixUnits, the unit of the model coordinates.
        /// </summary>
        SymerixLinearUnitsType ScaleBarUnits = SymerixLinearUnitsType.Millimeters;
        private const int defaultScaleBarLen = 200;

        SymerixLinearUnitsType symerixUnits = SymerixLinearUnitsType.Meters;
        /// <summary>
        /// Setting the model unit refreshes the numeric box suffix at once, so an open calibration
        /// box shows the new unit.
        /// </summary>
        public SymerixLinearUnitsType SymerixUnits
        {
            get => symerixUnits;
            set
            {
                symerixUnits = value;
                pickingNumericBox.Suffix = UnitsString(symerixUnits, true);
                // Invalidate marks the box dirty and Update repaints it synchronously, so the new
                // suffix appears without waiting for the message loop.
                pickingNumericBox.Invalidate();
                pickingNumericBox.Update();
            }
        }

        public event EventHandler OnUnitScaleFactorChanged;

        public SymerixModel()
        {

            // Measure runs on every camera change, so the scale bar follows zoom and pan.
            CameraChanged += OnCameraChanged;

            pickingNumericBox.Visible = false;
            pickingNumericBox.DecimalPlaces = 2;
            pickingNumericBox.Value = 1;
            // Subscribed after Value is set to 1, so that initial value does not run the
            // calibration handler.
            pickingNumericBox.ValueChanged += OnPickingNumericBoxValueChanged;
            pickingNumericBox.Validated += OnPickingNumericBoxValidated;
            pickingNumericBox.KeyDown += OnPickingNumericBoxKeyDown;
            pickingNumericBox.AutoSize = true;
            Controls.Add(pickingNumericBox);
            SelectionChanged += OnModelSelectionChanged;
            Dock = System.Windows.Forms.DockStyle.Fill;
            ZoomFitMargin = 50;
        }

        public int ZoomFitMargin { get; set; }
        /// <summary>
        /// The parameterless ZoomFit always uses ZoomFitMargin, which the constructor sets to 50.
        /// </summary>
        public override void ZoomFit()
        {
            base.ZoomFit(ZoomFitMargin);
        }

        /// <summary>
        /// Items are drawn in this order, so later ones paint over earlier ones.
        /// </summary>
        protected override void DrawOverlay(DrawSceneParams data)
        {
            if (SymerixProgressBar.Visible)
                SymerixProgressBar.DrawInternal(data);

            DrawTreeSelectionBoundingBox(data);

            if (NeedDrawScaleBar)
                DrawScaleBar(data);

            if (IsPickingUnitScale)
            {
                DrawUnitScalePicking(data);
                DrawSnapPoint(data);
            }

            // selectionBounds comes from OnModelSelectionChanged; its two world corners are
            // projected and joined as a screen rectangle, so only their screen X and Y extent
            // shows.
            if(ShowSelectionBounds && selectionBounds != null)
            {
                RenderContext.SetColorWireframe(Color.Blue, true);
                RenderContext.SetLineSize(3, true, false);
                var screenMin = WorldToScreen(selectionBounds.Item1);
                var screenMax = WorldToScreen(selectionBounds.Item2);
                RenderContext.DrawLineLoop(new Point3D[]
                {
                    screenMin,
                    new Point3D(screenMax.X, screenMin.Y),
                    screenMax,
                    new Point3D(screenMin.X, screenMax.Y),
                    screenMin
                });
            }

                // Clearing the flag makes later passes reuse the cached selected-entity box until
                // a caller sets NeedDrawOverlay again.
                NeedDrawOverlay = false;
        }

        /// <summary>
        /// Draws the yellow-green box around the selected entities; with NeedDrawOverlay set it
        /// reloads the selection and rebuilds the box from each entity's own box, otherwise it
        /// redraws the last box.
        /// </summary>
        void DrawTreeSelectionBoundingBox(DrawSceneParams data)
        {
            RenderContext.SetLineSize(2, true, false);
            RenderContext.SetColorWireframe(Color.YellowGreen, false);
            if (NeedDrawOverlay)
            {
                UpdateSelectedEntities();
            }

            if (SelectedEntities != null && SelectedEntities.Count() > 0)
            {
                if (NeedDrawOverlay)
                {
                    PointList.Clear();
                    foreach (var entity in SelectedEntities)
                    {
                        // An entity missing a box corner is asked to compute its box before its
                        // corners are read.
                        if (entity.BoxMin == null || entity.BoxMax == null)
                        {
                            entity.UpdateBoundingBox(null);
                        }
                        PointList.Add(entity.BoxMin);
                        PointList.Add(entity.BoxMax);
                    }

                    // Takes the minimum and maximum over all corners; boxes (0,0,0)-(1,1,1) and
                    // (2,-1,0)-(3,0,2) give (0,-1,0)-(3,1,2).
                    Utility.BoundingBox(PointList, out bbMinSelected, out bbMaxSelected);
                }

                if (SelectedEntities != null && SelectedEntities.Count() > 0)
                {
                    DrawBBox(bbMinSelected, bbMaxSelected);
                }
            }

            // Requests another pass while the flag is still set; DrawOverlay clears the flag after
            // this pass, so the next pass draws the cached box.
            if (NeedDrawOverlay)
                Invalidate();
        }

        /// <summary>
        /// Top-level selected entities take precedence; it looks inside blocks only when no
        /// top-level entity is selected.
        /// </summary>
        void UpdateSelectedEntities()
        {

            SelectedEntities = Entities.Where(e => e.Selected).ToList();

            if (SelectedEntities.Count() == 0)
            {
                // Blocks other than "RootBlock" that hold a selected entity; the query is lazy and
                // is evaluated by the foreach below.
                SelectedBlocks = Blocks.Where(e => e.Name != "RootBlock" && e.Entities.Where(ee => ee.Selected).Count() > 0);
                foreach (var block in SelectedBlocks)
                {
                    SelectedEntities.AddRange(block.Entities.Where(e => e.Selected));
                }
            }
        }

        /// <summary>
        /// Draws the 12 edges of the axis-aligned box in screen space: four at bbMin.Z, four at
        /// bbMax.Z, then the four edges joining them.
        /// </summary>
        void DrawBBox(Point3D bbMin, Point3D bbMax)
        {
            RenderContext.DrawLine(WorldToScreen(bbMin), WorldToScreen(new Point3D(bbMax.X, bbMin.Y, bbMin.Z)));
            RenderContext.DrawLine(WorldToScreen(new Point3D(bbMax.X, bbMin.Y, bbMin.Z)), WorldToScreen(new Point3D(bbMax.X, bbMax.Y, bbMin.Z)));
            RenderContext.DrawLine(WorldToScreen(new Point3D(bbMax.X, bbMax.Y, bbMin.Z)), WorldToScreen(new Point3D(bbMin.X, bbMax.Y, bbMin.Z)));
            RenderContext.DrawLine(WorldToScreen(new Point3D(bbMin.X, bbMax.Y, bbMin.Z)), WorldToScreen(bbMin));

            RenderContext.DrawLine(WorldToScreen(new Point3D(bbMin.X, bbMin.Y, bbMax.Z)), WorldToScreen(new Point3D(bbMax.X, bbMin.Y, bbMax.Z)));
            RenderContext.DrawLine(WorldToScreen(new Point3D(bbMax.X, bbMin.Y, bbMax.Z)), WorldToScreen(new Point3D(bbMax.X, bbMax.Y, bbMax.Z)));
            RenderContext.DrawLine(WorldToScreen(new Point3D(bbMax.X, bbMax.Y, bbMax.Z)), WorldToScreen(new Point3D(bbMin.X, bbMax.Y, bbMax.Z)));
            RenderContext.DrawLine(WorldToScreen(new Point3D(bbMin.X, bbMax.Y, bbMax.Z)), WorldToScreen(new Point3D(bbMin.X, bbMin.Y, bbMax.Z)));

            RenderContext.DrawLine(WorldToScreen(bbMin), WorldToScreen(new Point3D(bbMin.X, bbMin.Y, bbMax.Z)));
            RenderContext.DrawLine(WorldToScreen(new Point3D(bbMin.X, bbMax.Y, bbMin.Z)), WorldToScreen(new Point3D(bbMin.X, bbMax.Y, bbMax.Z)));
            RenderContext.DrawLine(WorldToScreen(new Point3D(bbMax.X, bbMin.Y, bbMin.Z)), WorldToScreen(new Point3D(bbMax.X, bbMin.Y, bbMax.Z)));
            RenderContext.DrawLine(WorldToScreen(new Point3D(bbMax.X, bbMax.Y, bbMin.Z)), WorldToScreen(new Point3D(bbMax.X, bbMax.Y, bbMax.Z)));
        }

        bool isPickingUnitScale;
        /// <summary>
        /// Entering picking mode saves the current ActionMode and switches it to None, so the
        /// viewport does not act on the pick clicks; leaving restores the saved mode.
        /// </summary>
        private bool IsPickingUnitScale
        {
            get => isPickingUnitScale;
            set { isPickingUnitScale = value; if (isPickingUnitScale) { actionModeBeforePicking = ActionMode; ActionMode = actionType.None; } else ActionMode = actionModeBeforePicking; }
        }

        public void PickUnitScale()
        {
            // The guard keeps a repeated call from saving None over the mode saved on entry.
            if (!IsPickingUnitScale)
                IsPickingUnitScale = true;
            Cursor = System.Windows.Forms.Cursors.Cross;
        }

        /// <summary>
        /// Passes its arguments unchanged to DrawText, with the text aligned at its lower right
        /// unless another alignment is given.
        /// </summary>
        public void DrawScreenText(int x, int y, string text,
            Font font,
            Color color,
            ContentAlignment alignment = ContentAlignment.BottomRight)
        {
            DrawText(x, y, text, font, color, alignment);
        }

        Point3D pickFirstPoint;
        Point3D pickSecondPoint;
        actionType actionModeBeforePicking;

        /// <summary>
        /// Draws nothing until the first point exists; before the second click the line ends at the
        /// cursor projected onto the XY plane, so it follows the mouse as OnMouseMove invalidates.
        /// </summary>
        private void DrawUnitScalePicking(DrawSceneParams data)
        {
            if (pickFirstPoint == null)
                return;

            RenderContext.SetColorWireframe(Color.Cyan, true);
            Point2D screenPointA = WorldToScreen(pickFirstPoint);
            Point3D pointB;
            if (pickSecondPoint == null)
                ScreenToPlane(PointToClient(Control.MousePosition), Plane.XY, out pointB);
            else
                pointB = pickSecondPoint;


            Point2D screenPointB = WorldToScreen(pointB);
            RenderContext.SetColorWireframe(Color.DarkRed, true);
            RenderContext.DrawLine(screenPointA, screenPointB);

        }

        /// <summary>
        /// Filled blue bar 15 pixels high at (50, 50) with its label at (50, 70); the width and
        /// text come from the last Measure.
        /// </summary>
        protected void DrawScaleBar(DrawSceneParams data)
        {
            RenderContext.SetColorWireframe(Color.Blue);
            RenderContext.DrawQuad(new RectangleF(new PointF(50F, 50F), new SizeF(scaleBarLen, 15)));
            using (Font font = new Font("Tahoma", 8.25F))
                DrawText(50, 70, scaleBarText, font, Color.Blue, ContentAlignment.BottomLeft);
        }

        /// <summary>
        /// Does nothing outside picking mode; otherwise it hides the box, restores the saved
        /// ActionMode through IsPickingUnitScale, drops both points and repaints.
        /// </summary>
        public void CancelScalePicking()
        {
            if (!IsPickingUnitScale)
                return;
            pickingNumericBox.Visible = false;
            IsPickingUnitScale = false;
            pickFirstPoint = null;
            pickSecondPoint = null;
            Invalidate();
        }

        protected override void OnMouseWheel(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // Runs after the base zoom, so Measure sees the new scale.
            Measure();

        }

        /// <summary>
        /// Nearest line or region endpoint under the cursor while picking, or null when none is in
        /// reach; it is cleared on every mouse move.
        /// </summary>
        Point3D activeSnapPoint;

        protected void DrawSnapPoint(DrawSceneParams data)
        {
            if (activeSnapPoint != null)
            {
                RenderContext.SetColorWireframe(Color.Green);
                var screenP = WorldToScreen(activeSnapPoint);
                // A 10 by 10 pixel square centred on the snap point.
                RenderContext.DrawQuad(new RectangleF((float)screenP.X - 5, (float)screenP.Y - 5, 10, 10));
            }
        }

        protected override void OnMouseDoubleClick(System.Windows.Forms.MouseEventArgs e)
        {
            // Any double click puts the viewport in window selection mode before the base handling
            // runs.
            ActionMode = actionType.SelectWindow;
            base.OnMouseDoubleClick(e);
        }
        protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseMove(e);

            activeSnapPoint = null;
            // Snaps are searched only between entering picking mode and the second click; after
            // that the marker stays cleared.
            if (IsPickingUnitScale && pickSecondPoint == null)
            {
                if (!GetSnapPoint(e.Location, ref activeSnapPoint))
                {
                    activeSnapPoint = null;
                }
                // Repaints on every move while picking, so the rubber-band line and the snap
                // marker follow the cursor.
                Invalidate();
            }
        }

        /// <summary>
        /// Sets UnitScaleFactor to the typed length divided by the picked distance in model units,
        /// with both measured along the screen at the current zoom.
        /// </summary>
        void UpdateScaleFactor()
        {
            Point3D worldZero = new Point3D(0, 0, 0);
            Point2D screenZero = WorldToScreen(worldZero);

            Point2D screenBB = WorldToScreen(new Point3D(Entities.BoxSize.X, 0, 0));

            // Uses the X extent of all entities as a ruler; a BoxSize.X of 100 spanning 400 px
            // gives 4 pixels per unit.
            double pixelsPerModelUnit = Math.Abs(screenBB.X - screenZero.X) / Entities.BoxSize.X;

            // Without both points the factor keeps its old value.
            if (pickFirstPoint != null && pickSecondPoint != null)
            {
                var screenP1 = WorldToScreen(pickFirstPoint);
                var screenP2 = WorldToScreen(pickSecondPoint);

                double pickDistance = Point2D.Distance(new Point2D(screenP1.X, screenP1.Y), new Point2D(screenP2.X, screenP2.Y));

                // Example: 4 px per unit and picks 200 px apart are 50 units; typing 2 gives 2 * 4
                // / 200 = 0.04.
                UnitScaleFactor = (double)pickingNumericBox.Value * pixelsPerModelUnit / pickDistance;
            }
        }

        /// <summary>
        /// While picking, left clicks are consumed: the first sets pickFirstPoint, the second sets
        /// pickSecondPoint and opens the numeric box; other clicks go to the base handler.
        /// </summary>
        protected override void OnMouseClick(System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left && IsPickingUnitScale)
            {
                if (pickFirstPoint == null)
                {
                    // The click is projected onto the XY plane, then replaced by the snap point if
                    // the cursor is near one.
                    ScreenToPlane(e.Location, Plane.XY, out pickFirstPoint);

                    if (activeSnapPoint != null)
                    {
                        pickFirstPoint = activeSnapPoint;
                    }
                }
                else
                {
                    ScreenToPlane(e.Location, Plane.XY, out pickSecondPoint);

                    if (activeSnapPoint != null)
                    {
                        pickSecondPoint = activeSnapPoint;
                    }
                    var s1 = WorldToScreen(pickFirstPoint);
                    var s2 = WorldToScreen(pickSecondPoint);
                    // Centres the box horizontally on the midpoint of the two screen points; Y is
                    // flipped against Height, because control locations count from the top edge.
                    pickingNumericBox.Location = new System.Drawing.Point(
                        (int)(s1.X + s2.X) / 2 - pickingNumericBox.Width / 2,
                        Height - (int)(s1.Y + s2.Y) / 2);
                    pickingNumericBox.Suffix = UnitsString(SymerixUnits, true);
                    pickingNumericBox.Visible = true;
                    pickingNumericBox.Focus();
                }

            }
            else
                base.OnMouseClick(e);

        }

        /// <summary>
        /// Return applies the typed value through the same handler as a value change; Escape leaves
        /// picking mode and keeps the old UnitScaleFactor. SuppressKeyPress stops the key from
        /// reaching the box.
        /// </summary>
        void OnPickingNumericBoxKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Return)
            {
                OnPickingNumericBoxValueChanged(sender, new EventArgs());
                e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == System.Windows.Forms.Keys.Escape)
            {
                pickingNumericBox.Visible = false;
                pickSecondPoint = null;
                pickFirstPoint = null;
                IsPickingUnitScale = false;
                e.SuppressKeyPress = true;
            }
        }

        void OnCameraChanged(object sender, CameraMoveEventArgs e)
        {
            // Recomputes the scale bar after every camera move.
            Measure();
        }

        public bool ContainsTexts
        {
            // Exact type comparison, so subclasses of Text are not counted.
            get => Entities.Any(e => e.GetType() == typeof(Text));
        }

        /// <summary>
        /// Returns the long label, or the short symbol when compact is true; any unit without a
        /// case gives "-". Measure uses the long form and the numeric box uses the compact form.
        /// </summary>
        public static string UnitsString(SymerixLinearUnitsType unit, bool compact = false)
        {
            Func<string, string, string> getUnitText = (string a, string b) => compact ? b : a;

            if (unit == SymerixLinearUnitsType.Microns)
                return getUnitText("um", "um");
            else if (unit == SymerixLinearUnitsType.Millimeters)
                return getUnitText("Millimeter", "mm");
            else if (unit == SymerixLinearUnitsType.Decimeters)
                return getUnitText("Dezimeter", "dm");
            else if (unit == SymerixLinearUnitsType.Centimeters)
                return getUnitText("Zentimeter", "cm");
            else if (unit == SymerixLinearUnitsType.Meters)
                return getUnitText("Meter", "m");
            else if (unit == SymerixLinearUnitsType.Kilometers)
                return getUnitText("Kilometer", "km");
            else if (unit == SymerixLinearUnitsType.Meters100)
                return getUnitText("100 Meter", "m(100)");
            else if (unit == SymerixLinearUnitsType.Decameters)
                return getUnitText("10 Meter", "dam");
            else if (unit == SymerixLinearUnitsType.Inches)
                return getUnitText("Inch", "in");
            else if (unit == SymerixLinearUnitsType.Feet)
                return getUnitText("Feet", "ft");
            else if (unit == SymerixLinearUnitsType.Yards)
                return getUnitText("Yard", "yd");
            else if (unit == SymerixLinearUnitsType.Miles)
                return getUnitText("Miles", "mi");
            return "-";
        }

        /// <summary>
        /// Runs on camera change, mouse wheel and resize, and ends with Invalidate so the next
        /// overlay pass draws the new bar.
        /// </summary>
        public void Measure()
        {

            // Basic approach:
            // Determine how wide a bar must be on screen to offer
            // a good scale range. Nice values are 5cm, 10cm, 0.5m, 1m, 2m, 5m, 10m (and the same for ft).
            // Choose the nice value that fits the best (in respect to its length in pixel)
            // taken unit-convertion into account.

            // If there is nothing in the scene, do not throw.
            if (Entities.Count == 0)
                return;

            // Ensure we HAVE a BBox
            if (Entities.BoxSize == null)
                UpdateBoundingBox();

            Point3D worldZero = new Point3D(0, 0, 0);

            Point2D screenZero = WorldToScreen(worldZero);


            Point2D screenBB = WorldToScreen(new Point3D(Entities.BoxSize.X, 0, 0));

            // Number of pixels the bounding box width covers along screen X.
            double barLengthPx = Math.Abs(screenBB.X - screenZero.X);

            // Model length of one pixel, rounded to whole pixels first; a BoxSize.X of 1000 over
            // 500 px gives 2, so 200 px are 400 units.
            double pixelInModelUnits = Entities.BoxSize.X / Math.Round(barLengthPx);


            // The bar covers about 200px on the screen
            // so values in question are 200px converted into model units.

            double desiredBarLength = defaultScaleBarLen * pixelInModelUnits;

            // A value below 0.0000005 rounds to 0, whose Log10 of -Infinity below marks the bar as
            // not supported.
            desiredBarLength = Math.Round(desiredBarLength, 6);

            double WorldToMeter = GetSymerixLinearUnitToMeterFactor(this.SymerixUnits);

            // With SymerixUnits = Millimeters (factor 0.001) and UnitScaleFactor = 1, 400 units become
            // 0.4 m.
            double barMeters = desiredBarLength * WorldToMeter * UnitScaleFactor;

            // The decade picks the display unit. For 0.4 m, Log10 is about -0.4, which floors to
            // -1, so the bar is shown in centimeters. Decades outside -6..5 are reported as not
            // supported.
            double exp = Math.Floor(Math.Log10(barMeters));

            switch (exp)
            {
                case -6:
                case -5:
                case -4:
                    // Each case scales barMeters into the display unit, leaving it at least 1;
                    // 0.0003 m has decade -4 and becomes 300 um.
                    barMeters *= 1000000;
                    ScaleBarUnits = SymerixLinearUnitsType.Microns;
                    break;
                // Covers one decade only: 0.001 to under 0.01 m shows as 1 to 9.99 mm.
                case -3:
                    barMeters *= 1000;
                    ScaleBarUnits = SymerixLinearUnitsType.Millimeters;
                    break;
                case -2:
                case -1:
                    barMeters *= 100;
                    ScaleBarUnits = SymerixLinearUnitsType.Centimeters;
                    break;
                case 0:
                case 1:
                case 2:
                    ScaleBarUnits = SymerixLinearUnitsType.Meters;
                    break;
                case 3:
                case 4:
                case 5:
                    barMeters /= 1000;
                    ScaleBarUnits = SymerixLinearUnitsType.Kilometers;
                    break;
                // Also reached for NaN or infinite values from a zero or negative length.
                default:
                    ScaleBarUnits = SymerixLinearUnitsType.NotSupported;
                    break;
            }

            if (ScaleBarUnits != SymerixLinearUnitsType.NotSupported)
            {
                // The nearest step wins. OrderBy is stable, so on a tie the smaller step listed
                // first wins; for example 15 picks 10 over 20. For 0.4 m = 40 cm the nearest step is 40.
                int optimum = scaleBarSteps.OrderBy(it => Math.Abs(it - barMeters)).First();

                if (barMeters == 0)
                    barMeters = 1;

                // The bar is stretched or shrunk so it shows exactly the chosen step. Example: 40 *
                // 200 / 40 = 200 px labelled "40Zentimeter". For 4 mm the step is 1 and the bar is 50
                // px.
                scaleBarLen = (int)(((optimum * defaultScaleBarLen) / barMeters));

                // The long label is appended with no space after the number.
                string unitText = UnitsString(ScaleBarUnits, false);


                scaleBarText = $"{optimum}{unitText}";
            }
            else
            {
                // Falls back to the default width with a placeholder label.
                scaleBarLen = defaultScaleBarLen;
                scaleBarText = "---";
            }

            Invalidate();
        }

        /// <summary>
        /// Among entities crossing a 10 by 10 pixel square centred on the cursor, gathers Line ends
        /// and Region contour curve ends and returns the one nearest the cursor's XY-plane point;
        /// other entity types add nothing, and when nothing is found it returns false and leaves
        /// result as passed.
        /// </summary>
        private bool GetSnapPoint(Point mousePos, ref Point3D result)
        {
            int padding = 10;
            Rectangle rect = new Rectangle(mousePos.X - padding / 2, mousePos.Y - padding / 2, padding, padding);

            List<Point3D> possibleSnap = new List<Point3D>();

            Action<Entity> addStartEndPoint = (ent) =>
            {
                if (ent is Line l)
                {
                    possibleSnap.Add(l.StartPoint);
                    possibleSnap.Add(l.EndPoint);
                }
            };

            var crossingIndices = GetCrossingEntities(rect, enclosed: false, selectFilter: true);

            if (crossingIndices != null && crossingIndices.Length > 0)
            {
                for (int i = 0; i < crossingIndices.Length; i++)
                {
                    var entity = Entities[crossingIndices[i]];
                    addStartEndPoint(entity);
                    if (entity is Region region)
                    {
                        foreach (var item in region.ContourList)
                        {
                            foreach (var curve in item.GetIndividualCurves())
                            {
                                possibleSnap.Add(curve.StartPoint);
                                possibleSnap.Add(curve.EndPoint);
                            }
                        }
                    }
                }

                if (possibleSnap.Any())
                {
                    // Distances are compared in model space on the XY plane, not in pixels.
                    ScreenToPlane(mousePos, Plane.XY, out Point3D cursorPoint);
                    result = possibleSnap[0];
                    foreach (var item in possibleSnap)
                    {
                        // The strict comparison keeps the first of two equally near points.
                        if (item.DistanceTo(cursorPoint) < result.DistanceTo(cursorPoint))
                        {
                            result = item;
                        }
                    }
                    return true;
                }

            }

            return false;
        }

        protected override void OnSizeChanged(EventArgs e)
        {

            base.OnSizeChanged(e);

            // A new control size changes the pixels per model unit, so the bar is recomputed.
            Measure();
        }

        void OnPickingNumericBoxValidated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs on every value change and on Return; with valid input it sets the factor, hides the
        /// box, clears both points, leaves picking mode and then raises OnUnitScaleFactorChanged.
        /// </summary>
        void OnPickingNumericBoxValueChanged(object sender, EventArgs e)
        {
            if (pickingNumericBox.ValidInput())
            {
                UpdateScaleFactor();
                pickingNumericBox.Visible = false;
                pickSecondPoint = null;
                pickFirstPoint = null;
                IsPickingUnitScale = false;

                OnUnitScaleFactorChanged?.Invoke(this, new EventArgs());
            }
        }


        bool showSelectionBounds;
        Tuple<Point3D, Point3D> selectionBounds;
        /// <summary>
        /// Turning it on switches to window selection; turning it off drops the stored rectangle.
        /// </summary>
        public bool ShowSelectionBounds { get => showSelectionBounds;
            set
            {
                showSelectionBounds = value;
                if (!value)
                    selectionBounds = null;
                if(value)
                    ActionMode = actionType.SelectWindow;
            }
        }

        /// <summary>
        /// Ignored while picking; rebuilds selectionBounds from the boxes of the selected top-level
        /// entities and, unlike UpdateSelectedEntities, does not look into blocks.
        /// </summary>
        void OnModelSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!IsPickingUnitScale && ShowSelectionBounds)
            {
                selectionBounds = null;
                var pl = new List<Point3D>();
                foreach (var entity in Entities.Where(en => en.Selected))
                {
                    if (entity.BoxMax == null)
                    {
                        entity.UpdateBoundingBox(null);
                    }
                    pl.Add(entity.BoxMin);
                    pl.Add(entity.BoxMax);
                }
                Utility.BoundingBox(pl, out Point3D bbMin, out Point3D bbMax);
                selectionBounds = new Tuple<Point3D, Point3D>(bbMin, bbMax);
            }
        }

        public void Init()
        {
            // The null check covers calls made before the first overlay pass fills the list.
            SelectedEntities?.Clear();
        }
    }
}
