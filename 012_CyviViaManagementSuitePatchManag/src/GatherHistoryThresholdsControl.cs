using System;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// Note on the history charts' property forms: their counts come from the gather-history task,
	/// so the note tells when that task last ran.
	/// </summary>
	public class GatherHistoryThresholdsControl : UserControl
	{
		private Label labelLastRun;

		public GatherHistoryThresholdsControl()
		{
			labelLastRun = new Label();
			SuspendLayout();
			labelLastRun.Dock = DockStyle.Fill;
			labelLastRun.Name = "labelLastRun";
			Controls.Add(labelLastRun);
			Name = "GatherHistoryThresholdsControl";
			Size = new Size(360, 40);
			ResumeLayout(false);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			DateTime lastExecutedTask = PatchSettings.GetDateValue("LastExecutedTasks");
			labelLastRun.Text = lastExecutedTask > DateTime.MinValue ? lastExecutedTask.ToString() : PatchResources.GetString("GatherHistory.HasNotRun");
		}
	}
}
