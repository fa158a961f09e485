using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using garlaFen;
using garlaFen.RoomsReportDataSetTableAdapters;
using garlaFen.SymerixDevExpress;

namespace host
{
    static partial class Commands
    {
        /// <summary>costGroups &lt;db&gt; [KGNr]: looks up KGNr, then shows the cost groups with it pre-selected.</summary>
        public static int costGroups(string[] args)
        {
            var utils = new GarlaFenUtils();
            string kgNr = args.Length > 1 ? args[1] : null;
            if (kgNr != null)
                Console.WriteLine("GetCostGroup: " + (utils.GetCostGroup(args[0], kgNr)?.ToString() ?? "none"));
            CostGroup selected;
            Console.WriteLine(utils.ShowCostGroupsDialog(args[0], IntPtr.Zero, kgNr, out selected) + ": " + (selected?.ToString() ?? "none"));
            return 0;
        }

        /// <summary>drararenDefs &lt;db&gt;: lists the property categories, shows the definitions dialog, lists them again.</summary>
        public static unsafe int drararenDefs(string[] args)
        {
            var utils = new GarlaFenUtils();
            Action print = () =>
            {
                foreach (SymerixDrararenCategory c in utils.GetDrararenCategories(args[0]))
                    Console.WriteLine(c.Id + " " + c.Bez + ": " + string.Join(", ", c.Properties.Select(p => p.Id + " " + p.Bez)));
            };
            print();
            // The native program's single-property dialog, handed in through the dlg glue.
            IfcGenericPropertyDefsDlg propDlg = new IfcGenericPropertyDefsDlg();
            Console.WriteLine(utils.ShowDrararenPropertyDefsDialog(args[0], IntPtr.Zero, new dlg.DrararenPropertyDialogCallback(&propDlg)));
            print();
            return 0;
        }

        /// <summary>showDialog [name]: shows the named dialog (default WindowList).</summary>
        public static int showDialog(string[] args)
        {
            Console.WriteLine(new GarlaFenUtils().ShowDialog(args.Length > 0 ? args[0] : "WindowList", IntPtr.Zero));
            return 0;
        }

        /// <summary>reportTables &lt;db&gt; [Autotext=Wert] [Table\Key\Column ...]: sets one Autotext, prints the Autotexte and the editable tables.</summary>
        public static int reportTables(string[] args)
        {
            var rd = new TableReader(args[0]);
            Console.WriteLine(rd.IsSqliteDB() ? "SQLite" : "Access");
            var autotexte = new AutotexteTable(rd);
            foreach (string set in args.Skip(1).Where(a => a.Contains("=")))
                Console.WriteLine("Update " + set + ": " + autotexte.Update(set.Split('=')[0], set.Substring(set.IndexOf('=') + 1)));
            foreach (AutotexteRow row in autotexte.Read().GetRows())
                Console.WriteLine(row);
            var editable = new EditableColumns(args.Skip(1).Where(a => !a.Contains("=")).ToList());
            foreach (string table in editable.Keys)
            {
                TableDef def = editable.GetTable(rd, table);
                Console.WriteLine(def.GetSelect());
                foreach (TableRowDef row in def.Read().GetRows())
                    Console.WriteLine(string.Join(" | ", def.GetColumnNames().Select((c, i) => row.GetValue(i))));
            }
            return 0;
        }

        /// <summary>copyTables &lt;dst&gt; &lt;src&gt;...: merges the sources into a new database.</summary>
        public static int copyTables(string[] args)
        {
            Console.WriteLine(CopySQLiteTables.CopyTables(args.Skip(1).ToList(), args[0]));
            return 0;
        }

        /// <summary>copyTable &lt;src&gt; &lt;table&gt; &lt;dst&gt;: copies one table into an existing database.</summary>
        public static int copyTable(string[] args)
        {
            Console.WriteLine(CopySQLiteTables.CopyTable(args[0], args[1], args[2]));
            return 0;
        }

        /// <summary>rooms &lt;dir&gt; [Eigenschaft_ID Bezeichnung | Bauteil_ID Side Width]: inserts a row, prints both tables of dir/RoomsReport.db.</summary>
        public static int rooms(string[] args)
        {
            AppDomain.CurrentDomain.SetData("DataDirectory", args[0]);
            var eigenschaften = new EigenschaftenTableAdapter();
            var einbauluft = new EinbauluftTableAdapter();
            if (args.Length == 3)
                Console.WriteLine("Insert: " + eigenschaften.Insert(args[1], args[2], null, null, false, false, false, null, null));
            if (args.Length == 4)
                Console.WriteLine("Insert: " + einbauluft.Insert(args[1], long.Parse(args[2]), double.Parse(args[3])));
            var data = new RoomsReportDataSet();
            eigenschaften.Fill(data.Eigenschaften);
            einbauluft.Fill(data.Einbauluft);
            foreach (DataTable table in data.Tables)
                foreach (DataRow row in table.Rows)
                    Console.WriteLine(table.TableName + ": " + string.Join(" | ", row.ItemArray));
            return 0;
        }

        /// <summary>rtfReformat &lt;text or .rtf file&gt;: shows the font dialog, prints the text reformatted and simplified.</summary>
        public static int rtfReformat(string[] args)
        {
            string text = System.IO.File.Exists(args[0]) ? System.IO.File.ReadAllText(args[0]) : args[0];
            bool isRtf = text.StartsWith("{\\rtf");
            var reformat = new SymerixRtfReformat(IntPtr.Zero);
            Console.WriteLine("Font dialog: " + reformat.ShowFontDialog());
            string rtf = reformat.Reformat(text, isRtf);
            Console.WriteLine(rtf);
            Console.WriteLine("Simplify: " + (reformat.Simplify(rtf) == "" ? "(no visible text)" : "kept"));
            return 0;
        }
    }
}
