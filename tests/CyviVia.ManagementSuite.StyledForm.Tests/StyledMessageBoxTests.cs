/*
 * Drives the modal styled message box from the test thread. Before Show blocks, ShowAndAnswer
 * hooks an Application.Idle handler. Once the modal box is open and its message loop goes idle,
 * the handler finds it and clicks one of its buttons, so Show returns the result of that button.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.StyledForm;
using Xunit;

namespace CyviVia.ManagementSuite.StyledForm.Tests
{
    public class StyledMessageBoxTests
    {
        /// <summary>Shows the box and, once it waits for the user, lets the given action answer it.</summary>
        private static DialogResult ShowAndAnswer(Action<Form> answer, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton)
        {
            // Declared before it is assigned, so the lambda can unhook itself.
            EventHandler onIdle = null;
            onIdle = (s, e) =>
            {
                // Idle can fire before the box is open; the handler waits until a modal form
                // exists, then unhooks itself so it answers only once.
                Form box = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                if (box == null)
                    return;
                Application.Idle -= onIdle;
                answer(box);
            };
            Application.Idle += onIdle;
            return StyledMessageBox.Show("Save the changes?", "Agent settings", buttons, MessageBoxIcon.Question, defaultButton);
        }

        [Fact]
        public void ReturnsTheButtonTheUserChose()
        {
            // Controls.Find searches nested controls by name, because the last argument is true.
            Assert.Equal(DialogResult.No, ShowAndAnswer(box => ((Button)box.Controls.Find("NoButton", true)[0]).PerformClick(),
                MessageBoxButtons.YesNoCancel, MessageBoxDefaultButton.Button1));
            // Enter answers with the default button, Escape with Cancel.
            Assert.Equal(DialogResult.Cancel, ShowAndAnswer(box => box.AcceptButton.PerformClick(),
                MessageBoxButtons.OKCancel, MessageBoxDefaultButton.Button2));
            // Clicking CancelButton returns Cancel even though Button1 is the default.
            Assert.Equal(DialogResult.Cancel, ShowAndAnswer(box => box.CancelButton.PerformClick(),
                MessageBoxButtons.YesNoCancel, MessageBoxDefaultButton.Button1));
        }
    }
}
