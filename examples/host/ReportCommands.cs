using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using garlaFen.SymerixDevExpress;

namespace host
{
    static partial class Commands
    {
        /// <summary>rtf &lt;file.rtf&gt; [title | -element]: edits the file's text in the shared RTF editor, with a title in an RTF dialog of its own, or in the native RTF element's control.</summary>
        public static int rtf(string[] args)
        {
            if (args.Length < 1 || args.Length > 2)
            {
                Console.WriteLine("usage: host rtf <file.rtf> [title | -element]");
                return 1;
            }
            string text = File.Exists(args[0]) ? File.ReadAllText(args[0]) : "";
            if (args.Length == 1)
            {
                SymerixRtfEditor.Edit(ref text);
            }
            else if (args[1] == "-element")
            {
                EditInRtfElement(ref text);
            }
            else
            {
                IRtfForm form = new SymerixRtfForm(text);
                form.SetTitle(args[1]);
                form.SetLocation(new Point(100, 100));
                form.ShowDialog(null);
                text = form.GetText();
            }
            File.WriteAllText(args[0], text);
            return 0;
        }
    }
}
