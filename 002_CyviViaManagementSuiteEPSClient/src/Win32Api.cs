using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.EPS.Client
{
    /// <summary>
    /// The list-view messages the client sends, carried out on the managed control, and the
    /// session of a process.
    /// </summary>
    public static class Win32Api
    {
        public const uint LVM_SETEXTENDEDLISTVIEWSTYLE = 0x1036;
        public const uint LVM_GETEXTENDEDLISTVIEWSTYLE = 0x1037;
        public const uint LVS_EX_FULLROWSELECT = 0x20;

        /// <summary>
        /// Answers the extended-style messages of a ListView; any other message or window gives 0.
        /// </summary>
        public static uint SendMessage(IntPtr hWnd, uint msg, uint wParam, uint lParam)
        {
            if (Control.FromHandle(hWnd) is ListView listView)
            {
                uint style = listView.FullRowSelect ? LVS_EX_FULLROWSELECT : 0;
                if (msg == LVM_GETEXTENDEDLISTVIEWSTYLE)
                {
                    return style;
                }
                if (msg == LVM_SETEXTENDEDLISTVIEWSTYLE)
                {
                    listView.FullRowSelect = (lParam & LVS_EX_FULLROWSELECT) != 0;
                    return style;
                }
            }
            return 0;
        }

        public static bool ProcessIdToSessionId(int processId, out int sessionId)
        {
            try
            {
                using (Process process = Process.GetProcessById(processId))
                {
                    sessionId = process.SessionId;
                    return true;
                }
            }
            catch (Exception e) when (e is ArgumentException || e is InvalidOperationException || e is PlatformNotSupportedException)
            {
                sessionId = 0;
                return false;
            }
        }
    }
}
