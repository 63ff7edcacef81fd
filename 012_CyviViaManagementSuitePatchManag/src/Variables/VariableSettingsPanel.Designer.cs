using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Data.Variables;
using CyviVia.ManagementSuite.Diagnostics;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.UserManagement.Business;
using CyviVia.ManagementSuite.SoftwareDistribution.WinUI;


namespace CyviVia.ManagementSuite.PatchManagement.Variables
{
	public class VariableSettingsPanel : VariablesSettingsPanelBase
	{
		private const string PWD_STRING = "********";
		private VariablesPanelManager pm;
		private bool _originalMakeDefault;
		private bool bEditing;
		private bool unsavedEditorChanges;
		private bool unsavedOverrides;
		private DBAction currentAction;
		private bool m_BogusDefault;
		private bool m_BogusOverride;
		private GenericSettingsPersister _persister = new GenericSettingsPersister("VariableAgentSettingsApplication", "VariableAgentSettingsKey");
		private System.Windows.Forms.Button BtnClearSearch = new Button();
		
		private enum DBAction
		{
			None,
			Add,
			Update,
			Delete,
		}

		#region Designer Controls

		private System.Windows.Forms.Label labelPictureDefaultSetting;
		private System.Windows.Forms.Label DefaultSettingText;
		private System.Windows.Forms.CheckBox checkBoxDefault;
		private System.Windows.Forms.TextBox labelID;
		private System.Windows.Forms.Label labelIDTitle;
		private CyviVia.ManagementSuite.PatchManagement.ConfigurationName configurationName;
		private System.Windows.Forms.Timer animationTimer;
		private System.Windows.Forms.Panel panelExistingVariables;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.TextBox TxtSearch;
		private System.Windows.Forms.Label labelVariableName;
		private System.Windows.Forms.Button buttonRemove;
		private System.Windows.Forms.ListView listViewExistingVariables;
		private System.Windows.Forms.Button BtnCancel;
		private System.Windows.Forms.Panel panelEditor;
		private System.Windows.Forms.ColumnHeader ColName;
		private System.Windows.Forms.ColumnHeader ColDescription;
		private System.Windows.Forms.ColumnHeader ColType;
		private System.Windows.Forms.ColumnHeader ColValue;
		private System.Windows.Forms.ColumnHeader ColDefaultVal;
		private System.Windows.Forms.Label LblVariableEditor;
		private System.Windows.Forms.Label LblEditName;
		private System.Windows.Forms.Label LblEditDescription;
		private System.Windows.Forms.Label LblEditType;
		private System.Windows.Forms.Label LblEditDefaultVal;
		private System.Windows.Forms.Label LblEditValue;
		private System.Windows.Forms.ListBox LBoxValExisting;
		private System.Windows.Forms.ComboBox CBoxEditType;
		private System.Windows.Forms.TextBox TxtEditDefaultVal;
		private System.Windows.Forms.TextBox TxtEditDescription;
		private System.Windows.Forms.TextBox TxtEditValue;
		private System.Windows.Forms.TextBox TxtEditName;
		private System.Windows.Forms.Button BtnCommit;
		private System.Windows.Forms.CheckBox ChkShowOnlyOverridden;
		private System.Windows.Forms.Timer searchTimer;
		private System.Windows.Forms.Label LblValExisting;
		private System.Windows.Forms.ErrorProvider ErrName;
		private System.Windows.Forms.ErrorProvider ErrDefaultVal;
		private System.Windows.Forms.Button BtnEdit;
		private System.Windows.Forms.TextBox TxtConfirmVal;
		private System.Windows.Forms.TextBox TxtConfirmDefaultVal;
		private System.Windows.Forms.Label LblConfirmOverride;
		private System.Windows.Forms.Label LblConfirmDefault;
		private System.Windows.Forms.ErrorProvider ErrOverrideVal;
		private System.Windows.Forms.Label LblOverrideHint;
		private System.Windows.Forms.CheckBox ChkShowPreDefined;
		private System.Windows.Forms.Label LblReadOnly;
		private System.Windows.Forms.ToolTip ToolTipBtns;
		private System.ComponentModel.IContainer components;

		#endregion


		public VariableSettingsPanel()
		{
			InitializeComponent();
			CreateClearSearchBtn();
		}

		[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessage")]
		private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wp, IntPtr lp);
		private void CreateClearSearchBtn()
		{
			BtnClearSearch.Name = "BtnClearSearch";
			BtnClearSearch.BackgroundImage = PatchResources2.delete_black;
			BtnClearSearch.BackgroundImageLayout = ImageLayout.Stretch;

			int height = this.TxtSearch.ClientSize.Height;
			BtnClearSearch.Size = new Size(height, height);
			BtnClearSearch.Location = new Point(this.TxtSearch.ClientSize.Width - BtnClearSearch.Width + 1, 0);
			BtnClearSearch.Cursor = Cursors.Default;
			BtnClearSearch.FlatStyle = FlatStyle.Flat;
			BtnClearSearch.FlatAppearance.BorderSize = 0;
			BtnClearSearch.BackColor = this.TxtSearch.BackColor;
			BtnClearSearch.Visible = false;

			BtnClearSearch.AccessibleName = "Clear search";
			BtnClearSearch.AccessibleDescription = "Clear search button";
			ToolTipBtns.SetToolTip(BtnClearSearch, "Clear search");

			BtnClearSearch.Click += new EventHandler(this.BtnClearSearch_Click);
			this.TxtSearch.Controls.Add(BtnClearSearch);
			SendMessage(TxtSearch.Handle, 0xd3, (IntPtr)2, (IntPtr)(BtnClearSearch.Width << 16));
		}

		internal bool MakeDefault
		{
			get
			{
				return _originalMakeDefault || checkBoxDefault.Checked;
			}
		}
		
		protected override string HelpPageString
		{
			get
			{
				return "Variables_Settings";
			}
		}

		public override string TreeNodeName
		{
			get
			{
				return PatchResources2.VariablesBehavior_DialogTitle;
			}
		}

#region OnLoad Saving/Loading Settings
		public override bool OnLoad()
		{
			this.pm = this.PanelManager as VariablesPanelManager;
			this.configurationName.AgentBehavior = this.pm.Behavior;
			this.animationTimer.Enabled = false;

			LoadSettings();

			return true;
		}

		protected override bool OnOkInternal()
		{
			if (unsavedEditorChanges)
			{
				DialogResult result = StyledMessageBox.Show(PatchResources2.VariablesBehavior_SaveMessage, PatchResources2.VariablesBehavior_DialogTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);

				if (result == DialogResult.Yes && !CommitVariable())
					return false;
				else if (result == DialogResult.Cancel)
					return false;
			}
			
			SaveSettings();
			this.pm.Behavior.Default = MakeDefault;

			return true;
		}

