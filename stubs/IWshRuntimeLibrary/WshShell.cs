// Stand-in for the Windows Script Host shell object (COM class WshShell): there is no COM here, so it makes the
// shortcut objects itself.
namespace IWshRuntimeLibrary
{
    public class WshShell
    {
        /// <summary>
        /// Returns the shortcut object for the .lnk file at PathLink; nothing is written before its Save.
        /// </summary>
        public object CreateShortcut(string PathLink)
        {
            return new WshShortcut(PathLink).GetTransparentProxy();
        }
    }
}
