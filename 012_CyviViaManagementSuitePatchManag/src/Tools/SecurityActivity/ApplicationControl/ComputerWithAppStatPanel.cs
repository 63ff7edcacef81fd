/*
 * Lists the computers that reported one application. The constructor builds a column handler whose
 * filter excludes four action codes, and Update reloads it from the selected node's hashes and
 * violation type.
 */
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.ApplicationControl
{
	internal class ComputerWithAppStatPanel : ComputersWithSpecificHipsActionPanel
	{
		public ComputerWithAppStatPanel()
			: base()
		{
			_columnHandlerNode = new HipsVirtualCompAppStatNode(
				"(ActionCode != 102 AND ActionCode != 103 AND ActionCode != 129 AND ActionCode != 130)",
				labelCaption);
		}

		public override void Update(CyviVia.ManagementSuite.WinConsole.TreeListNode node)
		{
			// With no selection the list is cleared.
			if(node == null)
			{
				Clear();
				return;
			}
			HipsAppStatisticsNode appStatisticsNode = (HipsAppStatisticsNode)node;
			((HipsVirtualCompAppStatNode)_columnHandlerNode).GetListOfComputerStat(appStatisticsNode.MD5Hash, appStatisticsNode.SHA1Hash, appStatisticsNode.ViolationType);
		}
	}
}
