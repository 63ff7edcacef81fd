/*
 * Edits the ordered list of patch commands for either install or uninstall; the ControlType passed
 * to the constructor decides which list is edited and whether the uninstall checkboxes are shown.
 * LoadData fills the left list with one row per PatchCommand, and each row's Tag holds that
 * command. Selecting a row runs ReloadCommandDetails. That method first writes back any script or
 * registry editor contents for the command shown before, then shows one of three editors: the
 * script editor, the registry sub-panel, or a name/value argument grid. Edits in the argument grid
 * go straight into each PatchCommandArg. UpdateData writes the selected command's editor state
 * back and stores the list in the PatchXML in display order, or stores null when repair or
 * uninstall is turned off.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GlacialComponents.Controls;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.XML;
using CyviVia.ManagementSuite.WinConsole.Help;

namespace CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls
{
	/// <summary>
	/// Summary description for CommandsControl.
	/// </summary>
	[System.ComponentModel.DesignerCategory( "UserControl" )]
	public class CommandsControl: PatchPropertyControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.Windows.Forms.CheckBox chkBoxOriginalPatchRequired;
		private System.Windows.Forms.CheckBox chkBoxUninstallable;
		private System.Windows.Forms.Label label27;
		private System.Windows.Forms.Label label28;
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Button buttonMoveDown;
		private System.Windows.Forms.Button buttonMoveUp;
		private System.Windows.Forms.Button buttonRemove;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Label labelInstallDescription;
		private System.Windows.Forms.ErrorProvider errorProvider1;
		private System.Windows.Forms.ErrorProvider errorProvider2;
		private GlacialList			glacialListCommands;
		private GlacialList			glacialListCommandDetails;
		private System.Windows.Forms.Label	labelDoubleClickExplanation;
		private System.Windows.Forms.Label		CommandsLabel;
		/// <summary>
		/// Set only by the typed constructor; the logic below reads the base class's Type property
		/// instead.
		/// </summary>
		private ControlType		_controlType;
		private System.Windows.Forms.Panel panelCommandArguments;
		/// <summary>
		/// Editor shown in place of panelCommandArguments when the selected command's Type contains
		/// "WriteRegistryValue".
		/// </summary>
		private RegistrySubPanel panelRegistry;
		/// <summary>
		/// Editor shown for script commands; CommandsControl_Load hides it until such a command is
		/// selected.
		/// </summary>
		private ScriptEditorControl scriptEditorControl1;

		private void Init()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			helpID				= HelpIDs.PatchManagement_NewPatchWizard_Install;
			// Hover events must be on, or glacialListCommandDetails_HoverEvent never runs and the
			// argument grid shows no tooltips.
			glacialListCommandDetails.HoverEvents  = true;
			scriptEditorControl1.ScriptType = ScriptEditorControl.ScriptTypeEnum.Repair;
		}
		/// <summary>
		/// Command whose script or registry editor contents are on screen and not yet written back;
		/// ReloadCommandDetails flushes it into the command and then clears it before loading the
		/// next selection.
		/// </summary>
		private CyviVia.ManagementSuite.PatchBiz.PatchCommand previousPatchCommand;

		
		/// <summary>
		/// Mirrors the checkbox, so setting it to a new value also runs
		/// chkBoxUninstallable_CheckedChanged and enables or disables the editing controls.
		/// </summary>
		public bool CanBeUninstalled
		{
			get{ return chkBoxUninstallable.Checked; }
			set{ chkBoxUninstallable.Checked = value; }

		}
		public bool UninstallRequiresOriginalPatch
		{
			get{ return chkBoxOriginalPatchRequired.Checked; }
			set{ chkBoxOriginalPatchRequired.Checked = value; }

		}
		// This constructor is used by the winform designer for generating the appropriate code
		public CommandsControl()
		{
			// Leaves the labels and checkbox visibility at their designer defaults, because no
			// ControlType is applied.
			Init();
		}
		public CommandsControl(ControlType type):base(type)
		{
			Init();
			_controlType = type;
			// Only the two patch types are handled; any other value keeps the designer text and
			// visibility.
			switch(type)
			{
				case ControlType.PatchInstall:
					CommandsLabel.Text = PatchResources.GetString("CommandsLabel.Install");
					// The uninstall checkboxes mean nothing for the install list, so they are
					// hidden.
					chkBoxUninstallable.Visible = false;
					chkBoxOriginalPatchRequired.Visible = false;
					labelInstallDescription.Text = PatchResources.GetString("CommandsControl.InstallDescription");
					break;
				case ControlType.PatchUninstall:
					CommandsLabel.Text = PatchResources.GetString("CommandsLabel.Uninstall");
					chkBoxUninstallable.Visible = true;
					chkBoxOriginalPatchRequired.Visible = true;
					labelInstallDescription.Text = PatchResources.GetString("CommandsControl.UninstallDescription");
					break;
			}
		}



		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommandsControl));
			GlacialComponents.Controls.GLColumn ColumnCommands = new GlacialComponents.Controls.GLColumn();
			GlacialComponents.Controls.GLColumn ColumnName = new GlacialComponents.Controls.GLColumn();
			GlacialComponents.Controls.GLColumn ColumnValue = new GlacialComponents.Controls.GLColumn();
			this.chkBoxOriginalPatchRequired = new System.Windows.Forms.CheckBox();
			this.chkBoxUninstallable = new System.Windows.Forms.CheckBox();
			this.labelDoubleClickExplanation = new System.Windows.Forms.Label();
			this.label27 = new System.Windows.Forms.Label();
			this.label28 = new System.Windows.Forms.Label();
			this.CommandsLabel = new System.Windows.Forms.Label();
			this.buttonMoveDown = new System.Windows.Forms.Button();
			this.buttonMoveUp = new System.Windows.Forms.Button();
			this.buttonRemove = new System.Windows.Forms.Button();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.labelInstallDescription = new System.Windows.Forms.Label();
			this.glacialListCommands = new GlacialComponents.Controls.GlacialList();
			this.glacialListCommandDetails = new GlacialComponents.Controls.GlacialList();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.errorProvider2 = new System.Windows.Forms.ErrorProvider(this.components);
			this.panelCommandArguments = new System.Windows.Forms.Panel();
			this.scriptEditorControl1 = new CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls.ScriptEditorControl();
			this.panelRegistry = new CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls.RegistrySubPanel();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider2)).BeginInit();
			this.panelCommandArguments.SuspendLayout();
			this.SuspendLayout();
			// 
			// chkBoxOriginalPatchRequired
			// 
			resources.ApplyResources(this.chkBoxOriginalPatchRequired, "chkBoxOriginalPatchRequired");
			this.chkBoxOriginalPatchRequired.Name = "chkBoxOriginalPatchRequired";
			// 
			// chkBoxUninstallable
			// 
			this.chkBoxUninstallable.Checked = true;
			this.chkBoxUninstallable.CheckState = System.Windows.Forms.CheckState.Checked;
			resources.ApplyResources(this.chkBoxUninstallable, "chkBoxUninstallable");
			this.chkBoxUninstallable.Name = "chkBoxUninstallable";
			this.chkBoxUninstallable.CheckedChanged += new System.EventHandler(this.chkBoxUninstallable_CheckedChanged);
			// 
			// labelDoubleClickExplanation
			// 
			resources.ApplyResources(this.labelDoubleClickExplanation, "labelDoubleClickExplanation");
			this.labelDoubleClickExplanation.Name = "labelDoubleClickExplanation";
			// 
			// label27
			// 
			resources.ApplyResources(this.label27, "label27");
			this.label27.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label27.Name = "label27";
			// 
			// label28
			// 
			resources.ApplyResources(this.label28, "label28");
			this.label28.Name = "label28";
			// 
			// CommandsLabel
			// 
			resources.ApplyResources(this.CommandsLabel, "CommandsLabel");
			this.CommandsLabel.Name = "CommandsLabel";
			// 
			// buttonMoveDown
			// 
			resources.ApplyResources(this.buttonMoveDown, "buttonMoveDown");
			this.buttonMoveDown.Name = "buttonMoveDown";
			this.buttonMoveDown.Click += new System.EventHandler(this.buttonMoveDown_Click);
			// 
			// buttonMoveUp
			// 
			resources.ApplyResources(this.buttonMoveUp, "buttonMoveUp");
			this.buttonMoveUp.Name = "buttonMoveUp";
			this.buttonMoveUp.Click += new System.EventHandler(this.buttonMoveUp_Click);
			// 
			// buttonRemove
			// 
			resources.ApplyResources(this.buttonRemove, "buttonRemove");
			this.buttonRemove.Name = "buttonRemove";
			this.buttonRemove.Click += new System.EventHandler(this.buttonRemoveCommand_Click);
			// 
			// buttonAdd
			// 
			resources.ApplyResources(this.buttonAdd, "buttonAdd");
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.Click += new System.EventHandler(this.buttonAddCommand_Click);
			// 
			// labelInstallDescription
			// 
			resources.ApplyResources(this.labelInstallDescription, "labelInstallDescription");
			this.labelInstallDescription.Name = "labelInstallDescription";
			// 
			// glacialListCommands
			// 
			resources.ApplyResources(this.glacialListCommands, "glacialListCommands");
			this.glacialListCommands.AutoHeight = false;
			this.glacialListCommands.BackColor = System.Drawing.SystemColors.ControlLightLight;
			ColumnCommands.Name = "ColumnCommands";
			ColumnCommands.Text = "Commands";
			ColumnCommands.Width = 300;
			this.glacialListCommands.Columns.AddRange(new GlacialComponents.Controls.GLColumn[] {
            ColumnCommands});
			this.glacialListCommands.ControlStyle = GlacialComponents.Controls.GLControlStyles.XP;
			this.glacialListCommands.GridLineStyle = GlacialComponents.Controls.GLGridLineStyles.gridNone;
			this.glacialListCommands.HeaderHeight = 0;
			this.glacialListCommands.HeaderVisible = false;
			this.glacialListCommands.HotTrackingColor = System.Drawing.Color.LightGray;
			this.glacialListCommands.ImageList = null;
			this.glacialListCommands.ItemHeight = 17;
			this.glacialListCommands.Name = "glacialListCommands";
			this.glacialListCommands.SelectedTextColor = System.Drawing.Color.White;
			this.glacialListCommands.SelectionColor = System.Drawing.Color.DarkBlue;
			this.glacialListCommands.ShowFocusRect = true;
			this.glacialListCommands.UnfocusedSelectionColor = System.Drawing.SystemColors.Control;
			this.glacialListCommands.ItemChangedEvent += new GlacialComponents.Controls.GLChangedEventHandler(this.glacialListCommands_ItemChangedEvent);
			this.glacialListCommands.SelectedIndexChanged += new GlacialComponents.Controls.GlacialList.ClickedEventHandler(this.glacialListCommands_SelectedIndexChanged);
			// 
			// glacialListCommandDetails
			// 
			resources.ApplyResources(this.glacialListCommandDetails, "glacialListCommandDetails");
			this.glacialListCommandDetails.BackColor = System.Drawing.SystemColors.ControlLightLight;
			ColumnName.Name = "ColumnName";
			ColumnName.Text = "Name";
			ColumnName.Width = 185;
			ColumnValue.ActivatedEmbeddedType = GlacialComponents.Controls.Common.ActivatedEmbeddedTypes.Control;
			ColumnValue.Name = "ColumnValue";
			ColumnValue.Text = "Value";
			ColumnValue.Width = 310;
			this.glacialListCommandDetails.Columns.AddRange(new GlacialComponents.Controls.GLColumn[] {
            ColumnName,
            ColumnValue});
			this.glacialListCommandDetails.ControlStyle = GlacialComponents.Controls.GLControlStyles.XP;
			this.glacialListCommandDetails.GridLineStyle = GlacialComponents.Controls.GLGridLineStyles.gridNone;
			this.glacialListCommandDetails.HeaderHeight = 22;
			this.glacialListCommandDetails.HotTrackingColor = System.Drawing.Color.LightGray;
			this.glacialListCommandDetails.ImageList = null;
			this.glacialListCommandDetails.ItemHeight = 17;
			this.glacialListCommandDetails.Name = "glacialListCommandDetails";
			this.glacialListCommandDetails.SelectedTextColor = System.Drawing.Color.White;
			this.glacialListCommandDetails.SelectionColor = System.Drawing.Color.DarkBlue;
			this.glacialListCommandDetails.ShowFocusRect = true;
			this.glacialListCommandDetails.UnfocusedSelectionColor = System.Drawing.SystemColors.Control;
			this.glacialListCommandDetails.ItemChangedEvent += new GlacialComponents.Controls.GLChangedEventHandler(this.glacialListCommandDetails_ItemChangedEvent);
			this.glacialListCommandDetails.HoverEvent += new GlacialComponents.Controls.GlacialList.HoverEventDelegate(this.glacialListCommandDetails_HoverEvent);
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			resources.ApplyResources(this.errorProvider1, "errorProvider1");
			// 
			// errorProvider2
			// 
			this.errorProvider2.ContainerControl = this;
			resources.ApplyResources(this.errorProvider2, "errorProvider2");
			// 
			// panelCommandArguments
			// 
			resources.ApplyResources(this.panelCommandArguments, "panelCommandArguments");
			this.panelCommandArguments.Controls.Add(this.scriptEditorControl1);
			this.panelCommandArguments.Controls.Add(this.label28);
			this.panelCommandArguments.Controls.Add(this.label27);
			this.panelCommandArguments.Controls.Add(this.labelDoubleClickExplanation);
			this.panelCommandArguments.Controls.Add(this.glacialListCommandDetails);
			this.panelCommandArguments.Name = "panelCommandArguments";
			// 
			// scriptEditorControl1
			// 
			resources.ApplyResources(this.scriptEditorControl1, "scriptEditorControl1");
			this.scriptEditorControl1.Description = "";
			this.scriptEditorControl1.Name = "scriptEditorControl1";
			this.scriptEditorControl1.ReadOnly = false;
			this.scriptEditorControl1.Script = "";
			this.scriptEditorControl1.ShowDescription = false;
			// 
			// panelRegistry
			// 
			resources.ApplyResources(this.panelRegistry, "panelRegistry");
			this.panelRegistry.Name = "panelRegistry";
			// 
			// CommandsControl
			// 
			this.Controls.Add(this.panelCommandArguments);
			this.Controls.Add(this.chkBoxUninstallable);
			this.Controls.Add(this.glacialListCommands);
			this.Controls.Add(this.labelInstallDescription);
			this.Controls.Add(this.chkBoxOriginalPatchRequired);
			this.Controls.Add(this.CommandsLabel);
			this.Controls.Add(this.buttonMoveDown);
			this.Controls.Add(this.buttonMoveUp);
			this.Controls.Add(this.buttonRemove);
			this.Controls.Add(this.buttonAdd);
			this.Controls.Add(this.panelRegistry);
			this.Name = "CommandsControl";
			this.Load += new System.EventHandler(this.CommandsControl_Load);
			this.VisibleChanged += new System.EventHandler(this.CommandsControl_VisibleChanged);
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider2)).EndInit();
			this.panelCommandArguments.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		//
		// glacialListCommands Event Handlers
		//
		private void glacialListCommands_ItemChangedEvent(object source, GLChangedEventArgs e)
		{
			// Reloads the details pane only when a command row is actually selected; a change to
			// an unselected row leaves the pane alone.
			if((e != null) && (e.Item != null))
			{
				GLItem item = e.Item as GLItem;
				CyviVia.ManagementSuite.PatchBiz.PatchCommand patchCommand = item.Tag as CyviVia.ManagementSuite.PatchBiz.PatchCommand;
				if(glacialListCommands.SelectedIndicies.Count > 0)
				{
					int currentCommandIndex = (int)(glacialListCommands.SelectedIndicies[0]);
					if(currentCommandIndex > -1)
					{
						ReloadCommandDetails();
					}
				}
			}
		}
		private void glacialListCommands_SelectedIndexChanged(object source, GlacialComponents.Controls.GLClickEventArgs e)
		{
			// An ItemIndex of -1 means the click hit no row, so the details pane stays as it is.
			if(e.ItemIndex != -1) ReloadCommandDetails();
		}

		private void buttonMoveUp_Click(object sender, System.EventArgs e)
		{
			if(glacialListCommands.SelectedItems.Count > 0)
			{
				int rowIndex = glacialListCommands.Items.IndexOf(glacialListCommands.SelectedItems[0]);
				// A value below 1 covers both the first row and a selection that IndexOf could not
				// find (-1).
				if(rowIndex < 1) return;  // nothing to do
				//
				// Save the Selected Row
				//
				GLItem tempItem = glacialListCommands.Items[rowIndex];
				// Swaps the GLItem objects themselves, so Tag and selection move with the row. For
				// example, rows A,B,C with C selected (index 2) become A,C,B, and UpdateData later
				// saves that order.
				glacialListCommands.Items[rowIndex] = glacialListCommands.Items[rowIndex - 1];
				glacialListCommands.Items[rowIndex - 1] = tempItem;
				glacialListCommands.Invalidate(true);
			}
		}

		private void buttonMoveDown_Click(object sender, System.EventArgs e)
		{
			if(glacialListCommands.SelectedItems.Count > 0)
			{
				int rowIndex = glacialListCommands.Items.IndexOf(glacialListCommands.SelectedItems[0]);
				// Stops on the last row. With 3 rows, index 2 gives 4 > 3 and returns, while index
				// 1 gives 3 > 3, which is false, so rows 1 and 2 are swapped.
				if(rowIndex + 2 > glacialListCommands.Items.Count) return;  // nothing to do
				//
				// Get the Selected Row
				//
				GLItem tempItem = glacialListCommands.Items[rowIndex];
				glacialListCommands.Items[rowIndex] = glacialListCommands.Items[rowIndex + 1];
				glacialListCommands.Items[rowIndex + 1] = tempItem;
				glacialListCommands.Invalidate(true);
			}
		}

		private void buttonAddCommand_Click(object sender, System.EventArgs e)
		{
			ChooseCommandType dialog = new ChooseCommandType();
			if(dialog.ShowDialog() == DialogResult.OK)
			{
				// New rows take their text from the dialog's choice, while LoadData uses
				// PatchCommand.DisplayName.
				GLItem item = glacialListCommands.Items.Add(dialog.currentCommand.ToString());
				// Builds a fresh command with default arguments from the chosen command kind; the
				// row's Tag must hold it, or UpdateData would add null.
				PatchCommand patchCommand = PatchCommand.CreatePatchCommand(dialog.currentCommand.TheCommand);
				item.Tag = patchCommand;
				item.Selected = true;
			}
		}

		//
		// command buttons
		//
		private void buttonRemoveCommand_Click(object sender, System.EventArgs e)
		{
			if(glacialListCommands.SelectedItems.Count > 0)
			{
				// The index is captured before removal so that a neighbouring row can be selected
				// afterwards.
				int currentCommandIndex = (int)(glacialListCommands.SelectedIndicies[0]);
				if(glacialListCommands.SelectedItems[0] != null)
				{
					glacialListCommands.Items.Remove(glacialListCommands.SelectedItems[0]);
					// The details grid showed the removed command's arguments, so it is emptied.
					glacialListCommandDetails.Items.Clear();
				}
				// Clamps to the new last row. Removing index 2 of 3 gives Min(2,1) = 1, so the new
				// last row is selected. Removing the only row gives Min(0,-1) = -1, so nothing is
				// selected.
				currentCommandIndex = Math.Min(currentCommandIndex, glacialListCommands.Items.Count-1);
				if(currentCommandIndex >= 0)
				{
					// Selecting a remaining row ends the handler early, which skips the
					// invalidation below.
					glacialListCommands.Items[currentCommandIndex].Selected = true;
					return;
				}
				else
				{
					// With no commands left, the default argument-grid layout is restored in place
					// of a script or registry editor.
					ShowNormalCommandEditingControls();
				}
				glacialListCommands.Invalidate();
				glacialListCommandDetails.Invalidate();
			}
		}

		//
		// glacialListCommandDetails Event Handlers
		//
		private void glacialListCommandDetails_HoverEvent(object source, GLHoverEventArgs e)
		{
			string ToolTipKey = "";
			if ( GlacialComponents.Controls.GLHoverTypes.ITEM == e.HoverType )
			{
				// The Value column always shows one generic description; the Name column looks up
				// a tooltip keyed by "ToolTip." plus the argument name.
				if (1 == e.ColumnIndex)
				{
					ToolTipKey = PatchResources.GetString("ToolTip.ValueDescription");
				}
				else
				{
					// Any lookup failure, such as a bad item index, leaves the tooltip text empty.
					try
					{
						string workString = (source as GlacialList).Items[e.ItemIndex].SubItems[0].Text;
						ToolTipKey = PatchResources.GetStringNoMessage("ToolTip." + workString);
					}
					catch
					{
						//do nothing
					}
				}
				// The tooltip shows even when the control is inactive, but only while an item is
				// hovered.
				toolTip1.ShowAlways = true;				
			}
			else
			{
				toolTip1.ShowAlways = false;
			}
			// When the pointer is not over an item, the empty key clears the tooltip.
			toolTip1.SetToolTip(source as GlacialList, ToolTipKey);
		}
		private void glacialListCommandDetails_ItemChangedEvent(object source, GLChangedEventArgs e)
		{
			if((e != null) && (e.Item != null))
			{
				GLItem item = e.Item as GLItem;
				PatchCommandArg patchArg = item.Tag as PatchCommandArg;
				if(patchArg != null)
				{
					// Copies the edited Value column text into the argument right away, so grid
					// edits reach the command without waiting for UpdateData.
					patchArg.Value = item.SubItems[1].Text;
				}
			}
		}

		//
		// unified Setter / Getter
		//
		public override void SetEditable(bool editable)
		{
			base.SetEditable(editable);
			EnableFields(editable);
		}

		protected void EnableFields(bool editable)
		{
			chkBoxOriginalPatchRequired.Enabled			= editable;
        // The original-patch option stays disabled whatever editable is when the patch has no
        // usable UniqueFilename: null, empty, or starting with "*".
        if( _patchXML != null )
		  {
			  if(	_patchXML.UniqueFilename == null   		   || 
				  _patchXML.UniqueFilename.Length == 0   	   || 
				  _patchXML.UniqueFilename.StartsWith("*") )
			  {
				  chkBoxOriginalPatchRequired.Enabled = false;
			  }
		  }
			chkBoxUninstallable.Enabled			= editable;
			buttonAdd.Enabled					= editable;
			buttonRemove.Enabled				= editable;
			glacialListCommandDetails.Enabled	= editable;
			labelDoubleClickExplanation.Enabled = editable;
			buttonMoveUp.Enabled				= editable;
			buttonMoveDown.Enabled				= editable;
		    panelRegistry.MakeEditable(editable);
			this.scriptEditorControl1.ReadOnly = !editable;

			// The loop above re-enabled controls that an unchecked uninstall box must keep
			// disabled, so its handler is run again to disable them.
			if(editable && this.Type == ControlType.PatchUninstall && chkBoxUninstallable.Checked == false)
			{
				chkBoxUninstallable_CheckedChanged(null, null);
			}
		}
		public override void LoadData(PatchXML patchXML)
		{
			// Everything after this uses _patchXML, so the base call must come first.
			base.LoadData(patchXML);
			if(this.Type == ControlType.PatchInstall)
			{
				LoadData(_patchXML.Commands);
			}
			else
			{
				LoadData(_patchXML.UninstallInfo.Commands);
				this.CanBeUninstalled = _patchXML.UninstallInfo.canBeUninstalled;
				this.UninstallRequiresOriginalPatch = _patchXML.UninstallInfo.requiresOriginalPatch;
				// Uninstall editing is switched off entirely when the patch cannot repair.
				this.Enabled = _patchXML.CanRepair;
			}
		}
		public void LoadData(System.Collections.ArrayList commands)
		{
			// Both lists are cleared first, so a null or empty command list leaves the control
			// empty.
			glacialListCommands.Items.Clear();
			glacialListCommandDetails.Items.Clear();
			if(commands != null)
			{
				foreach(PatchCommand patchCommand in commands)
				{
					GlacialComponents.Controls.GLItem item = glacialListCommands.Items.Add(patchCommand.DisplayName);
					item.Tag = patchCommand;
				}


				if(commands.Count > 0)
				{
					// Selecting the first row brings up its editor at once.
					glacialListCommands.FocusedItem = glacialListCommands.Items[0];
					glacialListCommands.Items[0].Selected = true;
				}
			}
			
		}
		
		public override void UpdateData(bool bIncludePendingChanges)
		{
			// A read-only control writes nothing back, so _patchXML keeps its loaded commands.
			if(Editable == false)
			{
				return;
			}
			System.Collections.ArrayList commands   = new System.Collections.ArrayList();
			foreach(GLItem item in glacialListCommands.Items)
			{
				//if the user is editting a command currently, we need to save the data
				if(glacialListCommands.SelectedItems.Count > 0 && glacialListCommands.SelectedItems[0] == item)
				{
					PatchCommand patchCommand = item.Tag as PatchCommand;
					if(patchCommand.Type.ToLower().Contains("script"))
					{
						// Script text is XML-escaped when stored; ReloadCommandDetails unescapes
						// it when shown.
						patchCommand.SetArgumentValue("ScriptCode", XmlHelper.EscapeText(this.scriptEditorControl1.Script));
					}
					else if(patchCommand.Type.Contains("WriteRegistryValue"))
					{
						this.panelRegistry.UI_To_Args(patchCommand);
					}
					else
					{
						// Arguments are rebuilt from the grid rows in their displayed order,
						// replacing the old list.
						patchCommand.Arguments.Clear();
						foreach(GLItem arg in glacialListCommandDetails.Items)
						{
							PatchCommandArg patchArg = new PatchCommandArg(arg.SubItems[0].Text, arg.SubItems[1].Text);
							//Checking to see if the string is DecryptNa, If so it hasn't been changed. So pass in the original serialized
							//value so when it is written to the agent it will be encrypted.
							if(DataStrings.DecryptNotAvailable == patchArg.Value)
							{
								patchArg.ValueSerialized = (arg.Tag as PatchCommandArg).ValueSerialized;
							}
							
							patchCommand.Arguments.Add(patchArg);
						}
					}
				}
				// Every row is added in display order, which is how Move Up and Move Down reach
				// the saved patch.
				commands.Add(item.Tag as PatchCommand);
			}

			if(this.Type == ControlType.PatchInstall)
			{
				if(_patchXML.CanRepair )
				{
					_patchXML.Commands = commands;
				}
				else
				{
					// A patch that cannot repair stores no install commands.
					_patchXML.Commands = null;
				}
			}
			else
			{
				_patchXML.UninstallInfo.canBeUninstalled = this.chkBoxUninstallable.Checked;
				// Uninstall commands are kept only when both repair and uninstall are allowed.
				// Otherwise both the list and the original-patch flag are reset.
				if(_patchXML.CanRepair && _patchXML.UninstallInfo.canBeUninstalled)
				{
					_patchXML.UninstallInfo.requiresOriginalPatch = this.chkBoxOriginalPatchRequired.Checked;
					_patchXML.UninstallInfo.Commands = commands;
				}
				else
				{
					_patchXML.UninstallInfo.Commands = null;
					_patchXML.UninstallInfo.requiresOriginalPatch = false;
				}
			}
		}

		//
		// form event handlers
		//
		
		private void CommandsControl_Load(object sender, System.EventArgs e)
		{
			this.glacialListCommandDetails.Columns[0].Text = PatchResources.GetString("ColumnHeader.Name");
			this.glacialListCommandDetails.Columns[1].Text = PatchResources.GetString("ColumnHeader.Value");

			// Cells in the Value column are edited through an embedded CommandDetailsTextBox.
			this.glacialListCommandDetails.Columns[1].ActivatedEmbeddedControlTemplate = new CommandDetailsTextBox();
			
			scriptEditorControl1.Hide();
		}
		private void ShowNormalCommandEditingControls()
		{
			this.panelCommandArguments.Show();
			this.labelDoubleClickExplanation.Show();
			glacialListCommandDetails.Show();
			label28.Show();
			label27.Show();
			scriptEditorControl1.Hide();
			this.panelRegistry.Hide();
		}
		/// <summary>
		/// Chooses one of three layouts from the selected command's Type: script editor, registry
		/// panel, or argument grid. With no selection it falls back to the grid.
		/// </summary>
		private void ToggleCommandControlStates()
		{
			if(glacialListCommands.SelectedIndicies.Count > 0)
			{
				int currentCommandIndex = (int)(glacialListCommands.SelectedIndicies[0]);
				PatchCommand patchCommand = glacialListCommands.Items[currentCommandIndex].Tag as PatchCommand;
				if(patchCommand.Type.Contains("Script"))
				{
					this.panelCommandArguments.Show();
					this.panelRegistry.Hide();
					scriptEditorControl1.Show();
					labelDoubleClickExplanation.Hide();
					glacialListCommandDetails.Hide();
					label28.Hide();
					label27.Hide();
				}
				else if(patchCommand.Type.Contains("WriteRegistryValue"))
				{
					panelCommandArguments.Hide();
					this.panelRegistry.Show();
				}
				else
				{
					ShowNormalCommandEditingControls();
				}
			}
			else
			{
				ShowNormalCommandEditingControls();
			}
		}

		private void ReloadCommandDetails()
		{
			// Grid edits were already copied into their arguments by
			// glacialListCommandDetails_ItemChangedEvent, so clearing the grid here loses nothing.
			glacialListCommandDetails.Items.Clear();
			if(previousPatchCommand != null)
			{
				// Flushing must happen before the next command loads, since the script editor and
				// registry panel are reused for every command.
				if(previousPatchCommand.Type.ToLower().Contains("script"))
				{
					previousPatchCommand.SetArgumentValue("ScriptCode", XmlHelper.EscapeText(this.scriptEditorControl1.Script));
				}
				else if(previousPatchCommand.Type.Contains("WriteRegistryValue"))
				{
					this.panelRegistry.UI_To_Args(previousPatchCommand);
				}
				previousPatchCommand = null;
			}
			
			if(glacialListCommands.SelectedIndicies.Count > 0)
			{
				int currentCommandIndex = (int)(glacialListCommands.SelectedIndicies[0]);
				PatchCommand patchCommand = glacialListCommands.Items[currentCommandIndex].Tag as PatchCommand;
				ToggleCommandControlStates();
				if(patchCommand.Type.Contains("Script"))
				{
					// Only the first argument is checked. If its name is not "scriptcode", the
					// editor keeps whatever text it showed before.
					PatchCommandArg arg = patchCommand.Arguments[0] as PatchCommandArg;
					if(arg.Name.ToLower().Equals("scriptcode"))
					{
						this.scriptEditorControl1.Script = XmlHelper.UnescapeText(arg.Value);
					}
				}
				else if(patchCommand.Type.Contains("WriteRegistryValue"))
				{
					panelRegistry.ArgsToUI(patchCommand);
				}
				else
				{
					if(patchCommand.Arguments != null)
					{
						foreach(PatchCommandArg patchArg in patchCommand.Arguments)
						{
							GLItem item = glacialListCommandDetails.Items.Add(patchArg.Name.ToString());
							item.SubItems[1].Text = patchArg.Value == null ? "" : patchArg.Value.ToString();
							item.Tag = patchArg;
						}
					}
					if(glacialListCommandDetails.Items.Count > 0)
					{
						// Selects the first argument row so the grid has a current item.
						glacialListCommandDetails.Items[0].Selected = true;
					}
				}
				// Remembers this command so the next selection change writes its script or
				// registry edits back.
				previousPatchCommand = patchCommand;
			}
			glacialListCommandDetails.Invalidate(true);
		}





		private void chkBoxUninstallable_CheckedChanged(object sender, System.EventArgs e)
		{

			// Every list and button follows the checkbox, so unchecking it locks the whole command
			// list.
			glacialListCommandDetails.Enabled	= chkBoxUninstallable.Checked;
			glacialListCommands.Enabled			= chkBoxUninstallable.Checked;
			buttonAdd.Enabled					= chkBoxUninstallable.Checked;
			buttonRemove.Enabled				= chkBoxUninstallable.Checked;
			buttonMoveDown.Enabled				= chkBoxUninstallable.Checked;
			buttonMoveUp.Enabled				= chkBoxUninstallable.Checked;
			// The original-patch option also needs a usable UniqueFilename; with no patch loaded
			// it follows the checkbox alone.
			chkBoxOriginalPatchRequired.Enabled	= chkBoxUninstallable.Checked && (_patchXML == null ||
				(_patchXML.UniqueFilename != null && _patchXML.UniqueFilename.Length > 0 &&
				!_patchXML.UniqueFilename.StartsWith("*")));
            panelRegistry.MakeEditable(chkBoxUninstallable.Checked);
		}

		private void CommandsControl_VisibleChanged(object sender, System.EventArgs e)
		{
			if(this.Visible)
			{
				ToggleCommandControlStates();	
				if( _patchXML != null )
				{
					this.Enabled = _patchXML.CanRepair;
					// A non-zero repair mode forces the original-patch option off and unchecked.
					// Mode 0 recalculates it and also requires Editable.
					if(_patchXML._patch.repairModeIndex != 0)
					{
						this.chkBoxOriginalPatchRequired.Enabled = false;
						this.chkBoxOriginalPatchRequired.Checked = false;
					}
					else
					{
						chkBoxOriginalPatchRequired.Enabled	= chkBoxUninstallable.Checked && Editable &&
							_patchXML.UniqueFilename != null && _patchXML.UniqueFilename.Length > 0 &&
							!_patchXML.UniqueFilename.StartsWith("*");
					}
				}
			}

		}
	}
}
