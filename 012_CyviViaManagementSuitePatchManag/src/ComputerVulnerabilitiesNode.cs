using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;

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
		/// Shows the listed definitions as a report.
		/// </summary>
		public void HandleViewAsReport()
		{
			if (ListView != null)
				ListView.ViewAsReport(Text, Vulnerability.GetVulnerabilityTypeAsString(_type));
		}
	}
}
