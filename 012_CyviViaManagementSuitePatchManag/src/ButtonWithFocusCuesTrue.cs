/*
 * A Button whose focus rectangle is always drawn when it has focus.
 */
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.PatchManagement
{
    public class ButtonWithFocusCuesTrue : Button
    {
        protected override bool ShowFocusCues { get { return true; } }
    }
}
