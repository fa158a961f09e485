using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Tests.reports
{
    /// <summary>Drives modal dialogs from a timer: each step runs on the ticks until it returns true.</summary>
    static class Ui
    {
        public static void Drive(Action action, params Func<bool>[] steps)
        {
            int next = 0;
            Stopwatch watch = Stopwatch.StartNew();
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    if (next < steps.Length && steps[next]())
                        next++;
                    else if (watch.Elapsed > TimeSpan.FromSeconds(20))
                        Application.OpenForms.Cast<Form>().ToList().ForEach(f => f.Close());
                };
                timer.Start();
                action();
            }
            Assert.Equal(steps.Length, next);
        }

        public static T Open<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible);
        }

        public static IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        /// <summary>Clicks the button of that text on the open dialog of type T (any form when null), e.g. a message box.</summary>
        public static Func<bool> Click<T>(string text) where T : Form
        {
            return () =>
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f is T);
                Button button = form == null ? null : All(form).OfType<Button>().FirstOrDefault(b => b.Text == text);
                button?.PerformClick();
                return button != null;
            };
        }
    }
}
