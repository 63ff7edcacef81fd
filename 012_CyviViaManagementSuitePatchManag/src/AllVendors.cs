/*
 * Builds a tree node that lists every vendor for one vulnerability type: on expansion it replaces
 * its children with Vendor nodes fetched for that type and uses Vendor's column layout.
 */
using System.Collections;
using System.Windows.Forms;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement
{
	public class AllVendors : PatchTreeListNode
	{
		private VulnerabilityType _type = (VulnerabilityType)100;
		public AllVendors( VulnerabilityType type )
		{
			ShowOnExpand = true;
			_type = type;
			Text = PatchResources.GetString("AllVendors.Text");
			ImageIndex = 7;
			SelectedImageIndex = 7;
		}

		public string Name	 { get { return Text; } }
		public string Title	 { get { return Text; } }
		public string Vul_ID { get { return Text; } }

		public override bool CanSearch { get { return true;} }

		public override string ToString()
		{
			return Name;
		}
		protected override void OnInitializeColumns()
		{
			Vendor.AddColumns(_columns);
		}
		protected override void OnShowTreeNodes()
		{
			// Clearing first keeps repeated expansions from adding duplicate vendor children.
			Nodes.Clear();
			ArrayList vendors = Vendor.GetVendors( _type );
			// The foreach casts each element to Vendor, so a non-Vendor entry throws
			// InvalidCastException.
			foreach (Vendor vendor in vendors)
			{
				Nodes.Add(vendor);
			}
		}
	}
}
