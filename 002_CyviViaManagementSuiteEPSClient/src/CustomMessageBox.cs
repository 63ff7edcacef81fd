using System.Drawing;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.EPS.Client
{
    public static class CustomMessageBox
    {
        public enum DialogBoxResult
        {
            Button1,
            Button2,
            Button3
        }

        /// <summary>
        /// A message box with buttons of the caller's texts. Closing it without a button counts as
        /// Button3.
        /// </summary>
        public class MsgBox : Form
        {
            private readonly FlowLayoutPanel buttonPanel = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Anchor = AnchorStyles.Right };

            public DialogBoxResult DialogBoxResult { get; private set; } = DialogBoxResult.Button3;

            public MsgBox(string text, string caption, MessageBoxIcon icon)
            {
                Text = caption;
                FormBorderStyle = FormBorderStyle.FixedDialog;
                MaximizeBox = MinimizeBox = ShowInTaskbar = false;
                StartPosition = FormStartPosition.CenterParent;
                AutoSize = true;
                AutoSizeMode = AutoSizeMode.GrowAndShrink;
                var layout = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, Padding = new Padding(8) };
                layout.Controls.Add(new PictureBox { Image = IconOf(icon).ToBitmap(), Size = new Size(32, 32) }, 0, 0);
                layout.Controls.Add(new Label { Name = "messageLabel", Text = text, AutoSize = true, MaximumSize = new Size(420, 0) }, 1, 0);
                layout.Controls.Add(buttonPanel, 1, 1);
                Controls.Add(layout);
            }

            private static Icon IconOf(MessageBoxIcon icon)
            {
                switch (icon)
                {
                    case MessageBoxIcon.Question:
                        return SystemIcons.Question;
                    case MessageBoxIcon.Warning:
                        return SystemIcons.Warning;
                    case MessageBoxIcon.Error:
                        return SystemIcons.Error;
                    default:
                        return SystemIcons.Information;
                }
            }

            /// <summary>
            /// The first text is Button1, shown leftmost.
            /// </summary>
            public void SetButtons(string[] texts)
            {
                buttonPanel.Controls.Clear();
                for (int i = texts.Length - 1; i >= 0; i--)
                {
                    var result = (DialogBoxResult)i;
                    var button = new Button { Text = texts[i], AutoSize = true };
                    button.Click += (sender, e) =>
                    {
                        DialogBoxResult = result;
                        Close();
                    };
                    buttonPanel.Controls.Add(button);
                }
            }
        }
    }
}
