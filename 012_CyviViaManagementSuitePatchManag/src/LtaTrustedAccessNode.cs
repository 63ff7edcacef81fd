/*
 * Top group node whose child list is rebuilt each time tree nodes are shown: existing children are
 * cleared, then a single Lta8021xRootNode is added only while Global.EnableLta is set.
 */
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement
{
    public class LtaTrustedAccessNode : TreeListNode
    {
        public string Name
        {
            get { return Text; }
        }

        protected override void OnShowTreeNodes()
        {
            // Clearing first keeps repeated calls from adding duplicate root nodes.
            Nodes.Clear();

            if (Global.EnableLta)
            {
                Nodes.Add(new Lta8021xRootNode());
            }
        }

        public LtaTrustedAccessNode()
        {
            Text = PatchResources.GetString("GroupName.ScanAndBlock");
            // Image index 76 is used for both the normal and selected states.
            ImageIndex = 76;
            SelectedImageIndex = 76;
        }

        protected override void OnInitializeColumns(WinConsoleListView listView)
        {
            listView.Columns.Add("Name", PatchResources.GetString("ColumnHeader.Name"));
        }

    }
}
