// Stand-in for the console's read-only mode of settings dialogs: a user without the edit right, or an item
// synchronized from another core, gets the dialog with its inputs locked.
using System;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.WinConsole.Tools.CoreSync
{
    public static class MakeReadOnly
    {
        /// <summary>Locks every input of the dialog when readOnly is set, leaving buttons that only close or help.</summary>
        public static void ApplyReadOnlyMode(Control dialog, object item, bool readOnly)
        {
            if (!readOnly || dialog == null)
                return;
            foreach (Control control in dialog.Controls)
            {
                if (control is ButtonBase)
                {
                    Button button = control as Button;
                    Form form = dialog as Form;
                    if (button != null && form != null && button == form.AcceptButton)
                        button.Enabled = false;
                    continue;
                }
                if (control is TextBoxBase)
                    ((TextBoxBase)control).ReadOnly = true;
                else if (control is ListControl || control is UpDownBase || control is DateTimePicker || control is TrackBar)
                    control.Enabled = false;
                else if (control.HasChildren)
                    ApplyReadOnlyMode(control, item, true);
            }
        }

        /// <summary>Tells the user the item cannot be changed here.</summary>
        public static void ShowReadOnlyError(object item)
        {
            MessageBox.Show(string.Format(Resources.GetString("ReadOnlyItem"), item is Exportable ? ((Exportable)item).Name : Convert.ToString(item)),
                Resources.GetString("ReadOnly"), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
