using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CyviVia.ManagementSuite.PatchManagement.SecurityConfig.Tests
{
    // Answers the modal dialogs a console command opens, one after the other, as a person would; a dialog still
    // open when the time is up is closed and fails the test, so no test waits forever.
    public static class Dialogs
    {
        public static int Seconds = 30;

        static string Describe(Form form)
        {
            return form.GetType().Name + " '" + form.Text + "' " + string.Join(" ", Texts(form).Where(t => t.Length > 0));
        }

        static IEnumerable<string> Texts(Control control)
        {
            foreach (Control child in control.Controls)
            {
                if (child.Visible && (child is Label || child is TextBoxBase))
                    yield return child.Text;
                foreach (string text in Texts(child))
                    yield return text;
            }
        }

        // A question answered Yes.
        public static readonly Action<Form> Yes = form => form.DialogResult = DialogResult.Yes;

        // A dialog answered with its OK button.
        public static readonly Action<Form> OK = form => Console.Button(form, true).PerformClick();

        // A file dialog answered with that file.
        public static Action<Form> File(string path)
        {
            return form =>
            {
                FileDialog dialog = form.Field<FileDialog>("owner");
                dialog.Field<ComboBox>("fileNameComboBox").Text = path;
                dialog.Field<Button>("openSaveButton").PerformClick();
            };
        }

        public static void Answer(Action command, params Action<Form>[] answers)
        {
            Answer(command, answers.Select(a => (Func<Form, bool>)(f => true)).ToArray(), answers);
        }

        public static void Answer<T>(Action command, Action<T> answer) where T : Form
        {
            Answer(command, new Func<Form, bool>[] { f => f is T }, new Action<Form>[] { f => answer((T)f) });
        }

        public static void Answer(Action command, Func<Form, bool>[] which, Action<Form>[] answers)
        {
            int next = 0;
            string failure = null;
            HashSet<Form> answered = new HashSet<Form>();
            DateTime deadline = DateTime.Now.AddSeconds(Seconds);
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                List<Form> open = Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList();
                if (DateTime.Now > deadline)
                {
                    failure = failure ?? "dialogs still open after " + Seconds + " s: " + string.Join(", ", open.Select(Describe));
                    foreach (Form form in open)
                        form.Close();
                    return;
                }
                Form top = open.LastOrDefault(f => !answered.Contains(f));
                if (top == null || next >= answers.Length || !which[next](top))
                    return;
                answered.Add(top);
                Action<Form> answer = answers[next++];
                // The answer runs from the message loop, not in this tick, so the deadline is still watched while
                // a dialog it opens waits.
                top.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        answer(top);
                    }
                    catch (Exception x)
                    {
                        failure = failure ?? "answering " + top.GetType().Name + ": " + x;
                        top.Close();
                    }
                }));
            };
            timer.Start();
            try
            {
                command();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            Assert.True(failure == null, failure);
            Assert.True(next == answers.Length, "only " + next + " of " + answers.Length + " dialogs appeared");
        }
    }
}
