/*
 * Shows every PatchVulSeverity value as a checkbox and moves the checked set between the list and
 * the chart node's VulSeverities.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz.Charts;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
	/// <summary>
	/// Part of a chart's properties dialog: the definition severities the chart counts.
	/// </summary>
	public class ChartVulSeverityControl : UserControl
	{
		private CheckedListBox listSeverities;

		public ChartVulSeverityControl()
		{
			listSeverities = new CheckedListBox();
			SuspendLayout();
			listSeverities.CheckOnClick = true;
			listSeverities.Dock = DockStyle.Fill;
			listSeverities.Name = "listSeverities";
			Controls.Add(listSeverities);
			Name = "ChartVulSeverityControl";
			Size = new Size(300, 150);
			ResumeLayout(false);
		}

		public void LoadSettings(ChartNode node)
		{
			List<PatchVulSeverity> selected = node.VulSeverities;
			// Clearing first lets LoadSettings run again without listing a severity twice; each
			// value is checked when the node's list contains it.
			listSeverities.Items.Clear();
			foreach (PatchVulSeverity severity in Enum.GetValues(typeof(PatchVulSeverity)))
				listSeverities.Items.Add(severity, selected.Contains(severity));
		}

		public void SaveSettings(ChartNode node)
		{
			// A fresh list, in the box's order, replaces the node's list; with nothing checked,
			// the node gets an empty list rather than null.
			List<PatchVulSeverity> severities = new List<PatchVulSeverity>();
			foreach (PatchVulSeverity severity in listSeverities.CheckedItems)
				severities.Add(severity);
			node.VulSeverities = severities;
		}
	}
}
