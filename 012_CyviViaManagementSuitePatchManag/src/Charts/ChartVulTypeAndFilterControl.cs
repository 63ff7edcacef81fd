/*
 * Lets a chart either follow the dashboard or carry its own definition type and filter. Checking
 * the dashboard radio disables the type button and the filter box. LoadSettings and SaveSettings
 * move the choice, the type and the filter between these controls and a ChartNode.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
	/// <summary>
	/// Part of a chart's properties dialog: either the dashboard's definition type and filter or
	/// the chart's own.
	/// </summary>
	public class ChartVulTypeAndFilterControl : UserControl
	{
		private RadioButton radioButtonUseDashboard;
		private RadioButton radioButtonUseCustom;
		private ToolStrip toolStrip;
		private VulTypeSelectorDropDownButton buttonDefinitionTypes;
		private Label labelFilter;
		private ComboBox cbFilter;

		public ChartVulTypeAndFilterControl()
		{
			radioButtonUseDashboard = new RadioButton();
			radioButtonUseCustom = new RadioButton();
			toolStrip = new ToolStrip();
			buttonDefinitionTypes = new VulTypeSelectorDropDownButton();
			labelFilter = new Label();
			cbFilter = new ComboBox();
			SuspendLayout();
			radioButtonUseDashboard.AutoSize = true;
			radioButtonUseDashboard.Checked = true;
			radioButtonUseDashboard.Location = new Point(0, 0);
			radioButtonUseDashboard.Text = "Use the dashboard's type and filter";
			// Only this radio handles CheckedChanged: the two radios share a container, so
			// checking either one unchecks the other and this event fires in both directions.
			radioButtonUseDashboard.CheckedChanged += (s, e) => EnableCustom();
			radioButtonUseCustom.AutoSize = true;
			radioButtonUseCustom.Location = new Point(0, 22);
			radioButtonUseCustom.Text = "Use this type and filter:";
			toolStrip.Dock = DockStyle.None;
			toolStrip.GripStyle = ToolStripGripStyle.Hidden;
			toolStrip.Location = new Point(20, 46);
			toolStrip.Items.Add(buttonDefinitionTypes);
			labelFilter.AutoSize = true;
			labelFilter.Location = new Point(20, 78);
			labelFilter.Text = PatchResources.GetString("ColumnHeader.Filter");
			cbFilter.DropDownStyle = ComboBoxStyle.DropDownList;
			cbFilter.Location = new Point(90, 74);
			cbFilter.Size = new Size(250, 21);
			Controls.AddRange(new Control[] { radioButtonUseDashboard, radioButtonUseCustom, toolStrip, labelFilter, cbFilter });
			Name = "ChartVulTypeAndFilterControl";
			Size = new Size(350, 102);
			ResumeLayout(false);
			PerformLayout();
		}

		public void LoadSettings(ChartNode node)
		{
			PatchForm.LoadFilters(cbFilter, false);
			if (!node.UseDashboardSettings)
			{
				radioButtonUseCustom.Checked = true;
				// The saved filter is picked by ID. When no item matches, or the node uses the
				// dashboard, the selection stays as LoadFilters left it.
				foreach (ViewFilter filter in cbFilter.Items)
				{
					if (filter.ID == node.FilterIdn)
					{
						cbFilter.SelectedItem = filter;
						break;
					}
				}
			}
			buttonDefinitionTypes.SelectDefinitionType((int)node.SelectedVulnerabilityType);
			// Called directly because a node that uses the dashboard leaves its radio checked as
			// it already was, so no CheckedChanged event runs.
			EnableCustom();
		}

		public void SaveSettings(ChartNode node)
		{
			// The type and filter are saved whichever radio is checked.
			node.SelectedVulnerabilityType = buttonDefinitionTypes.GetSelectedType();
			// With no filter selected, FilterIdn keeps its old value.
			if (cbFilter.SelectedItem != null)
				node.FilterIdn = ((ViewFilter)cbFilter.SelectedItem).ID;
			node.UseDashboardSettings = radioButtonUseDashboard.Checked;
		}

		private void EnableCustom()
		{
			bool enable = !radioButtonUseDashboard.Checked;
			toolStrip.Enabled = enable;
			labelFilter.Enabled = enable;
			cbFilter.Enabled = enable;
		}
	}
}
