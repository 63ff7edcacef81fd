/*
 * Two chart property dialogs. In the base, OnLoad fills the controls from the ChartNode and the
 * virtual OK handler writes them back. The derived form adds a top-items box and extends both
 * steps, calling the base in each.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
	/// <summary>
	/// Properties of the endpoint security activity trend chart: its title, scope and how many
	/// days back the trend goes. The node changes only on OK.
	/// </summary>
	public class EPSTrendChartPropertiesForm : SaveableForm
	{
		/// <summary>
		/// The node the dialog edits; it is shared with the derived form so that form can load and
		/// save its extra field.
		/// </summary>
		protected readonly ChartNode _chartNode;
		protected CyviVia.ManagementSuite.WinConsole.Charts.ChartTitleControl chartTitleControl1;
		protected CyviVia.ManagementSuite.WinConsole.Charts.ChartScopeControl chartScopeControl1;
		protected NumericUpDown recentThreshold;
		protected Button buttonOK;
		protected Button buttonCancel;

		internal EPSTrendChartPropertiesForm(ChartNode chartNode)
		{
			_chartNode = chartNode;
			chartTitleControl1 = new CyviVia.ManagementSuite.WinConsole.Charts.ChartTitleControl();
			chartScopeControl1 = new CyviVia.ManagementSuite.WinConsole.Charts.ChartScopeControl();
			recentThreshold = new NumericUpDown();
			buttonOK = new Button();
			buttonCancel = new Button();
			SuspendLayout();
			chartTitleControl1.Location = new Point(12, 40);
			chartTitleControl1.Size = new Size(360, 60);
			chartScopeControl1.Location = new Point(12, 106);
			chartScopeControl1.Size = new Size(360, 50);
			Controls.Add(new Label { AutoSize = true, Location = new Point(12, 166), Text = PatchResources.GetString("Chart.RecentThreshold") });
			recentThreshold.Location = new Point(250, 164);
			recentThreshold.Maximum = 10000;
			recentThreshold.Minimum = 1;
			buttonOK.DialogResult = DialogResult.OK;
			buttonOK.Location = new Point(216, 200);
			buttonOK.Text = PatchResources.GetString("ButtonText.OK");
			buttonOK.Click += buttonOK_Click;
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new Point(297, 200);
			buttonCancel.Text = PatchResources.GetString("ButtonText.Cancel");
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			ClientSize = new Size(384, 234);
			Controls.AddRange(new Control[] { chartTitleControl1, chartScopeControl1, recentThreshold, buttonOK, buttonCancel });
			// GetType gives the derived form its own name when the base constructor runs for it.
			Name = GetType().Name;
			Text = PatchResources.GetString("Chart.Properties");
			NoResizeOnLoad = true;
			FixedSized = true;
			ResumeLayout(false);
			PerformLayout();
		}

		protected override void OnLoad(EventArgs e)
		{
			chartTitleControl1.LoadSettings(_chartNode);
			chartScopeControl1.LoadSettings(_chartNode);
			// NumericUpDown.Value throws outside the Minimum to Maximum range, so the stored value
			// is clamped first: 0 shows as 1, and 20000 shows as 10000.
			recentThreshold.Value = Math.Max(recentThreshold.Minimum, Math.Min(recentThreshold.Maximum, _chartNode.RecentThreshold));
			base.OnLoad(e);
		}

		protected virtual void buttonOK_Click(object sender, EventArgs e)
		{
			chartTitleControl1.SaveSettings(_chartNode);
			chartScopeControl1.SaveSettings(_chartNode);
			// A clamped value is saved back clamped, so an out-of-range threshold changes on OK
			// even if the user never touched it.
			_chartNode.RecentThreshold = Convert.ToInt32(recentThreshold.Value);
		}
	}

	/// <summary>
	/// Properties of the unauthorized-application chart (and the monitored folder chart that
	/// shares it): title, scope, how many days back, and how many top items.
	/// </summary>
	public class EPSUnauthAppChartPropertiesForm : EPSTrendChartPropertiesForm
	{
		private NumericUpDown topItemsThreshold;

		internal EPSUnauthAppChartPropertiesForm(ChartNode chartNode) : base(chartNode)
		{
			topItemsThreshold = new NumericUpDown();
			// The base constructor has already resumed layout, so the added row is laid out in its
			// own suspend and resume pair.
			SuspendLayout();
			Controls.Add(new Label { AutoSize = true, Location = new Point(12, 194), Text = PatchResources.GetString("Chart.TopItems") });
			topItemsThreshold.Location = new Point(250, 192);
			topItemsThreshold.Maximum = 10000;
			topItemsThreshold.Minimum = 1;
			Controls.Add(topItemsThreshold);
			// The new row takes the place the buttons had, so the buttons and the client height
			// move down by 28 pixels (200 to 228, and 234 to 262).
			buttonOK.Top = buttonCancel.Top = 228;
			ClientSize = new Size(384, 262);
			ResumeLayout(false);
			PerformLayout();
		}

		protected override void OnLoad(EventArgs e)
		{
			// Clamped like the threshold, before the base loads the rest.
			topItemsThreshold.Value = Math.Max(topItemsThreshold.Minimum, Math.Min(topItemsThreshold.Maximum, _chartNode.TopItems));
			base.OnLoad(e);
		}

		protected override void buttonOK_Click(object sender, EventArgs e)
		{
			// The base saves the title, scope and threshold first; the top-items count is saved
			// after them.
			base.buttonOK_Click(sender, e);
			_chartNode.TopItems = Convert.ToInt32(topItemsThreshold.Value);
		}
	}
}