		public bool OnCancel()
		{
			if (unsavedEditorChanges)
			{
				DialogResult result = StyledMessageBox.Show(PatchResources2.VariablesBehavior_CancelMessage, PatchResources2.VariablesBehavior_DialogTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);

				if (result == DialogResult.No)
					return false;
			}

			if (unsavedOverrides)
			{
				DialogResult result = StyledMessageBox.Show(PatchResources2.VariablesBehavior_CancelMessage_Overrides, PatchResources2.VariablesBehavior_DialogTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);

				if (result == DialogResult.No)
					return false;
			}

			return true;
		}

		private int? _originalConsoleUserIdn = -1;
		private void LoadSettings()
		{
			if (this.pm.Behavior.ID > 0)
			{
				this.labelID.Text = this.pm.Behavior.Guid;
			}
			else
			{
				this.labelID.Hide();
				this.labelIDTitle.Hide();
			}

			if (pm.Behavior.Default)
			{
				_originalMakeDefault = true;
				this.checkBoxDefault.Checked = true;
				this.checkBoxDefault.Visible = false;
				this.labelPictureDefaultSetting.Visible = true;
				this.DefaultSettingText.Visible = true;
			}
			else
			{
				checkBoxDefault.Enabled = ResolutionFactory.CheckRights(new DALSALORRights[1]);
				this.checkBoxDefault.Checked = false;
				this.checkBoxDefault.Visible = true;
				this.labelPictureDefaultSetting.Visible = false;
				this.DefaultSettingText.Visible = false;
			}

			_originalConsoleUserIdn = this.pm.Behavior.OwnerID;

			// Restore GUI
			_persister.Load();
			_persister.LoadColumnInfo(listViewExistingVariables);

			ChkShowOnlyOverridden.Checked = _persister.GetBoolSetting("OnlyShowOverridden", false);
			ChkShowPreDefined.Checked = _persister.GetBoolSetting("ShowPreDefined", true);

			panelExistingVariables.Height = panelEditor.Height;

			// Load variables, check overrides and display
			List<Variable> vars = varApi.GetAllVariables();
			foreach (Variable var in vars)
			{
				allVars.Add(var.ID, var);
			}
			
			LoadVariableOverrides();

			FilterListviewExistingVariables();
		}

		private void SaveSettings()
		{
			// Save only GUI here since variables are not managed in OK/Cancel
			_persister.AddSetting("OnlyShowOverridden", ChkShowOnlyOverridden.Checked);
			_persister.AddSetting("ShowPreDefined", ChkShowPreDefined.Checked);

			_persister.SaveColumnInfo(listViewExistingVariables);
			_persister.Save();

			SaveVariableOverrides();
		}

		protected override bool ValidateFields()
		{
			return true;
		}
		#endregion OnLoad Saving/Loading Settings

#region Private Methods
		private void LoadVariableOverrides()
		{
			Dictionary<string, string> overrides = CyviVia.ManagementSuite.Data.Variables.Variables.GetOverridesFromAgentBehavior(this.pm.Behavior);

			foreach (var keyVal in overrides)
			{
				string name = keyVal.Key;
				string overrideVal = keyVal.Value;

				Variable foundVar = allVars.Values.FirstOrDefault(v => v.Name == name);
				if (foundVar != null)
				{
					foundVar.OverrideValue = overrideVal;
				}
				else
				{
					RollingLog.Log("VariableSettings.Load: (" + this.pm.Behavior.Guid + ") The overriden variable '" + name + "' does not exist in the database. Will not restore the override.");
				}
			}
		}

		private void SaveVariableOverrides()
		{
			var overrides = allVars.Values.Where(v => !string.IsNullOrEmpty(v.OverrideValue));

			CyviVia.ManagementSuite.Data.Variables.Variables.SerializeOverrides(overrides, this.pm.Behavior);
		}

		private int sortColumn = -1;
		private CyviVia.ManagementSuite.Data.Variables.Variables varApi = new CyviVia.ManagementSuite.Data.Variables.Variables();
		private Dictionary<int, Variable> allVars = new Dictionary<int, Variable>();


		private void FilterListviewExistingVariables()
		{
			listViewExistingVariables.Items.Clear();
			SelectivelyEnableEditRemoveBtns();

			IEnumerable<Variable> filteredList = allVars.Values;

			if (ChkShowOnlyOverridden.Checked)
			{
				filteredList = filteredList.Where(v => !string.IsNullOrEmpty(v.OverrideValue));
			}

			if (!ChkShowPreDefined.Checked)
			{
				filteredList = filteredList.Where(v => !v.IsReadOnly);
			}


			if (TxtSearch.Text.Length > 0)
			{
				string txtBoxLower = TxtSearch.Text.ToLower();

				// Sensitive values are not searched
				filteredList = filteredList.Where(v =>
					v.Name.ToLower().Contains(txtBoxLower) ||
					(v.Description ?? "").ToLower().Contains(txtBoxLower) ||
					varTypeToStr(v.Type).ToLower().Contains(txtBoxLower) ||
					v.Type != VariableType.Sensitive && ((v.DefaultValue ?? "").ToLower().Contains(txtBoxLower) || (v.OverrideValue ?? "").ToLower().Contains(txtBoxLower)));
			}

			PopulateVariablesList(filteredList);
		}

		private void PopulateVariablesList(IEnumerable<Variable> varList)
		{
			if (varList != null)
			{
				foreach (Variable var in varList)
				{
					if (var.ID < 0 || String.IsNullOrEmpty(var.Name))
					{
						RollingLog.Log($"VariableSettings.PopulateList: Invalid variable idn {var.ID} or name {var.Name}.");
						continue;
					}

					ListViewItem item = new ListViewItem();
					item.Text = var.Name;
					item.SubItems.Add(var.Description ?? "");
					try
					{
						string type = varTypeToStr(var.Type);
						string displayStr = (var.IsReadOnly) ? "* " + type : type;
						item.SubItems.Add(displayStr); 
					}
					catch
					{
						RollingLog.Log($"VariableSettings.PopulateList: Idn {var.ID} has invalid type {var.Type}");
						continue;
					}

					if (var.Type == VariableType.Sensitive)
					{
						item.SubItems.Add(String.IsNullOrEmpty(var.DefaultValue) ? "" : PWD_STRING);
						item.SubItems.Add(String.IsNullOrEmpty(var.OverrideValue) ? "" : PWD_STRING);
					}
					else
					{
						item.SubItems.Add(var.DefaultValue ?? "");
						item.SubItems.Add(var.OverrideValue ?? "");
					}

					item.Tag = var;
					listViewExistingVariables.Items.Add(item);
				}
			}
		}
#endregion Private Methods

#region Event Handlers

#region Editor animation methods

