using devDept.Eyeshot.Translators;
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace garlaFen.SymerixEyeshot
{
    /// <summary>
    /// Base of the file handlers: keeps the file, binds to the form's model and loads the file into it.
    /// </summary>
    public class EventHandler : IDisposable
    {
        private readonly string fileName;
        private readonly string serialNumber;
        private SymerixViewportLayoutForm form;

        public EventHandler(string fileName, string serialNumber)
        {
            this.fileName = fileName;
            this.serialNumber = serialNumber;
        }

        public string GetFileName() => fileName;

        public SymerixModel GetModel() => form.Model;

        /// <summary>Called by the form it is handed to, before the form loads.</summary>
        public virtual void Init(SymerixViewportLayoutForm form)
        {
            this.form = form;
            // The licence stand-in refuses; the model works on regardless.
            form.Model.Unlock(serialNumber);
        }

        /// <summary>Called when the form loads: sets up the scene.</summary>
        public virtual void OnLoadInit()
        {
            GetModel().Init();
        }

        public virtual void OnMouseClick(object sender, MouseEventArgs e)
        {
        }

        /// <summary>Reads the file now and adds its entities in the colour.</summary>
        public void AddToScene(ReadFileAsync reader, Color color)
        {
            reader.DoWork();
            reader.AddToScene(GetModel(), color);
        }

        /// <summary>Reads the file in the background; the form's thread adds the entities and fits the view.</summary>
        public void AddToSceneAsync(ReadFileAsync reader)
        {
            SymerixModel model = GetModel();
            Task.Run(() => reader.DoWork()).ContinueWith(read => model.BeginInvoke((Action)delegate
            {
                read.GetAwaiter().GetResult();
                reader.AddToScene(model, Color.Black);
                model.ZoomFit();
            }));
        }

        /// <summary>Shows the menu at a point of the model.</summary>
        public void ShowContextMenu(ContextMenuStrip menu, Point location)
        {
            menu.Show(GetModel(), location);
        }

        public virtual void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            form = null;
        }
    }
}
