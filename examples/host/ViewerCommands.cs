using System;
using System.Windows.Forms;
using garlaFen.SymerixEyeshot;

namespace host
{
    static partial class Commands
    {
        /// <summary>dwg &lt;file&gt;: shows a DXF drawing in the drawing form (grey, top view).</summary>
        public static int dwg(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("usage: host dwg <file.dxf>");
                return 1;
            }
            using (var handler = new Eyeshot.EventHandlerDwg(args[0], ""))
                Application.Run(new SymerixDwgViewportLayoutForm(handler));
            return 0;
        }

        /// <summary>pdf &lt;file&gt;: shows the text of a PDF in the PDF form (right click: context menu).</summary>
        public static int pdf(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("usage: host pdf <file.pdf>");
                return 1;
            }
            using (var handler = new Eyeshot.EventHandlerPdfWrapper(args[0], ""))
                Application.Run(new SymerixPdfViewportLayoutForm(handler));
            return 0;
        }
    }
}