		private void animationTimer_Tick(object sender, EventArgs e)
		{
			if (bEditing)
			{
				if (panelExistingVariables.Height >= 174)
				{
					panelExistingVariables.Height -= 30;
				}
				else
				{
					this.animationTimer.Enabled = false;
					panelExistingVariables.Height = 174;
					panelExistingVariables.Enabled = false;

					if (this.listViewExistingVariables.SelectedItems.Count > 0)
					{
						this.listViewExistingVariables.SelectedItems[0].EnsureVisible();
					}
				}
			}
			else
			{
				if (panelExistingVariables.Height <= panelEditor.Height)
				{
					panelExistingVariables.Height += 30;
				}
				else
				{
					animationTimer.Enabled = false;
					panelExistingVariables.Height = panelEditor.Height;
					panelExistingVariables.Enabled = true;
				}
			}
		}

		private void searchTimer_Tick(object sender, EventArgs e)
		{
			FilterListviewExistingVariables();
			searchTimer.Enabled = false;
		}
#endregion Editor animation methods

#region Event handlers for panel
		private void BtnClearSearch_Click(object sender, EventArgs e)
		{
			TxtSearch.Clear();
			TxtSearch.Focus();
		}

		private void buttonAdd_Click(object sender, EventArgs e)
		{
			// Prepare editor for adding a new variable
			listViewExistingVariables.SelectedItems.Clear();
			currentAction = DBAction.Add;
			m_BogusDefault = false;
			m_BogusOverride = false;

			TxtEditName.Text = TxtSearch.Text;
			TxtEditName.Enabled = true;
			TxtEditDescription.Text = "";

			CBoxEditType.Tag = VariableType.Static;
			CBoxEditType.Text = varTypeToStr(VariableType.Static);
			CBoxEditType.Enabled = true;

			UnTagUnsavedChanges();

			TxtEditDefaultVal.Text = "";
			TxtEditValue.Text = "";

			LBoxValExisting.Items.Clear();
			EnableDisableExistingListBox(false);

			TxtEditDefaultVal.UseSystemPasswordChar = false;
			TxtEditValue.UseSystemPasswordChar = false;

			bEditing = true;
			EnableDisableEditorControls();

			this.animationTimer.Enabled = true;
			TxtEditName.Focus();
		}

		private void BtnEdit_Click(object sender, EventArgs e)
		{
			if (this.listViewExistingVariables.SelectedItems.Count > 0)
			{
				EditVariable();
			}
		}

		private void BtnEdit_EnabledChanged(object sender, EventArgs e)
		{
			if (BtnEdit.Enabled)
			{
				BtnEdit.BackgroundImage = PatchResources2.properties;
			} 
			else
			{
				BtnEdit.BackgroundImage = PatchResources2.properties_grey;
			}
		}


		private void buttonRemove_Click(object sender, EventArgs e)
		{
			if (listViewExistingVariables.SelectedItems.Count > 0)
			{
				Variable var = ((Variable)listViewExistingVariables.SelectedItems[0].Tag);

				DialogResult result = StyledMessageBox.Show(String.Format(PatchResources2.VariablesDeleteMessage, var.Name), PatchResources2.VariablesDeleteTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);

				if (result == DialogResult.No)
				{
					this.listViewExistingVariables.Focus();
					return;
				}

				bool dbResult = varApi.DeleteVariable(var);

				if (!dbResult)
				{
					StyledMessageBox.Show(PatchResources2.VariablesErrorDB_Remove, PatchResources2.VariablesBehavior_DialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
					RollingLog.Log($"VariablesSettings.Remove: could not remove idn {var.ID} from the database.");
				}
				else
				{
					allVars.Remove(var.ID);
					FilterListviewExistingVariables();
				}
			}
		}

		private void ChkShowOnlyOverridden_CheckedChanged(object sender, EventArgs e)
		{
			FilterListviewExistingVariables();

			if (ChkShowOnlyOverridden.Checked)
			{
				ChkShowPreDefined.Enabled = false;
				LblReadOnly.Enabled = false;
			}
			else
			{
				ChkShowPreDefined.Enabled = true;
				LblReadOnly.Enabled = true;
			}
		}

		private void ChkShowPreDefined_CheckedChanged(object sender, EventArgs e)
		{
			FilterListviewExistingVariables();
		}

		private void TxtSearch_TextChanged(object sender, EventArgs e)
		{
			if (TxtSearch.Text.Length > 0)
			{
				BtnClearSearch.Visible = true;
			}
			else
			{
				BtnClearSearch.Visible = false;
			}

			searchTimer.Enabled = false;
			searchTimer.Enabled = true;
		}

		private void listViewExistingVariables_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			if (e.Column != sortColumn)
			{
				// Different column, set up ascending sort
				sortColumn = e.Column;
				listViewExistingVariables.Sorting = SortOrder.Descending;      // force an actual sort later on
			}
			else
			{
				// Same column, advance the sort order
				listViewExistingVariables.Sorting = (listViewExistingVariables.Sorting == SortOrder.Ascending) ? SortOrder.Descending : SortOrder.Ascending;
			}

			listViewExistingVariables.Sort();

			// Sort this listview using special comparer for mixed columns
			listViewExistingVariables.ListViewItemSorter = new VariablesListViewItemComparer(e.Column, listViewExistingVariables.Sorting);
		}

		private void listViewExistingVariables_Click(object sender, EventArgs e)
		{
			SelectivelyEnableEditRemoveBtns();
		}

		private void listViewExistingVariables_SelectedIndexChanged(object sender, EventArgs e)
		{
			SelectivelyEnableEditRemoveBtns();
		}

		private void SelectivelyEnableEditRemoveBtns()
		{
			bool editableSelected = false;

			if (listViewExistingVariables.SelectedItems.Count > 0)
			{
				Variable var = ((Variable)listViewExistingVariables.SelectedItems[0].Tag);
				if (!var.IsReadOnly)
				{
					editableSelected = true;
				}
			}

			if (editableSelected)
			{
				buttonRemove.Enabled = true;
				BtnEdit.Enabled = true;
			}
			else
			{
				buttonRemove.Enabled = false;
				BtnEdit.Enabled = false;
			}
		}

		private void listViewExistingVariables_DoubleClick(object sender, EventArgs e)
		{
			Variable var = ((Variable)listViewExistingVariables.SelectedItems[0].Tag);

			if (!var.IsReadOnly)
				EditVariable();
		}

