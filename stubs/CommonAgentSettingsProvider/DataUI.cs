// Stand-ins for the data layer's few WinForms pieces the consoles use (kept with the agent-settings UI bases): the
// window message the consoles post to their own controls, carried out on the control itself.
using System;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.Data
{
    public static class WindowsAPI
    {
        const int CB_SHOWDROPDOWN = 0x14F;

        /// <summary>Posts the message to the control with the handle: a combo box's CB_SHOWDROPDOWN opens or closes its list.</summary>
        public static bool PostMessage(IntPtr hWnd, int msg, int wParam, int lParam)
        {
            ComboBox combo = Control.FromHandle(hWnd) as ComboBox;
            if (combo == null || msg != CB_SHOWDROPDOWN)
                return false;
            combo.BeginInvoke((Action)(() => combo.DroppedDown = wParam != 0));
            return true;
        }
    }
}
