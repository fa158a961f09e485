using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using garlaFen.SymerixCrystalReports;
using garlaFen.SymerixDevExpress;

namespace host
{
    static partial class Commands
    {
        /// <summary>reports &lt;folder&gt; &lt;db&gt; [Table\Key\Column ...]: the report browser on the folder's layouts; window, zoom and pages are kept in &lt;folder&gt;/reports.window.</summary>
        public static int reports(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine(@"usage: host reports <folder> <report db> [Table\Key\Column ...]");
                return 1;
            }
            string windowFile = Path.Combine(args[0], "reports.window");
            // The window file holds seven invariant-culture floats separated by spaces: x y width
            // height zoom col row. Fewer than seven throws IndexOutOfRangeException, and bad text
            // throws FormatException.
            float[] v = File.Exists(windowFile) ? File.ReadAllText(windowFile).Split(' ').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray() : new float[] { 0, 0, 0, 0, 1, 1, 1 };
            // Example: "100 50 800 600 1.5 2 1" gives a 800×600 window at 100,50, zoom 1.5, col 2,
            // row 1.
            Rectangle winPos = new Rectangle((int)v[0], (int)v[1], (int)v[2], (int)v[3]);
            float zoom = v[4];
            int col = (int)v[5], row = (int)v[6];
            // Sorted by path, so the list order does not depend on directory enumeration order.
            List<string> paths = Directory.GetFiles(args[0], "*.repx").OrderBy(p => p).ToList();

            // Arguments after the first two are passed as Table\Key\Column entries; the refs
            // return the final window, zoom and page.
            DialogResult result = SymerixDlgReport.ShowDialogModal(ReportMode.Preview, args.Skip(2).ToList(), paths, args[1], true, IntPtr.Zero,
                ref winPos, ref zoom, ref col, ref row);
            // Written with the invariant culture, so the decimal point reads back on any locale.
            File.WriteAllText(windowFile, string.Join(" ", new float[] { winPos.X, winPos.Y, winPos.Width, winPos.Height, zoom, col, row }.Select(f => f.ToString(CultureInfo.InvariantCulture))));
            Console.WriteLine(result);
            return 0;
        }

        /// <summary>design [--simple] [&lt;report&gt; &lt;db&gt; [Table\Key\Column ...]]: the report designer on a layout, or on a new report.</summary>
        public static int design(string[] args)
        {
            bool simple = args.Length > 0 && args[0] == "--simple";
            args = args.Skip(simple ? 1 : 0).ToArray();
            // With no arguments, the designer opens on a new report; a report without a db is
            // rejected, and --simple requires both.
            if (args.Length == 1 || (simple && args.Length == 0))
            {
                Console.WriteLine(@"usage: host design [--simple] [<report> <report db> [Table\Key\Column ...]]");
                return 1;
            }
            if (args.Length == 0)
                SymerixReportDesignTool.ShowDialog();
            else if (simple)
                SymerixReportDesignTool.ShowDialogSimple(new SymerixReportDocument(ReportMode.Preview), args[0], args[1], args.Skip(2).ToList());
            else
                SymerixReportDesignTool.ShowDialog(new SymerixReportDocument(ReportMode.Preview), args[0], args[1], args.Skip(2).ToList());
            return 0;
        }
    }
}
