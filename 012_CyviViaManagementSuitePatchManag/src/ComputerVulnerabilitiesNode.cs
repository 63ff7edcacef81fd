using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchManagement.Reporting;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// A node of the scan-information views listing, for the chosen devices, the definitions of
	/// one kind (detected, scanned but not detected, not scanned, fixes) and type.
	/// </summary>
	public class ComputerVulnerabilitiesNode : PatchTreeListNode
	{
		/// <summary>How the full report of several devices is grouped.</summary>
		public enum GroupBy
		{
			Vuln,
			Computer,
		}

		public Vulnerability.ComputerVulnerabilityType _nodeType;
		private VulnerabilityType _type;
		private readonly Vulnerability.SeverityEnum _severity;
		private readonly List<int> _computerIdns;
		private readonly ToolStripButton _pruneButton;

		/// <summary>Whether the report view shows every column (else the list's own).</summary>
		public bool ShowFullReport = true;

		public ComputerVulnerabilitiesNode(VulnerabilityType type, Vulnerability.ComputerVulnerabilityType nodeType, Vulnerability.SeverityEnum severity, IList<int> computerIdns)
			: this(type, nodeType, severity, computerIdns, null)
		{
		}

		public ComputerVulnerabilitiesNode(VulnerabilityType type, Vulnerability.ComputerVulnerabilityType nodeType, Vulnerability.SeverityEnum severity, IList<int> computerIdns, ToolStripButton pruneButton)
		{
			_type = type;
			_nodeType = nodeType;
			_severity = severity;
			_computerIdns = computerIdns == null ? new List<int>() : new List<int>(computerIdns);
			_pruneButton = pruneButton;
			Text = PatchResources.GetString("ComputerVulnerabilityType." + nodeType);
			ImageIndex = SelectedImageIndex = VulnerabilityNode.GetImageIndex(type);
		}

		public VulnerabilityType Type
		{
			get { return _type; }
			set { _type = value; }
		}

		public override bool CanViewAsReport
		{
			get { return true; }
		}

		protected override void OnInitializeColumns()
		{
			Vulnerability.AddColumns(_type, _columns, true, false, false, true, false, true);
		}

		protected override void OnShowListItems(ArrayList items)
		{
			if (items == null)
				return;
			foreach (int computerIdn in _computerIdns)
				items.AddRange(Vulnerability.GetVulnerabilitiesForSingleComputer(computerIdn, _type, _nodeType, _severity, GlobalBiz.CurrentScopeIdn));
		}

		protected override void OnShowTreeNodes()
		{
		}

		/// <summary>
		/// Shows the listed definitions as a report: the full report of the node's kind through the
		/// reporting service (grouped by device for several devices), else the list's own.
		/// </summary>
		public void HandleViewAsReport()
		{
			if (ListView == null)
				return;
			string typeText = Vulnerability.GetVulnerabilityTypeAsString(_type);
			if (!ShowFullReport)
			{
				ListView.ViewAsReport(Text, typeText);
				return;
			}
			DataTable table = new DataTable();
			foreach (ColumnHeader column in ListView.Columns)
				table.Columns.Add().Caption = column.Text;
			// For several devices each row also names the device that detected it, the rows grouped by device.
			bool single = _computerIdns.Count == 1;
			Func<int, string> device = i => single ? "" : new Computer(((Vulnerability)((WinConsoleListViewItem)ListView.Items[i]).TreeNode).Computer_Idn).DisplayName;
			if (!single)
				table.Columns.Add().Caption = PatchResources.GetString("ColumnHeader.DeviceName");
			foreach (int i in Enumerable.Range(0, ListView.Items.Count).OrderBy(device))
				table.Rows.Add(ListView.Items[i].SubItems.Cast<ListViewItem.ListViewSubItem>().Take(ListView.Columns.Count).Select(sub => (object)sub.Text).Concat(single ? new object[0] : new object[] { device(i) }).ToArray());
			switch (_nodeType)
			{
				case Vulnerability.ComputerVulnerabilityType.Nodes:
				case Vulnerability.ComputerVulnerabilityType.Detected:
					if (single)
						SecurityAndPatchInfo.ViewDetectedFullReport(Text, typeText, table);
					else
						SecurityAndPatchInfo.ViewDetectedMultipleFullReport(GroupBy.Computer, Text, typeText, table);
					break;
				case Vulnerability.ComputerVulnerabilityType.Fixes:
				case Vulnerability.ComputerVulnerabilityType.PatchInstalled:
					if (single)
						SecurityAndPatchInfo.VewInstalledFullReport(Text, typeText, table);
					else
						SecurityAndPatchInfo.ViewInstalledMultipleFullReport(GroupBy.Computer, Text, typeText, table);
					break;
				case Vulnerability.ComputerVulnerabilityType.NotScanned:
					SecurityAndPatchInfo.ViewNotScannedMultipleFullReport(GroupBy.Computer, Text, typeText, table);
					break;
				default:
					ListView.ViewAsReport(Text, typeText);
					break;
			}
		}

		protected override void HandleViewAsReportMenuClick(object sender, EventArgs e)
		{
			HandleViewAsReport();
		}
	}
}
