// Stand-in for the console's scan-and-block / trusted access publishing module: the scan-and-block rules dialog.
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.ScanAndBlock.Winconsole
{
    /// <summary>The scan-and-block rules dialog, shown plain.</summary>
    public class ConfigureScanAndBlockForm : Form
    {
        public ConfigureScanAndBlockForm()
        {
            PublishForm.MakeDialog(this, "Scan and block rules", "Scan-and-block rules are kept by the core.", 110).DialogResult = DialogResult.OK;
        }
    }
}
