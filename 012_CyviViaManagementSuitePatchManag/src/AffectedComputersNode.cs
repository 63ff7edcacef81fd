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
	/// The scan-information node of the devices on which definitions of one severity (and of the
	/// chosen type) were detected, in the column set the user chose for these nodes.
	/// </summary>
	public class AffectedComputersNode : PatchTreeListNode
	{
		private readonly StateInformation _TypeToDisplay;
		private readonly Vulnerability.SeverityEnum _severity;
		private readonly ArrayList _qualifiers = new ArrayList();
		private readonly ArrayList _columnBnfs = new ArrayList();
		private readonly string columnSettingsName = "AffectedComputers2";

		public AffectedComputersNode(StateInformation typeToDisplay, Vulnerability.SeverityEnum severity)
		{
			_TypeToDisplay = typeToDisplay;
			_severity = severity;
			Text = Vulnerability.SeverityAsString(severity);
			ImageIndex = SelectedImageIndex = VulnerabilityNode.GetImageIndex(typeToDisplay.Type);
		}

		public Vulnerability.SeverityEnum Severity
		{
			get { return _severity; }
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

		public void HandleViewAsReport()
		{
			if (ListView != null)
				ListView.ViewAsReport(Text, Vulnerability.GetVulnerabilityTypeAsString(_TypeToDisplay.Type));
		}

		protected override void HandleViewAsReportMenuClick(object sender, EventArgs e)
		{
			HandleViewAsReport();
		}

		protected override void OnShowListItems(ArrayList items)
		{
			object columns = _columnBnfs.ToArray();
			object qualifiers = VulnerableComputersForm.AddColumnQualifiers(_columnBnfs, _qualifiers, false);
			object joins = null;
			string baseWhere = "\"Computer\".\"ID\" in (1,2,3)" + Scope2.GetDALScopeFilter(GlobalBiz.CurrentScopeIdn);

			IDALLib.IIDALRecordset idal = (IDALLib.IIDALRecordset)DBCache.IDAL;
			idal.UserID = DBConsoleUser.CurrentUser.ID;
			string sql = idal.GetSQL(CyviViaDatabase.Get().ConnectionString, baseWhere, ref columns, ref joins, ref qualifiers, 0);
			if (sql == null)
				return;

			// The placeholder id list becomes the devices with a detected definition of the
			// node's severity (and type, unless all types are shown).
			bool allTypes = _TypeToDisplay.Type == VulnerabilityType.NotData;
			sql = sql.Replace("(1,2,3)", "(SELECT d.Computer_Idn FROM CVDetected d JOIN Vulnerability v ON v.Vulnerability_Idn = d.Vulnerability_Idn WHERE v.Severity = ?"
				+ (allTypes ? ")" : " AND v.Type = ?)"));
			System.Data.DataTable table = allTypes
				? DBCache.db.ExecuteDataTableP(sql, (int)_severity)
				: DBCache.db.ExecuteDataTableP(sql, (int)_severity, (int)_TypeToDisplay.Type);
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
