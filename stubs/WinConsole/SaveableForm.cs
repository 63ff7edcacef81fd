// Stand-in for the console's dialog base: a styled form that comes back at the size and place it was closed at.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.WinConsole
{
    public class SaveableForm : StyledForm.StyledForm
    {
        private string Key
        {
            get { return GetType().FullName + ".Bounds"; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            object bounds = Global.ColumnWidths[Key];
            if (!(bounds is Rectangle))
                return;
            Rectangle saved = (Rectangle)bounds;
            StartPosition = FormStartPosition.Manual;
            Location = saved.Location;
            if (!FixedSized)
                Size = saved.Size;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (WindowState == FormWindowState.Normal)
                Global.ColumnWidths[Key] = Bounds;
            base.OnFormClosed(e);
        }

        /// <summary>Puts OK and Cancel buttons at the bottom of a dialog; the OK button.</summary>
        internal static Button AddOkCancel(Form dialog)
        {
            Button ok = new Button { Text = Resources.GetString("ButtonText.OK"), DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            Button cancel = new Button { Text = Resources.GetString("ButtonText.Cancel"), DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.AddRange(new Control[] { ok, cancel });
            dialog.Controls.Add(buttons);
            dialog.AcceptButton = ok;
            dialog.CancelButton = cancel;
            return ok;
        }
    }
}
