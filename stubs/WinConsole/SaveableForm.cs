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
    }
}
