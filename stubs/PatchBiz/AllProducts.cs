// Stand-in for the patch business layer's "all products" folder of the definitions tree: every product the core's
// rules apply to, for the patch types (as products such as Flash have rules of their own).
using System;
using System.Collections;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchBiz
{
    public class AllProducts : TreeListNode
    {
        private readonly VulnerabilityType _type;

        /// <summary>The folder for the products of a definition type; listViewType is what the tree lists under it.</summary>
        public AllProducts(Type listViewType, VulnerabilityType type)
        {
            _type = type;
            ListViewType = listViewType;
            Text = PatchResources.GetString("TreeNode.AllProducts");
        }

        public Type ListViewType { get; private set; }

        protected override void OnInitializeColumns(WinConsoleListView listView)
        {
            PatchProduct.AddColumns(listView.Columns);
        }

        protected override void OnShowListItems(ArrayList items)
        {
            items.AddRange(PatchProduct.GetPatchProducts(_type, null, null, false));
        }
    }
}
