// Stand-in for the console control a tool window can be hosted in, outside the console's main window.
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.WinConsole
{
    public class WinConsoleControl : UserControl
    {
    }
}
