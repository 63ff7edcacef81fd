/*
 * Two dialogs for the CVE import. CVEProgressForm reports a step running on another thread, such
 * as CVEDataSource.LatestVulnerbilitiesAsocToCVE. That step polls Cancelled and calls SetProgress,
 * while the Cancel button signals the CancellationTokenSource the caller shares with the form.
 * CVEVulnerabilitiesForm then takes the resulting nodes and lists them. From there the user can
 * either add their distinct definitions as members of a new custom group under the given parent,
 * or write them to a CSV file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Diagnostics;
using CyviVia.ManagementSuite.StyledForm;

using CustomVulnerabilityGroup = CyviVia.ManagementSuite.PatchBiz.CustomVulnerabilityGroup;
using PatchResources = CyviVia.ManagementSuite.PatchBiz.PatchResources;

namespace CyviVia.ManagementSuite.PatchManagement.Vulnerabilities
{
	/// <summary>
	/// Progress of a CVE import step that runs off the UI thread: a message, a bar, and Cancel,
	/// which the running step sees through Cancelled.
	/// </summary>
	public class CVEProgressForm : StyledForm.StyledForm
	{
		/// <summary>
		/// Owned by the caller and may be null; then Cancel only disables the button, and Cancelled
		/// stays false.
		/// </summary>
		private readonly CancellationTokenSource _cancellation;
		private Label labelMessage;
		private ProgressBar progressBar;
		private Button buttonCancel;

		public CVEProgressForm(string title, CancellationTokenSource cancellation)
		{
			_cancellation = cancellation;
			labelMessage = new Label();
			progressBar = new ProgressBar();
			buttonCancel = new Button();
			SuspendLayout();
			labelMessage.AutoEllipsis = true;
			labelMessage.Location = new Point(12, 40);
			labelMessage.Size = new Size(360, 20);
			labelMessage.Text = PatchResources2.CVEImporter_SearchVulnerabilities;
			progressBar.Location = new Point(12, 66);
			progressBar.Size = new Size(360, 20);
			buttonCancel.Location = new Point(297, 98);
			buttonCancel.Text = PatchResources.GetString("ButtonText.Cancel");
			// Cancel only requests cancellation, and the step stops at its next Cancelled check.
			// Disabling the button prevents repeated requests while the step winds down.
			buttonCancel.Click += (s, e) =>
			{
				if (_cancellation != null)
					_cancellation.Cancel();
				buttonCancel.Enabled = false;
			};
			ClientSize = new Size(384, 132);
			Controls.AddRange(new Control[] { labelMessage, progressBar, buttonCancel });
			Name = "CVEProgressForm";
			Text = title;
			ResumeLayout(false);
		}

		/// <summary>
		/// Safe to read from the worker thread because it touches only the token, never a control.
		/// </summary>
		public bool Cancelled
		{
			get { return _cancellation != null && _cancellation.IsCancellationRequested; }
		}

		/// <summary>
		/// Shows how far the step is; callable from any thread.
		/// </summary>
		public void SetProgress(int done, int total, string message)
		{
			// A call that arrives after the form is disposed returns instead of touching destroyed
			// controls.
			if (IsDisposed)
				return;
			if (InvokeRequired)
			{
				// Off the UI thread the call is queued and re-entered on the UI thread, so the
				// worker does not wait for the UI.
				BeginInvoke((MethodInvoker)(() => SetProgress(done, total, message)));
				return;
			}
			// Maximum is at least 1, so total 0 still gives a valid bar. Value is clamped into
			// 0..Maximum because ProgressBar rejects values outside that range: done 7 with total
			// 5 gives Maximum 5 and Value 5, and done -1 gives 0.
			progressBar.Maximum = Math.Max(1, total);
			progressBar.Value = Math.Min(progressBar.Maximum, Math.Max(0, done));
			// An empty message keeps the previous text, so a final call with "" fills the bar
			// without clearing the label.
			if (!string.IsNullOrEmpty(message))
				labelMessage.Text = message;
		}
	}

	/// <summary>
	/// The definitions a CVE import found: saved as a new custom group under the user's groups,
	/// or written to a CSV report.
	/// </summary>
	public class CVEVulnerabilitiesForm : StyledForm.StyledForm
	{
		/// <summary>
		/// Never null after construction; an empty list stands in when none is given.
		/// </summary>
		private readonly List<CVEVulnerabilityNode> _vulnerabilities;
		/// <summary>
		/// Parent under which new groups are created; when null, saving to a group is disabled.
		/// </summary>
		private readonly CustomVulnerabilityGroup _myCustomGroups;
		private ListView listViewVulnerabilities;
		private TextBox textBoxGroupName;
		private Button buttonSaveToGroup;
		private Button buttonSaveReport;
		private Button buttonClose;

		public CVEVulnerabilitiesForm(List<CVEVulnerabilityNode> vulnerabilities, CustomVulnerabilityGroup myCustomGroups)
		{
			_vulnerabilities = vulnerabilities ?? new List<CVEVulnerabilityNode>();
			_myCustomGroups = myCustomGroups;
			listViewVulnerabilities = new ListView();
			textBoxGroupName = new TextBox();
			buttonSaveToGroup = new Button();
			buttonSaveReport = new Button();
			buttonClose = new Button();
			SuspendLayout();
			listViewVulnerabilities.FullRowSelect = true;
			listViewVulnerabilities.Location = new Point(12, 40);
			listViewVulnerabilities.Size = new Size(760, 330);
			listViewVulnerabilities.View = View.Details;
			listViewVulnerabilities.Columns.Add(PatchResources2.CVEImporter_ColumnHeader_CVE_ID, 110);
			listViewVulnerabilities.Columns.Add(PatchResources2.CVEImporter_ColumnHeader_Vul_ID, 110);
			listViewVulnerabilities.Columns.Add(PatchResources2.CVEImporter_ColumnHeader_VulTitle, 200);
			listViewVulnerabilities.Columns.Add(PatchResources2.CVEImporter_ColumnHeader_Severity, 70);
			listViewVulnerabilities.Columns.Add(PatchResources2.CVEImporter_ColumnHeader_PublishDate, 80);
			listViewVulnerabilities.Columns.Add(PatchResources2.CVEImporter_ColumnHeader_Language, 60);
			listViewVulnerabilities.Columns.Add(PatchResources2.CVEImporter_ColumnHeader_DeprecatedVulId, 110);
			// One row per node, in the column order above, with the date in the current culture's
			// short form.
			foreach (CVEVulnerabilityNode node in _vulnerabilities)
				listViewVulnerabilities.Items.Add(new ListViewItem(new[] { node.CVE_ID, node.Vul_ID, node.VulTitle, node.Severity,
					node.PublishDate.ToShortDateString(), node.Language, node.DeprecatedVulId }));
			textBoxGroupName.Location = new Point(12, 384);
			textBoxGroupName.Size = new Size(250, 20);
			textBoxGroupName.Text = PatchResources2.CVEImporter_GroupNamePlaceholder;
			buttonSaveToGroup.Location = new Point(272, 382);
			buttonSaveToGroup.Size = new Size(150, 23);
			buttonSaveToGroup.Text = PatchResources2.CVEImporter_SaveToCustomGroup;
			// Enabled only when there is something to save and a parent group to save it under.
			buttonSaveToGroup.Enabled = _vulnerabilities.Count > 0 && _myCustomGroups != null;
			buttonSaveToGroup.Click += buttonSaveToGroup_Click;
			buttonSaveReport.Location = new Point(432, 382);
			buttonSaveReport.Size = new Size(150, 23);
			buttonSaveReport.Text = PatchResources2.CVEImporter_DialogSaveReport;
			buttonSaveReport.Click += buttonSaveReport_Click;
			buttonClose.DialogResult = DialogResult.Cancel;
			buttonClose.Location = new Point(697, 382);
			buttonClose.Text = PatchResources.GetString("ButtonText.Close");
			buttonClose.Click += (s, e) => Close();
			CancelButton = buttonClose;
			ClientSize = new Size(784, 416);
			Controls.AddRange(new Control[] { listViewVulnerabilities, textBoxGroupName, buttonSaveToGroup, buttonSaveReport, buttonClose });
			Name = "CVEVulnerabilitiesForm";
			Text = PatchResources2.CVEImporter_SearchVulnerabilities;
			ResumeLayout(false);
			PerformLayout();
		}

		private void buttonSaveToGroup_Click(object sender, EventArgs e)
		{
			// Trimmed, so a name of only spaces counts as blank.
			string name = textBoxGroupName.Text.Trim();
			if (name.Length == 0)
			{
				StyledMessageBox.Show(PatchResources.GetString("Antivirus.ErrorBlankName"), PatchResources.GetString("Message.MessageBoxCaption"),
					MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				return;
			}
			try
			{
				CustomVulnerabilityGroup group = _myCustomGroups.NewGroup(name);
				// Distinct because one definition can be listed under several CVE numbers. For
				// example, nodes (CVE-A, 12) and (CVE-B, 12) add member 12 once.
				foreach (int idn in _vulnerabilities.Select(v => v.Vulnerability_Idn).Distinct())
					group.NewMember(idn);
				// The form closes only after every member is added. A DuplicateNameException
				// leaves it open with the message so another name can be tried; other exceptions
				// are not caught here.
				Close();
			}
			catch (DuplicateNameException ex)
			{
				StyledMessageBox.Show(ex.Message, PatchResources.GetString("Message.MessageBoxCaption"),
					MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
			}
		}

		private void buttonSaveReport_Click(object sender, EventArgs e)
		{
			// With no rows, the user is told so and no file dialog appears.
			if (_vulnerabilities.Count == 0)
			{
				StyledMessageBox.Show(PatchResources2.CVEImporter_DialogSaveReportNoResult, PatchResources.GetString("Message.MessageBoxCaption"),
					MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
				return;
			}
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				dialog.Filter = PatchResources2.CVEImporter_ExportCsvSaveFilter;
				if (dialog.ShowDialog(this) != DialogResult.OK)
					return;
				try
				{
					StringBuilder csv = new StringBuilder();
					// Header names are fixed text, unlike the localized list columns; the row
					// fields follow the same order.
					csv.AppendLine(string.Join(",", new[] { "CVE_ID", "Vul_ID", "Title", "Severity", "PublishDate", "Language", "DeprecatedVulId" }));
					foreach (CVEVulnerabilityNode node in _vulnerabilities)
						csv.AppendLine(string.Join(",", new[] { node.CVE_ID, node.Vul_ID, node.VulTitle, node.Severity,
							node.PublishDate.ToShortDateString(), node.Language, node.DeprecatedVulId }.Select(Quote)));
					// Overwrites an existing file at the chosen path.
					File.WriteAllText(dialog.FileName, csv.ToString());
					StyledMessageBox.Show(PatchResources2.CVEImporter_ExportCsvSuccess, PatchResources.GetString("Message.MessageBoxCaption"),
						MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
				}
				catch (Exception ex)
				{
					// Any failure while building or writing is logged with its message and
					// reported to the user.
					RollingLog.Log("CVE import report: {0}", ex.Message);
					StyledMessageBox.Show(PatchResources2.CVEImporter_ExportCsvFailed, PatchResources.GetString("Message.MessageBoxCaption"),
						MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				}
			}
		}

		/// <summary>
		/// Wraps a field in double quotes when it holds a comma, a quote or a newline, doubling any
		/// inner quotes. For example, a "b",c becomes "a ""b"",c". Null becomes an empty field.
		/// </summary>
		private static string Quote(string value)
		{
			value = value ?? "";
			return value.IndexOfAny(new[] { ',', '"', '\n' }) >= 0 ? "\"" + value.Replace("\"", "\"\"") + "\"" : value;
		}
	}
}
