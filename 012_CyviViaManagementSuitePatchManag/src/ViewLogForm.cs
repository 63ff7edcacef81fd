/*
 * Shows a ProgressControl from the caller, anchored to all four edges so it resizes with the form,
 * with its log on. Each line of ProgressForm.LastLog is replayed into it as a message while
 * LastLog is locked.
 */
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole.Controls;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// Shows the steps of the last definition update in this console, in the progress control
	/// it is given.
	/// </summary>
	public class ViewLogForm : WinConsole.SaveableForm
	{
		public ViewLogForm(ProgressControl progressControl)
		{
			Button buttonClose = new Button { Anchor = AnchorStyles.Bottom | AnchorStyles.Right, DialogResult = DialogResult.Cancel, Location = new Point(397, 326), Text = PatchResources.GetString("ButtonText.Close") };
			// With all four edges anchored, the control grows and shrinks with the form.
			progressControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			progressControl.Location = new Point(12, 40);
			progressControl.Size = new Size(460, 278);
			progressControl.LogEnabled = true;
			SuspendLayout();
			CancelButton = buttonClose;
			ClientSize = new Size(484, 360);
			Controls.AddRange(new Control[] { progressControl, buttonClose });
			Name = "ViewLogForm";
			Text = PatchResources.GetString("EventText.UpdatingVulnerabilities");
			ResumeLayout(false);

			// Locking LastLog while enumerating keeps any code that locks the same object from
			// changing it during the replay.
			lock (ProgressForm.LastLog)
				foreach (string line in ProgressForm.LastLog)
					progressControl.ProgressEventHandler(ProgressEventTypes.ptMessage, line);
		}
	}
}
