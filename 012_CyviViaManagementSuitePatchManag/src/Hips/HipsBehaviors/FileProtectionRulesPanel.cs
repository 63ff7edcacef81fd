/*
 * Shows the file-protection rules from the HIPS state in a list with checkboxes and lets the user
 * add, edit, delete, reorder and reset them. OnLoad fills the list from
 * pm.hipsState.Filewall.Rules. Each row's Tag keeps the FileWallRule object itself, and its
 * checkbox mirrors the rule's Enabled flag. The add and edit dialogs change rule objects directly.
 * Delete, move and reset change the rows, and GetListOfFilewallRules reads the rules back from the
 * rows in display order. Check changes reach the rules only after ShowPanel has set
 * IsFileProtectionLoaded.
 */
namespace CyviVia.ManagementSuite.PatchManagement.Hips.HipsBehaviors
{
    using CyviVia.ManagementSuite.Database;
    using CyviVia.ManagementSuite.PanelObjectInterface;
    using CyviVia.ManagementSuite.PatchBiz;
    using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
    using CyviVia.ManagementSuite.StyledForm;
    using CyviVia.ManagementSuite.WinConsole.Help;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public class FileProtectionRulesPanel : PanelObject
    {
        private Label labelHIPSRules;
        public ListView listViewHIPSRules;
        private Button buttonAddRule;
        private Button buttonEditRule;
        private Button buttonDeleteRule;
        private IContainer components;
        private ColumnHeader columnHeaderRule;
        private Button buttonMoveUp;
        private Button buttonMoveDown;
        private Button buttonReset;
        /// <summary>
        /// Set from PanelManager in OnLoad and null before that, so the reset handler depends on
        /// OnLoad having run.
        /// </summary>
        private HipsSettingsPanelManager pm;
        /// <summary>
        /// Stays false until ShowPanel, and until then listViewHIPSRules_ItemChecked ignores check
        /// changes, so rows checked while OnLoad fills the list do not write back into rule
        /// objects.
        /// </summary>
        private bool IsFileProtectionLoaded;
        /// <summary>
        /// True between a mouse press and its release on the list; while it is set,
        /// listViewHIPSRules_ItemCheck keeps the current check value, so a check change raised
        /// during that mouse interaction is cancelled.
        /// </summary>
        private bool inhibitAutoCheck;

        public FileProtectionRulesPanel()
        {
            this.InitializeComponent();
            // Called with null arguments only to set the initial button state: nothing is selected
            // yet, so edit and delete start disabled.
            this.listViewHIPSRules_SelectedIndexChanged(null, null);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        public override void ShowPanel()
        {
            base.Show();
            this.IsFileProtectionLoaded = true;
        }

        /// <summary>
        /// Always succeeds; this panel performs no checks.
        /// </summary>
        public virtual bool ValidatePanel(out string errorMsg)
        {
            errorMsg = "";
            return true;
        }

        /// <summary>
        /// Only direct children of the panel are switched; controls nested inside them keep their
        /// own Enabled value.
        /// </summary>
        public virtual void EnableControls()
        {
            foreach (Control control in base.Controls)
            {
                control.Enabled = true;
            }
        }

        public virtual void DisableControls()
        {
            foreach (Control control in base.Controls)
            {
                control.Enabled = false;
            }
        }

        public override string TreeNodeName
        {
            get
            {
                return PatchResources.GetString("Hips.FileProtectionNodeName");
            }
        }

        /// <summary>
        /// One column holds the Description. The Tag keeps a reference to the same rule object, so
        /// later edits and check changes act on that object. The item is returned so callers can
        /// select it.
        /// </summary>
        private ListViewItem AddFileWallRuleToList(FileWallRule fwr)
        {
            ListViewItem item = new ListViewItem(new string[] { fwr.Description }) {
                Tag = fwr,
                Checked = fwr.Enabled
            };
            this.listViewHIPSRules.Items.Add(item);
            return item;
        }

        /// <summary>
        /// The cast of PanelManager sits outside the try, so a wrong manager type throws to the
        /// caller. A failure while filling the list is logged and returns false, and any rows
        /// already added stay.
        /// </summary>
        public override bool OnLoad()
        {
            this.pm = (HipsSettingsPanelManager) base.PanelManager;
            try
            {
                foreach (FileWallRule rule in this.pm.hipsState.Filewall.Rules)
                {
                    this.AddFileWallRuleToList(rule);
                }
                if (this.listViewHIPSRules.Items.Count > 0)
                {
                    // Selecting the first row sets up an initial selection; the explicit refresh
                    // that follows enables the buttons even if no selection event has fired.
                    this.listViewHIPSRules.Items[0].Selected = true;
                }
                this.listViewHIPSRules_SelectedIndexChanged(null, null);
                return true;
            }
            catch (Exception exception)
            {
                RollingLog.Log("HipsUI.AgentBehaviors.FileProtectionRulesPanel.OnLoad: " + exception.ToString(), new object[0]);
            }
            return false;
        }

        public bool OnOk(Hashtable hashTable)
        {
            return true;
        }

        public override HelpIDs HelpID
        {
            get
            {
                return HelpIDs.AgentBehaviorsFileProtectionRulesPanel;
            }
        }

        /// <summary>
        /// Order follows the rows as displayed. A Tag that is not a FileWallRule becomes a null
        /// entry.
        /// </summary>
        private List<FileWallRule> GetListOfFilewallRules()
        {
            List<FileWallRule> list = new List<FileWallRule>();
            foreach (ListViewItem item in this.listViewHIPSRules.Items)
            {
                list.Add(item.Tag as FileWallRule);
            }
            return list;
        }

        /// <summary>
        /// A fresh rule is appended at the end and selected only when the dialog returns OK; on
        /// cancel the rule is discarded.
        /// </summary>
        private void buttonAddRule_Click(object sender, EventArgs e)
        {
            FileWallRule rule2 = new FileWallRule();
            HipsEditProtectionRuleForm form2 = new HipsEditProtectionRuleForm(rule2, this.GetListOfFilewallRules());
            if (DialogResult.OK == form2.ShowDialog())
            {
                this.AddFileWallRuleToList(rule2).Selected = true;
            }
        }

        /// <summary>
        /// Exactly one row must be selected. The dialog receives the row's own rule object, and on
        /// OK the row text is refreshed from its Description. The list passed alongside it includes
        /// that same rule.
        /// </summary>
        private void buttonEditRule_Click(object sender, EventArgs e)
        {
            if (this.listViewHIPSRules.SelectedItems.Count == 1)
            {
                FileWallRule tag = this.listViewHIPSRules.SelectedItems[0].Tag as FileWallRule;
                if (DialogResult.OK == new HipsEditProtectionRuleForm(tag, this.GetListOfFilewallRules()).ShowDialog())
                {
                    this.listViewHIPSRules.SelectedItems[0].SubItems[0].Text = tag.Description;
                }
            }
            else
            {
                // Reached both with no selection and with several selected rows, because the
                // button is enabled for any non-empty selection.
                StyledMessageBox.Show(PatchResources.GetString("Hips.OneSelectionOnly"), PatchResources.GetString("BehaviorTypeEnum.Hips"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Does nothing without a selection. Any answer other than No removes every selected row,
        /// and the button state is then recomputed.
        /// </summary>
        private void buttonDeleteRule_Click(object sender, EventArgs e)
        {
            if (this.listViewHIPSRules.SelectedItems.Count != 0)
            {
                if (DialogResult.No != StyledMessageBox.Show(PatchResources.GetString("Hips.DeleteProtectionRules"), PatchResources.GetString("BehaviorTypeEnum.Hips"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1))
                {
                    foreach (ListViewItem item in this.listViewHIPSRules.SelectedItems)
                    {
                        this.listViewHIPSRules.Items.Remove(item);
                    }
                    this.listViewHIPSRules_SelectedIndexChanged(null, null);
                }
            }
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FileProtectionRulesPanel));
            this.labelHIPSRules = new Label();
            this.listViewHIPSRules = new ListView();
            this.columnHeaderRule = new ColumnHeader();
            this.buttonAddRule = new Button();
            this.buttonEditRule = new Button();
            this.buttonDeleteRule = new Button();
            this.buttonMoveUp = new Button();
            this.buttonMoveDown = new Button();
            this.buttonReset = new Button();
            base.SuspendLayout();
            resources.ApplyResources(this.labelHIPSRules, "labelHIPSRules");
            this.labelHIPSRules.Name = "labelHIPSRules";
            this.listViewHIPSRules.CheckBoxes = true;
            this.listViewHIPSRules.Columns.AddRange(new ColumnHeader[] { this.columnHeaderRule });
            this.listViewHIPSRules.FullRowSelect = true;
            this.listViewHIPSRules.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.listViewHIPSRules.HideSelection = false;
            resources.ApplyResources(this.listViewHIPSRules, "listViewHIPSRules");
            this.listViewHIPSRules.Name = "listViewHIPSRules";
            this.listViewHIPSRules.ShowItemToolTips = true;
            this.listViewHIPSRules.UseCompatibleStateImageBehavior = false;
            this.listViewHIPSRules.View = View.Details;
            this.listViewHIPSRules.ItemCheck += new ItemCheckEventHandler(this.listViewHIPSRules_ItemCheck);
            this.listViewHIPSRules.ItemChecked += new ItemCheckedEventHandler(this.listViewHIPSRules_ItemChecked);
            this.listViewHIPSRules.SelectedIndexChanged += new EventHandler(this.listViewHIPSRules_SelectedIndexChanged);
            this.listViewHIPSRules.DoubleClick += new EventHandler(this.listViewHIPSRules_DoubleClick);
            this.listViewHIPSRules.KeyDown += new KeyEventHandler(this.HipsProtectionPanel_KeyDown);
            this.listViewHIPSRules.MouseDown += new MouseEventHandler(this.listViewHIPSRules_MouseDown);
            this.listViewHIPSRules.MouseUp += new MouseEventHandler(this.listViewHIPSRules_MouseUp);
            resources.ApplyResources(this.columnHeaderRule, "columnHeaderRule");
            resources.ApplyResources(this.buttonAddRule, "buttonAddRule");
            this.buttonAddRule.Name = "buttonAddRule";
            this.buttonAddRule.Click += new EventHandler(this.buttonAddRule_Click);
            resources.ApplyResources(this.buttonEditRule, "buttonEditRule");
            this.buttonEditRule.Name = "buttonEditRule";
            this.buttonEditRule.Click += new EventHandler(this.buttonEditRule_Click);
            resources.ApplyResources(this.buttonDeleteRule, "buttonDeleteRule");
            this.buttonDeleteRule.Name = "buttonDeleteRule";
            this.buttonDeleteRule.Click += new EventHandler(this.buttonDeleteRule_Click);
            resources.ApplyResources(this.buttonMoveUp, "buttonMoveUp");
            this.buttonMoveUp.Name = "buttonMoveUp";
            this.buttonMoveUp.UseVisualStyleBackColor = true;
            this.buttonMoveUp.Click += new EventHandler(this.buttonMoveUp_Click);
            resources.ApplyResources(this.buttonMoveDown, "buttonMoveDown");
            this.buttonMoveDown.Name = "buttonMoveDown";
            this.buttonMoveDown.UseVisualStyleBackColor = true;
            this.buttonMoveDown.Click += new EventHandler(this.buttonMoveDown_Click);
            resources.ApplyResources(this.buttonReset, "buttonReset");
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.UseVisualStyleBackColor = true;
            this.buttonReset.Click += new EventHandler(this.buttonReset_Click);
            base.Controls.Add(this.buttonReset);
            base.Controls.Add(this.buttonMoveDown);
            base.Controls.Add(this.buttonMoveUp);
            base.Controls.Add(this.listViewHIPSRules);
            base.Controls.Add(this.buttonDeleteRule);
            base.Controls.Add(this.buttonEditRule);
            base.Controls.Add(this.buttonAddRule);
            base.Controls.Add(this.labelHIPSRules);
            base.Name = "FileProtectionRulesPanel";
            resources.ApplyResources(this, "$this");
            this.KeyDown += new KeyEventHandler(this.HipsProtectionPanel_KeyDown);
            base.ResumeLayout(false);
        }

        private void listViewHIPSRules_DoubleClick(object sender, EventArgs e)
        {
            this.buttonEditRule_Click(sender, e);
        }

        /// <summary>
        /// Attached to both the list and the panel: Insert opens the add dialog and Delete runs the
        /// delete flow, which includes its confirmation.
        /// </summary>
        private void HipsProtectionPanel_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Insert)
            {
                e.Handled = true;
                this.buttonAddRule_Click(null, null);
            }
            else if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
                this.buttonDeleteRule_Click(null, null);
            }
        }

        /// <summary>
        /// Each selected row moves up one place by removing it and inserting it at its index minus
        /// one. The loop stops at the first row already at index 0, so rows after it in
        /// SelectedItems stay put. For example, with rows at indexes 2 and 3 selected, they end at
        /// 1 and 2.
        /// </summary>
        private void buttonMoveUp_Click(object sender, EventArgs e)
        {
            if (this.listViewHIPSRules.SelectedItems.Count != 0)
            {
                foreach (ListViewItem item in this.listViewHIPSRules.SelectedItems)
                {
                    if (item.Index == 0)
                    {
                        break;
                    }
                    int index = item.Index - 1;
                    this.listViewHIPSRules.Items.Remove(item);
                    this.listViewHIPSRules.Items.Insert(index, item);
                }
            }
        }

        /// <summary>
        /// Selected rows are walked from the last one backwards so that each can move down one
        /// place without passing another. Reaching a row already at the bottom ends the whole move.
        /// For example, in a five-row list with indexes 1 and 2 selected, 2 goes to 3 first and
        /// then 1 goes to 2.
        /// </summary>
        private void buttonMoveDown_Click(object sender, EventArgs e)
        {
            if (this.listViewHIPSRules.SelectedItems.Count != 0)
            {
                for (int i = this.listViewHIPSRules.SelectedItems.Count - 1; i >= 0; i--)
                {
                    ListViewItem item = this.listViewHIPSRules.SelectedItems[i];
                    if (item.Index == (this.listViewHIPSRules.Items.Count - 1))
                    {
                        return;
                    }
                    int index = item.Index + 1;
                    this.listViewHIPSRules.Items.Remove(item);
                    this.listViewHIPSRules.Items.Insert(index, item);
                }
            }
        }

        /// <summary>
        /// Runs without confirmation. It replaces the whole Filewall object in the shared HIPS
        /// state with the defaults and rebuilds every row from it.
        /// </summary>
        private void buttonReset_Click(object sender, EventArgs e)
        {
            this.listViewHIPSRules.Items.Clear();
            this.pm.hipsState.Filewall = HipsState.GetDefaultFileWallRules();
            foreach (FileWallRule rule in this.pm.hipsState.Filewall.Rules)
            {
                this.AddFileWallRuleToList(rule);
            }
        }

        /// <summary>
        /// Edit and delete are enabled whenever at least one row is selected; the edit handler
        /// itself rejects selections of more than one row.
        /// </summary>
        private void listViewHIPSRules_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.listViewHIPSRules.SelectedItems.Count > 0)
            {
                this.buttonEditRule.Enabled = true;
                this.buttonDeleteRule.Enabled = true;
            }
            else
            {
                this.buttonEditRule.Enabled = false;
                this.buttonDeleteRule.Enabled = false;
            }
        }

        /// <summary>
        /// Copies the checkbox into the rule's Enabled flag through the row's Tag, but only after
        /// ShowPanel has run.
        /// </summary>
        private void listViewHIPSRules_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (this.IsFileProtectionLoaded)
            {
                FileWallRule tag = e.Item.Tag as FileWallRule;
                tag.Enabled = e.Item.Checked;
            }
        }

        private void listViewHIPSRules_MouseDown(object sender, MouseEventArgs e)
        {
            this.inhibitAutoCheck = true;
        }

        private void listViewHIPSRules_MouseUp(object sender, MouseEventArgs e)
        {
            this.inhibitAutoCheck = false;
        }

        /// <summary>
        /// Runs before the check state changes; setting NewValue back to CurrentValue cancels the
        /// toggle.
        /// </summary>
        private void listViewHIPSRules_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (this.inhibitAutoCheck)
            {
                e.NewValue = e.CurrentValue;
            }
        }
    }
}
