/*
 * Builds a folder node for one vulnerability type, labelled with the filtered text when a global
 * filter id is set and the plain text otherwise. Each time its tree nodes are shown, it rebuilds
 * three children: an enabled node, a disabled node and an all-products node. For the Block type,
 * the first two children are labelled block and don't block. The enabled and disabled children are
 * also stored in static fields, so every instance shares whichever pair was built last.
 */
using System;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement
{
	public class PatchGroup : CyviVia.ManagementSuite.WinConsole.TreeListNode
	{
		public CyviVia.ManagementSuite.Data.VulnerabilityType Type;
		
		
		public string Name
		{
			get {return Text;}
		}
		public PatchGroup(CyviVia.ManagementSuite.Data.VulnerabilityType type)
		{
			Type = type;
            bool filtered = GlobalBiz.CurrentFilterIdn > 0;
			Text = PatchResources.GetString(filtered ? "PatchGroup.TextFiltered" : "PatchGroup.Text");

			ImageIndex = (int) CyviVia.ManagementSuite.WinConsole.GlobalIconIndex.VulnerabilityFolder;
			SelectedImageIndex = ImageIndex;
		}
		
		public override string ToString()
		{
			return this.Text;
		}
		public override bool SortChildren
		{
			get 
			{
				// Returning false keeps the children in the order they are added: enabled,
				// disabled, then all products.
				return false;
			}
		}

		protected override void OnInitializeColumns(CyviVia.ManagementSuite.WinConsole.WinConsoleListView listView)
		{
			listView.Columns.Add("Name", PatchResources.GetString("ColumnHeader.Name"), 300);
		}
		public static PatchNode DisabledNodes;
		public static PatchNode EnabledNodes;
		protected override void OnShowTreeNodes()
		{
			// Clearing first means that showing the nodes again replaces the three children
			// instead of adding another three.
			Nodes.Clear();

			string enabled, disabled;
			if (Type == CyviVia.ManagementSuite.Data.VulnerabilityType.Block)
			{
				enabled = PatchResources.GetString("Vulnerability.Block");
				disabled = PatchResources.GetString("Vulnerability.DontBlock");
			}
			else
			{
				enabled = PatchResources.GetString("PatchGroup.Text.Enabled");
				disabled = PatchResources.GetString("PatchGroup.Text.Disabled");
			}

			Nodes.Add(EnabledNodes = new PatchNode(enabled, PatchBiz.Patch.States.On, Type));
			Nodes.Add(DisabledNodes = new PatchNode(disabled, PatchBiz.Patch.States.Off, Type));

			//Need to list all products for specific patch types, such as Flash.
			Nodes.Add(new AllProducts(typeof(Patch), Type));
		}
	}
}
