/*
 * Shows the applications that security actions were recorded against, one row per SecurityAction
 * wrapped as a HipsApplicationNode, with file, product and hash columns. The rows come from
 * DateFilter.GetHipsApplications for the form's current scope. They are trimmed to the
 * HipsActivityMaxEntries setting here, since HipsApplicationNode.ConvertBizToUI applies no cap.
 * The chart shows the most prevented applications, and a double-click maps a row back to a list
 * item by MD5 hash.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PatchBiz;
using static CyviVia.ManagementSuite.PatchBiz.SecurityActivity;


namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.ApplicationControl
{
	#region HipsActionsByApplicationNode
	public class HipsActionsByApplicationNode : DateFilteredNode
	{
		#region SQL Column Names
		public static readonly string FileNameBnf = "Filename";
		public static readonly string VersionBnf = "Version";
		public static readonly string SizeBnf = "SizeAsString";
		public static readonly string DateBnf = "DateAsString";
		public static readonly string CompanyNameBnf = "CompanyName";
		public static readonly string ProductNameBnf = "ProductName";
		public static readonly string ProductVersionBnf = "ProductVersion";
		public static readonly string MD5HashBnf = "MD5Hash";
		public static readonly string SHA1HashBnf = "SHA1Hash";
		public static readonly string SHA256HashBnf = "SHA256Hash";
		public static readonly string NumberOfComputerReportingBnf = "NumberOfComputersReporting";
		#endregion

		public HipsActionsByApplicationNode()
		{
			Type = SecurityActivityType.ApplicationBehavior;
			Text = PatchResources.GetString("HIPS_Node.PreventionsByApplication");
			ImageIndex = 112;
			SelectedImageIndex = ImageIndex;
		}

		protected override void OnInitializeColumns()
		{
			_columns.Add(FileNameBnf, PatchResources.GetString("HIPS_ColumnHeader.Application"), 195);
			_columns.Add(VersionBnf, PatchResources.GetString("HIPS_ColumnHeader.FileVersion"), 145);
			_columns.Add(SizeBnf, PatchResources.GetString("ColumnHeader.FileSize"), 125);
			_columns.Add(DateBnf, PatchResources.GetString("ColumnHeader.FileDate"), 200);
			_columns.Add(CompanyNameBnf, PatchResources.GetString("ColumnHeader.CompanyName"), 150);
			_columns.Add(ProductNameBnf, PatchResources.GetString("ColumnHeader.ProductName"), 150);
			_columns.Add(ProductVersionBnf, PatchResources.GetString("ColumnHeader.ProductVersion"), 150);
			_columns.Add(MD5HashBnf, PatchResources.GetString("ColumnHeader.MD5Hash"), 100);
			_columns.Add(SHA1HashBnf, PatchResources.GetString("ColumnHeader.SHA1Hash"), 100);
			_columns.Add(SHA256HashBnf, PatchResources.GetString("ColumnHeader.SHA256Hash"), 100);
			_columns.Add(NumberOfComputerReportingBnf, PatchResources.GetString("HIPS_ColumnHeader.AffectedComputers"), 100);
		}

		/// <summary>
		/// GetRange keeps the first min(count, max) nodes. With 7,200 applications and the default
		/// of 5,000, the first 5,000 are shown; with 40 applications, all 40 are shown. SetItemIDs
		/// then runs over the items added here.
		/// </summary>
		protected override void OnShowListItems(ArrayList items)
		{
			ListView.SmallImageList = SmallImageList;
			ArrayList appNodes = HipsApplicationNode.ConvertBizToUI(DateFilter.GetHipsApplications(SecurityActivityForm.ActualScopeList));
			int maxItems = PatchSettings.GetIntValue("HipsActivityMaxEntries", 5000);
			items.AddRange(appNodes.GetRange(0, Math.Min(appNodes.Count, maxItems)));
			SetItemIDs(items);
		}

		public override System.Data.DataTable GetChartData()
		{
			return DateFilter.GetHipsMostPreventedApplications();
		}

		public override string SubTitle
		{
			get
			{
				// Scoped users get the allowed-scopes caption, others the all-devices caption.
				if (Scope2.IsCurrentUserScoped())
					return PatchResources2.AllowedScopes;
				return DataStrings.Global_AllDevices;
			}
		}

		public override string Title
		{
			get
			{
				return PatchResources.GetString("ChartTitle.MostPreventedApplications");
			}
		}

		/// <summary>
		/// Selects this node, then matches on the row's MD5Hash string. The first list item whose
		/// HipsApplicationNode carries the same hash is selected, focused and scrolled into view.
		/// Returns true whether or not a match is found.
		/// </summary>
		public override bool DoubleClick(RowHelper rh, string columnName)
		{
			TreeView.SelectedNode = this;

			if (rh != null)
			{
				string md5Hash = rh.GetString("MD5Hash");

				foreach (WinConsoleListViewItem item in ListView.Items)
				{
					if (item.TreeNode is HipsApplicationNode &&
						((HipsApplicationNode) item.TreeNode).MD5Hash == md5Hash)
					{
						item.Selected = true;
						item.Focused = true;
						ListView.EnsureVisible(item.Index);
						ListView.Focus();

						break;
					}
				}
			}
			return true;
		}	 
	}
	#endregion
}
