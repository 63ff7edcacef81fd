/*
 * Edits two day counts in boxes limited to 1–999. OnLoad reads the recent-activity threshold from
 * the not-recently-scanned node and the pattern file age from patch settings. OK writes both back
 * before closing with OK, and Cancel writes nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity
{
	/// <summary>
	/// The security activity thresholds: after how many days a device's antivirus activity or
	/// scan no longer counts as recent, and after how many days antivirus definitions are out of
	/// date. Saved on OK.
	/// </summary>
	public class SettingsForm : StyledForm.StyledForm
	{
		/// <summary>
		/// Key of the patch setting that holds the pattern file age in days.
		/// </summary>
		private const string PatternFileOutOfDateDaysSetting = "PatternFileOutOfDateDays";

		private NumericUpDown numericRecentDays;
		private NumericUpDown numericPatternFileDays;

		public SettingsForm()
		{
			numericRecentDays = new NumericUpDown { Location = new Point(300, 40), Minimum = 1, Maximum = 999, Width = 60 };
			numericPatternFileDays = new NumericUpDown { Location = new Point(300, 70), Minimum = 1, Maximum = 999, Width = 60 };
			Button buttonOK = new Button { Location = new Point(204, 110), Text = PatchResources.GetString("ButtonText.OK") };
			Button buttonCancel = new Button { DialogResult = DialogResult.Cancel, Location = new Point(285, 110), Text = PatchResources.GetString("ButtonText.Cancel") };
			buttonOK.Click += buttonOK_Click;
			SuspendLayout();
			Controls.Add(new Label { AutoSize = true, Location = new Point(12, 42), Text = PatchResources.GetString("Text.RecentAVActivityThresholdDays") });
			Controls.Add(new Label { AutoSize = true, Location = new Point(12, 72), Text = PatchResources.GetString("Text.PatternFileOutOfDateDays") });
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			ClientSize = new Size(372, 144);
			Controls.AddRange(new Control[] { numericRecentDays, numericPatternFileDays, buttonOK, buttonCancel });
			Name = "SettingsForm";
			Text = PatchResources.GetString("SecurityActivity.ThresholdSettings");
			FixedSized = true;
			ResumeLayout(false);
			PerformLayout();
		}

		protected override void OnLoad(EventArgs e)
		{
			// The stored threshold is capped at 999 before it is shown.
			numericRecentDays.Value = Math.Min(numericRecentDays.Maximum, CyviViaAntivirus.NotRecentlyScannedNode.RecentThreshold);
			// Clamped to 1–999, with 7 passed as the fallback. A stored 1200 shows as 999 and a
			// stored 0 shows as 1.
			numericPatternFileDays.Value = Math.Max(numericPatternFileDays.Minimum,
				Math.Min(numericPatternFileDays.Maximum, PatchSettings.GetIntValue(PatternFileOutOfDateDaysSetting, 7)));
			// The boxes are filled before base.OnLoad, so Load handlers already see the stored
			// values.
			base.OnLoad(e);
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			// The threshold is written to the node directly; the pattern age goes to patch
			// settings under the key above.
			CyviViaAntivirus.NotRecentlyScannedNode.RecentThreshold = (int)numericRecentDays.Value;
			PatchSettings.SetIntValue(PatternFileOutOfDateDaysSetting, (int)numericPatternFileDays.Value);
			DialogResult = DialogResult.OK;
		}
	}
}
