/*
 * Dialog that edits one adaptive settings rule. On load it fills the trigger combo box and a
 * two-column list, with one row per adaptive behavior type showing the rule's current choice for
 * that type. It then copies the rule's values into the controls through the private properties.
 * Clicking a value cell opens an embedded combo box of behaviors, and the chosen behavior is kept
 * in the row's Tag. Save validates the name and trigger, copies the controls and row Tags back
 * into the rule, and closes with OK only when the database save succeeds. New, Edit and Delete
 * manage triggers and then reload the trigger list, restoring or choosing a selection.
 */
using GlacialComponents.Controls.GlacialListView;
using GlacialComponents.Controls.GLVCommon;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Diagnostics;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.PatchManagement;
using CyviVia.ManagementSuite.PatchManagement.AgentBehaviors;
using CyviVia.ManagementSuite.PatchManagement.ScheduleChangeSettingsPanels;
using CyviVia.ManagementSuite.PatchManagement.ScheduleRepairPanels;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.Win32Api;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.AdaptiveSettings
{
    public class ASEditRule : StyledForm.StyledForm
    {
        /// <summary>
        /// The rule being edited, never null after construction. Save writes straight into this
        /// object, so the caller's instance changes even if the database save then fails.
        /// </summary>
        private PatchBiz.AgentBehaviors.AdaptiveSettingsRule rule;
        private IContainer components;
        private ComboBox cbTriggers;
        private Label label1;
        /// <summary>
        /// Each row's Tag holds the BehaviorType currently chosen for that category. Both the
        /// initial load and each cell edit write it, and GetSettingSelections reads it back on
        /// save.
        /// </summary>
        public GlacialListView glacial;
        private Button bCancel;
        private Button bSave;
        private Label label2;
        private TextBox tbRuleName;
        private Button bDelete;
        private Button bEdit;
        private Button bNew;
        private GroupBox groupBox1;
        private CheckBox cbDisableUSB;
        private TextBox tbBiosPw;
        private Label lblBiosPW;
        private ASCommonOptions ssCommonOptions1;

        #region Properties

        private String DisplayName
        {
            set { tbRuleName.Text = value; }
            get { return tbRuleName.Text; }
        }

        private bool LockDeviceOnActivation
        {
            set { ssCommonOptions1.LockOnActivation = value; }
            get { return ssCommonOptions1.LockOnActivation; }
        }

        private bool ScanOnActivation
        {
            set { ssCommonOptions1.RunScanOnActivation = value; }
            get { return ssCommonOptions1.RunScanOnActivation; }
        }

        private string ScanOnActivationBehavior
        {
            set { ssCommonOptions1.SelectedBehavior = value; }
            get { return ssCommonOptions1.SelectedBehavior; }
        }

        private bool DisableUSBOnReboot
        {
            set { cbDisableUSB.Checked = value; }
            get { return cbDisableUSB.Checked; }
        }

        /// <summary>
        /// The setter unmunges the stored value for display. The getter munges the typed text only
        /// while the USB option is checked and otherwise returns an empty string, so saving with
        /// the box unchecked clears the rule's stored password.
        /// </summary>
        private string BiosPassword
        {
            set { tbBiosPw.Text = HPBIOSMunger.UnMungePassword(value); }
            get { return DisableUSBOnReboot ? HPBIOSMunger.MungePassword(tbBiosPw.Text) : string.Empty; }
        }

        /// <summary>
        /// Matches by ID rather than by reference because LoadTriggers binds fresh objects from
        /// GetALL. A null value, or an ID with no matching item, leaves the current selection
        /// untouched.
        /// </summary>
        private AdaptiveSettingsTrigger SelectedTrigger
        {
            set
            {
                if (value == null)
                {
                    return;
                }
                foreach (var t in cbTriggers.Items)
                {
                    if (((AdaptiveSettingsTrigger)t).ID == value.ID)
                    {
                        cbTriggers.SelectedItem = t;
                    }
                }
            }
            get { return (cbTriggers.SelectedItem == null) ? null : (AdaptiveSettingsTrigger)cbTriggers.SelectedItem; }
        }

        #endregion

        /// <summary>
        /// Called from Load and from the checkbox handler, so the password box is editable only
        /// while the USB option is checked.
        /// </summary>
        private void SetFormState()
        {
            tbBiosPw.Enabled = DisableUSBOnReboot;
        }

        /// <summary>
        /// A null argument gives a new empty rule, so the same form serves for creating a rule as
        /// well as for editing one.
        /// </summary>
        public ASEditRule(PatchBiz.AgentBehaviors.AdaptiveSettingsRule r)
        {
            InitializeComponent();
            FixedSized = true;
            this.rule = r;
            if (rule == null)
            {
                rule = new PatchBiz.AgentBehaviors.AdaptiveSettingsRule();
            }
        }

        /// <summary>
        /// LoadTriggers must run before SelectedTrigger is assigned, because that setter searches
        /// the combo box items.
        /// </summary>
        private void SSEditRule_Load(object sender, EventArgs e)
        {
            LoadTriggers();
            LoadListItems();

            //set defaults
            DisplayName = rule.DisplayName;
            SelectedTrigger = rule.SelectedTrigger;
            LockDeviceOnActivation = rule.LockDeviceOnActivation;
            ScanOnActivation = rule.ScanOnActivation;
            ScanOnActivationBehavior = rule.ScanOnActivationBehaviorUID;
            // Assigning the checkbox fires CheckedChanged only when the value actually changes, so
            // SetFormState is also called explicitly at the end to cover an unchanged false value.
            DisableUSBOnReboot = rule.DisableUSBOnReboot;
            BiosPassword = rule.BIOSPassword;

            tbRuleName.Focus();

            ssCommonOptions1.UpdateUIState(rule);

            SetFormState();
        }

        /// <summary>
        /// Clearing DataSource before rebinding forces the combo box to take the fresh array, and
        /// the old selection is lost. Callers that need the previous selection save SelectedIndex
        /// beforehand and reapply it.
        /// </summary>
        private void LoadTriggers()
        {
            var triggers = AdaptiveSettingsTrigger.GetALL();
            cbTriggers.DataSource = null;
            cbTriggers.DataSource = triggers.ToArray();
            cbTriggers.DisplayMember = "DisplayName";
            cbTriggers.ValueMember = "ID";
        }

        /// <summary>
        /// Only types marked CanBeAdaptive get a row, and a type whose initial selection resolves
        /// to null is skipped entirely. Rows are sorted with GLVItemComparer before being added,
        /// and the first row is then selected when any exist.
        /// </summary>
        private void LoadListItems()
        {
            ArrayList rows = new ArrayList();

            List<DBBehaviorType> types = AgentSettingsFactory.GetSelectableTypes();
            foreach (var type in types)
            {
                if (type.CanBeAdaptive)
                {
                    var behaviorType = GetInitialSelection(type.BehaviorType);

                    if (behaviorType == null)
                    {
                        continue;
                    }

                    GLVItem item = new GLVItem(type.Name);
                    item.SubItems.Add(behaviorType.Name);
                    item.Tag = behaviorType;

                    rows.Add(item);
                    // Makes the value column edit through an embedded ComboBox, which
                    // glacial_BeforeCellEdit then fills.
                    item.SubItems[1].EmbeddedControlTemplateType = typeof(ComboBox);
                }
            }

            rows.Sort(new GLVItemComparer());
            foreach (GLVItem row in rows)
            {
                glacial.Items.Add(row);
            }

            glacial.Refresh();
            if (glacial.Items.Count > 0)
            {
                glacial.Items[0].Selected = true;
            }
        }

        /// <summary>
        /// When the rule has no setting for this type, returns a placeholder behavior titled with
        /// the "use agent default" resource text. Otherwise it looks up the stored behavior by type
        /// and UID, and a null result there makes LoadListItems drop the row.
        /// </summary>
        private BehaviorType GetInitialSelection(int behaviorType)
        {
            var setting = rule.Settings.Find(x => x.BehaviorType == behaviorType);
            if (setting == null)
            {
                string title = PatchResources2.AdaptiveSettings_UseAgentDefaultSettings;
                return AgentSettings.CreateDummyAgentBehaviorForKeepCurrentSettingsWithName(behaviorType, title);
            }

            return AgentBehavior.FindWithGuid(setting.BehaviorType, setting.BehaviorUID);
        }


        /// <summary>
        /// Clears AcceptButton and CancelButton so that Enter or Escape inside the embedded combo
        /// box does not trigger Save or close the form. glacial_AfterCellEdit restores both
        /// buttons. A negative column cancels the edit, and any exception is only logged.
        /// </summary>
        private void glacial_BeforeCellEdit(object source, GLVEmbeddedControlEventArgs args)
        {
            this.CancelButton = null;
            this.AcceptButton = null;

            try
            {
                int col = args.Column;
                if (col < 0)
                {
                    args.Cancel = true;
                    return;
                }

                string category = args.Item.SubItems[0].Text;
                var type = args.Item.Tag as BehaviorType;

                ComboBox cmb = (ComboBox)args.Control;
                cmb.DropDownStyle = ComboBoxStyle.DropDownList;
                WindowsAPI.PostMessage(cmb.Handle, 0x14F, 1, 0);//CB_SHOWDROPDOWN, for some reason it wont show automatically even with above code

                // Closing the drop-down destroys the embedded control, which ends the edit as soon
                // as a choice is made.
                cmb.DropDownClosed += new EventHandler(comboBox_DropDownClosed);

                //do combo
                AgentBehaviorForm.LoadBehaviorsIntoComboBox(cmb, type.BehaviorType, null, true, AgentBehavior.TaskSettingsTypeEnum.ASBehavior);
            }
            catch (Exception e)
            {
                RollingLog.Log(string.Format("PatchManagement: exception in BeforeCellEdit : {0}", e.ToString()));
            }
        }

        /// <summary>
        /// Stores whatever the combo box holds as the row's Tag. A non-BehaviorType or empty
        /// selection keeps the row's previous Tag.
        /// </summary>
        private void glacial_AfterCellEdit(object source, GLVEmbeddedControlEventArgs args)
        {
            this.CancelButton = bCancel;
            this.AcceptButton = bSave;

            ComboBox cmb = (ComboBox)args.Control;
            var type = cmb.SelectedItem as BehaviorType;
            if (type != null)
            {
                args.Item.Tag = type;
            }
        }

        /// <summary>
        /// Leaving the list also tears down any open embedded editor, so no combo box stays
        /// floating over a cell.
        /// </summary>
        private void glacial_Leave(object sender, EventArgs e)
        {
            glacial.DestroyEmbeddedControl();
        }

        private void comboBox_DropDownClosed(object sender, EventArgs e)
        {
            glacial.DestroyEmbeddedControl();
        }

        /// <summary>
        /// Builds the rule's settings from the row Tags and skips rows whose UniqueID
        /// SettingsChanged rejects. For example, a row left at a behavior with UniqueID "0"
        /// contributes nothing, so the rule stores entries only for concrete behaviors.
        /// </summary>
        private List<ASRuleSettings> GetSettingSelections()
        {
            List<ASRuleSettings> list = new List<ASRuleSettings>();
            foreach (GLVItem item in glacial.Items)
            {
                var type = item.Tag as BehaviorType;
                if (SettingsChanged(type.UniqueID))
                {
                    // The prefix is looked up from DBBehaviorType.BehaviorTypes keyed by the
                    // behavior type number.
                    list.Add(new ASRuleSettings(type.BehaviorType, type.UniqueID, type.ID, DBBehaviorType.BehaviorTypes[type.BehaviorType].Prefix));
                }
            }
            return list;
        }

        /// <summary>
        /// Treats null, empty, "-1" and "0" as "no specific behavior chosen", and any other ID
        /// counts as a real selection.
        /// </summary>
        private bool SettingsChanged(string settingsID)
        {
            if (string.IsNullOrEmpty(settingsID))
            {
                return false;
            }
            if (settingsID.CompareTo("-1") == 0)
            {
                return false;
            }
            if (settingsID.CompareTo("0") == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks the name first and the trigger second, stopping at the first failure. Only one
        /// message is shown, and focus moves to the control that needs fixing.
        /// </summary>
        bool DoValidate()
        {
            bool retVal = true;
            Control ctrlProblem = null;
            string strProblem = String.Empty;

            if (String.IsNullOrEmpty(DisplayName))
            {
                strProblem = PatchResources2.AdaptiveSettings_Trigger_NameError;
                ctrlProblem = tbRuleName;
                retVal = false;
            }

            if (retVal && SelectedTrigger == null)
            {
                strProblem = PatchResources2.AdaptiveSettings_Rule_TriggerError;
                ctrlProblem = cbTriggers;
                retVal = false;
            }

            if (!retVal)
            {
                ShowError(strProblem);
                ctrlProblem.Focus();
            }

            return retVal;
        }

        private void ShowError(string message)
        {
            StyledMessageBox.Show(
                message,
                PatchResources2.AdaptiveSettings_Rule_EditTitle,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error,
                MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Fields are copied into the rule only after validation passes. If SaveToDB returns false,
        /// the form stays open with the in-memory rule already updated, and a later Save copies
        /// everything again.
        /// </summary>
        private void bSave_Click(object sender, EventArgs e)
        {
            RollingLog.Log("Doing save");
            if (!DoValidate())
            {
                return;
            }

            //save editable settings
            rule.DisplayName = DisplayName;
            rule.SelectedTrigger = SelectedTrigger;

            //Actions
            rule.Settings = GetSettingSelections();

            //Common options
            rule.LockDeviceOnActivation = LockDeviceOnActivation;
            rule.ScanOnActivation = ScanOnActivation;
            rule.ScanOnActivationBehaviorUID = ScanOnActivationBehavior;

            //Agent Settings
            rule.DisableUSBOnReboot = DisableUSBOnReboot;
            rule.BIOSPassword = BiosPassword;

            RollingLog.Log("Gonna call save to DB");
            if (!rule.SaveToDB())
            {
                return;
            }

            //OK, we are good to go
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// After OK the trigger list is reloaded and the item with the largest ID is selected as
        /// the newly added one. For IDs 3, 7 and 5 it picks index 1, and IDs of 0 or below are
        /// never picked. On any other result the earlier index is reapplied.
        /// </summary>
        private void bNew_Click(object sender, EventArgs e)
        {
            int iIndex = cbTriggers.SelectedIndex;

            ASEditTriggers dlg = new ASEditTriggers();
            dlg.ShowDialog();
            if (DialogResult.OK == dlg.DialogResult)
            {
                LoadTriggers();
                //find the newly added trigger (the one with the biggest id)
                int bestIndex = -1;
                int bestID = 0;

                for (int i = 0; i < cbTriggers.Items.Count; ++i)
                {
                    int iID = ((AdaptiveSettingsTrigger)cbTriggers.Items[i]).ID;
                    if (iID > bestID)
                    {
                        bestIndex = i;
                        bestID = iID;
                    }
                }

                if (bestIndex >= 0)
                {
                    cbTriggers.SelectedIndex = bestIndex;
                }
            }
            else
            {
                if (iIndex >= 0)
                {
                    cbTriggers.SelectedIndex = iIndex;
                }
            }
        }

        /// <summary>
        /// Restores the earlier index by position whether or not the trigger dialog returned OK.
        /// After a reload it points at the same trigger only if the list order is unchanged.
        /// </summary>
        private void bEdit_Click(object sender, EventArgs e)
        {
            int iIndex = cbTriggers.SelectedIndex;

            ASEditTriggers dlg = new ASEditTriggers(SelectedTrigger);
            dlg.ShowDialog();
            if (DialogResult.OK == dlg.DialogResult)
            {
                LoadTriggers();
            }

            if (iIndex >= 0)
            {
                cbTriggers.SelectedIndex = iIndex;
            }
        }

        /// <summary>
        /// Success is detected by comparing item counts before and after DoDelete. For example, 4
        /// items becoming 3 selects index 0, while an unchanged count puts the old index back.
        /// </summary>
        private void bDelete_Click(object sender, EventArgs e)
        {
            int iIndex = cbTriggers.SelectedIndex;
            int iCount = cbTriggers.Items.Count;

            //Do the delete
            this.DoDelete();

            if (iCount == cbTriggers.Items.Count)
            {
                //nothing was deleted, restore selection
                if (iIndex >= 0)
                {
                    cbTriggers.SelectedIndex = iIndex;
                }
            }
            else
            {
                //Select the first one after delete
                if (cbTriggers.Items.Count > 0)
                {
                    cbTriggers.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Delete reports the rules still using the trigger through inUseBy, and a failed delete
        /// shows them. The list is reloaded only on success.
        /// </summary>
        private void DoDelete()
        {
            List<PatchBiz.AgentBehaviors.AdaptiveSettingsRule> inUseBy;
            if (AdaptiveSettingsTrigger.Delete(SelectedTrigger, out inUseBy))
            {
                LoadTriggers();
            }
            else
            {
                StyledMessageBox.Show(
                GetDeleteFailedMessageString(SelectedTrigger, inUseBy),
                PatchResources2.AdaptiveSettings_DeleteTriggerErrorTitle,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error,
                MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Without any in-use rules the generic error text is returned. Otherwise each rule name is
        /// preceded by a newline; for rules "A" and "B" the inserted text is a newline, A, a
        /// newline, B.
        /// </summary>
        private string GetDeleteFailedMessageString(AdaptiveSettingsTrigger t, List<PatchBiz.AgentBehaviors.AdaptiveSettingsRule> inUseBy)
        {
            if (inUseBy == null
                || inUseBy.Count == 0)
            {
                return PatchResources2.AdaptiveSettings_TriggerDeleteError;
            }

            string rulesUsingTrigger = string.Empty;
            foreach (var rule in inUseBy)
            {
                rulesUsingTrigger = $"{rulesUsingTrigger}{Environment.NewLine}{rule.DisplayName}";
            }

            return string.Format(PatchResources2.AdaptiveSettings_DeleteTriggerMessage, t.DisplayName, rulesUsingTrigger);
        }

        /// <summary>
        /// Keeps the password box's enabled state in step with the USB checkbox.
        /// </summary>
        private void cbDisableUSB_CheckedChanged(object sender, EventArgs e)
        {
            SetFormState();
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container's components before the base form cleans up.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ASEditRule));
            GlacialComponents.Controls.GlacialListView.GLVColumn GLVColumn1 = new GlacialComponents.Controls.GlacialListView.GLVColumn();
            GlacialComponents.Controls.GlacialListView.GLVColumn GLVColumn2 = new GlacialComponents.Controls.GlacialListView.GLVColumn();
            this.cbTriggers = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.glacial = new GlacialComponents.Controls.GlacialListView.GlacialListView();
            this.bCancel = new System.Windows.Forms.Button();
            this.bSave = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.tbRuleName = new System.Windows.Forms.TextBox();
            this.bDelete = new System.Windows.Forms.Button();
            this.bEdit = new System.Windows.Forms.Button();
            this.bNew = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblBiosPW = new System.Windows.Forms.Label();
            this.ssCommonOptions1 = new PatchManagement.Tools.SecurityConfig.AdaptiveSettings.ASCommonOptions();
            this.tbBiosPw = new System.Windows.Forms.TextBox();
            this.cbDisableUSB = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbTriggers
            // 
            this.cbTriggers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbTriggers, "cbTriggers");
            this.cbTriggers.FormattingEnabled = true;
            this.cbTriggers.Name = "cbTriggers";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // GLVColumn1
            // 
            GLVColumn1.ImageIndex = -1;
            GLVColumn1.Name = "DisplayNameColumn";
            resources.ApplyResources(GLVColumn1, "glvColumn1");
            GLVColumn1.Width = 250;
            // 
            // GLVColumn2
            // 
            GLVColumn2.EmbeddedControlType = GlacialComponents.Controls.GLVCommon.GEmbeddedControlTypes.ComboBox;
            GLVColumn2.EmbeddedDisplayConditions = GlacialComponents.Controls.GLVCommon.GEmbeddedDisplayConditions.SingleClick;
            GLVColumn2.ImageIndex = -1;
            GLVColumn2.Name = "ValueColumn";
            resources.ApplyResources(GLVColumn2, "glvColumn2");
            GLVColumn2.Width = 286;
            // 
            // glacial
            // 
            this.glacial.Columns.AddRange(new GlacialComponents.Controls.GlacialListView.GLVColumn[] {
            GLVColumn1,
            GLVColumn2});
            resources.ApplyResources(this.glacial, "glacial");
            this.glacial.HotTrackingColor = System.Drawing.SystemColors.HotTrack;
            this.glacial.ItemHeight = 22;
            this.glacial.Name = "glacial";
            this.glacial.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.glacial.SelectionColor = System.Drawing.SystemColors.Highlight;
            this.glacial.SnapLastColumn = true;
            this.glacial.UnfocusedSelectionColor = System.Drawing.SystemColors.Control;
            this.glacial.AfterCellEdit += new GlacialComponents.Controls.GlacialListView.GLVEmbeddedControlEventHandler(this.glacial_AfterCellEdit);
            this.glacial.BeforeCellEdit += new GlacialComponents.Controls.GlacialListView.GLVEmbeddedControlEventHandler(this.glacial_BeforeCellEdit);
            this.glacial.Leave += new System.EventHandler(this.glacial_Leave);
            // 
            // bCancel
            // 
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.bCancel, "bCancel");
            this.bCancel.Name = "bCancel";
            this.bCancel.UseVisualStyleBackColor = true;
            // 
            // bSave
            // 
            resources.ApplyResources(this.bSave, "bSave");
            this.bSave.Name = "bSave";
            this.bSave.UseVisualStyleBackColor = true;
            this.bSave.Click += new System.EventHandler(this.bSave_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbRuleName
            // 
            resources.ApplyResources(this.tbRuleName, "tbRuleName");
            this.tbRuleName.Name = "tbRuleName";
            // 
            // bDelete
            // 
            resources.ApplyResources(this.bDelete, "bDelete");
            this.bDelete.Name = "bDelete";
            this.bDelete.UseVisualStyleBackColor = true;
            this.bDelete.Click += new System.EventHandler(this.bDelete_Click);
            // 
            // bEdit
            // 
            resources.ApplyResources(this.bEdit, "bEdit");
            this.bEdit.Name = "bEdit";
            this.bEdit.UseVisualStyleBackColor = true;
            this.bEdit.Click += new System.EventHandler(this.bEdit_Click);
            // 
            // bNew
            // 
            resources.ApplyResources(this.bNew, "bNew");
            this.bNew.Name = "bNew";
            this.bNew.UseVisualStyleBackColor = true;
            this.bNew.Click += new System.EventHandler(this.bNew_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblBiosPW);
            this.groupBox1.Controls.Add(this.ssCommonOptions1);
            this.groupBox1.Controls.Add(this.tbBiosPw);
            this.groupBox1.Controls.Add(this.cbDisableUSB);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // lblBiosPW
            // 
            resources.ApplyResources(this.lblBiosPW, "lblBiosPW");
            this.lblBiosPW.Name = "lblBiosPW";
            // 
            // ssCommonOptions1
            // 
            resources.ApplyResources(this.ssCommonOptions1, "ssCommonOptions1");
            this.ssCommonOptions1.LockOnActivation = false;
            this.ssCommonOptions1.Name = "ssCommonOptions1";
            this.ssCommonOptions1.RunScanOnActivation = false;
            this.ssCommonOptions1.SelectedBehavior = null;
            // 
            // tbBiosPw
            // 
            resources.ApplyResources(this.tbBiosPw, "tbBiosPw");
            this.tbBiosPw.Name = "tbBiosPw";
            // 
            // cbDisableUSB
            // 
            resources.ApplyResources(this.cbDisableUSB, "cbDisableUSB");
            this.cbDisableUSB.Name = "cbDisableUSB";
            this.cbDisableUSB.UseVisualStyleBackColor = true;
            this.cbDisableUSB.CheckedChanged += new System.EventHandler(this.cbDisableUSB_CheckedChanged);
            // 
            // ASEditRule
            // 
            this.AcceptButton = this.bSave;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bCancel;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.bDelete);
            this.Controls.Add(this.bEdit);
            this.Controls.Add(this.bNew);
            this.Controls.Add(this.tbRuleName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.bSave);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.glacial);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbTriggers);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ASEditRule";
            this.Load += new System.EventHandler(this.SSEditRule_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