		private void listViewExistingVariables_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Space)
			{
				e.Handled = true;

				if (listViewExistingVariables.SelectedItems.Count > 0)
				{
					Variable var = ((Variable)listViewExistingVariables.SelectedItems[0].Tag);

					if (!var.IsReadOnly)
						EditVariable();
				}
			}
		}

		private void EditVariable()
		{
			// Get selected item and change editor controls
			currentAction = DBAction.Update;
			m_BogusDefault = false;
			m_BogusOverride = false;

			Variable var = ((Variable)listViewExistingVariables.SelectedItems[0].Tag);

			TxtEditName.Text = var.Name;
			TxtEditName.Enabled = false;
			TxtEditDescription.Text = var.Description;
		
			try
			{
				CBoxEditType.Tag = var.Type;
				CBoxEditType.Text = varTypeToStr(var.Type);
				CBoxEditType.Enabled = false;
				UnTagUnsavedChanges();
			}
			catch
			{
				RollingLog.Log($"VariableSettings.PopulateList: Variable idn {var.ID} has unsupported type {var.Type}.");
				return;
			}

			LBoxValExisting.Items.Clear();

			if (var.Type == VariableType.Sensitive)
			{
				TxtEditDefaultVal.UseSystemPasswordChar = true;
				TxtEditValue.UseSystemPasswordChar = true;

				TxtEditDefaultVal.Text = String.Empty.PadRight(PWD_STRING.Length, '\n');
				m_BogusDefault = true;

				bool bHasOverride = !String.IsNullOrEmpty(var.OverrideValue);
				TxtEditValue.Text = String.Empty.PadRight(bHasOverride ? PWD_STRING.Length : 0 , '\n' );
				m_BogusOverride = bHasOverride;

				EnableDisableExistingListBox(false);
			}
			else
			{
				TxtEditDefaultVal.Text = var.DefaultValue;

				TxtEditValue.Text = var.OverrideValue;

				EnableAndPopulateExistingListBox(var.Name);
			}

			this.bEditing = true;
			EnableDisableEditorControls();

			this.animationTimer.Enabled = true;
		}

		private void EnableAndPopulateExistingListBox(string variableName)
		{
			EnableDisableExistingListBox(true);

			Dictionary<string, Dictionary<string, int>> results = varApi.GetAllOverrides(pm.Behavior.Guid);

			if (results.ContainsKey(variableName))
			{
				var strList = results[variableName].Select(val => $"{val.Key} ({val.Value})");
				LBoxValExisting.Items.AddRange(strList.ToArray());
			}

			if (LBoxValExisting.Items.Count <= 0)
			{
				EnableDisableExistingListBox(false);
			}	
		}

		private void BtnCancel_Click(object sender, EventArgs e)
		{
			ClearDefaultOverrideBoxes();
			ClearDisableConfirmBoxes();
			CloseEditor();
		}

		private void BtnCommit_Click(object sender, EventArgs e)
		{
			bool bSuccess = CommitVariable();

			if (bSuccess)
			{
				FilterListviewExistingVariables();
				CloseEditor();
			}
		}

		private bool CommitVariable()
		{
			int oldID = -1;
			string oldDefault = "";
			string oldOverride = "";

			// These variables are used for updates only (prevent writing garbage to db)
			if (currentAction == DBAction.Update)
			{
				var oldVar = (Variable)listViewExistingVariables.SelectedItems[0].Tag;
				oldID = oldVar.ID;
				oldDefault = oldVar.DefaultValue;
				oldOverride = oldVar.OverrideValue;
			}

			// Show errors with proper formatting and stop
			ClearErrors();
			if (!ValidateEditorFields(currentAction))
				return false;

			bool isNewOverride = false;
			var newVar = VariableFromEditor(out isNewOverride, oldID, oldDefault, oldOverride);

			// The actual commit to the database
			bool bSuccess = false;
			if (currentAction == DBAction.Add)
			{
				oldID = varApi.AddVariable(newVar);
				newVar.ID = oldID;
				bSuccess = (oldID >= 0);
			}
			else
			{
				bSuccess = varApi.UpdateVariable(newVar);
			}

			if (!bSuccess)
			{
				RollingLog.Log($"VariablesSettings.Commit: Failed to {currentAction} variable in database.");
				StyledMessageBox.Show(PatchResources2.VariablesErrorDB, PatchResources2.VariablesBehavior_DialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				return false;
			}

			ClearDefaultOverrideBoxes();
			ClearDisableConfirmBoxes();

			allVars[oldID] = newVar;

			unsavedOverrides |= isNewOverride;
			
			return true;
		}

		private bool ValidateEditorFields(DBAction action)
		{
			bool bValid = true;

			if (action == DBAction.Add)
			{
				if (String.IsNullOrEmpty(TxtEditName.Text))
				{
					ErrName.SetIconPadding(TxtEditName, 2);
					ErrName.SetError(TxtEditName, PatchResources2.VariablesErrorName);
					bValid = false;
				}

				string NOT_ALLOWED_CHARS = "%<>^&|=:";
				if (TxtEditName.Text.IndexOfAny(NOT_ALLOWED_CHARS.ToCharArray()) != -1)
				{
					ErrName.SetIconPadding(TxtEditName, 2);
					ErrName.SetError(TxtEditName, PatchResources2.VariablesErrorChar);
					bValid = false;
				}

				var newVarNameLower = TxtEditName.Text.ToLower();
				bool alreadyExists = allVars.Values.Any(v => v.Name.ToLower() == newVarNameLower);						// Variables are cached to save a DB query; get any new variables to prevent entering a duplicate here
				if (alreadyExists || varApi.GetVariable(newVarNameLower)!=null)
				{
					ErrName.SetIconPadding(TxtEditName, 2);
					ErrName.SetError(TxtEditName, String.Format(PatchResources2.VariablesErrorDuplicate, TxtEditName.Text));
					bValid = false;
				}
			}

			// Default value cannot be empty, otherwise warn and cancel
			if (String.IsNullOrEmpty(TxtEditDefaultVal.Text))
			{
				ErrDefaultVal.SetIconPadding(TxtEditDefaultVal, 2);
				ErrDefaultVal.SetError(TxtEditDefaultVal, PatchResources2.VariablesErrorNoDefault);
				bValid = false;
			}

			// Sensitive is special; default and override values must be duplicated. If either field happens to be bogus, don't bother confirming it.
			if ((VariableType)CBoxEditType.Tag == VariableType.Sensitive)
			{
				if (!m_BogusDefault && TxtEditDefaultVal.Text != TxtConfirmDefaultVal.Text)
				{
					ErrDefaultVal.SetIconPadding(TxtConfirmDefaultVal, 2);
					ErrDefaultVal.SetError(TxtConfirmDefaultVal, PatchResources2.VariablesErrorValueMismatch);
					bValid = false;
				}

				if (!m_BogusOverride && TxtEditValue.Text != TxtConfirmVal.Text)
				{
					ErrOverrideVal.SetIconPadding(TxtConfirmVal, 2);
					ErrOverrideVal.SetError(TxtConfirmVal, PatchResources2.VariablesErrorValueMismatch);
					bValid = false;
				}
			}

			return bValid;
		}

		private Variable VariableFromEditor(out bool isNewOverride, int oldID = -1, string oldDefault="", string oldOverride="")
		{
			VariableType type = strToVarType(CBoxEditType.Text);

			string defaultVal, overrideVal;
			if (type == VariableType.Sensitive)
			{
				if( m_BogusDefault )
				{
					defaultVal = oldDefault;
				}
				else
				{
					defaultVal = CryptoHelper.EncryptWithCore(TxtEditDefaultVal.Text, 1);
				}

				if( m_BogusOverride )
				{
					overrideVal = oldOverride;
				}
				else if( String.IsNullOrEmpty(TxtEditValue.Text) )
				{
					overrideVal = String.Empty;
				}
				else
				{
					overrideVal = CryptoHelper.EncryptWithCore(TxtEditValue.Text, 1);
				}
			}
			else
			{
				defaultVal = TxtEditDefaultVal.Text;
				overrideVal = TxtEditValue.Text;
			}

			isNewOverride = (oldOverride != overrideVal);

			return new Variable() { ID = oldID, Name = TxtEditName.Text, Description = TxtEditDescription.Text, Type = type, DefaultValue = defaultVal, OverrideValue = overrideVal, IsReadOnly = false };
		}

		private void TxtEditName_KeyPress(object sender, KeyPressEventArgs e)
		{
			TagUnsavedChanges();
		}

		private void TxtEditDescription_KeyPress(object sender, KeyPressEventArgs e)
		{
			TagUnsavedChanges();
		}

		private void CBoxEditType_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Prevent type transitions that may require a re-encryption
			ClearDefaultOverrideBoxes();
			ClearDisableConfirmBoxes();
			ClearErrors();

			CBoxEditType.Tag = strToVarType(CBoxEditType.Text);

			if (strToVarType(CBoxEditType.Text) == VariableType.Sensitive)
			{
				TxtEditDefaultVal.UseSystemPasswordChar = true;
				TxtEditValue.UseSystemPasswordChar = true;
			}
			else
			{
				TxtEditDefaultVal.UseSystemPasswordChar = false;
				TxtEditValue.UseSystemPasswordChar = false;
			}

			TagUnsavedChanges();
		}

		private void TxtEditDefaultVal_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (m_BogusDefault)
			{
				TxtEditDefaultVal.Clear();
				TxtEditDefaultVal.ClearUndo();
				m_BogusDefault = false;
			}

			if ((VariableType)CBoxEditType.Tag == VariableType.Sensitive)
			{
				LblConfirmDefault.Enabled = true;
				TxtConfirmDefaultVal.Enabled = true;
			}

			TagUnsavedChanges();
		}

		private void TxtEditValue_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (m_BogusOverride)
			{
				TxtEditValue.Clear();
				TxtEditValue.ClearUndo();
				m_BogusOverride = false;
			}

			if ( (VariableType)CBoxEditType.Tag == VariableType.Sensitive)
			{
				LblConfirmOverride.Enabled = true;
				TxtConfirmVal.Enabled = true;
			}

			TagUnsavedChanges();
		}


		// Copy existing overrides into the editable override field
		private void LBoxValExisting_MouseDoubleClick(object sender, MouseEventArgs e)
		{			
			int index = LBoxValExisting.IndexFromPoint(e.Location);

			if (index != ListBox.NoMatches)
			{
				string selectedRelayName = LBoxValExisting.Items[index].ToString();

				int lastSpace = selectedRelayName.LastIndexOf(' ');
				selectedRelayName = selectedRelayName.Substring(0, lastSpace);

				TxtEditValue.Text = selectedRelayName;

				if ((VariableType)CBoxEditType.Tag == VariableType.Sensitive)
				{
					LblConfirmOverride.Enabled = true;
					TxtConfirmVal.Enabled = true;
					TxtConfirmVal.Text = selectedRelayName;
				}

				TagUnsavedChanges();
			}
		}
