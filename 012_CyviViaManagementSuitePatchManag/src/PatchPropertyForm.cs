/*
 * Shows a patch rule's properties as a tree of pages, where selecting a node shows that node's
 * page in controlPanel and hides all the others. The constructor keeps the patch it is given as
 * cloneParent. When the form is editable, the pages work on a clone whose data is wrapped in
 * _patchXML. LoadData fills the pages from _patchXML, and UpdateData writes them back. OK and
 * Prev/Next compare the edited data with cloneParent's data, validate and save through
 * SavePatchDataToVulnerability, and then Prev/Next move cloneParent to a neighbouring patch and
 * reload every page.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.XML;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Help;
using Microsoft.Win32;
using CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls;

using CyviVia.ManagementSuite.StyledForm;

namespace CyviVia.ManagementSuite.PatchManagement
{
	[DesignerCategory("Form")]
	public class PatchPropertyForm : SaveableForm
	{
		private System.ComponentModel.IContainer	components;
		private System.Windows.Forms.Button			buttonHelp;
		private System.Windows.Forms.Button buttonPrevItem;
		private System.Windows.Forms.Button buttonNextItem;
		private System.Windows.Forms.Button			buttonCancel;
		private System.Windows.Forms.Button			buttonOK;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Panel controlPanel;
		private System.Windows.Forms.ImageList treeImages;
		private System.Windows.Forms.TreeView treeView;
		private PatchPropertyFormControls.PatchInformationControl _patchInfoControl;

		/// <summary>
		/// Holds the designer caption, captured in the constructor and formatted with the patch
		/// name by Initialize.
		/// </summary>
		private string _captionFormatString = null;
		/// <summary>
		/// Holds the designer text of the Cancel button, so LoadData can restore it after a
		/// read-only patch has relabelled the button as Close.
		/// </summary>
		private string _cancelButtonText = null;
		/// <summary>
		/// Wraps _patch._data; pages load from it and write into it, and every navigation replaces
		/// it.
		/// </summary>
		private PatchXML _patchXML = null;
		/// <summary>
		/// Holds the patch being edited: a clone of cloneParent when Editable, otherwise the same
		/// object as cloneParent.
		/// </summary>
		private Patch _patch = null;
		/// <summary>
		/// Holds the patch as passed in or as reached by navigation. It is the baseline that
		/// PatchHasChanged compares against and the starting point for
		/// GetNextPatch/GetPreviousPatch.
		/// </summary>
		private Patch cloneParent = null;

		/// <summary>
		/// Set to true only by SavePatchDataToVulnerability, when the saved data differs from
		/// cloneParent's data.
		/// </summary>
		public bool ChangedSomething	= false;
		// The button a changed rule state enables so the change can be saved (the form saves on OK).
		internal Button btnApply { get { return buttonOK; } }
		public bool Editable;

		/// <summary>
		/// A UniqueFilename containing any of these characters is rejected unless it starts with
		/// "*"; the same string is shown in the error message.
		/// </summary>
		internal const string IllegalChars = @"\/:*?""<>|";

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PatchPropertyForm));
			this.buttonHelp = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonPrevItem = new System.Windows.Forms.Button();
			this.buttonNextItem = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.treeView = new System.Windows.Forms.TreeView();
			this.controlPanel = new System.Windows.Forms.Panel();
			this.treeImages = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// maximizeButton
			// 
			this.maximizeButton.ForeColor = System.Drawing.SystemColors.WindowText;
			resources.ApplyResources(this.maximizeButton, "maximizeButton");
			// 
			// closeButton
			// 
			this.closeButton.ForeColor = System.Drawing.SystemColors.WindowText;
			resources.ApplyResources(this.closeButton, "closeButton");
			// 
			// minimizeButton
			// 
			this.minimizeButton.ForeColor = System.Drawing.SystemColors.WindowText;
			resources.ApplyResources(this.minimizeButton, "minimizeButton");
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonPrevItem
			// 
			resources.ApplyResources(this.buttonPrevItem, "buttonPrevItem");
			this.buttonPrevItem.Name = "buttonPrevItem";
			this.buttonPrevItem.Click += new System.EventHandler(this.buttonPrevItem_Click);
			// 
			// buttonNextItem
			// 
			resources.ApplyResources(this.buttonNextItem, "buttonNextItem");
			this.buttonNextItem.Name = "buttonNextItem";
			this.buttonNextItem.Click += new System.EventHandler(this.buttonNextItem_Click);
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click_1);
			// 
			// treeView
			// 
			resources.ApplyResources(this.treeView, "treeView");
			this.treeView.HideSelection = false;
			this.treeView.ItemHeight = 16;
			this.treeView.Name = "treeView";
			this.treeView.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
																				 (System.Windows.Forms.TreeNode)(resources.GetObject("treeView.Nodes")),
																				 (System.Windows.Forms.TreeNode)(resources.GetObject("treeView.Nodes1")),
																				 (System.Windows.Forms.TreeNode)(resources.GetObject("treeView.Nodes2"))});
			this.treeView.AfterCollapse += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterCollapse);
			this.treeView.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterExpand);
			this.treeView.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView_BeforeSelect);
			this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
			// 
			// controlPanel
			// 
			resources.ApplyResources(this.controlPanel, "controlPanel");
			this.controlPanel.Name = "controlPanel";
			// 
			// treeImages
			// 
			this.treeImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("treeImages.ImageStream")));
			this.treeImages.TransparentColor = System.Drawing.Color.Fuchsia;
			this.treeImages.Images.SetKeyName(0, "");
			this.treeImages.Images.SetKeyName(1, "");
			this.treeImages.Images.SetKeyName(2, "");
			this.treeImages.Images.SetKeyName(3, "");
			// 
			// PatchPropertyForm
			// 
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.controlPanel);
			this.Controls.Add(this.treeView);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonNextItem);
			this.Controls.Add(this.buttonPrevItem);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonCancel);
			this.ForeColor = System.Drawing.Color.White;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PatchPropertyForm";
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.PatchPropertyForm_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PatchPropertyForm_HelpRequested);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			this.Controls.SetChildIndex(this.buttonHelp, 0);
			this.Controls.SetChildIndex(this.buttonPrevItem, 0);
			this.Controls.SetChildIndex(this.buttonNextItem, 0);
			this.Controls.SetChildIndex(this.buttonOK, 0);
			this.Controls.SetChildIndex(this.treeView, 0);
			this.Controls.SetChildIndex(this.controlPanel, 0);
			this.Controls.SetChildIndex(this.maximizeButton, 0);
			this.Controls.SetChildIndex(this.closeButton, 0);
			this.Controls.SetChildIndex(this.minimizeButton, 0);
			this.ResumeLayout(false);

		}
        #endregion

		/// <summary>
		/// Builds three root nodes (rule information, detection logic, patch information), each
		/// with nested pages. The files, registry and commands pages are created twice, once with
		/// PatchInstall and once with PatchUninstall, so each instance edits its own part of the
		/// data.
		/// </summary>
		private void CreatePatchPropertyControls()
		{
			// Removes the three nodes that InitializeComponent loaded from resources before the
			// real pages are added.
			this.treeView.Nodes.Clear();

			// Create patch rule control and the control parent tree nodes.
			PatchPropertyFormControls.PatchPropertyTreeNode genNode = new PatchPropertyTreeNode(PatchResources.GetString("TreeNode.RuleInformation"),
				new GeneralInfoControl(), this.controlPanel);
			this.treeView.Nodes.Add(genNode);

			PatchPropertyFormControls.PatchPropertyTreeNode detectNode = new PatchPropertyTreeNode(PatchResources.GetString("TreeNode.DetectionLogic"),
				new DetectionLogicControl(), this.controlPanel);
			this.treeView.Nodes.Add(detectNode);

			// Platforms tab
			detectNode.Nodes.Add(new PatchPropertyTreeNode(PatchResources.GetString("TreeNode.AffectedPlatforms"), new PlatformsControl(), this.controlPanel));

			// Products
			detectNode.Nodes.Add(new PatchPropertyTreeNode(PatchResources.GetString("TreeNode.AffectedProducts"), new ProductsControl(), this.controlPanel));

			// Query filter
			detectNode.Nodes.Add(new PatchPropertyTreeNode(PatchResources.GetString("TreeNode.QueryFilter"), new QueryFilterPage(), this.controlPanel));

			// Files
			detectNode.Nodes.Add(new PatchPropertyTreeNode(PatchResources.GetString("TreeNode.Files"), new DetectByFilesControl(PatchPropertyControl.ControlType.PatchInstall), this.controlPanel));

			// Registry settings
			detectNode.Nodes.Add(new PatchPropertyTreeNode(PatchResources.GetString("TreeNode.RegistrySettings"), new DetectByRegKeyControl(PatchPropertyControl.ControlType.PatchInstall), this.controlPanel));

			// Custom Script
			detectNode.Nodes.Add(new PatchPropertyTreeNode(PatchResources.GetString("TreeNode.CustomScript"), new AdvancedControl(PatchPropertyControl.ControlType.PatchInstall), this.controlPanel));

			// Create patch file control and the control parent tree nodes.
			_patchInfoControl = new PatchInformationControl();
			PatchPropertyFormControls.PatchPropertyTreeNode patchInfoNode = new PatchPropertyTreeNode(PatchResources.GetString("TreeNode.PatchInformation"),
				_patchInfoControl, this.controlPanel);
			this.treeView.Nodes.Add(patchInfoNode);

			PatchPropertyFormControls.PatchPropertyTreeNode detectionRulesNode = new PatchPropertyTreeNode(PatchResources.GetString("TreeNode.PatchDetectionRules"),
				new PatchDetectionControl(), this.controlPanel);
			patchInfoNode.Nodes.Add(detectionRulesNode);

			PatchPropertyFormControls.PatchPropertyTreeNode uninstallFilesNode = new PatchPropertyTreeNode(PatchResources.GetString("TreeNode.Files"),
				new DetectByFilesControl(PatchPropertyControl.ControlType.PatchUninstall), this.controlPanel);
			detectionRulesNode.Nodes.Add(uninstallFilesNode);


			PatchPropertyFormControls.PatchPropertyTreeNode uninstallRegistryNode = new PatchPropertyTreeNode(PatchResources.GetString("TreeNode.RegistrySettings"),
				new DetectByRegKeyControl(PatchPropertyControl.ControlType.PatchUninstall), this.controlPanel);
			detectionRulesNode.Nodes.Add(uninstallRegistryNode);


			PatchPropertyFormControls.PatchPropertyTreeNode patchInstall = new PatchPropertyTreeNode(PatchResources.GetString("TreeNode.PatchInstallationRemoval"), new PatchInstallationAndRemovalControl(), this.controlPanel);
			patchInfoNode.Nodes.Add(patchInstall);

			PatchPropertyFormControls.PatchPropertyTreeNode processesNode = new PatchPropertyTreeNode(PatchResources.GetString("TreeNode.Processes"), new ProcessesControl(), this.controlPanel);
			patchInstall.Nodes.Add(processesNode);

			patchInstall.Nodes.Add(new PatchPropertyTreeNode(PatchResources.GetString("TreeNode.AdditionalFiles"),
				new AdditionalFilesControl(), this.controlPanel));
			patchInstall.Nodes.Add(new PatchPropertyTreeNode(PatchResources.GetString("TreeNode.PatchInstallCommands"),
				new CommandsControl(PatchPropertyControl.ControlType.PatchInstall),this.controlPanel));
			patchInstall.Nodes.Add(new PatchPropertyTreeNode(PatchResources.GetString("TreeNode.PatchUninstallCommands"),
				new CommandsControl(PatchPropertyControl.ControlType.PatchUninstall), this.controlPanel));


			this.treeView.ExpandAll();
		}

		/// <summary>
		/// LoadData must run before the buttons are set. Next/Previous are enabled only when
		/// cloneParent has a neighbour; selecting Nodes[0] raises AfterSelect, which shows the rule
		/// information page.
		/// </summary>
		private void PatchPropertyForm_Load(object sender, System.EventArgs e)
		{
			LoadData();
			this.buttonNextItem.Enabled = (cloneParent.GetNextPatch(false) != null);
			this.buttonPrevItem.Enabled = (cloneParent.GetPreviousPatch(false) != null);
			this.treeView.SelectedNode = this.treeView.Nodes[0];
		}

		/// <summary>
		/// The order matters here. InitializeComponent must run before the caption and Cancel text
		/// are captured. CreatePatchPropertyControls must run before the loop, which casts each
		/// child of controlPanel to PatchPropertyControl and would throw InvalidCastException on
		/// any other control.
		/// </summary>
		public PatchPropertyForm(Patch p, bool bEditable)
		{
			this.Editable = bEditable;
			InitializeComponent();
			this.NoResizeOnLoad = true;

			cloneParent = p;
			// Editing a clone leaves the passed patch untouched until a save replaces it in its
			// list view.
			if(bEditable)
				p = (Patch)p.Clone();
			_patch = p;
			_patchXML = new PatchXML(_patch._data);

			_captionFormatString = this.Text;
			_cancelButtonText = this.buttonCancel.Text;
			this.Text = "";
            
            CreatePatchPropertyControls();
		
			foreach(Control c in this.controlPanel.Controls)
			{
				PatchPropertyControl ppc = (PatchPropertyControl)c;
				ppc.SetEditable(bEditable);
			}
			Initialize();
		}

		private void Initialize()
		{
			this.Text = String.Format(this._captionFormatString,_patchXML.Name);
		}

		/// <summary>
		/// Loads every page from the current _patchXML and reapplies Editable. A read-only patch
		/// with no URL gets a Close button and no OK button. A read-only patch with a URL keeps OK
		/// visible, and UpdateData then writes back the patch information page.
		/// </summary>
		private void LoadData()
		{
			foreach(Control c in this.controlPanel.Controls)
			{
				PatchPropertyControl ppc = (PatchPropertyControl)c;
				ppc.LoadData(_patchXML);
				ppc.SetEditable(this.Editable);
			}
			if(!this.Editable && String.IsNullOrEmpty(_patchXML.URL))
			{
				this.buttonCancel.Text = PatchResources.GetString("ButtonText.Close");
				this.buttonOK.Visible = false;
			}
			else
			{
				this.buttonCancel.Text = _cancelButtonText;
				this.buttonOK.Visible = true;
			}
		}

		private void ResetEditableStates(bool	bState)
		{
			foreach(Control c in this.controlPanel.Controls)
			{
				PatchPropertyControl ppc = (PatchPropertyControl)c;
				ppc.SetEditable(bState);
			}
		}

		//--------------------------------------
		private void ShowPreviousPatch()
		{
			// Disabled first; it is enabled again only inside the branch, and only when another
			// previous patch exists.
			this.buttonPrevItem.Enabled = false;
			Patch currentPatch = cloneParent.GetPreviousPatch(true);

			if(currentPatch != null)
			{
				// now update our data stuff
				cloneParent = currentPatch;
				Cursor oldCursor = Cursor.Current;
				Cursor.Current = Cursors.WaitCursor;
				// When editable, the newly reached patch is cloned as well, so edits stay off the
				// listed patch until they are saved.
				if (Editable)
					currentPatch = (Patch)cloneParent.Clone();

				_patch = currentPatch;
				// Initialize and LoadData both read _patchXML, so it must be rebuilt over the new
				// patch before they run.
				_patchXML = new PatchXML(_patch._data);

				Initialize();
				LoadData();

				if (cloneParent.GetPreviousPatch(false) != null)
					this.buttonPrevItem.Enabled = true;

				// Having moved back, a next patch must exist, so Next is enabled unconditionally.
				this.buttonNextItem.Enabled = true;
				Cursor.Current = oldCursor;
			}

		}

		/// <summary>
		/// Mirrors ShowPreviousPatch: Next stays disabled unless the newly reached patch has a
		/// further next, and Previous is always enabled after a move.
		/// </summary>
		private void ShowNextPatch()
		{
			this.buttonNextItem.Enabled = false;
			Patch currentPatch = cloneParent.GetNextPatch(true);

			if(currentPatch != null)
			{
				// now update our data stuff
				Cursor oldCursor = Cursor.Current;
				
				Cursor.Current = Cursors.WaitCursor;
				cloneParent = currentPatch;
				if (Editable)
					currentPatch = (Patch) cloneParent.Clone();
				_patch = currentPatch;
				_patchXML = new PatchXML(_patch._data);

				Initialize();
				LoadData();

				if(cloneParent.GetNextPatch(false) != null)
					this.buttonNextItem.Enabled = true;

				this.buttonPrevItem.Enabled = true;
				Cursor.Current = oldCursor;
			}
		}

		/// <summary>
		/// Uses the help ID of the selected page; falls back to the contents topic when nothing is
		/// selected or the selected node is not a PatchPropertyTreeNode.
		/// </summary>
		private void PatchPropertyForm_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			PatchPropertyFormControls.PatchPropertyTreeNode node = treeView.SelectedNode as PatchPropertyTreeNode;
			HelpApi.Help.ShowHelp(node != null ? node.Control.helpID : HelpIDs.contents);
		}

		/// <summary>
		/// Copies page contents into _patchXML. In read-only mode only the patch information page
		/// is written, and only while OK is visible (that is, when the patch has a URL); in
		/// editable mode every page is written.
		/// </summary>
		private void UpdateData()
		{
			if (!Editable)
			{
				if (this.buttonOK.Visible)
					this._patchInfoControl.UpdateData(false);
				return;
			}

			Cursor oldCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			foreach(Control c in this.controlPanel.Controls)
			{
				PatchPropertyControl ppc = (PatchPropertyControl)c;
				ppc.UpdateData(false);
			}
			Cursor.Current = oldCursor;
		}

		/// <summary>
		/// Returns whether navigation may go ahead. Yes saves and blocks the move if validation
		/// fails, Cancel blocks it, and No allows the move; the move then replaces _patch, so
		/// unsaved edits are dropped.
		/// </summary>
		private bool SaveBeforeChanging()
		{
			if (!Editable)
				return true;

			UpdateData();
			if (PatchHasChanged(true))
			{				
				DialogResult result = StyledMessageBox.Show(PatchResources.GetString("Prompt.SavePatchBeforeMoving"),PatchResources.GetString("Caption.MovePrevNextPatch"),
					MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				if(result == DialogResult.Cancel)
				{
					return false;
				}
				else if((result == DialogResult.Yes) && (!SavePatchDataToVulnerability()))
				{
					return false;
				}
			}
			return true;
		}

		private void buttonPrevItem_Click(object sender, System.EventArgs e)
		{
			// pass in the code to save things
			if (SaveBeforeChanging())
				ShowPreviousPatch();
		}

		private void buttonNextItem_Click(object sender, System.EventArgs e)
		{
			// pass in the code to save things
			if (SaveBeforeChanging())
				ShowNextPatch();
		}

		private void buttonHelp_Click(object sender, System.EventArgs e)
		{
			PatchPropertyTreeNode node = treeView.SelectedNode as PatchPropertyTreeNode;
			HelpApi.Help.ShowHelp(node != null ? node.Control.helpID : HelpIDs.contents);
		}

		/// <summary>
		/// Attached to the Cancel button and left empty; the button's DialogResult.Cancel closes
		/// the form.
		/// </summary>
		void buttonOK_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Labels and buttons have their text replaced; any other control is searched recursively,
		/// and children of labels and buttons are not visited. For example, hiding a page turns
		/// "Save &amp; Exit" into "Save $(AMPERSAND) Exit", and showing it again restores the text.
		/// </summary>
		private void ReplaceTextInControls(Control parent, string findThis, string replaceWithThis)
		{
			foreach(Control c in parent.Controls)
			{
				if(c is Label || c is Button)
				{
					c.Text = c.Text.Replace(findThis, replaceWithThis);
				}
				else
					ReplaceTextInControls(c, findThis, replaceWithThis);
			}
		}

		/// <summary>
		/// With includeChangesPending set, any page that reports pending edits counts as a change
		/// straight away. Otherwise a nonzero Compare between cloneParent's data and _patchXML
		/// decides.
		/// </summary>
		private bool PatchHasChanged(bool includeChangesPending)
		{
			if (includeChangesPending)
			{
				foreach(Control c in this.controlPanel.Controls)
				{
					PatchPropertyControl ppc = (PatchPropertyControl)c;
					if (ppc.ChangesPending())
						return true;
				}
			}

			PatchXML original = new PatchXML(this.cloneParent._data);
			return (original.Compare(this._patchXML) != 0);
		}
		/// <summary>
		/// Runs the checks in order, stopping at the first failure with a message and returning
		/// false, which keeps the dialog open. The checks are: platforms are required for
		/// application vulnerabilities; the name is required; a file is required when CanRepair is
		/// set; the filename must not contain illegal characters; and a missing hash must be
		/// confirmed.
		/// </summary>
		private bool SavePatchDataToVulnerability()
		{
			if (!Editable)
				return true;

			if (this._patchXML.AssociatedVulnerabilityXML.Type == VulnerabilityType.Application &&
				this._patchXML.AssociatedPlatforms.Count == 0)
			{
				StyledMessageBox.Show(PatchBiz.PatchResources.GetString("Message.PlatformRequired"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			if (_patchXML.Name == "")
			{
				StyledMessageBox.Show(PatchResources.GetString("MessageBox.PleaseSpecifyRuleName"),Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			if (_patchXML.UniqueFilename == "" && _patchXML.CanRepair)
			{
				StyledMessageBox.Show(PatchBiz.PatchResources.GetString("Message.PatchFileRequired"), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}
			if (!_patchXML.UniqueFilename.StartsWith("*"))
			{
				// For example, "fix:1.exe" gives index 3 (the colon), so the save is refused.
				int index = _patchXML.UniqueFilename.IndexOfAny(IllegalChars.ToCharArray());
				if (index >= 0)
				{
					string text = string.Format(PatchResources.GetString("Patch.InvalidCharacters"), IllegalChars);
					StyledMessageBox.Show(text, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return false;
				}
			}
			// Asked only for a real filename; an empty name or one starting with "*" skips this
			// prompt.
			if (String.IsNullOrEmpty(_patchXML.Hash) && (_patchXML.UniqueFilename.Length > 0) && (!_patchXML.UniqueFilename.StartsWith("*")))
				if (StyledMessageBox.Show (PatchBiz.PatchResources.GetString("Message.DidntCalcHash"), Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
					return false;

			// See if anyone has pending changes.
			bool boAsked = false;
			DialogResult rsAll= DialogResult.Yes;
			foreach(Control c in this.controlPanel.Controls)
			{
				PatchPropertyControl ppc = (PatchPropertyControl)c;
				if (ppc.ChangesPending())
				{
					if (!boAsked)
					{
						rsAll = StyledMessageBox.Show(PatchResources.GetString("Prompt.CommitPatchChanges"), this.Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
						boAsked = true;
					}
					if (rsAll == DialogResult.Cancel)
						return false;
					else if (rsAll == DialogResult.Yes)
						ppc.UpdateData(true);
				}
			}

			// Is the rule dirty?
			if (PatchHasChanged(false))
				this.ChangedSomething = true;

            // ListView is null for patches created by AddNewPatch, which hands the result back
            // through dlg._patch instead. Otherwise the list item is replaced, and cloneParent
            // becomes the saved patch for later comparisons and navigation.
            if (cloneParent.ListView != null)
            {
                cloneParent.ListView.ReplaceItem(cloneParent, this._patch);
                cloneParent = this._patch;
            }

			return true;
		}


		/// <summary>
		/// OK's DialogResult.OK closes the form unless this handler changes it. A failed save sets
		/// None, which keeps the form open. When the form is read-only or nothing changed, the
		/// result is set to Cancel, so callers such as AddNewPatch see no change.
		/// </summary>
		private void buttonOK_Click_1(object sender, System.EventArgs e)
		{
			UpdateData();
			if (Editable && PatchHasChanged(true))
			{
				if (SavePatchDataToVulnerability() == false)
					this.DialogResult = DialogResult.None;
			}
			else
				this.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Adds a newly created patch.
		/// </summary>
		/// <returns>The new patch, or null if the dialog was cancelled</returns>
		public static Patch AddNewPatch(VulnerabilityXML parentVulnerabilityXML)
		{
			Patch patch				= new Patch();
			patch.CanRunSilent		= CanRunSilentEnum.AlwaysSilent;
			patch.AssociatedVulnerabilityXML = parentVulnerabilityXML;
			// For example, a vulnerability with two patches gives number 3, which is formatted
			// into the default name.
			int number = (1 + parentVulnerabilityXML.AssociatedPatches.Count);
			patch.Name				= String.Format(PatchResources.GetString("RandomPatchName"), number);
			patch.ListView			= null;

			using (PatchPropertyForm dlg = new PatchPropertyForm(patch, true))
			{
				if (DialogResult.OK == dlg.ShowDialog())
					return dlg._patch;
				else
					return null;
			}
		}

		/// <summary>
		/// Shows the page that belongs to the selected node and hides every other page, swapping
		/// "&amp;" with "$(AMPERSAND)" in the text of the pages being shown and hidden. The
		/// selected node's ImageIndex is set to 0.
		/// </summary>
		private void treeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if (e.Node == null)
				return;
			PatchPropertyTreeNode node = e.Node as PatchPropertyTreeNode;
			if (node == null)
				return;

			foreach(Control c in this.controlPanel.Controls)
			{
				PatchPropertyControl ppc = (PatchPropertyControl)c;
				if (node.Control == ppc)
				{
					ReplaceTextInControls(ppc, "$(AMPERSAND)", "&");
					ppc.Show();
					e.Node.ImageIndex = 0;
				}
				else
				{
					ppc.Hide();
					ReplaceTextInControls(ppc, "&", "$(AMPERSAND)");
				}
			}
		}

		private void treeView_AfterExpand(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
		}

		private void treeView_AfterCollapse(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
		}

		/// <summary>
		/// Sets the node losing selection to ImageIndex 3; AfterSelect then sets the new node to 0.
		/// </summary>
		private void treeView_BeforeSelect(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			if(treeView.SelectedNode != null)
				treeView.SelectedNode.ImageIndex = 3;
		}

    }
}
