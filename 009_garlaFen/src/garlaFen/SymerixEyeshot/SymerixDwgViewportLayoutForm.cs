/*
 * Loads DWG or DXF drawings into the Symerix viewport form. The form takes an EventHandlerDwg,
 * whose load hook reads the file into the scene, adds its exploded entities in a fixed dark gray,
 * then shows everything from the top.
 */
using devDept.Eyeshot;
using devDept.Eyeshot.Control;
using devDept.Eyeshot.Entities;
using devDept.Eyeshot.Translators;
using garlaFen.SymerixEyeshot;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace garlaFen.SymerixEyeshot
{
    public class SymerixDwgViewportLayoutForm : SymerixViewportLayoutForm
    {
        public SymerixDwgViewportLayoutForm(EventHandlerDwg handler) : base(handler)
        { }
    }

    public class EventHandlerDwg : EventHandler
    {
        static readonly Color NOT_MODIFIED_COLOR = Color.FromArgb(44, 44, 44);

        public EventHandlerDwg(string filename, string serialNumber) : base(filename, serialNumber) { }

        public override void OnLoadInit()
        {
            base.OnLoadInit();
            // Only names ending in .dwg or .dxf, in any letter case, get read; other files keep
            // just the base setup.
            if (GetFileName().EndsWith(".dwg", StringComparison.OrdinalIgnoreCase) || GetFileName().EndsWith(".dxf", StringComparison.OrdinalIgnoreCase))
            {
                AddToScene(new ReadAutodesk(GetFileName(), null, false, true), NOT_MODIFIED_COLOR);
                Workspace workspace = GetModel();
                Entity[] explodedEntities = workspace.Entities.Explode(false);
                // The exploded entities are added next to what the workspace already holds, in the
                // same gray as the import.
                workspace.Entities.AddRange(explodedEntities, NOT_MODIFIED_COLOR);
                workspace.SetView(viewType.Top);
                workspace.ZoomFit();
                workspace.Invalidate();
            }
        }
    }
}
