// Stand-in for the console's scan-and-block / trusted access publishing module: the 802.1X remediation servers dialog.
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.ScanAndBlock.Winconsole
{
    /// <summary>The 802.1X remediation (backup) servers dialog, shown plain.</summary>
    public class Remediation8021xForm : Form
    {
        public Remediation8021xForm()
        {
            PublishForm.MakeDialog(this, "Remediation servers", "The 802.1X remediation servers are kept by the core.", 110).DialogResult = DialogResult.OK;
        }
    }
}
