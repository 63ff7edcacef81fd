/*
 * Supplies a chart node that counts detected definitions by severity, reading its table from
 * ChartData with the node's vulnerability type, filter and scope. The title is the custom title
 * when one is set and otherwise a resource string. Double-clicking a row sends the main patch
 * window to its detected-items node and searches the Severity column for that row's severity. The
 * properties dialog is the generic chart form.
 */
using System;
using System.Data;

using CyviVia.ManagementSuite.Data;

using CyviVia.ManagementSuite.PatchBiz.Charts;
using CyviVia.ManagementSuite.PatchBiz;

using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
	public class DetectedDefinitionsBySeverityChart : ChartNode
	{
		public DetectedDefinitionsBySeverityChart()
		{
		}

		public override DataTable GetChartData()
		{
			return ChartData.GetDetectedDefinitionCountsBySeverity( SelectedVulnerabilityType, Filter, ScopeIdn );
		}

		public override string Title
		{
			get
			{
				String theTitle = CustomTitle;
				if (string.IsNullOrEmpty(CustomTitle))
				{
					theTitle = PatchBiz.PatchResources.GetString("ChartTitle.DetectedDefinitionsBySeverity");
				}
				return theTitle;
			}
		}

		public override bool DoubleClick( RowHelper rh, String columnName )
		{
			// Acts only when a row was hit and the main patch form and its item list exist; either
			// way it returns true.
			if ((rh != null) && (PatchForm.CurrentInstance != null) && (PatchForm.CurrentInstance.AllItems != null))
			{
				this.SetMainFormTypeAndFilter();

				// The row's integer Severity becomes the display string that the search below
				// matches in the Severity column.
				String severity = CyviVia.ManagementSuite.PatchBiz.Vulnerability.SeverityAsString(rh.GetInt("Severity"));
				PatchForm.CurrentInstance.TreeView.SelectedNode = (CyviVia.ManagementSuite.WinConsole.TreeListNode)PatchForm.CurrentInstance.DetectedNodes;
				PatchForm.CurrentInstance.SetSearchTextAndColumn( severity, PatchBiz.PatchResources.GetString("ColumnHeader.Severity"));
			}
			return true;
		}

		public override bool PropertiesDialog()
		{
			GenericChartPropertiesForm dialog = new GenericChartPropertiesForm( this );
			dialog.Text = PatchBiz.PatchResources.GetString("ChartTitle.DetectedDefinitionsBySeverity");
			dialog.labelDescription.Text = PatchBiz.PatchResources.GetString("ChartDescription.DetectedDefinitionsBySeverity");

			if (System.Windows.Forms.DialogResult.OK== dialog.ShowDialog())
			{
				return true;
			}
			return false;
		}
	}
}
