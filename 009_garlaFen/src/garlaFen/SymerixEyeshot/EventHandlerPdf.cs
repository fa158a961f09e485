/*
 * Loads a PDF file into the Eyeshot model and opens a context menu on right-click. OnLoadInit
 * turns off action modes and multiple selection, then builds a ReadPDF reader from the file name,
 * keeps it in ReadPdf and passes it to AddToSceneAsync. SetForm must run before any mouse click,
 * because OnMouseClick reads the stored form without a null check.
 */
using devDept.Eyeshot;
using devDept.Eyeshot.Entities;
using devDept.Eyeshot.Translators;
using devDept.Geometry;
using devDept.Graphics;
using System;
using System.Windows.Forms;
using Line = devDept.Eyeshot.Entities.Line;

namespace garlaFen.SymerixEyeshot
{
    public class EventHandlerPdf : EventHandler
    {
        private SymerixPdfViewportLayoutForm form;

        public EventHandlerPdf(string filename, string serialNumber) : base(filename, serialNumber)
        {            
        }

        public override void Init(SymerixViewportLayoutForm form)
        {
            base.Init(form);
        }

        public void SetForm(SymerixPdfViewportLayoutForm form)
        {
            this.form = form;
        }

        public override void OnLoadInit()
        {
            GetModel().ActionMode = actionType.None;
            GetModel().MultipleSelection = false;
            ReadPdf = new ReadPDF(GetFileName());
            AddToSceneAsync(ReadPdf);
        }

        public override void OnMouseClick(object sender, MouseEventArgs e)
        {
            // The menu opens only on a right click, and only when the form supplies a second
            // context menu strip.
            if (form.GetContextMenuStrip2() != null && e.Button == MouseButtons.Right)
            {
                ShowContextMenu(form.GetContextMenuStrip2(), e.Location);
            }
        }

        public ReadPDF ReadPdf { get; private set; }
    }
}
