/*
 * Answers modal dialogs from a WinForms timer that ticks every 100 ms on a running message loop.
 * Each tick takes the open, visible, modal forms not yet handled, records their type names in Seen
 * and schedules one answer per dialog. Queued answers are matched in order against the head of the
 * queue only, so a dialog of another type is closed and the queue is left as it was.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.EPS.Client.Tests
{
    /// <summary>
    /// Answers the modal dialogs that a test's action opens, in order: each answer runs on the next
    /// dialog of its type; any other dialog is closed. Seen lists the type of each dialog opened.
    /// </summary>
    sealed class Dialogs : IDisposable
    {
        readonly Queue<Tuple<string, Action<Form>>> answers = new Queue<Tuple<string, Action<Form>>>();
        readonly HashSet<Form> handled = new HashSet<Form>();
        readonly Timer timer = new Timer { Interval = 100 };
        public readonly List<string> Seen = new List<string>();

        public Dialogs Then(string formType, Action<Form> answer)
        {
            answers.Enqueue(Tuple.Create(formType, answer));
            return this;
        }

        public Dialogs()
        {
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && !handled.Contains(f)).ToList())
                {
                    // Marking the form as handled keeps it from being answered again on later
                    // ticks while the scheduled answer has not yet closed it.
                    handled.Add(form);
                    Seen.Add(form.GetType().Name);
                    Action<Form> answer = answers.Count > 0 && answers.Peek().Item1 == form.GetType().Name ? answers.Dequeue().Item2 : f => f.Close();
                    // BeginInvoke runs the answer after this tick returns, so a modal loop it
                    // opens does not run inside the tick.
                    form.BeginInvoke(new Action(() => answer(form)));
                }
            };
            timer.Start();
        }

        public static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true).Single();
        }

        public static void Click(Form form, string buttonText)
        {
            AllControls(form).OfType<Button>().First(b => b.Text.Replace("&", "") == buttonText).PerformClick();
        }

        public static IEnumerable<Control> AllControls(Control root)
        {
            return root.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c)));
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