#endregion Event handlers for panel

#region Event handler utility methods

		private void ClearDefaultOverrideBoxes()
		{
			TxtEditDefaultVal.Clear();
			TxtEditDefaultVal.ClearUndo();
			m_BogusDefault = false;

			TxtEditValue.Clear();
			TxtEditValue.ClearUndo();
			m_BogusOverride = false;
		}

		private void ClearDisableConfirmBoxes()
		{
			TxtConfirmDefaultVal.Clear();
			TxtConfirmDefaultVal.ClearUndo();
			TxtConfirmDefaultVal.Enabled = false;

			TxtConfirmVal.Clear();
			TxtConfirmVal.ClearUndo();
			TxtConfirmVal.Enabled = false;

			LblConfirmDefault.Enabled = false;
			LblConfirmOverride.Enabled = false;
		}

		private void ClearErrors()
		{
			ErrName.SetError(TxtEditName, null);
			ErrDefaultVal.SetError(TxtEditDefaultVal, null);
			ErrDefaultVal.SetError(TxtConfirmDefaultVal, null);
			ErrOverrideVal.SetError(TxtConfirmVal, null);
		}

		private void CloseEditor()
		{
			ClearErrors();
			UnTagUnsavedChanges();
			this.listViewExistingVariables.SelectedItems.Clear();
			SelectivelyEnableEditRemoveBtns();
			this.bEditing = false;
			EnableDisableEditorControls();

			this.animationTimer.Enabled = true;
		}

		private void EnableDisableEditorControls()
		{
			if (bEditing)
			{
				TxtEditDescription.Enabled = true;
				TxtEditDefaultVal.Enabled = true;
				TxtEditValue.Enabled = true;
				BtnCancel.Enabled = true;
				// BtnCommit is set separately by TagUnsavedChanges / UntagUnsavedChanges
			}
			else
			{
				// Leftover state for fields that may have been open or disabled manually at the time of a cancel/save
				TxtEditName.Enabled = false;
				TxtEditDescription.Enabled = false;
				CBoxEditType.Enabled = false;
				TxtEditDefaultVal.Enabled = false;
				TxtConfirmDefaultVal.Enabled = false;
				TxtEditValue.Enabled = false;
				TxtConfirmVal.Enabled = false;
				EnableDisableExistingListBox(false);
				BtnCommit.Enabled = false;
				BtnCancel.Enabled = false;
			}
		}

		private void EnableDisableExistingListBox(bool enable)
		{
			if (enable)
			{
				LBoxValExisting.Enabled = true;
				LBoxValExisting.BackColor = System.Drawing.SystemColors.Window;
			}
			else
			{
				LBoxValExisting.Enabled = false;
				LBoxValExisting.BackColor = System.Drawing.SystemColors.Control;
			}
		}

		private void TagUnsavedChanges()
		{
			unsavedEditorChanges = true;

			BtnCommit.Enabled = true;

			if (!LblVariableEditor.Text.EndsWith("*"))
				LblVariableEditor.Text += "*";
		}

		private void UnTagUnsavedChanges()
		{
			unsavedEditorChanges = false;

			BtnCommit.Enabled = false;

			LblVariableEditor.Text = LblVariableEditor.Text.TrimEnd(new char[] { '*' });
		}
