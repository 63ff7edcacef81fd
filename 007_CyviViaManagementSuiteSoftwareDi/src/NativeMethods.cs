/*
 * Win32 P/Invoke declarations: kernel32 functions for loading a DLL, resolving an export and
 * freeing the module, and user32 functions for reading string resources, querying a scroll bar's
 * range and sending window messages. POINT is a class with sequential layout, so SendMessage
 * passes it by reference, as a pointer in lParam.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public static class NativeMethods
    {
        [StructLayout(LayoutKind.Sequential)]
        public class POINT
        {
            public int x;
            public int y;

            public POINT()
            {
            }

            public POINT(int x, int y)
            {
                this.x = x;
                this.y = y;
            }
        }

        public const int SB_VERT = 1;
        public const int EM_SETSCROLLPOS = 1246;

        [DllImport("kernel32.dll")]
        public static extern IntPtr LoadLibrary(string dllToLoad);

        [DllImport("kernel32.dll")]
        public static extern IntPtr LoadLibraryEx(string dllToLoad,
            IntPtr hFile, uint dwFlags);

        [DllImport("kernel32.dll")]
        public static extern IntPtr GetProcAddress(IntPtr hModule, 
            string procedureName);

        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error report why FreeLibrary returned false.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError=true)]
        public static extern bool FreeLibrary(IntPtr hModule);

        /// <summary>
        /// nBufferMax should equal the StringBuilder's capacity; CharSet.Auto picks the Unicode
        /// entry point on current Windows.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int LoadString(IntPtr hInstance, uint uID,
            System.Text.StringBuilder lpBuffer, int nBufferMax);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool GetScrollRange(IntPtr hWnd, int nBar, 
            out int lpMinPos, out int lpMaxPos);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, 
            int wParam, POINT lParam);
    }
}
