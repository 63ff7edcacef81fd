/*
 * Lets the user disable patch rules that have been replaced by other definitions, either every
 * such rule or only those tied to the definitions selected in the patch tree. Clicking Start turns
 * the radio button and check box choices into two definition lists, where null means "not
 * filtered", and queues DoWork on the thread pool. DoWork loads the replaced-rule list and hands
 * it to one of three routines, each of which disables matching rules and reports through
 * ProgressEvent. Cancelling works by the UI thread setting shouldCancel, which the worker polls
 * before each step; the progress control's End or Done event then restores the buttons.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;
using System.Collections.Generic;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.UI;
using CyviVia.ManagementSuite.WinConsole;

using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement
{
	public class DisableReplacedRulesForm : SaveableForm
	{

		#region Properties
		/// <summary>
		/// Set by Go and cleared in FormClosing, so Go and CloseExistingForm can reuse or close the
		/// one form that Go opened.
		/// </summary>
		internal static DisableReplacedRulesForm CurrentInstance;
		#endregion

		#region Member Fields
		/// <summary>
		/// Definition data objects gathered from the tree selection at load; both filter lists
		/// point at this same list when their check boxes are ticked.
		/// </summary>
		ArrayList Definitions;
		/// <summary>
		/// Definitions whose replacements are matched against each rule's replaced-by value; null
		/// skips that pass, and null together with replacedDefinitions means every replaced rule is
		/// processed.
		/// </summary>
		ArrayList replacementDefinitions;
		/// <summary>
		/// Definitions whose own replaced rules are disabled; an empty list still sends DoWork down
		/// the filtered path but disables nothing.
		/// </summary>
		ArrayList replacedDefinitions;
		/// <summary>
		/// Filled by DoWork from Patch.GetSupercededPatches before any processing routine runs;
		/// every routine reads it and none changes it.
		/// </summary>
		ArrayList SupercededPatches;
		/// <summary>
		/// Written on the UI thread by the Cancel button and polled by the worker thread between
		/// steps.
		/// </summary>
		bool shouldCancel;
		/// <summary>
		/// True only while DoWork runs, so the Cancel button knows whether to stop the work or
		/// close the form.
		/// </summary>
		bool working;
		/// <summary>
		/// Stays true once any run has started, so closing the form refreshes the selected tree
		/// node.
		/// </summary>
		bool didWork;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.RadioButton radioButtonSelectedDefinitions;
		private System.Windows.Forms.RadioButton radioButtonAllDefinitions;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox checkBoxReplacedAreSelected;
		private System.Windows.Forms.CheckBox checkBoxReplacementsAreSelected;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button buttonStart;
		private System.Windows.Forms.Button buttonCancel;
		private CyviVia.ManagementSuite.WinConsole.Controls.ProgressControl progressControl1;
		private System.Windows.Forms.Label label2;

		#endregion

		public DisableReplacedRulesForm()
		{
			InitializeComponent();

			this.NoResizeOnLoad = true;

			this.progressControl1.LogEnabled = true;
			this.progressControl1.UseConsoleLog = true;
			this.progressControl1.ProgressControlEventHandler += new CyviVia.ManagementSuite.WinConsole.Controls.ProgressControl.ProgressControlEvent(progressControl1_ProgressControlEventHandler);
		}

		/// <summary>
		/// Raised when the worker sends End (cancelled) or Done, and turns the Cancel button into a
		/// Close button whose next click closes the form.
		/// </summary>
		void progressControl1_ProgressControlEventHandler(ProgressEventTypes type)
		{
			if (type ==  ProgressEventTypes.End || type == ProgressEventTypes.Done)
			{
				buttonStart.Enabled = true;
				buttonCancel.Enabled = true;
				closeButton.Enabled = true;
				closeButton.Visible = true;
				buttonCancel.DialogResult = DialogResult.Cancel;
				buttonCancel.Text = PatchResources.GetString("ButtonText.Close");
			}
		}

		private void DisableReplacedRulesForm_Load(object sender, System.EventArgs e)
		{
			//Build up list of selected definitions
			Definitions = GetDefinitionsFromNodes(PatchForm.CurrentInstance.SelectedNodes);
			// With nothing selected only the "all definitions" mode makes sense; the
			// CheckedChanged handler is then called by hand so the check boxes match the radio
			// state even when no change event fires.
			if (Definitions.Count == 0)
			{
				radioButtonAllDefinitions.Checked = true;
				radioButtonSelectedDefinitions.Enabled = false;
			}

			//Need to do this chain to get the proper interation
			radioButtonSelectedDefinitions_CheckedChanged(null, null);

		}

		/// <summary>
		/// Brings an open form back to the front and restores it if it is minimized, or else
		/// creates a new one owned by the patch window.
		/// </summary>
		internal static void Go()
		{
			if (CurrentInstance != null)
			{
				CurrentInstance.Focus();
				if (CurrentInstance.WindowState == FormWindowState.Minimized)
				{
					CurrentInstance.WindowState = FormWindowState.Normal;
				}
				return;
			}

			CurrentInstance = new DisableReplacedRulesForm();
			CurrentInstance.Show(PatchForm.CurrentInstance);
		}

		private void DisableReplacedRulesForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// Cleared first so that a later Go creates a new form instead of focusing this closing
			// one.
			CurrentInstance = null;
			if (didWork)
			{
				//refresh the def/group node if possible
				try
				{
					TreeListNode curNode = PatchForm.CurrentInstance.TreeView.SelectedNode;
					// Only nodes that list definitions are refreshed; any exception from the
					// refresh is caught so closing continues.
					if (curNode is VulnerabilityNode || curNode is CustomVulnerabilityGroup)
					{
						curNode.Refresh();
					}
				}
				catch {}
			}
		}

		internal static void CloseExistingForm()
		{
			if (CurrentInstance != null)
			{
				CurrentInstance.Close();
			}
		}

		/// <summary>
		/// Maps the choices to lists: "all" leaves both null; "selected" with both boxes ticked
		/// sets both to Definitions; with only "replacements" ticked, replacedDefinitions stays
		/// null; with neither box ticked, replacedDefinitions is set to an empty list.
		/// </summary>
		private void buttonStart_Click(object sender, System.EventArgs e)
		{
			this.buttonStart.Enabled = false;
			buttonCancel.Text = PatchResources.GetString("ButtonText.Cancel");
			this.closeButton.Enabled = false;
			this.closeButton.Visible = false;
			// With DialogResult None, a Cancel click while the work runs does not close the form;
			// the End/Done handler sets it back to Cancel.
			this.buttonCancel.DialogResult = DialogResult.None;
			//convert the dialog results in to the lists to pass in
			//They are null if all rules are to be processed
			replacementDefinitions = null;
			replacedDefinitions = null;
			if (radioButtonSelectedDefinitions.Checked)
			{
				if (checkBoxReplacementsAreSelected.Checked)
				{
					replacementDefinitions = Definitions;
				}
				if (checkBoxReplacedAreSelected.Checked)
				{
					replacedDefinitions = Definitions;
				}
				else if (replacementDefinitions == null)
				{
					// An empty list rather than null keeps DoWork from falling into the "disable
					// all" branch when no box is ticked.
					replacedDefinitions = new ArrayList();
				}
			}
			//Go
			shouldCancel = false;
			// The work runs on a pool thread, and the UI learns of its progress and end only
			// through progress events.
			ThreadPool.QueueUserWorkItem(new WaitCallback(this.DoWork));
		}

		#region Processing

		/// <summary>
		/// Flattens tree nodes into definition data objects, recursing into custom groups; a null
		/// input gives an empty list, and a definition reached through two nodes is added twice.
		/// </summary>
		private ArrayList GetDefinitionsFromNodes(IEnumerable nodes)
		{
			ArrayList array = new ArrayList();
			if (nodes == null)
			{
				return array;
			}

			foreach(TreeNode n in nodes)
			{
				if (n is VulnerabilityNode)
				{
					ArrayList items = ((VulnerabilityNode)n).GetListItems();
					foreach(object o in items)
					{
						if (o is Vulnerability)
						{
							array.Add(((Vulnerability)o)._data);
						}
					}
				}
				else if (n is Vulnerability)
				{
					array.Add(((Vulnerability)n)._data);
				}
				else if (n is CustomVulnerabilityGroup)
				{
					//Need to check for nest groups and get all vuls within those
					foreach (TreeListNode cn in n.Nodes)
					{
						// This recurses into each child node itself, so nested groups contribute
						// their own definitions as well as those of their children.
						array.AddRange(GetDefinitionsFromNodes(new TreeListNode[] { cn }));
					}

					//Check for direct desendant vuls
					ArrayList items = ((CustomVulnerabilityGroup)n).GetListItems();
					foreach(Vulnerability item in items)
					{
						array.Add(item._data);
					}
				}
			}

			return array;
		}

		/// <summary>
		/// Disables every replaced rule when no definition filter is in force.
		/// </summary>
		private void DisableAllReplacedRules()
		{
			if (shouldCancel)
			{
				return; //Bail
			}
			ProgressEvent.TriggerEvent(ProgressEventTypes.Begin, PatchResources.GetString("DisableRules.DisablingAll"));

			int i = 0;
			foreach(Patch patch in SupercededPatches)
			{
				if (shouldCancel)
				{
					return; //Bail
				}

				//Remove Rule
				string msg = string.Format(PatchResources.GetString("DisableRules.DisablingRule"), patch.Name, patch.Vul_ID, patch.Lang, patch.SupercededByAsString);
				ProgressEvent.TriggerEvent(ProgressEventTypes.Progress, msg);
				// Rules that are already disabled are listed but not updated again.
				if (patch.State != PatchBiz.Patch.States.Disabled)
				{
					patch.UpdateState(PatchBiz.Patch.States.Disabled, true);
				}

				//Send progress
				int prog = ((++i)*100) / SupercededPatches.Count;
				ProgressEvent.TriggerEvent(ProgressEventTypes.ProgressBar, prog.ToString());
			}
		}

		private void DoWork(object state)
		{
			didWork = working = true;
			Thread.CurrentThread.Name = "DisableReplacedRulesForm.DoWork";
			// Registering this pool thread lets ProgressEvent calls made from it reach
			// progressControl1.
			progressControl1.RegisterForProgressEvents(Thread.CurrentThread);

			//Build the rule list
			ProgressEvent.TriggerEvent(ProgressEventTypes.Begin, PatchResources.GetString("DisableRules.BuildingList"));
			VulnerabilityCache.LoadCache();
			SupercededPatches = Patch.GetSupercededPatches();
			ProgressEvent.TriggerEvent(ProgressEventTypes.Begin, string.Format(PatchResources.GetString("DisableRules.FoundNRules"), SupercededPatches.Count));

			//Now let's see if this was just for certain definitions
			if (replacementDefinitions == null && replacedDefinitions == null)
			{
				// Both lists are null only when the "all definitions" option was chosen at Start.
				DisableAllReplacedRules();
			}
			else
			{
				// Both passes can run; a rule hit by both is skipped the second time because of
				// the disabled-state check.
				if (replacementDefinitions != null)
				{
					ProcessReplacementDefinitions();
				}
				if (replacedDefinitions != null)
				{
					ProcessReplacedDefinitions();
				}
			}

			//Send Ending event (if we were canceled, send a specific statement)
			if (shouldCancel)
			{
				// The handler treats End and Done the same way, so only the final message differs.
				ProgressEvent.TriggerEvent(ProgressEventTypes.End, PatchResources.GetString("EventText.Canceled"));
			}
			else
			{
				ProgressEvent.TriggerEvent(ProgressEventTypes.Done, PatchResources.GetString("Event.Done"));
			}

			// Cleared after the final event, so a Cancel click arriving during the End/Done
			// handling still goes down the cancel branch.
			working = false;
		}

		/// <summary>
		/// Groups replaced rules by the numeric id of the definition they belong to, then disables
		/// the rules of each selected definition.
		/// </summary>
		private void ProcessReplacedDefinitions()
		{
			if (shouldCancel)
			{
				return; //Bail
			}

			ProgressEvent.TriggerEvent(ProgressEventTypes.Begin, string.Format(PatchResources.GetString("DisableRules.DisablingSelectedReplaced"), replacedDefinitions.Count));

			//Build a lookup table on vul id (need this since vul id links us to the vul_refs)
			Dictionary<int, List<Patch>> supLookup = new Dictionary<int, List<Patch>>();
			foreach (Patch p in SupercededPatches)
			{
				if (shouldCancel)
				{
					return; //Bail
				}

				List<Patch> patchList;
				if (!supLookup.TryGetValue(p.Vulnerability_Idn, out patchList))
				{
					//Not there so add it
					patchList = new List<Patch>();
					supLookup[p.Vulnerability_Idn] = patchList;
				}

				//Add the patch
				patchList.Add(p);
			}


			//Now go throught the replacement definitions and get their corresponding patches
			int i = 0;
			foreach (PatchBiz.Vulnerability v in replacedDefinitions)
			{
				if (shouldCancel)
				{
					return; //Bail
				}

				//Get the Patches (if none we will have an empty list)
				List<Patch> patches;
				// A definition with no replaced rules still reports a count of zero and moves the
				// progress bar on.
				if (!supLookup.TryGetValue(v.ID, out patches))
				{
					patches = new List<Patch>();
				}

				//Process the patches
				ProgressEvent.TriggerEvent(ProgressEventTypes.Progress, string.Format(PatchResources.GetString("DisableRules.NRulesReplacedInDef"), patches.Count, v.Vul_ID, v.Lang));
				foreach (Patch p in patches)
				{
					if (shouldCancel)
					{
						return; //Bail
					}

					//Remove Rule
					string msg = "     " + string.Format(PatchResources.GetString("DisableRules.DisablingRule"), p.Name, p.Vul_ID, p.Lang, p.SupercededByAsString);
					ProgressEvent.TriggerEvent(ProgressEventTypes.Progress, msg);
					if (p.State != PatchBiz.Patch.States.Disabled)
					{
						p.UpdateState(PatchBiz.Patch.States.Disabled, true);
					}
				}

				//Send progress
				int prog = ((++i)*100) / replacedDefinitions.Count;
				ProgressEvent.TriggerEvent(ProgressEventTypes.ProgressBar, prog.ToString());
			}
		}

		/// <summary>
		/// Groups replaced rules by the lowercased replaced-by string and looks up each selected
		/// definition's lowercased Vul_ID, so the match ignores case; a rule replaced by "ABC-1" is
		/// found for a definition with Vul_ID "Abc-1".
		/// </summary>
		private void ProcessReplacementDefinitions()
		{
			if (shouldCancel)
			{
				return; //Bail
			}

			ProgressEvent.TriggerEvent(ProgressEventTypes.Begin, string.Format(PatchResources.GetString("DisableRules.DisablingForSelectedReplacements"), this.replacementDefinitions.Count));

			//Build a lookup table on replacement defnintions (will build natrually from the superceded list)
			Dictionary<string, List<Patch>> supLookup = new Dictionary<string, List<Patch>>();
			foreach (Patch p in SupercededPatches)
			{
				if (shouldCancel)
				{
					return; //Bail
				}

				List<Patch> patchList;
				if (!supLookup.TryGetValue(p.SupercededByAsString.ToLower(), out patchList))
				{
					//Not there so add it
					patchList = new List<Patch>();
					supLookup[p.SupercededByAsString.ToLower()] = patchList;
				}

				//Add the patch
				patchList.Add(p);
			}

			//Now go throught the replacement definitions and get their corresponding patches
			int i = 0;
			foreach (PatchBiz.Vulnerability v in this.replacementDefinitions)
			{
				//Get the Patches (if none we will have an empty list)
				List<Patch> patches;
				if (!supLookup.TryGetValue(v.Vul_ID.ToLower(), out patches))
				{
					patches = new List<Patch>();
				}

				if (shouldCancel)
				{
					return; //Bail
				}

				//Process the patches
				ProgressEvent.TriggerEvent(ProgressEventTypes.Progress, string.Format(PatchResources.GetString("DisableRules.NRulesReplacedByDef"), patches.Count, v.Vul_ID, v.Lang));
				// A rule is disabled only if its language equals the definition's, ignoring case,
				// or the definition's language is INTL; other rules count toward the reported
				// total but are left unchanged.
				foreach (Patch p in patches)
				{
					if (shouldCancel)
					{
						return; //Bail
					}

					//make sure we check for INTL
					if ((string.Compare(v.Lang, "INTL", true) == 0) || (string.Compare(v.Lang, p.Lang, true) == 0))
					{
						//Remove Rule
						string msg = "     " + string.Format(PatchResources.GetString("DisableRules.DisablingRule"), p.Name, p.Vul_ID, p.Lang, p.SupercededByAsString);
						ProgressEvent.TriggerEvent(ProgressEventTypes.Progress, msg);
						if (p.State != PatchBiz.Patch.States.Disabled)
						{
							p.UpdateState(PatchBiz.Patch.States.Disabled, true);
						}
					}
				}

				//Send progress
				int prog = ((++i)*100) / this.replacementDefinitions.Count;
				// Progress counts definitions, not rules, so with 4 definitions the bar moves 25,
				// 50, 75, 100 whatever the rule counts are.
				ProgressEvent.TriggerEvent(ProgressEventTypes.ProgressBar, prog.ToString());
			}

		}

		#endregion

		//Do not allow the user to close the form using the keyboard
		protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
		{
			// Swallows Alt+F4 so a running job cannot be abandoned by closing the window.
			if (keyData == (Keys.F4 | Keys.Alt))
			{
				return (true);
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// While the worker runs, this only sets the flag; the worker stops at its next check
			// and its End event re-enables the buttons.
			if (working)
			{
				//Send a status and cancel the work
				buttonCancel.Enabled = false;
				progressControl1.ProgressEventHandler(ProgressEventTypes.Begin, PatchResources.GetString("MessageText.Canceling"));
				shouldCancel = true;
				buttonCancel.Text = PatchResources.GetString("ButtonText.Close");
			}
			else
			{
				//This is busiess as usual
				this.DialogResult = DialogResult.Cancel;
				this.Close();
			}
		}

		/// <summary>
		/// The two check boxes apply only to the selected-definitions mode, so they follow that
		/// radio button's state.
		/// </summary>
		private void radioButtonSelectedDefinitions_CheckedChanged(object sender, System.EventArgs e)
		{
			bool enable = radioButtonSelectedDefinitions.Checked;
			checkBoxReplacedAreSelected.Enabled = enable;
			checkBoxReplacementsAreSelected.Enabled = enable;
		}

        private void DisableReplacedRulesForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Opens the help topic keyed by the form name.
            PatchForm.Help("DisableReplacedRulesForm");
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// The designer defaults check "selected definitions" and "replaced are selected", so a
		/// plain Start disables the selected definitions' own replaced rules.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DisableReplacedRulesForm));
			this.radioButtonSelectedDefinitions = new System.Windows.Forms.RadioButton();
			this.radioButtonAllDefinitions = new System.Windows.Forms.RadioButton();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.checkBoxReplacedAreSelected = new System.Windows.Forms.CheckBox();
			this.checkBoxReplacementsAreSelected = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.buttonStart = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.progressControl1 = new CyviVia.ManagementSuite.WinConsole.Controls.ProgressControl();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// maximizeButton
			// 
			resources.ApplyResources(this.maximizeButton, "maximizeButton");
			this.maximizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.NERO;
			// 
			// closeButton
			// 
			resources.ApplyResources(this.closeButton, "closeButton");
			this.closeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.NERO;
			// 
			// minimizeButton
			// 
			resources.ApplyResources(this.minimizeButton, "minimizeButton");
			this.minimizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.NERO;
			// 
			// radioButtonSelectedDefinitions
			// 
			resources.ApplyResources(this.radioButtonSelectedDefinitions, "radioButtonSelectedDefinitions");
			this.radioButtonSelectedDefinitions.Checked = true;
			this.radioButtonSelectedDefinitions.ForeColor = System.Drawing.SystemColors.WindowText;
			this.radioButtonSelectedDefinitions.Name = "radioButtonSelectedDefinitions";
			this.radioButtonSelectedDefinitions.TabStop = true;
			this.radioButtonSelectedDefinitions.UseVisualStyleBackColor = true;
			this.radioButtonSelectedDefinitions.CheckedChanged += new System.EventHandler(this.radioButtonSelectedDefinitions_CheckedChanged);
			// 
			// radioButtonAllDefinitions
			// 
			resources.ApplyResources(this.radioButtonAllDefinitions, "radioButtonAllDefinitions");
			this.radioButtonAllDefinitions.ForeColor = System.Drawing.SystemColors.WindowText;
			this.radioButtonAllDefinitions.Name = "radioButtonAllDefinitions";
			this.radioButtonAllDefinitions.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.checkBoxReplacedAreSelected);
			this.groupBox1.Controls.Add(this.radioButtonAllDefinitions);
			this.groupBox1.Controls.Add(this.checkBoxReplacementsAreSelected);
			this.groupBox1.Controls.Add(this.radioButtonSelectedDefinitions);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// checkBoxReplacedAreSelected
			// 
			resources.ApplyResources(this.checkBoxReplacedAreSelected, "checkBoxReplacedAreSelected");
			this.checkBoxReplacedAreSelected.Checked = true;
			this.checkBoxReplacedAreSelected.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxReplacedAreSelected.ForeColor = System.Drawing.SystemColors.WindowText;
			this.checkBoxReplacedAreSelected.Name = "checkBoxReplacedAreSelected";
			this.checkBoxReplacedAreSelected.UseVisualStyleBackColor = true;
			// 
			// checkBoxReplacementsAreSelected
			// 
			resources.ApplyResources(this.checkBoxReplacementsAreSelected, "checkBoxReplacementsAreSelected");
			this.checkBoxReplacementsAreSelected.ForeColor = System.Drawing.SystemColors.WindowText;
			this.checkBoxReplacementsAreSelected.Name = "checkBoxReplacementsAreSelected";
			this.checkBoxReplacementsAreSelected.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.label1.Name = "label1";
			// 
			// buttonStart
			// 
			resources.ApplyResources(this.buttonStart, "buttonStart");
			this.buttonStart.ForeColor = System.Drawing.SystemColors.WindowText;
			this.buttonStart.Name = "buttonStart";
			this.buttonStart.UseVisualStyleBackColor = true;
			this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.ForeColor = System.Drawing.SystemColors.WindowText;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.ForeColor = System.Drawing.SystemColors.WindowText;
			this.label2.Name = "label2";
			// 
			// progressControl1
			// 
			resources.ApplyResources(this.progressControl1, "progressControl1");
			this.progressControl1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.progressControl1.Name = "progressControl1";
			// 
			// DisableReplacedRulesForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.ControlBox = false;
			this.Controls.Add(this.label2);
			this.Controls.Add(this.progressControl1);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonStart);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.groupBox1);
			this.ForeColor = System.Drawing.Color.White;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DisableReplacedRulesForm";
			this.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.NERO;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DisableReplacedRulesForm_FormClosing);
			this.Load += new System.EventHandler(this.DisableReplacedRulesForm_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.DisableReplacedRulesForm_HelpRequested);
			this.Controls.SetChildIndex(this.groupBox1, 0);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.buttonStart, 0);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			this.Controls.SetChildIndex(this.progressControl1, 0);
			this.Controls.SetChildIndex(this.label2, 0);
			this.Controls.SetChildIndex(this.maximizeButton, 0);
			this.Controls.SetChildIndex(this.closeButton, 0);
			this.Controls.SetChildIndex(this.minimizeButton, 0);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
