/*
 * Edits the trusted-file-list settings of an endpoint security policy. OnLoad takes the manager's
 * default policy, then LoadSettings copies its flags, learning list GUID, associated list GUIDs
 * and match mode into the checkboxes, list view, learning-list combo and radio buttons;
 * SaveSettings copies them back. Each list view item's Tag holds a TrustedFileList, and every add
 * or remove also updates the manager's associatedAppFileLists and the learning-list combo, so the
 * three collections stay in step. The panel's paint handler re-adds the policy's learning list if
 * it is missing and re-marks it, and picking another combo entry writes the new learning GUID
 * straight into the policy.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.PatchManagement.AgentBehaviors;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.TrustedFileList;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.WinConsole.Help;
using CyviVia.ManagementSuite.WinConsole.Users;
using CyviVia.ManagementSuite.WinConsole;
using System.Collections.Generic;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity.EndpointSecurityPages
{
    using TrustedFileList = CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.TrustedFileList;

    /// <summary>
    /// This class manages the UI for the panel that is associated with configuring
    /// the application and file settings for the security policy that is being configured
    /// </summary>
    public class ApplicationFileListsPanel : PanelObject
    {
        // behavior type of the trusted file lists
        private const int TrustedFileListBehaviorType = 15;
        // label to be used in loading and unloading
        private System.Windows.Forms.Label label4;
        // label for the name of the policy that you're editing
        private System.Windows.Forms.Label label;
        // label for the "Name:" label next to the text box
        private System.Windows.Forms.Label labelLocationName;
        // text box for displaying the name of the policy that you're editing
        private System.Windows.Forms.TextBox textBoxLocationName;
        // button for editing the name and description of the current policy
        private System.Windows.Forms.Button buttonEditLocation;
        // point to the endpoint security manager (managing panel)
        private EndpointSecurityManager pm;
        // panel for trusted file lists settings
        private System.Windows.Forms.Panel panelTrustedFileLists;
        // label to be used in loading and unloading
        private System.Windows.Forms.Label label3;
        // label to be used in loading and unloading
        private System.Windows.Forms.Label label5;
        private ToolTip toolTip1;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Panel panelTrustedFileListControls;
        private CheckBox cbxAllowLocalList;
        private CheckBox cbxAddToTrustedList;
        private RadioButton radioButtonAnyMatchingList;
        private ListView listViewTrustedFileLists;
        private ColumnHeader columnHeaderLearning;
        private ColumnHeader columnHeaderName;
        private Button buttonRemove;
        private ComboBox comboBoxLearningList;
        private RadioButton radioButtonLearningListOnly;
        private Button buttonAdd;
        private Button buttonEdit;
        private Label labelLearningList;
        /// <summary>
        /// Policy being edited, taken from the manager in OnLoad; LoadSettings, SaveSettings and
        /// onPaint all read it, so OnLoad has to run before any of them.
        /// </summary>
        private SecurityPolicy securityPolicy;
        /// <summary>
        /// Compared with each list's Guid to decide the arrow marker, the combo selection, whether
        /// the combo is locked, and which list the Remove button refuses to drop.
        /// </summary>
        private string _learningListGuid;

        /// <summary>
        /// Loads all the user chosen settings
        /// </summary>
        private void LoadSettings()
        {
            // The two checkboxes map one to one onto the two policy flags.
            cbxAddToTrustedList.Checked = this.securityPolicy.AddToTrustedFileList;
            cbxAllowLocalList.Checked = this.securityPolicy.UseLocalPermissionList;
            // The learning GUID is set before the associated lists so that AddTrustedFileList can
            // mark, select and lock the learning list as each list is added.
            this.LearningListGuid = this.securityPolicy.LearningListGuid;
            // The setter clears and rebuilds the list view, the manager's list and the combo, and
            // uses pm, so OnLoad must already have set pm.
            this.TrustedFileListGuids = this.securityPolicy.TrustedFileListGuids;
            this.LearningMatchAnyList = this.securityPolicy.LearningMatchAnyList;
        }

        /// <summary>
        /// Save settings from this tab
        /// </summary>
        public void SaveSettings()
        {
            securityPolicy.AddToTrustedFileList = cbxAddToTrustedList.Checked;
            securityPolicy.UseLocalPermissionList = cbxAllowLocalList.Checked;
            this.securityPolicy.LearningListGuid = this.LearningListGuid;
            // The getter rebuilds the GUID list from the list view, so the policy receives the
            // lists in their display order.
            this.securityPolicy.TrustedFileListGuids = this.TrustedFileListGuids;
            this.securityPolicy.LearningMatchAnyList = this.LearningMatchAnyList;
        }

        /// <summary>
        /// Returns the Guid of the learning list.
        /// </summary>
        public string LearningListGuid
        {
            get { return _learningListGuid; }
            set { _learningListGuid = value; }
        }

        /// <summary>
        /// Returns a selected trusted file lists.
        /// </summary>
        public List<string> TrustedFileListGuids
        {
            get
            {
                // Built fresh on every read from the Tags in the list view; an empty view gives an
                // empty list.
                List<string> trustedFileListGuids = new List<string>();
                foreach (ListViewItem item in listViewTrustedFileLists.Items)
                {
                    trustedFileListGuids.Add((item.Tag as TrustedFileList).Guid);
                }
                return trustedFileListGuids;
            }

            set
            {
                // Everything is cleared first, so assigning the same GUIDs twice does not add
                // duplicates.
                clearAssociatedFileLists();
                foreach (string guid in value)
                {
                    // Each GUID is resolved to a TrustedFileList through FindWithGuid in the
                    // string overload below.
                    AddTrustedFileList(guid);
                }
            }
        }

        /// <summary>
        /// Returns match any list mode.
        /// </summary>
        public bool LearningMatchAnyList
        {
            get { return radioButtonAnyMatchingList.Checked; }
            set
            {
                // Unchecking a radio button does not check its partner, so both are set explicitly
                // to keep exactly one checked.
                radioButtonAnyMatchingList.Checked = value;
                radioButtonLearningListOnly.Checked = !value;
            }
        }

        public ApplicationFileListsPanel()
        {
            InitializeComponent();
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ApplicationFileListsPanel));
            this.label4 = new System.Windows.Forms.Label();
            this.label = new System.Windows.Forms.Label();
            this.labelLocationName = new System.Windows.Forms.Label();
            this.textBoxLocationName = new System.Windows.Forms.TextBox();
            this.buttonEditLocation = new System.Windows.Forms.Button();
            this.panelTrustedFileLists = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panelTrustedFileListControls = new System.Windows.Forms.Panel();
            this.labelLearningList = new System.Windows.Forms.Label();
            this.comboBoxLearningList = new System.Windows.Forms.ComboBox();
            this.radioButtonLearningListOnly = new System.Windows.Forms.RadioButton();
            this.radioButtonAnyMatchingList = new System.Windows.Forms.RadioButton();
            this.cbxAddToTrustedList = new System.Windows.Forms.CheckBox();
            this.cbxAllowLocalList = new System.Windows.Forms.CheckBox();
            this.buttonEdit = new System.Windows.Forms.Button();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.columnHeaderLearning = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.listViewTrustedFileLists = new System.Windows.Forms.ListView();
            this.panelTrustedFileLists.SuspendLayout();
            this.panelTrustedFileListControls.SuspendLayout();
            this.SuspendLayout();
            // 
            // label4
            // 
            this.label4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label
            // 
            resources.ApplyResources(this.label, "label");
            this.label.Name = "label";
            // 
            // labelLocationName
            // 
            resources.ApplyResources(this.labelLocationName, "labelLocationName");
            this.labelLocationName.Name = "labelLocationName";
            // 
            // textBoxLocationName
            // 
            resources.ApplyResources(this.textBoxLocationName, "textBoxLocationName");
            this.textBoxLocationName.Name = "textBoxLocationName";
            this.textBoxLocationName.ReadOnly = true;
            // 
            // buttonEditLocation
            // 
            resources.ApplyResources(this.buttonEditLocation, "buttonEditLocation");
            this.buttonEditLocation.Name = "buttonEditLocation";
            this.buttonEditLocation.UseVisualStyleBackColor = true;
            // 
            // panelTrustedFileLists
            // 
            this.panelTrustedFileLists.AllowDrop = true;
            this.panelTrustedFileLists.Controls.Add(this.label3);
            this.panelTrustedFileLists.Controls.Add(this.label5);
            this.panelTrustedFileLists.Controls.Add(this.panelTrustedFileListControls);
            resources.ApplyResources(this.panelTrustedFileLists, "panelTrustedFileLists");
            this.panelTrustedFileLists.Name = "panelTrustedFileLists";
            this.panelTrustedFileLists.Paint += new System.Windows.Forms.PaintEventHandler(this.onPaint);
            // 
            // label3
            // 
            this.label3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // panelTrustedFileListControls
            // 
            this.panelTrustedFileListControls.Controls.Add(this.cbxAllowLocalList);
            this.panelTrustedFileListControls.Controls.Add(this.cbxAddToTrustedList);
            this.panelTrustedFileListControls.Controls.Add(this.radioButtonAnyMatchingList);
            this.panelTrustedFileListControls.Controls.Add(this.listViewTrustedFileLists);
            this.panelTrustedFileListControls.Controls.Add(this.buttonRemove);
            this.panelTrustedFileListControls.Controls.Add(this.comboBoxLearningList);
            this.panelTrustedFileListControls.Controls.Add(this.radioButtonLearningListOnly);
            this.panelTrustedFileListControls.Controls.Add(this.buttonAdd);
            this.panelTrustedFileListControls.Controls.Add(this.buttonEdit);
            this.panelTrustedFileListControls.Controls.Add(this.labelLearningList);
            resources.ApplyResources(this.panelTrustedFileListControls, "panelTrustedFileListControls");
            this.panelTrustedFileListControls.Name = "panelTrustedFileListControls";
            // 
            // labelLearningList
            // 
            this.labelLearningList.AllowDrop = true;
            resources.ApplyResources(this.labelLearningList, "labelLearningList");
            this.labelLearningList.Name = "labelLearningList";
            // 
            // comboBoxLearningList
            // 
            this.comboBoxLearningList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLearningList.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxLearningList, "comboBoxLearningList");
            this.comboBoxLearningList.Name = "comboBoxLearningList";
            this.comboBoxLearningList.SelectedIndexChanged += new System.EventHandler(this.comboBoxPrimaryList_SelectedIndexChanged);
            // 
            // radioButtonLearningListOnly
            // 
            resources.ApplyResources(this.radioButtonLearningListOnly, "radioButtonLearningListOnly");
            this.radioButtonLearningListOnly.Name = "radioButtonLearningListOnly";
            this.radioButtonLearningListOnly.TabStop = true;
            this.radioButtonLearningListOnly.UseVisualStyleBackColor = true;
            // 
            // radioButtonAnyMatchingList
            // 
            resources.ApplyResources(this.radioButtonAnyMatchingList, "radioButtonAnyMatchingList");
            this.radioButtonAnyMatchingList.Name = "radioButtonAnyMatchingList";
            this.radioButtonAnyMatchingList.TabStop = true;
            this.radioButtonAnyMatchingList.UseVisualStyleBackColor = true;
            // 
            // cbxAddToTrustedList
            // 
            resources.ApplyResources(this.cbxAddToTrustedList, "cbxAddToTrustedList");
            this.cbxAddToTrustedList.Name = "cbxAddToTrustedList";
            this.cbxAddToTrustedList.UseVisualStyleBackColor = true;
            // 
            // cbxAllowLocalList
            // 
            resources.ApplyResources(this.cbxAllowLocalList, "cbxAllowLocalList");
            this.cbxAllowLocalList.Name = "cbxAllowLocalList";
            this.cbxAllowLocalList.UseVisualStyleBackColor = true;
            // 
            // buttonEdit
            // 
            resources.ApplyResources(this.buttonEdit, "buttonEdit");
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.UseVisualStyleBackColor = true;
            this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
            // 
            // buttonAdd
            // 
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonRemove
            // 
            resources.ApplyResources(this.buttonRemove, "buttonRemove");
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // columnHeaderLearning
            // 
            resources.ApplyResources(this.columnHeaderLearning, "columnHeaderLearning");
            // 
            // columnHeaderName
            // 
            resources.ApplyResources(this.columnHeaderName, "columnHeaderName");
            // 
            // listViewTrustedFileLists
            // 
            this.listViewTrustedFileLists.BackColor = System.Drawing.SystemColors.Window;
            this.listViewTrustedFileLists.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderLearning,
            this.columnHeaderName});
            this.listViewTrustedFileLists.FullRowSelect = true;
            this.listViewTrustedFileLists.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            resources.ApplyResources(this.listViewTrustedFileLists, "listViewTrustedFileLists");
            this.listViewTrustedFileLists.Name = "listViewTrustedFileLists";
            this.listViewTrustedFileLists.UseCompatibleStateImageBehavior = false;
            this.listViewTrustedFileLists.View = System.Windows.Forms.View.Details;
            this.listViewTrustedFileLists.SelectedIndexChanged += new System.EventHandler(this.listViewTrustedFileLists_SelectedIndexChanged);
            this.listViewTrustedFileLists.VisibleChanged += new System.EventHandler(this.listViewTrustedFileLists_VisibleChanged);
            this.listViewTrustedFileLists.DoubleClick += new System.EventHandler(this.listViewTrustedFileLists_DoubleClick);
            // 
            // ApplicationFileListsPanel
            // 
            this.Controls.Add(this.panelTrustedFileLists);
            this.Name = "ApplicationFileListsPanel";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.SecurityPolicyPanel_Load);
            this.VisibleChanged += new System.EventHandler(this.SecurityPolicyPanel_VisibleChanged);
            this.panelTrustedFileLists.ResumeLayout(false);
            this.panelTrustedFileListControls.ResumeLayout(false);
            this.panelTrustedFileListControls.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        #region IPanelObject Members

        /// <summary>
        /// Returns the tree node name for this panel.
        /// </summary>
        public override string TreeNodeName
        {
            // The node caption comes from the resource table rather than the designer.
            get { return PatchBiz.PatchResources.GetString("TreeNodeName.ApplicationFileLists"); }
        }

        /// <summary>
        /// Called when this panel is loaded.
        /// </summary>
        public override bool OnLoad()
        {
            // The cast throws InvalidCastException unless the panel manager is an
            // EndpointSecurityManager.
            pm = (EndpointSecurityManager)this.PanelManager;
            securityPolicy = pm.agentBehavior.DefaultPolicy;
            // Must follow the two assignments above, because loading reads securityPolicy and
            // adding lists writes to pm's behavior.
            LoadSettings();
            return true;
        }

        private bool ShouldShowOwnerID(int ownerID)
        {
            // Admins, and behaviors with owner ID 1, are always shown; anything else is shown only
            // when DBConsoleUser.IsMine accepts the owner.
            if (((TreeListNodeEx)WinConsole.Global.MainForm.User).IsAdmin || ownerID == 1)
            {
                return true;
            }
            else
            {
                return DBConsoleUser.IsMine(ownerID);
            }
        }

        /// <summary>
        /// Refresh the list of file configuration
        /// </summary>
        /// <param name="comboBox"></param>
        /// <param name="behaviorType"></param>
        /// <param name="selectedBehaviorGuid"></param>
        private void LoadBehaviorSettings(ComboBox comboBox, int behaviorType, string selectedBehaviorGuid)
        {
            // Refills the combo with the behaviors of the given type that the current user may
            // see. A non-null GUID selects the matching behavior; a null GUID selects the one
            // flagged Default.
            comboBox.Items.Clear();
            ArrayList behaviors = AgentBehavior.GetBehaviors(behaviorType);
            foreach (AgentBehavior behavior in behaviors)
            {
                if (ShouldShowOwnerID(behavior.OwnerIDAsInt))
                {
                    comboBox.Items.Add(behavior);
                    if (selectedBehaviorGuid != null)
                    {
                        if (selectedBehaviorGuid == behavior.Guid)
                        {
                            comboBox.SelectedItem = behavior;
                        }
                    }
                    else if (behavior.Default)
                    {
                        comboBox.SelectedItem = behavior;
                    }
                }
            }
            // The drop-down is widened to fit the longest behavior name before the fallback
            // selection below.
            comboBox.DropDownWidth = MeasureDropDownWidth(comboBox);
            if (comboBox.SelectedItem == null)
            {
                // Falls back to the first entry when nothing matched; with no visible behaviors
                // the list is empty and setting index 0 throws ArgumentOutOfRangeException.
                comboBox.SelectedIndex = 0;
            }
        }


        ///<summary>
        /// Called before moving to the next panel. YOu can return false if you
        /// want to stay on the current panel.  This will prevent the wizard from
        /// finishing.  If you return false you need to tell the user what the problem is
        /// so they can correct it.
        /// </summary>
        public bool ValidateInput()
        {
           // Accepts every input, so this page never blocks moving on.
           return true;
        }

        /// <summary>
        /// Returns the help ID as an enumeration value.  This can be set by the user to provide the ability
        /// to jump directly to any help section through an help button or action handler.
        /// </summary>
        public override HelpIDs HelpID
        {
            get
            {
                return HelpIDs.EndpointSecurityGroupPoliciesPage2;
            }
        }
        #endregion IPanelObject Members

        #region Event Handlers

        private void ShowHipsInstallWarning()
        {
        }

        /// <summary>
        /// Mangage a policy configuration.
        /// </summary>
        /// <param name="comboBox"></param>
        /// <param name="behaviorType"></param>
        /// <param name="behaviorGuid"></param>
        private void manageConfigurations(ComboBox comboBox, int behaviorType, string behaviorGuid)
        {
            // Needs a selected AgentBehavior in the combo; the name and GUID are passed to the
            // dialog.
            string behaviorName = ((AgentBehavior)comboBox.SelectedItem).Name;
            ManageAgentBehaviors manager = new ManageAgentBehaviors(behaviorName, behaviorType, behaviorGuid);
            DialogResult result = manager.ShowDialog();
            // After OK the combo is reloaded and selects the behavior chosen in the dialog; after
            // any other result it reselects the original GUID, so a cancelled dialog still
            // refreshes the list.
            if (DialogResult.OK == result)
            {
                LoadBehaviorSettings(comboBox, behaviorType, manager.SelectedAgentBehaviorGuid);
            }
            else
            {
                LoadBehaviorSettings(comboBox, behaviorType, behaviorGuid);
            }
        }

        /// <summary>
        /// Return true if all the associated trusted file list are empty
        /// </summary>
        /// <returns></returns>
        public bool AreTrustedFileListsEmpty()
        {
            // Returns true when no lists are associated, and false as soon as one list reports
            // content.
            foreach (ListViewItem item in listViewTrustedFileLists.Items)
            {
                if (!(item.Tag as TrustedFileList).IsEmpty())
                {
                    return false;
                }
            }
            return true;
        }

        private void AddTrustedFileList(string guid)
        {
            // Looks up the full behavior by GUID and hands it to the overload that builds the row.
            AddTrustedFileList((TrustedFileList)AgentBehavior.FindWithGuid(TrustedFileListBehaviorType, guid));
        }

        private string GetLearningString(TrustedFileList fileList)
        {
            // The learning list gets an arrow in the first column; every other list gets an empty
            // marker.
            if (LearningListGuid == fileList.Guid)
                return "->";
            return "";
        }

        private string GetNameString(TrustedFileList fileList)
        {
            // Lists not owned by the current console user show the owner after the name, e.g.
            // "Name  [ Owner ]".
            if (!DBConsoleUser.IsMine(fileList.OwnerID))
            {
                return fileList.Name + "  [ " + fileList.Owner + " ]";
            }
            return fileList.Name;
        }

        private ListViewItem AddTrustedFileList(TrustedFileList fileList)
        {
            // The first column holds the learning marker and the second the name; the Tag keeps
            // the TrustedFileList that the GUID lookups and the combo rely on.
            ListViewItem item = new ListViewItem(GetLearningString(fileList));
            item.SubItems.Add(GetNameString(fileList));
            item.Tag = fileList;
            listViewTrustedFileLists.Items.Add(item);
            // The manager's associated list is updated together with the view, so removals and
            // clears have to update it too.
            pm.agentBehavior.associatedAppFileLists.Add(fileList);

            // The combo offers only lists the user can edit, plus the current learning list even
            // when it is locked, so the selection can still show it.
            if (fileList.UserHasEditRight() || fileList.Guid == _learningListGuid)
            {
                comboBoxLearningList.Items.Add(fileList);
            }
            if (fileList.Guid == _learningListGuid)
            {
                comboBoxLearningList.SelectedItem = fileList;
            }
            // Once a locked learning list has disabled the combo, later lists leave it disabled; it
            // is enabled again when the lists are cleared or an editable learning list is added.
            if (!fileList.UserHasEditRight() && fileList.Guid == _learningListGuid)
            {
                comboBoxLearningList.Enabled = false;
            }
            else if (fileList.Guid == _learningListGuid)
            {
                comboBoxLearningList.Enabled = true;
            }
            // Recomputed after each add, because the new entry may be wider than the combo.
            comboBoxLearningList.DropDownWidth = MeasureDropDownWidth(comboBoxLearningList);
            return item;
        }

        // Show the inferred button states.
        private void listViewTrustedFileLists_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Edit and Remove need at least one selected row.
            if (listViewTrustedFileLists.SelectedItems.Count > 0)
            {
                buttonEdit.Enabled = true;
                buttonRemove.Enabled = true;
            }
            else
            {
                buttonEdit.Enabled = false;
                buttonRemove.Enabled = false;
            }
        }

        private void SecurityPolicyPanel_Load(object sender, System.EventArgs e)
        {
            // Called with null arguments only to bring the button states in line with the current
            // selection.
            listViewTrustedFileLists_SelectedIndexChanged(null, null);
        }

        private void SecurityPolicyPanel_VisibleChanged(object sender, System.EventArgs e)
        {
            listViewTrustedFileLists_SelectedIndexChanged(null, null);
        }

        private void listViewTrustedFileLists_VisibleChanged(object sender, System.EventArgs e)
        {
            listViewTrustedFileLists_SelectedIndexChanged(null, null);
        }

        private void listViewTrustedFileLists_KeyDown(object sender, KeyEventArgs e)
        {
            // Insert acts like Add and Delete like Remove; Handled stops the list view from
            // processing the key any further.
            if (e.KeyCode == Keys.Insert)
            {
                e.Handled = true;
                buttonAdd_Click(null, null);
            }
            else if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
                buttonRemove_Click(null, null);
            }
        }

        private void buttonAdd_Click(object sender, System.EventArgs e)
        {
            // Opens the behavior manager in selection mode, and several lists may be picked at
            // once.
            ManageAgentBehaviors manager = new ManageAgentBehaviors(true, TrustedFileListBehaviorType);
            manager.AllowMultiSelect = true;
            DialogResult result = manager.ShowDialog();
            if (DialogResult.OK == result)
            {
                foreach (string guid in manager.SelectedAgentBehaviorGuids)
                {
                    // Though the manager can be set to disallow selection of things already selected,
                    // that only happens with the dialog is opened. There's no mechanism to make the changes dynamically.
                    // So we check here.
                    bool Alreadyhave = false;
                    foreach (ListViewItem item in listViewTrustedFileLists.Items)
                    {
                        if ((item.Tag as TrustedFileList).Guid == guid)
                        {
                            Alreadyhave = true;
                            break;
                        }
                    }
                    // Only GUIDs not already in the view are added, so each list appears once.
                    if (!Alreadyhave)
                    {
                        AddTrustedFileList(guid);
                    }
                }
            }
        }

        private void buttonEdit_Click(object sender, System.EventArgs e)
        {
            // Editing works on exactly one row; with none or several selected a warning is shown.
            if (listViewTrustedFileLists.SelectedItems.Count == 1)
            {
                TrustedFileList trustedFileList = listViewTrustedFileLists.SelectedItems[0].Tag as TrustedFileList;
                // A fresh copy is fetched by GUID, so the form edits the stored list rather than
                // the object held in the Tag.
                trustedFileList = (TrustedFileList)AgentBehavior.FindWithGuid(TrustedFileListBehaviorType, trustedFileList.Guid);
                TrustedFileListForm form = new TrustedFileListForm(null, trustedFileList);
                if (DialogResult.OK == form.ShowDialog())
                {
                    ListViewItem item = listViewTrustedFileLists.SelectedItems[0];
                    // The combo index is looked up before the Tag is replaced, because IndexOf
                    // matches the old object and would no longer find it afterwards.
                    int comboIndex = comboBoxLearningList.Items.IndexOf(item.Tag);
                    item.Text = GetLearningString(form.GetTrustedFileList());
                    item.SubItems[1].Text = GetNameString(form.GetTrustedFileList());
                    item.Tag = form.GetTrustedFileList();
                    if (comboIndex >= 0)
                    {
                        // The combo entry is swapped for the edited object so its text and later
                        // GUID lookups use the new version.
                        comboBoxLearningList.Items[comboIndex] = item.Tag;
                    }
                }
            }
            else
            {
                StyledMessageBox.Show(PatchResources.GetString("Hips.OneSelectionOnly"),
                    PatchResources.GetString("BehaviorTypeEnum.EndpointSecurity"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Remove trusted file lists, unless it is the currently selected learning list.
        /// </summary>
        private void buttonRemove_Click(object sender, System.EventArgs e)
        {
            if (listViewTrustedFileLists.SelectedItems.Count > 0)
            {
                // Each selected row is handled on its own, so a mixed selection removes the other
                // lists and reports only the learning list.
                foreach (ListViewItem item in listViewTrustedFileLists.SelectedItems)
                {
                    // The learning list is recognised by its GUID. It
                    // stays in the view and an error names it, while the other selected lists are
                    // still removed.
                    if ((item.Tag as TrustedFileList).Guid == _learningListGuid)
                    {
                        string message = String.Format(PatchResources.GetString("TrustedFileList.CannotRemoveLearningList"), item.SubItems[1].Text);
                        StyledMessageBox.Show(message,
                            PatchResources.GetString("BehaviorTypeEnum.EndpointSecurity"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        listViewTrustedFileLists.Items.Remove(item);
                        // Removes the list from the manager's associated lists and the combo as
                        // well, so the three collections stay in step.
                        pm.agentBehavior.associatedAppFileLists.Remove(item.Tag as TrustedFileList);
                        comboBoxLearningList.Items.Remove(item.Tag);
                        // The drop-down width is measured again since the widest entry may have
                        // been removed.
                        comboBoxLearningList.DropDownWidth = MeasureDropDownWidth(comboBoxLearningList);
                    }
                }
            }
        }

        private void listViewTrustedFileLists_DoubleClick(object sender, System.EventArgs e)
        {
            buttonEdit_Click(sender, e);
        }

        private void comboBoxPrimaryList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The new learning GUID goes straight into the policy, so it takes effect without
            // waiting for SaveSettings.
            _learningListGuid = (comboBoxLearningList.SelectedItem as CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.TrustedFileList).Guid;
            this.securityPolicy.LearningListGuid = this.LearningListGuid;
            // Refreshes the arrow markers so the new learning list is the one marked.
            setListViewToolTips();
        }

        private void setListViewToolTips()
        {
            // Rewrites the first column of every row so only the current learning list carries the
            // arrow.
            foreach (ListViewItem item in listViewTrustedFileLists.Items)
            {
                item.Text = GetLearningString(item.Tag as TrustedFileList);
            }
            // The combo tooltip shows the selected entry's text, which helps when the name is
            // wider than the box.
            toolTip1.SetToolTip(this.comboBoxLearningList, comboBoxLearningList.SelectedItem.ToString());
        }


        /// <summary>
        /// Method for tooltips to determine appropriate fixed width of control
        /// </summary>
        /// <param name="comboBox"></param>
        /// <returns></returns>
        private int MeasureDropDownWidth(ComboBox comboBox)
        {
            // A hidden auto-sized label with the combo's font measures each item's text; it is
            // added to the combo's parent so it gets a real size, and is disposed after measuring.
            int maxWidth = 0;

            Label label = new Label();
            label.AutoSize = true;
            label.Font = comboBox.Font;
            label.UseCompatibleTextRendering = false;
            comboBox.Parent.Controls.Add(label);
            label.Visible = false;
            foreach (object o in comboBox.Items)
            {
                label.Text = o.ToString();
                if (label.Size.Width > maxWidth)
                    maxWidth = label.Size.Width;
            }
            label.Dispose();

            // The combo's own width is kept unless the widest item exceeds it by more than 10
            // pixels; e.g. width 200 with widest 205 gives 200, widest 215 gives 215.
            if (maxWidth <= (comboBox.Width + 10))
            {
                return comboBox.Width;
            }
            else
            {
                return maxWidth;
            }
        }

        # region Trusted File lists

        /// <summary>
        /// Event handler for ToolTips container.
        /// </summary>
        private void comboBoxBehavior_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // A sender that is not a ComboBox is ignored; otherwise the tooltip shows the selected
            // item's text.
            ComboBox comboBox = sender as ComboBox;
            if (comboBox != null)
            {
                toolTip1.SetToolTip(comboBox, comboBox.SelectedItem.ToString());
            }
        }

        /// <summary>
        /// Remove all the associated file lists
        /// </summary>
        private void clearAssociatedFileLists()
        {
            this.listViewTrustedFileLists.Items.Clear();
            pm.agentBehavior.associatedAppFileLists.Clear();
            comboBoxLearningList.Items.Clear();
            // Re-enabled because AddTrustedFileList may have locked the combo for a learning list
            // the user cannot edit.
            comboBoxLearningList.Enabled = true;
        }

        /// <summary>
        /// Make sure that the learning list is here and the list items reflect assignments.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onPaint(object sender, PaintEventArgs e)
        {           
            // The list controls are usable only when the policy's UseHIPS or UseCyviViaFirewall
            // flag is set, and this is checked again on every paint.
            this.panelTrustedFileListControls.Enabled = this.securityPolicy.UseHIPS || this.securityPolicy.UseCyviViaFirewall;

            // Be certain the learning list is in the current list
            bool learningListFound = false;
            // Scans the view for the policy's learning list, matched by GUID.
            foreach (ListViewItem item in listViewTrustedFileLists.Items)
            {
                if (securityPolicy.LearningListGuid == (item.Tag as TrustedFileList).Guid)
                {
                    learningListFound = true;
                }
            }
            // If the policy's learning list is not among the associated lists, it is added to
            // them. A policy therefore always shows
            // at least its learning list.
            if (!learningListFound)
            {
                // Runs during painting; once the list has been added, later paints find it and do
                // not add it again.
                AddTrustedFileList(securityPolicy.LearningListGuid);
            }

            // Highlight the learning list.
            _learningListGuid = securityPolicy.LearningListGuid;
            // Selecting the matching combo entry raises SelectedIndexChanged, which writes the
            // same GUID back to the policy and refreshes the markers.
            foreach (object obj in comboBoxLearningList.Items)
            {
                // Every combo entry is a TrustedFileList, so the cast always yields a list to
                // compare.
                if ((obj as TrustedFileList).Guid == _learningListGuid)
                {
                    comboBoxLearningList.SelectedItem = obj;
                }
            }

            // Set tooltips to reflect which list is the learning list.
            setListViewToolTips();
        }
        # endregion
    }
    #endregion
}
