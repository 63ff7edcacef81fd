/*
 * Makes a tree node for the compliance group of vulnerabilities, whose context menu opens forms
 * for affected, queried and not-scanned computers, for downloading patches and for scheduling
 * repair. Download and repair are enabled only when the user holds the matching right, the group
 * has list items, and at least one item passes a quick repair check. Other forms are created by
 * type name from a separate assembly at run time.
 */
using System;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement {
	public class ComplianceGroup : VulnerabilityNode {
		/// <summary>
		/// Because isFiltered is a constant false, the title always comes from the
		/// "Vulnerability.Compliance" key.
		/// </summary>
		internal static string ComplianceTitle {
			get {
				#pragma warning disable 162
				const bool isFiltered = false;
				#pragma warning restore 162
				return PatchResources.GetString(isFiltered ? "Vulnerability.ComplianceFiltered1" : "Vulnerability.Compliance");
			}
		}

		public override VulnerabilityType Type {
			get {
				return base.Type;
			}
			// Each type change also resets the node text to the compliance title.
			set {
				Text = ComplianceTitle;
				base.Type = value;
			}
		}

		protected override void OnShowContextMenu(WinConsoleContextMenu menu) {
			menu.Add( PatchResources.GetMenuString("PatchMenuItem.AffectedComputers"), new EventHandler(HandleAffectedComputersClick) );
			menu.Add(PatchResources.GetMenuString("PatchMenuItem.QueryForAffected"), new EventHandler(HandleQueryForAffected));
			menu.Add( PatchResources.GetMenuString("PatchMenuItem.NotScannedComputers"), new EventHandler(HandleNotScannedComputersClick) );
			// The trailing flag enables the item only if the user has the download right, the list
			// is non-empty and some item can be repaired.
			menu.Add(PatchResources.GetMenuString("PatchMenuItem.DownloadPatches"), new EventHandler(HandleDownloadPatches), true,
				PatchForm.HasDownloadPatchesRight && ListItems.Count > 0 && CanRepair());
			menu.Add( PatchResources.GetMenuString("PatchMenuItem.Repair"), new EventHandler(HandleScheduleRepair), true,
				PatchForm.HasRepairRight && ListItems.Count > 0 && CanRepair());
			menu.Add("-");
			base.OnShowContextMenu(menu);
		}

		public override bool CanProperties {
			get { return true; }
		}

		protected override void OnProperties(){
			CustomGroupPropertyForm form = new CustomGroupPropertyForm(-2,Name, TreeView);
			form.ShowDialog();
		}

		private bool CanRepair() {
			return GetCanRepairCount() > 0;
		}

		/// <summary>
		/// The default answer is Yes, so the user is asked only when some items fail the repair
		/// check. For example, with 5 items of which 3 can be repaired, the prompt appears; with
		/// all 5 repairable, repair is scheduled directly.
		/// </summary>
		public void HandleScheduleRepair(object sender, EventArgs e) {
			DialogResult result = DialogResult.Yes;
			if (ListItems.Count != GetCanRepairCount()) {
				result = StyledMessageBox.Show(PatchResources.GetString("Repair.Message.NotAllVulnsCanBeRepaired"),
					PatchResources.GetString("Repair.Caption.NotAllVulnsCanBeRepaired"), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
			}

			if (result == DialogResult.Yes) {
				int replyCode = ScheduleRepairHelper.ScheduleRepair(new GroupContainer(this));
			}
		}

		private void HandleDownloadPatches(object sender, EventArgs e) {
			DownloadPatchesForm form = new DownloadPatchesForm(new GroupContainer(this));
			form.ShowDialog();
		}

		/// <summary>
		/// An empty list yields 0, which makes CanRepair false.
		/// </summary>
		private int GetCanRepairCount() {
			int count = 0;
			foreach (Vulnerability vul in ListItems) {
				if (vul.CanRepairQuickCheck()) {
					count++;
				}
			}
			return count;
		}

		private void HandlePublishTrustedAccessSettingsClick(object sender, EventArgs e) {
			Form form =  GetScanAndBlockForm("PublishForm");
			form.ShowDialog();
		}

		private void HandleAffectedComputersClick(object sender, EventArgs e) {
			VulnerableComputersOfGroupForm.Go(new GroupContainer(this));
		}

		private void HandleQueryForAffected(object sender, EventArgs e) {
			QueryForAffectedComputersForm.Go(null, new GroupContainer(this), true);
		}

		private void HandleNotScannedComputersClick(object sender, EventArgs e) {
			NotScannedComputersForm.Go(Name, true, -2);
		}

		private void HandleScanAndBlockRulesClick(object sender, EventArgs e) {
			Form form =  GetScanAndBlockForm("ConfigureScanAndBlockForm");
			form.ShowDialog();
		}

		/// <summary>
		/// The form is loaded by assembly and full type name, then unwrapped and cast to Form; the
		/// cast throws if the created object is not a Form.
		/// </summary>
		private Form GetScanAndBlockForm(string formName) {
			string typeName = "CyviVia.ManagementSuite.ScanAndBlock.Winconsole." + formName;
			string assemblyName = "CyviVia.ManagementSuite.ScanAndBlock.Winconsole";
			System.Runtime.Remoting.ObjectHandle objHandle = Activator.CreateInstance(assemblyName, typeName);
			return (Form) objHandle.Unwrap();
		}

		/// <summary>
		/// The ID of -2 is the same value passed to the property form and the not-scanned computers
		/// form.
		/// </summary>
		public ComplianceGroup(VulnerabilityType type) : base(ComplianceTitle, PatchBiz.Vulnerability.Statuses.OffPatch, type) {
			ID = -2;
		}

		public override bool OnAskDeleteMultiple(TreeListNodeCollection nodes) {
			return true;
		}
	}
}