#endregion Event handler utility methods

#region Type/String conversion methods

		private static VariableType strToVarType(string str)
		{
			VariableType vt;

			string strLower = str.ToLower();

			if (strLower == PatchResources2.VariablesTypeStatic.ToLower())
			{
				vt = VariableType.Static;
			}
			else if (strLower == PatchResources2.VariablesTypeSensitive.ToLower())
			{
				vt = VariableType.Sensitive;
			}
			else if (strLower == PatchResources2.VariablesTypeBNF.ToLower())
			{
				vt = VariableType.PolicyBNF;
			}
			else
			{
				throw new FormatException("StringToVariableType: The type \"" + str + "\" is not supported.");
			}

			return vt;
		}

		private static string varTypeToStr(VariableType vt)
		{
			switch(vt)
			{
				case VariableType.Static:
					return PatchResources2.VariablesTypeStatic;
				case VariableType.Sensitive:
					return PatchResources2.VariablesTypeSensitive;
				case VariableType.PolicyBNF:
					return PatchResources2.VariablesTypeBNF;
				default:
					throw new FormatException($"VariableTypeToString: Unsupported variable type \"{vt}\"");
			}
		} 

#endregion Type/String conversion methods

#endregion Event Handlers

		#region Windows Forms Designer Generated Code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VariableSettingsPanel));
			this.labelPictureDefaultSetting = new System.Windows.Forms.Label();
			this.DefaultSettingText = new System.Windows.Forms.Label();
			this.checkBoxDefault = new System.Windows.Forms.CheckBox();
			this.labelID = new System.Windows.Forms.TextBox();
			this.labelIDTitle = new System.Windows.Forms.Label();
			this.configurationName = new CyviVia.ManagementSuite.PatchManagement.ConfigurationName();
			this.animationTimer = new System.Windows.Forms.Timer(this.components);
			this.panelExistingVariables = new System.Windows.Forms.Panel();
			this.LblReadOnly = new System.Windows.Forms.Label();
			this.ChkShowPreDefined = new System.Windows.Forms.CheckBox();
			this.BtnEdit = new System.Windows.Forms.Button();
			this.listViewExistingVariables = new System.Windows.Forms.ListView();
			this.ColName = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.ColDescription = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.ColType = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.ColDefaultVal = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.ColValue = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
			this.ChkShowOnlyOverridden = new System.Windows.Forms.CheckBox();
			this.TxtSearch = new System.Windows.Forms.TextBox();
			this.labelVariableName = new System.Windows.Forms.Label();
			this.buttonRemove = new System.Windows.Forms.Button();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.BtnCancel = new System.Windows.Forms.Button();
			this.panelEditor = new System.Windows.Forms.Panel();
			this.LblOverrideHint = new System.Windows.Forms.Label();
			this.LblConfirmOverride = new System.Windows.Forms.Label();
			this.LblConfirmDefault = new System.Windows.Forms.Label();
			this.TxtConfirmVal = new System.Windows.Forms.TextBox();
			this.TxtConfirmDefaultVal = new System.Windows.Forms.TextBox();
			this.LBoxValExisting = new System.Windows.Forms.ListBox();
			this.BtnCommit = new System.Windows.Forms.Button();
			this.CBoxEditType = new System.Windows.Forms.ComboBox();
			this.TxtEditDefaultVal = new System.Windows.Forms.TextBox();
			this.TxtEditDescription = new System.Windows.Forms.TextBox();
			this.TxtEditValue = new System.Windows.Forms.TextBox();
			this.TxtEditName = new System.Windows.Forms.TextBox();
			this.LblVariableEditor = new System.Windows.Forms.Label();
			this.LblEditName = new System.Windows.Forms.Label();
			this.LblEditDescription = new System.Windows.Forms.Label();
			this.LblEditType = new System.Windows.Forms.Label();
			this.LblEditDefaultVal = new System.Windows.Forms.Label();
			this.LblEditValue = new System.Windows.Forms.Label();
			this.LblValExisting = new System.Windows.Forms.Label();
			this.searchTimer = new System.Windows.Forms.Timer(this.components);
			this.ErrName = new System.Windows.Forms.ErrorProvider(this.components);
			this.ErrDefaultVal = new System.Windows.Forms.ErrorProvider(this.components);
			this.ErrOverrideVal = new System.Windows.Forms.ErrorProvider(this.components);
			this.ToolTipBtns = new System.Windows.Forms.ToolTip(this.components);
			this.panelExistingVariables.SuspendLayout();
			this.panelEditor.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ErrName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ErrDefaultVal)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ErrOverrideVal)).BeginInit();
			this.SuspendLayout();
			// 
			// labelPictureDefaultSetting
			// 
			resources.ApplyResources(this.labelPictureDefaultSetting, "labelPictureDefaultSetting");
			this.labelPictureDefaultSetting.Name = "labelPictureDefaultSetting";
			// 
			// DefaultSettingText
			// 
			resources.ApplyResources(this.DefaultSettingText, "DefaultSettingText");
			this.DefaultSettingText.Name = "DefaultSettingText";
			// 
			// checkBoxDefault
			// 
			resources.ApplyResources(this.checkBoxDefault, "checkBoxDefault");
			this.checkBoxDefault.Name = "checkBoxDefault";
			// 
			// labelID
			// 
			resources.ApplyResources(this.labelID, "labelID");
			this.labelID.Name = "labelID";
			this.labelID.ReadOnly = true;
			// 
			// labelIDTitle
			// 
			resources.ApplyResources(this.labelIDTitle, "labelIDTitle");
			this.labelIDTitle.Name = "labelIDTitle";
			// 
			// configurationName
			// 
			this.configurationName.AgentBehavior = null;
			this.configurationName.BehaviorName = "";
			resources.ApplyResources(this.configurationName, "configurationName");
			this.configurationName.Name = "configurationName";
			// 
			// animationTimer
			// 
			this.animationTimer.Interval = 1;
			this.animationTimer.Tick += new System.EventHandler(this.animationTimer_Tick);
			// 
			// panelExistingVariables
			// 
			this.panelExistingVariables.Controls.Add(this.LblReadOnly);
			this.panelExistingVariables.Controls.Add(this.ChkShowPreDefined);
			this.panelExistingVariables.Controls.Add(this.BtnEdit);
			this.panelExistingVariables.Controls.Add(this.listViewExistingVariables);
			this.panelExistingVariables.Controls.Add(this.ChkShowOnlyOverridden);
			this.panelExistingVariables.Controls.Add(this.TxtSearch);
			this.panelExistingVariables.Controls.Add(this.labelVariableName);
			this.panelExistingVariables.Controls.Add(this.buttonRemove);
			this.panelExistingVariables.Controls.Add(this.buttonAdd);
			resources.ApplyResources(this.panelExistingVariables, "panelExistingVariables");
			this.panelExistingVariables.Name = "panelExistingVariables";
			// 
			// LblReadOnly
			// 
			resources.ApplyResources(this.LblReadOnly, "LblReadOnly");
			this.LblReadOnly.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.LblReadOnly.Name = "LblReadOnly";
			// 
			// ChkShowPreDefined
			// 
			resources.ApplyResources(this.ChkShowPreDefined, "ChkShowPreDefined");
			this.ChkShowPreDefined.Checked = true;
			this.ChkShowPreDefined.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ChkShowPreDefined.Name = "ChkShowPreDefined";
			this.ChkShowPreDefined.UseVisualStyleBackColor = true;
			this.ChkShowPreDefined.CheckedChanged += new System.EventHandler(this.ChkShowPreDefined_CheckedChanged);
			// 
			// BtnEdit
			// 
			resources.ApplyResources(this.BtnEdit, "BtnEdit");
			this.BtnEdit.BackgroundImage = PatchResources2.properties_grey;
			this.BtnEdit.Name = "BtnEdit";
			this.ToolTipBtns.SetToolTip(this.BtnEdit, resources.GetString("BtnEdit.ToolTip"));
			this.BtnEdit.UseVisualStyleBackColor = true;
			this.BtnEdit.EnabledChanged += new System.EventHandler(this.BtnEdit_EnabledChanged);
			this.BtnEdit.Click += new System.EventHandler(this.BtnEdit_Click);
			// 
			// listViewExistingVariables
			// 
			resources.ApplyResources(this.listViewExistingVariables, "listViewExistingVariables");
			this.listViewExistingVariables.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ColName,
            this.ColDescription,
            this.ColType,
            this.ColDefaultVal,
            this.ColValue});
			this.listViewExistingVariables.FullRowSelect = true;
			this.listViewExistingVariables.MultiSelect = false;
			this.listViewExistingVariables.Name = "listViewExistingVariables";
			this.listViewExistingVariables.ShowItemToolTips = true;
			this.listViewExistingVariables.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.listViewExistingVariables.UseCompatibleStateImageBehavior = false;
			this.listViewExistingVariables.View = System.Windows.Forms.View.Details;
			this.listViewExistingVariables.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewExistingVariables_ColumnClick);
			this.listViewExistingVariables.SelectedIndexChanged += new System.EventHandler(this.listViewExistingVariables_SelectedIndexChanged);
			this.listViewExistingVariables.Click += new System.EventHandler(this.listViewExistingVariables_Click);
			this.listViewExistingVariables.DoubleClick += new System.EventHandler(this.listViewExistingVariables_DoubleClick);
			this.listViewExistingVariables.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listViewExistingVariables_KeyDown);
			// 
			// ColName
			// 
			resources.ApplyResources(this.ColName, "ColName");
			// 
			// ColDescription
			// 
			resources.ApplyResources(this.ColDescription, "ColDescription");
			// 
			// ColType
			// 
			resources.ApplyResources(this.ColType, "ColType");
			// 
			// ColDefaultVal
			// 
			resources.ApplyResources(this.ColDefaultVal, "ColDefaultVal");
			// 
			// ColValue
			// 
			resources.ApplyResources(this.ColValue, "ColValue");
			// 
			// ChkShowOnlyOverridden
			// 
			resources.ApplyResources(this.ChkShowOnlyOverridden, "ChkShowOnlyOverridden");
			this.ChkShowOnlyOverridden.Name = "ChkShowOnlyOverridden";
			this.ChkShowOnlyOverridden.UseVisualStyleBackColor = true;
			this.ChkShowOnlyOverridden.CheckedChanged += new System.EventHandler(this.ChkShowOnlyOverridden_CheckedChanged);
			// 
			// TxtSearch
			// 
			resources.ApplyResources(this.TxtSearch, "TxtSearch");
			this.TxtSearch.Name = "TxtSearch";
			this.TxtSearch.TextChanged += new System.EventHandler(this.TxtSearch_TextChanged);
			// 
			// labelVariableName
			// 
			resources.ApplyResources(this.labelVariableName, "labelVariableName");
			this.labelVariableName.Name = "labelVariableName";
			// 
			// buttonRemove
			// 
			resources.ApplyResources(this.buttonRemove, "buttonRemove");
			this.buttonRemove.Name = "buttonRemove";
			this.ToolTipBtns.SetToolTip(this.buttonRemove, resources.GetString("buttonRemove.ToolTip"));
			this.buttonRemove.UseVisualStyleBackColor = true;
			this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
			// 
			// buttonAdd
			// 
			resources.ApplyResources(this.buttonAdd, "buttonAdd");
			this.buttonAdd.Name = "buttonAdd";
			this.ToolTipBtns.SetToolTip(this.buttonAdd, resources.GetString("buttonAdd.ToolTip"));
			this.buttonAdd.UseVisualStyleBackColor = true;
			this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
			// 
			// BtnCancel
			// 
			resources.ApplyResources(this.BtnCancel, "BtnCancel");
			this.BtnCancel.Name = "BtnCancel";
			this.BtnCancel.UseVisualStyleBackColor = true;
			this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
			// 
			// panelEditor
			// 
			this.panelEditor.Controls.Add(this.LblOverrideHint);
			this.panelEditor.Controls.Add(this.LblConfirmOverride);
			this.panelEditor.Controls.Add(this.LblConfirmDefault);
			this.panelEditor.Controls.Add(this.TxtConfirmVal);
			this.panelEditor.Controls.Add(this.TxtConfirmDefaultVal);
			this.panelEditor.Controls.Add(this.LBoxValExisting);
			this.panelEditor.Controls.Add(this.BtnCommit);
			this.panelEditor.Controls.Add(this.CBoxEditType);
			this.panelEditor.Controls.Add(this.TxtEditDefaultVal);
			this.panelEditor.Controls.Add(this.TxtEditDescription);
			this.panelEditor.Controls.Add(this.TxtEditValue);
			this.panelEditor.Controls.Add(this.TxtEditName);
			this.panelEditor.Controls.Add(this.LblVariableEditor);
			this.panelEditor.Controls.Add(this.LblEditName);
			this.panelEditor.Controls.Add(this.LblEditDescription);
			this.panelEditor.Controls.Add(this.LblEditType);
			this.panelEditor.Controls.Add(this.LblEditDefaultVal);
			this.panelEditor.Controls.Add(this.LblEditValue);
			this.panelEditor.Controls.Add(this.BtnCancel);
			this.panelEditor.Controls.Add(this.LblValExisting);
			resources.ApplyResources(this.panelEditor, "panelEditor");
			this.panelEditor.Name = "panelEditor";
			// 
			// LblOverrideHint
			// 
			resources.ApplyResources(this.LblOverrideHint, "LblOverrideHint");
			this.LblOverrideHint.Name = "LblOverrideHint";
			// 
			// LblConfirmOverride
			// 
			resources.ApplyResources(this.LblConfirmOverride, "LblConfirmOverride");
			this.LblConfirmOverride.Name = "LblConfirmOverride";
			// 
			// LblConfirmDefault
			// 
			resources.ApplyResources(this.LblConfirmDefault, "LblConfirmDefault");
			this.LblConfirmDefault.Name = "LblConfirmDefault";
			// 
			// TxtConfirmVal
			// 
			resources.ApplyResources(this.TxtConfirmVal, "TxtConfirmVal");
			this.TxtConfirmVal.Name = "TxtConfirmVal";
			this.TxtConfirmVal.UseSystemPasswordChar = true;
			// 
			// TxtConfirmDefaultVal
			// 
			resources.ApplyResources(this.TxtConfirmDefaultVal, "TxtConfirmDefaultVal");
			this.TxtConfirmDefaultVal.Name = "TxtConfirmDefaultVal";
			this.TxtConfirmDefaultVal.UseSystemPasswordChar = true;
			// 
			// LBoxValExisting
			// 
			resources.ApplyResources(this.LBoxValExisting, "LBoxValExisting");
			this.LBoxValExisting.FormattingEnabled = true;
			this.LBoxValExisting.Name = "LBoxValExisting";
			this.LBoxValExisting.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.LBoxValExisting_MouseDoubleClick);
			// 
			// BtnCommit
			// 
			resources.ApplyResources(this.BtnCommit, "BtnCommit");
			this.BtnCommit.Name = "BtnCommit";
			this.BtnCommit.UseVisualStyleBackColor = true;
			this.BtnCommit.Click += new System.EventHandler(this.BtnCommit_Click);
			// 
			// CBoxEditType
			// 
			this.CBoxEditType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.CBoxEditType, "CBoxEditType");
			this.CBoxEditType.FormattingEnabled = true;
			this.CBoxEditType.Items.AddRange(new object[] {
            PatchManagement.PatchResources2.VariablesTypeStatic,
            PatchManagement.PatchResources2.VariablesTypeSensitive,
            PatchManagement.PatchResources2.VariablesTypeBNF});
			this.CBoxEditType.Name = "CBoxEditType";
			this.CBoxEditType.SelectedIndexChanged += new System.EventHandler(this.CBoxEditType_SelectedIndexChanged);
			// 
			// TxtEditDefaultVal
			// 
			resources.ApplyResources(this.TxtEditDefaultVal, "TxtEditDefaultVal");
			this.TxtEditDefaultVal.Name = "TxtEditDefaultVal";
			this.TxtEditDefaultVal.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtEditDefaultVal_KeyPress);
			// 
			// TxtEditDescription
			// 
			resources.ApplyResources(this.TxtEditDescription, "TxtEditDescription");
			this.TxtEditDescription.Name = "TxtEditDescription";
			this.TxtEditDescription.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtEditDescription_KeyPress);
			// 
			// TxtEditValue
			// 
			resources.ApplyResources(this.TxtEditValue, "TxtEditValue");
			this.TxtEditValue.Name = "TxtEditValue";
			this.TxtEditValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtEditValue_KeyPress);
			// 
			// TxtEditName
			// 
			resources.ApplyResources(this.TxtEditName, "TxtEditName");
			this.TxtEditName.Name = "TxtEditName";
			this.TxtEditName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtEditName_KeyPress);
			// 
			// LblVariableEditor
			// 
			resources.ApplyResources(this.LblVariableEditor, "LblVariableEditor");
			this.LblVariableEditor.Name = "LblVariableEditor";
			// 
			// LblEditName
			// 
			resources.ApplyResources(this.LblEditName, "LblEditName");
			this.LblEditName.Name = "LblEditName";
			// 
			// LblEditDescription
			// 
			resources.ApplyResources(this.LblEditDescription, "LblEditDescription");
			this.LblEditDescription.Name = "LblEditDescription";
			// 
			// LblEditType
			// 
			resources.ApplyResources(this.LblEditType, "LblEditType");
			this.LblEditType.Name = "LblEditType";
			// 
			// LblEditDefaultVal
			// 
			resources.ApplyResources(this.LblEditDefaultVal, "LblEditDefaultVal");
			this.LblEditDefaultVal.Name = "LblEditDefaultVal";
			// 
			// LblEditValue
			// 
			resources.ApplyResources(this.LblEditValue, "LblEditValue");
			this.LblEditValue.Name = "LblEditValue";
			// 
			// LblValExisting
			// 
			resources.ApplyResources(this.LblValExisting, "LblValExisting");
			this.LblValExisting.Name = "LblValExisting";
			// 
			// searchTimer
			// 
			this.searchTimer.Interval = 750;
			this.searchTimer.Tick += new System.EventHandler(this.searchTimer_Tick);
			// 
			// ErrName
			// 
			this.ErrName.ContainerControl = this;
			// 
			// ErrDefaultVal
			// 
			this.ErrDefaultVal.ContainerControl = this;
			// 
			// ErrOverrideVal
			// 
			this.ErrOverrideVal.ContainerControl = this;
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelExistingVariables);
			this.Controls.Add(this.panelEditor);
			this.Controls.Add(this.configurationName);
			this.Controls.Add(this.labelPictureDefaultSetting);
			this.Controls.Add(this.DefaultSettingText);
			this.Controls.Add(this.checkBoxDefault);
			this.Controls.Add(this.labelID);
			this.Controls.Add(this.labelIDTitle);
			this.Name = "VariableSettingsPanel";
			this.panelExistingVariables.ResumeLayout(false);
			this.panelExistingVariables.PerformLayout();
			this.panelEditor.ResumeLayout(false);
			this.panelEditor.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.ErrName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ErrDefaultVal)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ErrOverrideVal)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
