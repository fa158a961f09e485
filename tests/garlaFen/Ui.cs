/*
 * Test helpers for WinForms and SQLite. They act on a modal form once it appears, look up controls
 * by name or button text, and create a temporary database from a SQL script.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Data.SQLite;

namespace Tests.garlaFen
{
    /// <summary>Drives modal forms from a timer that runs inside their message loop.</summary>
    static class Ui
    {
        /// <summary>
        /// The WinForms timer ticks on the UI thread's message loop, so it keeps polling every 50
        /// ms while a modal ShowDialog is running. The caller must register the action before
        /// opening the form.
        /// </summary>
        public static void When(Func<Form, bool> match, Action<Form> act)
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
                if (form == null)
                    return;
                // The timer is disposed before the action runs so the action fires once, even if
                // it opens or leaves other forms open.
                timer.Dispose();
                act(form);
            };
            timer.Start();
        }

        /// <summary>
        /// Searches all nested controls by name; if none matches, the index access throws.
        /// </summary>
        public static T Find<T>(Control form, string name) where T : Control => (T)form.Controls.Find(name, true)[0];

        /// <summary>
        /// Clicks the first button anywhere in the control tree whose text matches exactly.
        /// </summary>
        public static void Click(Control form, string text) => All(form).OfType<Button>().First(b => b.Text == text).PerformClick();

        static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));

        /// <summary>
        /// Writes the script, which may hold several statements, into a new GUID-named file in the
        /// temp folder and returns its path. The connection is closed before returning.
        /// </summary>
        public static string Db(string sql)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
            using (var conn = new SQLiteConnection("Data Source=" + path))
            {
                conn.Open();
                new SQLiteCommand(sql, conn).ExecuteNonQuery();
            }
            return path;
        }
    }
}
