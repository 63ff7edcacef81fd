using System;
using System.Collections;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// The scan-information node of the devices that have never sent scan results: the devices
	/// of the current scope with no row in CVResults, in the column set the user chose for it.
	/// </summary>
	public class NeverScannedNode : PatchTreeListNode
	{
		private readonly StateInformation _TypeToDisplay;
		private readonly ArrayList _qualifiers = new ArrayList();
		private readonly ArrayList _columnBnfs = new ArrayList();
		private readonly string columnSettingsName = "NeverScanned2";

		/// <summary>
		/// The placeholder id list the node queries put into their DAL clause.
		/// </summary>
		private const string Placeholder = "(1,2,3)";

		public NeverScannedNode(StateInformation typeToDisplay)
		{
			_TypeToDisplay = typeToDisplay;
			Text = PatchResources.GetString("TreeNode.NeverScanned");
			ImageIndex = SelectedImageIndex = VulnerabilityNode.GetImageIndex(typeToDisplay.Type);
			typeToDisplay.TypeChangedEvent += () => ImageIndex = SelectedImageIndex = VulnerabilityNode.GetImageIndex(_TypeToDisplay.Type);
		}

		/// <summary>
		/// Turns the placeholder id list of a generated query ("Computer"."ID" in (1,2,3)) into the
		/// devices that have scan results.
		/// </summary>
		public static string Replace123WithCVResults(string sql)
		{
			return sql == null ? null : sql.Replace(Placeholder, "(SELECT Computer_Idn FROM CVResults)");
		}

		public override bool CanViewAsReport
		{
			get { return true; }
		}

		protected override void OnInitializeColumns(WinConsoleListView listView)
		{
			listView.SmallImageList = WinConsole.Global.Bitmaps._imageList;
			VulnerableComputersForm.ReloadContentsPrep(columnSettingsName, listView, _columnBnfs, _qualifiers, false, VulnerabilityType.NotData);
		}

		protected override void HandleViewAsReportMenuClick(object sender, EventArgs e)
		{
			ListView.ViewAsReport(Text, Vulnerability.GetVulnerabilityTypeAsString(_TypeToDisplay.Type));
		}

		protected override void OnShowListItems(ArrayList items)
		{
			object columns = _columnBnfs.ToArray();
			object qualifiers = VulnerableComputersForm.AddColumnQualifiers(_columnBnfs, _qualifiers, false);
			object joins = null;
			string baseWhere = "\"Computer\".\"ID\" not in " + Placeholder
				+ Scope2.GetDALScopeFilter(GlobalBiz.CurrentScopeIdn);

			IDALLib.IIDALRecordset idal = (IDALLib.IIDALRecordset)DBCache.IDAL;
			idal.UserID = DBConsoleUser.CurrentUser.ID;
			string sql = Replace123WithCVResults(idal.GetSQL(CyviViaDatabase.Get().ConnectionString, baseWhere, ref columns, ref joins, ref qualifiers, 0));
			if (sql == null)
				return;

			System.Data.DataTable table = ((CyviViaDatabase)DBCache.db).ExecuteDataTable(sql);
			if (table == null)
				return;
			foreach (System.Data.DataRow row in table.Rows)
			{
				ComputerWithNoGroupMenuOptions computer = new ComputerWithNoGroupMenuOptions(row, _columnBnfs);
				computer.ListView = ListView;
				items.Add(computer);
			}
		}

		protected override void OnShowTreeNodes()
		{
		}
	}
}
