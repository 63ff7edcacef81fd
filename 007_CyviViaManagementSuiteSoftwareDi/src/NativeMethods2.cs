/*
 * Declares Win32 rich edit constants and two SendMessage imports from user32.dll. One import takes
 * raw IntPtr arguments; the other marshals a CHARFORMAT2 structure by reference for the get and
 * set character format messages. Before sending EM_SETCHARFORMAT, callers set cbSize to the
 * structure's marshaled size and set dwMask bits to mark which fields apply.
 */
using System;
using System.Runtime.InteropServices;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public static class NativeMethods2
    {
        #region WinUser.h defines

        public const uint CFM_BOLD = 0x00000001;
        public const uint CFM_ITALIC = 0x00000002;
        public const uint CFM_UNDERLINE = 0x00000004;
        public const uint CFM_STRIKE = 0x00000008;
        public const uint CFM_FACE = 0x20000000;
        /// <summary>
        /// Declared uint because 0x80000000 exceeds int.MaxValue.
        /// </summary>
        public const uint CFM_SIZE = 0x80000000;
        public const int CFM_UNDERLINETYPE = 0x00800000;
        public const int CFU_UNDERLINE = 0x00000001;

        public const int WM_USER = 0x0400;
        /// <summary>
        /// WM_USER is 0x0400, so EM_GETCHARFORMAT is 0x043A and EM_SETCHARFORMAT is 0x0444.
        /// </summary>
        public const int EM_GETCHARFORMAT = WM_USER + 58;
        public const int EM_SETCHARFORMAT = WM_USER + 68;
        public const int SCF_SELECTION = 1;
        /// <summary>
        /// The mask bit selects the link attribute and the effect bit turns it on; both are 0x20.
        /// </summary>
        public const uint CFE_LINK = 0x00000020;
        public const uint CFM_LINK = 0x00000020;

        /// <summary>
        /// Sending wParam 0 suspends redrawing of the control, and a nonzero wParam resumes it.
        /// </summary>
        public const int WM_SETREDRAW = 11;
        #endregion

        /// <summary>
        /// With CharSet.Auto, the marshaler binds to SendMessageW on Unicode Windows.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        public extern static IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wp, IntPtr lp);
        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        public static extern int SendCharFmtMsg(IntPtr hWnd, int Msg, int wParam, ref CHARFORMAT2 cf2);

        public struct CHARFORMAT2
        {
            public uint cbSize;
            public uint dwMask;
            public uint dwEffects;
            public int yHeight;
            public int yOffset;
            public int crTextColor;
            public byte bCharSet;
            public byte bPitchAndFamily;
            /// <summary>
            /// SizeConst 32 with U2 elements matches the native fixed WCHAR[32] face name buffer.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32, ArraySubType = UnmanagedType.U2)]
            public char[] szFaceName;
            // CHARFORMAT2 from here on
            public ushort wWeight;
            public ushort sSpacing;
            public int crBackColor; // Color.ToArgb()
            public int lcid;
            public int dwReserved;
            public short sStyle;
            public short wKerning;
            public byte bUnderlineType;
            public byte bAnimation;
            public byte bRevAuthor;
            public byte bReserved1;
        }    

    }
}
