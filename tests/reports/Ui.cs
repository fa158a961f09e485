using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using Xunit;

namespace Tests.reports
{
    /// <summary>Drives modal dialogs from a timer: each step runs on the ticks until it returns true.</summary>
    static class Ui
    {
        static Exception error;

        public static void Drive(Action action, params Func<bool>[] steps)
        {
            int next = 0;
            bool busy = false;
            error = null;
            Stopwatch watch = Stopwatch.StartNew();
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    if (error != null || watch.Elapsed > TimeSpan.FromSeconds(20))
                        Application.OpenForms.Cast<Form>().ToList().ForEach(f => f.Close());
                    else if (next < steps.Length && !busy)
                    {
                        // Run from the message loop, not the tick: a message box the step opens leaves the timer ticking.
                        busy = true;
                        SynchronizationContext.Current.Post(_ => { Run(() => next += steps[next]() ? 1 : 0); busy = false; }, null);
                    }
                };
                timer.Start();
                action();
            }
            if (error != null)
                throw new Exception("step failed", error);
            Assert.Equal(steps.Length, next);
        }

        static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                error = ex;
            }
        }

        /// <summary>A step whose action opens a modal dialog: it runs from the message loop, so the timer goes on ticking.</summary>
        public static Func<bool> Later(Action action)
        {
            return () =>
            {
                SynchronizationContext.Current.Post(_ => Run(action), null);
                return true;
            };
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
