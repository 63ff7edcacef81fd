// Stand-in for the suite's styled message box: a modal StyledForm with the message, the icon and the
// buttons asked for, returning the DialogResult of the button the user chose.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.StyledForm
{
    public static class StyledMessageBox
    {
        public static DialogResult Show(string text)
        {
            return Show(null, text, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return Show(null, text, caption, buttons, icon, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return Show(null, text, caption, buttons, icon, defaultButton);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return Show(owner, text, caption, buttons, icon, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            using (MessageForm form = new MessageForm(text, caption, buttons, icon, defaultButton))
            {
                return owner == null ? form.ShowDialog() : form.ShowDialog(owner);
            }
        }

        private sealed class MessageForm : NoResizeStyledForm
        {
            public MessageForm(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
            {
                Text = caption ?? string.Empty;
                MinimizeBox = false;
                MaximizeBox = false;
                ShowInTaskbar = false;
                StartPosition = FormStartPosition.CenterParent;
                KeyPreview = true;

                Icon systemIcon = IconFor(icon);
                int left = 16;
                if (systemIcon != null)
                {
                    PictureBox picture = new PictureBox { Image = systemIcon.ToBitmap(), Size = new Size(32, 32), Location = new Point(16, CaptionHeight + 16) };
                    Controls.Add(picture);
                    left = 60;
                }
                Label message = new Label
                {
                    Name = "message",
                    Text = text ?? string.Empty,
                    AutoSize = true,
                    MaximumSize = new Size(420, 0),
                    Location = new Point(left, CaptionHeight + 20)
                };
                Controls.Add(message);

                FlowLayoutPanel buttonRow = new FlowLayoutPanel
                {
                    FlowDirection = FlowDirection.RightToLeft,
                    Dock = DockStyle.Bottom,
                    Height = 44,
                    Padding = new Padding(8)
                };
                DialogResult[] results = ResultsFor(buttons);
                Button[] created = new Button[results.Length];
                for (int i = results.Length - 1; i >= 0; i--)
                {
                    created[i] = new Button { Text = results[i].ToString(), DialogResult = results[i], Name = results[i] + "Button" };
                    buttonRow.Controls.Add(created[i]);
                }
                Controls.Add(buttonRow);

                int index = defaultButton == MessageBoxDefaultButton.Button3 ? 2 : defaultButton == MessageBoxDefaultButton.Button2 ? 1 : 0;
                Button accept = created[Math.Min(index, created.Length - 1)];
                AcceptButton = accept;
                ActiveControl = accept;
                // Escape answers Cancel where there is one, and OK where OK is the only answer.
                foreach (Button button in created)
                    if (button.DialogResult == DialogResult.Cancel || results.Length == 1)
                        CancelButton = button;

                Size textSize = message.GetPreferredSize(new Size(420, 0));
                // Mono's auto-sized label keeps one line at its maximum width: it gets the wrapped size itself.
                message.AutoSize = false;
                message.Size = textSize;
                ClientSize = new Size(Math.Max(left + textSize.Width + 24, 90 * results.Length + 24),
                                      CaptionHeight + Math.Max(textSize.Height, 32) + 40 + buttonRow.Height);
            }

            private static DialogResult[] ResultsFor(MessageBoxButtons buttons)
            {
                switch (buttons)
                {
                    case MessageBoxButtons.OKCancel: return new[] { DialogResult.OK, DialogResult.Cancel };
                    case MessageBoxButtons.AbortRetryIgnore: return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                    case MessageBoxButtons.YesNoCancel: return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                    case MessageBoxButtons.YesNo: return new[] { DialogResult.Yes, DialogResult.No };
                    case MessageBoxButtons.RetryCancel: return new[] { DialogResult.Retry, DialogResult.Cancel };
                    default: return new[] { DialogResult.OK };
                }
            }

            private static Icon IconFor(MessageBoxIcon icon)
            {
                switch (icon)
                {
                    case MessageBoxIcon.Error: return SystemIcons.Error;
                    case MessageBoxIcon.Warning: return SystemIcons.Warning;
                    case MessageBoxIcon.Question: return SystemIcons.Question;
                    case MessageBoxIcon.Information: return SystemIcons.Information;
                    default: return null;
                }
            }
        }
    }
}
