// Stand-in for the Telerik hyperlink button: a WPF Button.
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadHyperlinkButton : Button
    {
    }
}
