/*
 * Wizard panel that sets how a scheduled patch task appears in the portal: its mode (required,
 * recommended or optional), title, description, category and whether it stays listed. OnLoad reads
 * the task's PolicyInfo and RunInfo into the controls, and OnOk writes them back through
 * SaveSettings. In both directions the portal type is handled first. Repair tasks are detected by
 * the fixnow run setting; they keep the policy mode at Required, carry the chosen mode in fixnow
 * instead, and can choose a single or multiple portal entry. Categories come from the
 * report-category list of LinkDataManager, with a leading none entry that stores no category.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.SoftwareDistribution.WinUI.PackageManager;
using CyviVia.ManagementSuite.SoftwareDistribution.WinUI.TaskScheduler;
using CyviVia.ManagementSuite.SoftwareDistribution.WinUI.TaskScheduler.ScheduledTaskFolder;
using CyviVia.SWD.Package.Data;

namespace CyviVia.ManagementSuite.PatchManagement.ScheduleRepairPanels
{
    public class PortalOptions : ScheduledTaskPanel, IPortalOptionsPanel
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelCategory;
        private System.Windows.Forms.TextBox textBoxDescription;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.TextBox textBoxTitle;
        private System.Windows.Forms.RadioButton radioButtonMultipleEntries;
        private System.Windows.Forms.RadioButton radioButtonSingleEntry;
        private System.Windows.Forms.ComboBox comboBoxCategory;
        private System.Windows.Forms.Button buttonEditCategories;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.CheckBox checkBoxKeepInPortal;
        private System.Windows.Forms.RadioButton radioButtonOptional;
        private System.Windows.Forms.RadioButton radioButtonRecommended;
        private System.Windows.Forms.RadioButton radioButtonRequired;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBoxDisplayOptions;

        public PortalOptions()
        {
            InitializeComponent();
        }

        public override string TreeNodeName
        {
            get
            {
                return PatchResources2.TreeNode_PortalSettings;
            }
        }

        /// <summary>
        /// Reads fixnow on every call rather than caching it, because SavePortalType rewrites that
        /// setting.
        /// </summary>
        private bool IsRepairTask()
        {
            return eTask.ClientPolicy.RunInfo.GetSettingBool("fixnow");
        }

        /// <summary>
        /// Rebuilds the category combo box from the manager's list, puts the none entry first and
        /// then selects selectedCategory by name, or the none entry if there is no match.
        /// </summary>
        private void LoadCategories(string selectedCategory, bool createIfMissing)
        {
            LinkDataManager manager = LinkDataManager.Instance(LinkUserListItemType.ReportCategory);
            List<LinkUserListItem> items = manager.UserListItems;
            // A saved category missing from the list is added so it can still be shown, unless it
            // is empty or equals the none label ignoring case; this stops a second none entry.
            if (createIfMissing && !string.IsNullOrEmpty(selectedCategory) &&
                !CategoryExists(items, selectedCategory) && (string.Compare(selectedCategory, PatchResources2.Category_None, true) != 0))
            {
                // ID -1 marks an entry that is not in the stored list; if it is chosen,
                // SaveCategory registers it with the manager.
                items.Add(new LinkUserListItem(-1, selectedCategory, LinkUserListItemType.ReportCategory));
            }

            comboBoxCategory.Items.Clear();
            // Sorted is on only while the items are added, so they come in sorted order; it is
            // switched off before the insert so the none entry stays at index 0, which
            // SelectCategory and SaveCategory rely on.
            comboBoxCategory.Sorted = true;
            comboBoxCategory.Items.AddRange(items.ToArray());
            comboBoxCategory.Sorted = false;
            comboBoxCategory.Items.Insert(0, new LinkUserListItem(-1, PatchResources2.Category_None, LinkUserListItemType.ReportCategory));

            SelectCategory(selectedCategory);
        }

        /// <summary>
        /// The name match ignores case and the first match wins.
        /// </summary>
        private void SelectCategory(string selectedCategory)
        {
            if (!string.IsNullOrEmpty(selectedCategory))
            {
                foreach (LinkUserListItem item in comboBoxCategory.Items)
                {
                    if (string.Compare(item.Name, selectedCategory, true) == 0)
                    {
                        comboBoxCategory.SelectedItem = item;
                        return;
                    }
                }
            }

            // Null, empty or unmatched names fall back to the none entry, which LoadCategories
            // always inserts, so index 0 exists.
            comboBoxCategory.SelectedIndex = 0;
        }

        /// <summary>
        /// Linear, case-insensitive search by Name; a null or empty name counts as absent.
        /// </summary>
        private bool CategoryExists(List<LinkUserListItem> items, string selectedCategory)
        {
            if (!string.IsNullOrEmpty(selectedCategory))
            {
                foreach (LinkUserListItem item in items)
                {
                    if (string.Compare(item.Name, selectedCategory, true) == 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public override void ShowPanel()
        {
            base.ShowPanel();
        }

        /// <summary>
        /// The portal type is loaded first, because setting the mode radios enables or disables the
        /// display group that holds the fields filled below.
        /// </summary>
        public override bool OnLoad()
        {
            LoadPortalType();

            PolicyInfo policyInfo = eTask.ClientPolicy.PolicyInfo;
            CRunInfo runInfo = eTask.ClientPolicy.RunInfo;
            textBoxTitle.Text = policyInfo.PortalInfo.GetSetting("Title");
            textBoxDescription.Text = policyInfo.PortalInfo.GetSetting("Description");
            // createIfMissing is true, so a stored category that is no longer in the list still
            // appears selected rather than falling back to none.
            LoadCategories(policyInfo.PortalInfo.GetSetting("Category"), true);
            return base.OnLoad();
        }

        /// <summary>
        /// A title is needed only when the mode is not Required. An empty title shows a message box
        /// and returns false.
        /// </summary>
        private bool ValidatePortalTitle()
        {
            if (!radioButtonRequired.Checked && string.IsNullOrEmpty(textBoxTitle.Text))
            {
                StyledForm.StyledMessageBox.Show(PatchResources2.Message_NoPortalTitle, CyviVia.ManagementSuite.PatchBiz.PatchResources.Title, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                return false;
            }

            return true;
        }

        public override bool OnOk()
        {
            return SaveSettings(true);
        }

        /// <summary>
        /// The portal type is written before anything else. When validate is true, a missing title
        /// returns false before the description and category are saved.
        /// </summary>
        private bool SaveSettings(bool validate)
        {
            SavePortalType();

            PolicyInfo policyInfo = eTask.ClientPolicy.PolicyInfo;
            CRunInfo runInfo = eTask.ClientPolicy.RunInfo;

            //if the 'required' radio is checked, wipe out stuff
            if (radioButtonRequired.Checked)
            {
                // Required tasks keep no title, description or category in PortalInfo.
                policyInfo.PortalInfo.RemoveSetting("Title");
                policyInfo.PortalInfo.RemoveSetting("Description");
                policyInfo.PortalInfo.RemoveSetting("Category");
            }
            else
            {
                //but 'optional' and 'recommended' are not wiped out.
                //the keep in portal checkbox can be in use for either optional or recommended.
                eTask.ClientPolicy.PolicyInfo.LeaveInPortal = checkBoxKeepInPortal.Checked;

                // Non-repair tasks always use a single entry, so their title is always stored.
                if (!IsRepairTask())
                {
                    policyInfo.PortalInfo.AddSetting("Title", textBoxTitle.Text);
                    // The title is stored before it is checked, so a false return leaves the mode
                    // and the empty title already written.
                    if (validate && !ValidatePortalTitle())
                    {
                        return false;
                    }
                }
                else if (radioButtonSingleEntry.Checked)
                {
                    runInfo.AddSetting("single", "true");
                    policyInfo.PortalInfo.AddSetting("Title", textBoxTitle.Text);
                    if (validate && !ValidatePortalTitle())
                    {
                        return false;
                    }
                }
                else
                {
                    // Multiple entries drop the title and record single as false, the value
                    // PortalOptions_Load reads back.
                    policyInfo.PortalInfo.RemoveSetting("Title");
                    runInfo.AddSetting("single", "false");
                }

                policyInfo.PortalInfo.AddSetting("Description", textBoxDescription.Text);

                // SaveCategory also checks the Required radio, so it depends on the radio state
                // rather than on this branch.
                SaveCategory();
            }

            return base.OnOk();
        }

        /// <summary>
        /// Writes the selected category to PortalInfo. The old value is removed first, so Required
        /// or the none entry leaves no Category key.
        /// </summary>
        private void SaveCategory()
        {
            PolicyInfo policyInfo = eTask.ClientPolicy.PolicyInfo;
            policyInfo.PortalInfo.RemoveSetting("Category");

            if (radioButtonRequired.Checked)
            {
                return;
            }

            if (comboBoxCategory.SelectedIndex == 0)
            {
                return;
            }

            LinkUserListItem item = comboBoxCategory.SelectedItem as LinkUserListItem;
            policyInfo.PortalInfo.AddSetting("Category", item.Name);

            // An ID of zero or less marks an entry added by LoadCategories that is not yet stored,
            // so it is registered by the combo box text. With a DropDownList combo box, that text
            // is the selected entry's text.
            if (item.ID <= 0)
            {
                LinkDataManager manager = LinkDataManager.Instance(LinkUserListItemType.ReportCategory);
                manager.AddCategory(comboBoxCategory.Text);
            }
        }

        /// <summary>
        /// Enables the title box when the single-entry choice applies, and fills an empty title
        /// with the task name.
        /// </summary>
        private void radioButtonSingleEntry_CheckedChanged(object sender, EventArgs e)
        {
            if (Manager.ReadOnly)
            {
                return;
            }

            // A hidden single-entry radio means a non-repair task, where the title is always
            // editable.
            textBoxTitle.Enabled = !Manager.ReadOnly && radioButtonSingleEntry.Checked && radioButtonSingleEntry.Enabled ||
                                   !radioButtonSingleEntry.Visible;
            if (textBoxTitle.Enabled && string.IsNullOrEmpty(textBoxTitle.Text))
            {
                textBoxTitle.Text = eTask.Name;
            }
        }

        /// <summary>
        /// Non-repair tasks are forced to a single entry and the entry radios are hidden. Setting
        /// Checked raises radioButtonSingleEntry_CheckedChanged, which can prefill the title.
        /// </summary>
        private void PortalOptions_Load(object sender, EventArgs e)
        {
            if (!IsRepairTask())
            {
                radioButtonSingleEntry.Checked = true;
                radioButtonMultipleEntries.Visible = false;
                radioButtonSingleEntry.Visible = false;
                labelTitle.Visible = true;
                textBoxTitle.Enabled = !Manager.ReadOnly;
                return;
            }

            // Without single set to true, the multiple-entries radio stays checked, as the
            // designer sets it.
            if (eTask.ClientPolicy.RunInfo.GetSettingBool("single"))
            {
                radioButtonSingleEntry.Checked = true;
            }
        }

        /// <summary>
        /// Sets the mode radios and the keep-in-portal box from the policy.
        /// </summary>
        private void LoadPortalType()
        {
            // This first enabled state can change below, because checking a mode radio raises
            // radioButtonRequired_CheckedChanged.
            if (Manager.ReadOnly || radioButtonRequired.Checked)
            {
                groupBoxDisplayOptions.Enabled = false;
            }
            else
            {
                groupBoxDisplayOptions.Enabled = true;
            }

            if (IsRepairTask())
            {
                const string OPTIONAL = "optional";
                const string RECOMMENDED = "recommended";

                string fixNow = eTask.ClientPolicy.RunInfo.GetSetting("fixnow");
                // A missing fixnow value, or any value other than "optional", "recommended" or
                // "Aware" (what SavePortalType writes for recommended), ignoring case, is shown
                // as required.
                if (fixNow != null)
                {
                    if (string.Compare(OPTIONAL, fixNow, true) == 0)
                    {
                        radioButtonOptional.Checked = true;
                    }
                    else if (string.Compare(RECOMMENDED, fixNow, true) == 0 ||
                             string.Compare(PolicyOperationMode.Aware.ToString(), fixNow, true) == 0)
                    {
                        radioButtonRecommended.Checked = true;
                    }
                    else
                    {
                        radioButtonRequired.Checked = true;
                    }
                }
                else
                {
                    radioButtonRequired.Checked = true;
                }
            }
            else
            {
                // Non-repair tasks read the mode directly. Aware shows as recommended, and
                // Required or any other value shows as required.
                PolicyOperationMode mode = eTask.ClientPolicy.PolicyInfo.Mode;
                switch (mode)
                {
                    case PolicyOperationMode.Aware:
                        radioButtonRecommended.Checked = true;
                        break;
                    case PolicyOperationMode.Optional:
                        radioButtonOptional.Checked = true;
                        break;
                    case PolicyOperationMode.Required:
                    default:
                        radioButtonRequired.Checked = true;
                        break;
                }
            }

            checkBoxKeepInPortal.Checked = eTask.ClientPolicy.PolicyInfo.LeaveInPortal;
        }

        /// <summary>
        /// Repair tasks always keep Mode at Required and store the choice in fixnow; non-repair
        /// tasks store the choice in Mode and have fixnow removed.
        /// </summary>
        private void SavePortalType()
        {
            bool isRepair = IsRepairTask();

            PolicyInfo pinfo = eTask.ClientPolicy.PolicyInfo;

            if (radioButtonRequired.Checked)
            {
                pinfo.Mode = PolicyOperationMode.Required;

                if (isRepair)
                {
                    eTask.ClientPolicy.RunInfo.AddSetting("fixnow", true);
                }
            }
            else if (radioButtonRecommended.Checked)
            {
                if (isRepair)
                {
                    pinfo.Mode = PolicyOperationMode.Required;
                    // For example, recommended on a repair task stores "Aware" in fixnow;
                    // LoadPortalType compares it with Aware.ToString(), ignoring case, and checks
                    // recommended again.
                    eTask.ClientPolicy.RunInfo.AddSetting("fixnow", PolicyOperationMode.Aware.ToString());
                }
                else
                {
                    pinfo.Mode = PolicyOperationMode.Aware;
                }
            }
            else
            {
                if (isRepair)
                {
                    pinfo.Mode = PolicyOperationMode.Required;
                    eTask.ClientPolicy.RunInfo.AddSetting("fixnow", PolicyOperationMode.Optional.ToString());
                }
                else
                {
                    pinfo.Mode = PolicyOperationMode.Optional;
                }
            }

            // This reads fixnow again instead of using isRepair, so it sees any value written just
            // above.
            if (!IsRepairTask())
            {
                eTask.ClientPolicy.RunInfo.RemoveSetting("fixnow");
            }
        }

        public override CyviVia.ManagementSuite.WinConsole.Help.HelpIDs HelpID
        {
            get
            {
                return CyviVia.ManagementSuite.WinConsole.Help.HelpIDs.ROLLOUT_WIZARD_PORTAL_OPTIONS;
            }
        }

        private void buttonEditCategories_Click(object sender, EventArgs e)
        {
            EditUserList categories = new EditUserList(LinkUserListItemType.ReportCategory);
            DialogResult result = categories.ShowDialog();
            if (result == DialogResult.OK)
            {
                // createIfMissing is false, so a category removed in the dialog is not added back;
                // the selection falls back to the none entry.
                LoadCategories(comboBoxCategory.Text, false);
            }
        }

        /// <summary>
        /// Hide this panel
        /// </summary>
        public override void HidePanel()
        {
            base.HidePanel();
        }

        /// <summary>
        /// Uses the same radio-to-mode mapping that SavePortalType uses for non-repair tasks,
        /// without saving anything; any state other than optional or recommended gives Required.
        /// </summary>
        public PolicyOperationMode SelectedOperationMode
        {
            get
            {
                PolicyOperationMode operationMode;

                if (this.radioButtonOptional.Checked)
                {
                    operationMode = PolicyOperationMode.Optional;
                }
                else if (this.radioButtonRecommended.Checked)
                {
                    operationMode = PolicyOperationMode.Aware;
                }
                else
                {
                    operationMode = PolicyOperationMode.Required;
                }

                return operationMode;
            }
        }

        /// <summary>
        /// The display options are editable only while the required radio is enabled and unchecked.
        /// </summary>
        private void radioButtonRequired_CheckedChanged(object sender, EventArgs e)
        {
            groupBoxDisplayOptions.Enabled = radioButtonRequired.Enabled && ! radioButtonRequired.Checked;
        }

        /// <summary>
        /// Disposes the designer container, if there is one, before the base class disposes the
        /// controls.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
                components.Dispose();
            base.Dispose( disposing );
        }

        /// <summary>
        /// Designer layout. Only the single-entry and required radios have CheckedChanged handlers,
        /// and the category box is a DropDownList, so the user cannot type a category name.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PortalOptions));
            this.checkBoxKeepInPortal = new System.Windows.Forms.CheckBox();
            this.labelTitle = new System.Windows.Forms.Label();
            this.buttonEditCategories = new System.Windows.Forms.Button();
            this.comboBoxCategory = new System.Windows.Forms.ComboBox();
            this.labelCategory = new System.Windows.Forms.Label();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxTitle = new System.Windows.Forms.TextBox();
            this.radioButtonMultipleEntries = new System.Windows.Forms.RadioButton();
            this.radioButtonSingleEntry = new System.Windows.Forms.RadioButton();
            this.radioButtonOptional = new System.Windows.Forms.RadioButton();
            this.radioButtonRecommended = new System.Windows.Forms.RadioButton();
            this.radioButtonRequired = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBoxDisplayOptions = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.groupBoxDisplayOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxKeepInPortal
            // 
            resources.ApplyResources(this.checkBoxKeepInPortal, "checkBoxKeepInPortal");
            this.checkBoxKeepInPortal.Name = "checkBoxKeepInPortal";
            this.checkBoxKeepInPortal.UseVisualStyleBackColor = true;
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.Name = "labelTitle";
            // 
            // buttonEditCategories
            // 
            resources.ApplyResources(this.buttonEditCategories, "buttonEditCategories");
            this.buttonEditCategories.Name = "buttonEditCategories";
            this.buttonEditCategories.UseVisualStyleBackColor = true;
            this.buttonEditCategories.Click += new System.EventHandler(this.buttonEditCategories_Click);
            // 
            // comboBoxCategory
            // 
            resources.ApplyResources(this.comboBoxCategory, "comboBoxCategory");
            this.comboBoxCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCategory.FormattingEnabled = true;
            this.comboBoxCategory.Name = "comboBoxCategory";
            this.comboBoxCategory.Sorted = true;
            // 
            // labelCategory
            // 
            resources.ApplyResources(this.labelCategory, "labelCategory");
            this.labelCategory.Name = "labelCategory";
            // 
            // textBoxDescription
            // 
            resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
            this.textBoxDescription.Name = "textBoxDescription";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // textBoxTitle
            // 
            resources.ApplyResources(this.textBoxTitle, "textBoxTitle");
            this.textBoxTitle.Name = "textBoxTitle";
            // 
            // radioButtonMultipleEntries
            // 
            this.radioButtonMultipleEntries.Checked = true;
            resources.ApplyResources(this.radioButtonMultipleEntries, "radioButtonMultipleEntries");
            this.radioButtonMultipleEntries.Name = "radioButtonMultipleEntries";
            this.radioButtonMultipleEntries.TabStop = true;
            // 
            // radioButtonSingleEntry
            // 
            resources.ApplyResources(this.radioButtonSingleEntry, "radioButtonSingleEntry");
            this.radioButtonSingleEntry.Name = "radioButtonSingleEntry";
            this.radioButtonSingleEntry.CheckedChanged += new System.EventHandler(this.radioButtonSingleEntry_CheckedChanged);
            // 
            // radioButtonOptional
            // 
            resources.ApplyResources(this.radioButtonOptional, "radioButtonOptional");
            this.radioButtonOptional.Name = "radioButtonOptional";
            this.radioButtonOptional.TabStop = true;
            this.radioButtonOptional.UseVisualStyleBackColor = true;
            // 
            // radioButtonRecommended
            // 
            resources.ApplyResources(this.radioButtonRecommended, "radioButtonRecommended");
            this.radioButtonRecommended.Name = "radioButtonRecommended";
            this.radioButtonRecommended.TabStop = true;
            this.radioButtonRecommended.UseVisualStyleBackColor = true;
            // 
            // radioButtonRequired
            // 
            resources.ApplyResources(this.radioButtonRequired, "radioButtonRequired");
            this.radioButtonRequired.Name = "radioButtonRequired";
            this.radioButtonRequired.TabStop = true;
            this.radioButtonRequired.UseVisualStyleBackColor = true;
            this.radioButtonRequired.CheckedChanged += new System.EventHandler(this.radioButtonRequired_CheckedChanged);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.radioButtonRequired);
            this.groupBox1.Controls.Add(this.radioButtonOptional);
            this.groupBox1.Controls.Add(this.radioButtonRecommended);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // groupBoxDisplayOptions
            // 
            resources.ApplyResources(this.groupBoxDisplayOptions, "groupBoxDisplayOptions");
            this.groupBoxDisplayOptions.Controls.Add(this.checkBoxKeepInPortal);
            this.groupBoxDisplayOptions.Controls.Add(this.labelTitle);
            this.groupBoxDisplayOptions.Controls.Add(this.radioButtonSingleEntry);
            this.groupBoxDisplayOptions.Controls.Add(this.buttonEditCategories);
            this.groupBoxDisplayOptions.Controls.Add(this.radioButtonMultipleEntries);
            this.groupBoxDisplayOptions.Controls.Add(this.comboBoxCategory);
            this.groupBoxDisplayOptions.Controls.Add(this.textBoxTitle);
            this.groupBoxDisplayOptions.Controls.Add(this.labelCategory);
            this.groupBoxDisplayOptions.Controls.Add(this.label2);
            this.groupBoxDisplayOptions.Controls.Add(this.textBoxDescription);
            this.groupBoxDisplayOptions.Name = "groupBoxDisplayOptions";
            this.groupBoxDisplayOptions.TabStop = false;
            // 
            // PortalOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxDisplayOptions);
            this.Controls.Add(this.groupBox1);
            this.Name = "PortalOptions";
            this.Load += new System.EventHandler(this.PortalOptions_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBoxDisplayOptions.ResumeLayout(false);
            this.groupBoxDisplayOptions.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
