/*
 * Shows a modal dialog that lists patches and passes the user's choice to a ScheduleRepairHelper
 * for download. Each constructor builds the helper before the designer controls, and loading the
 * form has the helper add columns and fill the list. Changing the required/all radio buttons or
 * the prerequisite and dependency boxes refills the list. Download asks the helper to start the
 * download and keeps the progress form it returns; ShowDialog focuses that form once the dialog
 * closes.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using CyviVia.ManagementSuite.StyledForm;
using System.Security.Cryptography;
using System.Windows.Forms;
using CyviVia.ManagementSuite;
using CyviVia.ManagementSuite.AssetMgmt;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Help;
using PanelObjectInterface;

namespace CyviVia.ManagementSuite.PatchManagement
{
	[System.ComponentModel.DesignerCategory( "Form" )]
	public class DownloadPatchesForm : CyviVia.ManagementSuite.StyledForm.StyledForm
	{
		/// <summary>
		/// Holds the patch data and does the list loading and downloading; both constructors set it
		/// before InitializeComponent, so the Load handler can rely on it.
		/// </summary>
		private ScheduleRepairHelper _repairForm;

		#region Constructors and Dispose

		public DownloadPatchesForm(ArrayList vulnerabilities)
		{
			_repairForm = new ScheduleRepairHelper(vulnerabilities, null);

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// DisplayRelationshipOptions runs after InitializeComponent because it touches
			// controls created there.
			NoResizeOnLoad = true;
			patchList.SmallImageList = PatchForm.LoadViewImageList();
			DisplayRelationshipOptions(true);
		}

		public DownloadPatchesForm( GroupContainer g )
		{
			_repairForm = new ScheduleRepairHelper( g );

			InitializeComponent();

			NoResizeOnLoad = true;
			patchList.SmallImageList = PatchForm.LoadViewImageList(); 

			// Hides and disables the prerequisite and dependency options when patches come from a
			// group rather than a vulnerability list.
			DisplayRelationshipOptions(false);
		}

		private void DisplayRelationshipOptions(bool bShow)
		{
			this.checkBoxIncludePrereqs.Enabled = bShow;
			this.checkBoxIncludePrereqs.Visible = bShow;
			this.checkBoxIncludeDependencies.Enabled = bShow;
			this.checkBoxIncludeDependencies.Visible = bShow;
			this.groupBoxRelationship.Visible = bShow;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( DownloadPatchesForm ) );
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.radioButtonAllPatches = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.patchList = new CyviVia.ManagementSuite.WinConsole.WinConsoleListView();
			this.buttonDownload = new System.Windows.Forms.Button();
			this.radioButtonRequiredPatches = new System.Windows.Forms.RadioButton();
			this.checkBoxIncludeDependencies = new System.Windows.Forms.CheckBox();
			this.groupBoxRelationship = new System.Windows.Forms.GroupBox();
			this.checkBoxIncludePrereqs = new System.Windows.Forms.CheckBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBoxRelationship.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// maximizeButton
			// 
			resources.ApplyResources(this.maximizeButton, "maximizeButton");
			this.maximizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.ORANGE;
			// 
			// closeButton
			// 
			resources.ApplyResources(this.closeButton, "closeButton");
			this.closeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.ORANGE;
			// 
			// minimizeButton
			// 
			resources.ApplyResources(this.minimizeButton, "minimizeButton");
			this.minimizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.ORANGE;
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.Click+= new System.EventHandler(this.buttonHelp_Click);
			// 
			// radioButtonAllPatches
			// 
			resources.ApplyResources(this.radioButtonAllPatches, "radioButtonAllPatches");
			this.radioButtonAllPatches.Name = "radioButtonAllPatches";
			this.radioButtonAllPatches.CheckedChanged += new System.EventHandler(this.radioButtonAllPatches_CheckedChanged);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// patchList
			// 
			this.patchList.AcceptsKeyboardInput = true;
			this.patchList.AllowDrop = true;
			resources.ApplyResources(this.patchList, "patchList");
			this.patchList.CanDiscover = false;
			this.patchList.CanKeyboardPaste = true;
			this.patchList.ColumnSorting = true;
			this.patchList.DataMember = null;
			this.patchList.DataSource = null;
			this.patchList.DoSearch = false;
			this.patchList.FullRowSelect = true;
			this.patchList.HeaderImageList = null;
			this.patchList.HideContextMenu = false;
			this.patchList.HideSelection = false;
			this.patchList.IsAgentList = false;
			this.patchList.LabelEdit = true;
			this.patchList.Name = "patchList";
			this.patchList.SearchColumn = 0;
			this.patchList.SearchCriteria = null;
			this.patchList.ShowAllOnEmptySearch = true;
			this.patchList.ShowAllOnEmptySearchEnabled = false;
			this.patchList.SortAscending = true;
			this.patchList.SortColumn = 0;
			this.patchList.SortColumnColor = System.Drawing.Color.FromArgb(((System.Byte)(245)), ((System.Byte)(245)), ((System.Byte)(245)));
			this.patchList.TreeView = null;
			this.patchList.UseCompatibleStateImageBehavior = false;
			this.patchList.View = System.Windows.Forms.View.Details;
			this.patchList.SelectedIndexChanged+= new System.EventHandler(this.patchList_SelectedIndexChanged);
			// 
			// buttonDownload
			// 
			resources.ApplyResources(this.buttonDownload, "buttonDownload");
			this.buttonDownload.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonDownload.Name = "buttonDownload";
			this.buttonDownload.Click+= new System.EventHandler(this.buttonDownload_Click);
			// 
			// radioButtonRequiredPatches
			// 
			resources.ApplyResources(this.radioButtonRequiredPatches, "radioButtonRequiredPatches");
			this.radioButtonRequiredPatches.Checked = true;
			this.radioButtonRequiredPatches.Name = "radioButtonRequiredPatches";
			this.radioButtonRequiredPatches.TabStop = true;
			this.radioButtonRequiredPatches.CheckedChanged += new System.EventHandler(this.radioButtonRequiredPatches_CheckedChanged);
			// 
			// checkBoxIncludeDependencies
			// 
			resources.ApplyResources(this.checkBoxIncludeDependencies, "checkBoxIncludeDependencies");
			this.checkBoxIncludeDependencies.Name = "checkBoxIncludeDependencies";
			this.checkBoxIncludeDependencies.CheckedChanged += new System.EventHandler(this.checkBoxIncludeDependencies_CheckedChanged);
			// 
			// groupBoxRelationship
			// 
			resources.ApplyResources(this.groupBoxRelationship, "groupBoxRelationship");
			this.groupBoxRelationship.Controls.Add(this.checkBoxIncludeDependencies);
			this.groupBoxRelationship.Controls.Add(this.checkBoxIncludePrereqs);
			this.groupBoxRelationship.Name = "groupBoxRelationship";
			this.groupBoxRelationship.TabStop = false;
			// 
			// checkBoxIncludePrereqs
			// 
			resources.ApplyResources(this.checkBoxIncludePrereqs, "checkBoxIncludePrereqs");
			this.checkBoxIncludePrereqs.Name = "checkBoxIncludePrereqs";
			this.checkBoxIncludePrereqs.CheckedChanged += new System.EventHandler(this.radioButtonAllPatches_CheckedChanged);
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.radioButtonRequiredPatches);
			this.groupBox1.Controls.Add(this.radioButtonAllPatches);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// DownloadPatchesForm
			// 
			this.AcceptButton = this.buttonDownload;
			resources.ApplyResources( this, "$this" );
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.groupBoxRelationship);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.patchList);
			this.Controls.Add(this.buttonDownload);
			this.ForeColor = System.Drawing.SystemColors.WindowText;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DownloadPatchesForm";
			this.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.ORANGE;
			this.Load+= new System.EventHandler(this.DownloadPatchesForm_Load);
			this.HelpRequested+= new System.Windows.Forms.HelpEventHandler(this.ScheduleRepairForm_HelpRequested);
			this.Controls.SetChildIndex(this.buttonDownload, 0);
			this.Controls.SetChildIndex(this.patchList, 0);
			this.Controls.SetChildIndex(this.label1, 0);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			this.Controls.SetChildIndex(this.buttonHelp, 0);
			this.Controls.SetChildIndex(this.groupBoxRelationship, 0);
			this.Controls.SetChildIndex(this.groupBox1, 0);
			this.Controls.SetChildIndex(this.maximizeButton, 0);
			this.Controls.SetChildIndex(this.closeButton, 0);
			this.Controls.SetChildIndex(this.minimizeButton, 0);
			this.groupBoxRelationship.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Event Handlers

		private void buttonHelp_Click( object sender, EventArgs e )
		{
			HelpApi.Help.ShowHelp( HelpIDs.IDH_PATCH_DOWNLOAD_PATCHES );
		}

		private void ScheduleRepairForm_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			HelpApi.Help.ShowHelp( HelpIDs.IDH_PATCH_DOWNLOAD_PATCHES );
		}

		/// <summary>
		/// Download has DialogResult OK, so clicking it closes the dialog. When the helper returns
		/// no progress form, setting None keeps the dialog open.
		/// </summary>
		public void buttonDownload_Click( object sender, EventArgs e )
		{
			_progressForm = _repairForm.HandleDownload( patchList );
			if(_progressForm == null)
			{
				this.DialogResult = DialogResult.None;
				return;
			}
		}

		/// <summary>
		/// 
		/// </summary>
		/// <returns>Returns the result from displaying the current form as a dialog box.</returns>
		public new System.Windows.Forms.DialogResult ShowDialog()
		{
			DialogResult dres = base.ShowDialog();
			if ( _progressForm != null )
			{
				_progressForm.Focus();
			}
			return dres;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets whether the prereqs / relations section of the UI is visible.
		/// </summary>
		public bool RelationsOptionsVisible
		{
			// True only when all three relationship controls report visible. A control's Visible
			// getter also reflects its parents, so this reads false before the form is shown.
			get { return checkBoxIncludePrereqs.Visible && checkBoxIncludeDependencies.Visible && groupBoxRelationship.Visible; }
		}


		public bool IncludePreReqs
		{
			get
			{
				return checkBoxIncludePrereqs.Checked;
			}
			set
			{
				checkBoxIncludePrereqs.Checked = value;
			}
		}

		public bool IncludeDependencies
		{
			get
			{
				return checkBoxIncludeDependencies.Checked;
			}
			set
			{
				checkBoxIncludeDependencies.Checked = value;
			}
		}

		/// <summary>
		/// Reading maps the Required radio button to RequiredPatchesOnly and anything else to
		/// AllAssociatedPatches. Setting any value other than RequiredPatchesOnly checks All, and
		/// the radio change reloads the list.
		/// </summary>
		public ScheduleRepairHelper.PatchDisplayOption SelectedPatchDisplayOption
		{
			get
			{
				if(radioButtonRequiredPatches.Checked)
					return ScheduleRepairHelper.PatchDisplayOption.RequiredPatchesOnly;
				else
					return ScheduleRepairHelper.PatchDisplayOption.AllAssociatedPatches;
			}
			set
			{
				if(value == ScheduleRepairHelper.PatchDisplayOption.RequiredPatchesOnly)
					radioButtonRequiredPatches.Checked = true;
				else
					radioButtonAllPatches.Checked = true;
			}
		}


		/// <summary>
		/// Builds a new list of the TreeNode behind every row, not just the selected ones.
		/// </summary>
		public ArrayList PatchList
		{
			get
			{
				ArrayList patches = new ArrayList();
				foreach(WinConsoleListViewItem item in patchList.Items )
				{
					patches.Add(item.TreeNode);
				}
				return patches;
			}
		}

		#endregion

		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.Button buttonCancel;
		/// <summary>
		/// Reads the current radio and check box states on each call, so every change handler
		/// reloads with the latest options.
		/// </summary>
		private void loadPatchList()
		{
			_repairForm.LoadPatchList( patchList, radioButtonRequiredPatches.Checked, checkBoxIncludePrereqs.Checked, checkBoxIncludeDependencies.Checked);
		}
		private System.ComponentModel.Container components;

	    private void radioButtonRequiredPatches_CheckedChanged(object sender, System.EventArgs e)
	    {
			loadPatchList();
		}

		private void DownloadPatchesForm_Load(object sender, System.EventArgs e)
		{
			// Columns are added before the rows are loaded, and ShowNothing is passed as the
			// column choice.
			_repairForm.AddColumns( patchList, ScheduleRepairHelper.PatchColumnToShowEnum.ShowNothing);
			_repairForm.LoadPatchList( patchList, radioButtonRequiredPatches.Checked, checkBoxIncludePrereqs.Checked, checkBoxIncludeDependencies.Checked);  
		}

		private void patchList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Download is enabled only while at least one row is selected.
			buttonDownload.Enabled = this.patchList.SelectedIndices.Count > 0;
		}

		private void checkBoxIncludePrereqs_CheckedChanged(object sender, System.EventArgs e)
		{
			loadPatchList();
		}

		private void radioButtonAllPatches_CheckedChanged(object sender, System.EventArgs e)
		{
			loadPatchList();
		}

		private void checkBoxIncludeDependencies_CheckedChanged(object sender, System.EventArgs e)
		{
			loadPatchList();
		}
		/// <summary>
		/// Null until a download click gets a progress form back from the helper; ShowDialog
		/// focuses it when it is set.
		/// </summary>
		public ProgressForm _progressForm;
		public System.Windows.Forms.Button buttonDownload;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.RadioButton radioButtonRequiredPatches;
		public System.Windows.Forms.RadioButton radioButtonAllPatches;
		public CyviVia.ManagementSuite.WinConsole.WinConsoleListView patchList;
		private System.Windows.Forms.CheckBox checkBoxIncludeDependencies;
		private System.Windows.Forms.GroupBox groupBoxRelationship;
		private System.Windows.Forms.CheckBox checkBoxIncludePrereqs;
		private System.Windows.Forms.GroupBox groupBox1;
	}
}
