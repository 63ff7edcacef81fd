// Stand-in for the console's scan-and-block / trusted access publishing module: shows its publish form.
using CyviVia.ManagementSuite.WinConsole.Tools;

namespace CyviVia.ManagementSuite.ScanAndBlock.Winconsole
{
    public class RemediationFormDisplayer : IRemediationFormDisplayer
    {
        public void ShowPublishForm()
        {
            using (PublishForm form = new PublishForm())
                form.ShowDialog();
        }
    }
}
