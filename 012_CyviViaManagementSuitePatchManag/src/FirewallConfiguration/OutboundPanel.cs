/*
 * Shows the outbound rules of the firewall settings as a checkable, name-sorted list and lets the
 * user add, copy, edit and delete them. OnLoad fills the list from the behavior's
 * FirewallConfigurationXML and records the same rules, keyed by name, in the settings manager's
 * OutBoundRules; every button keeps that set and the list in step. New and Edit open
 * FirewallAddEditRuleForm, whose own manager must be given the rule set (and, for Edit, the rule)
 * before SetPropertySheet loads its pages. XmlContents serializes the list as it now stands, and
 * OldXmlContens holds the same serialization taken at load.
 */
namespace CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Data;
    using System.Windows.Forms;
    using CyviVia.ManagementSuite.PanelObjectInterface;
    using CyviVia.ManagementSuite.PatchBiz;
    using CyviVia.ManagementSuite.Data;
    using CyviVia.ManagementSuite.WinConsole.Help;
    using CyviVia.ManagementSuite.StyledForm;
    using CyviVia.ManagementSuite.Diagnostics;

    /// <summary>
    /// The outbound counterpart of InboundPanel (same page, for the outbound rules; it shares the
    /// inbound page's help topic).
    /// Lists only the outbound rules of the firewall policy. The shared manager's OutBoundRules,
    /// keyed by rule name, stays in step with the list, so every add, edit or delete updates both.
    /// </summary>
    public class OutboundPanel : PanelObject
    {
        /// <summary>
        /// Set by each constructor call, so the static ListViewItems reads the list of the most
        /// recently constructed panel.
        /// </summary>
        private static OutboundPanel outboundPanel = null;
        /// <summary>
        /// The firewall settings manager, taken from PanelManager in OnLoad; the button handlers
        /// and UpdateButtonStates use it, so they need OnLoad to have run first.
        /// </summary>
        private FirewallSettingsPanelManager pm = null;
        /// <summary>
        /// Upper limit on the length of a copied rule's name, checked in buttonCopy_Click.
        /// </summary>
        public const int MaxLength = 50;
        /// <summary>
        /// Serialization of the list taken at the end of OnLoad, after the rules are added, so it
        /// can be compared with XmlContents.
        /// </summary>
        private string oldXmlContens;

        #region windows form code

        private Label lableOutbound;
        private Label labellistview;
        private Button buttonCopy;
        private Button buttonNew;
        private Button buttonEdit;
        private Button buttonDelete;
        /// <summary>
        /// Public so the static ListViewItems can reach it; each item is a
        /// FirewallVistaListViewItem wrapping one FirewallVistaItemXML.
        /// </summary>
        public NonCheckingOnDoubleClickListView firewallVistaItems;
        private ColumnHeader nameColumn;
        private IContainer components;
        #endregion

        public OutboundPanel()
            : base()
        {
            InitializeComponent();

            OutboundPanel.outboundPanel = this;
        }

        /// <summary>
        /// The contents of the verticalList serialized to a string in xml format
        /// </summary>
        public string XmlContents
        {
            get
            {
                // Built from the list's current items, so unchecked rules and rules added, edited
                // or removed since load are reflected here.
                FirewallVistaConfigurationXML XMLdoc = new FirewallVistaConfigurationXML(firewallVistaItems);
                string xmlContents = XMLdoc.Serialize();

                return xmlContents;
            }
        }

        /// <summary>
        /// The old contents of the verticalList serialized to a string in xml format
        /// </summary>
        public string OldXmlContens
        {
            get
            {
                return oldXmlContens;
            }
        }

        /// <summary>
        /// Get verticalList items contained within this tabs ListView control
        /// </summary>
        public static ListView.ListViewItemCollection ListViewItems
        {
            get
            {
                return outboundPanel.firewallVistaItems.Items;
            }
        }

        /// <summary>
        /// To show the panel
        /// </summary>
        public override void ShowPanel()
        {
            this.Show();
        }

        /// <summary>
        /// To validate the panel
        /// </summary>
        /// <param name="errorMsg"></param>
        /// <returns></returns>
        public new virtual bool ValidatePanel(out string errorMsg)
        {
            // This page always accepts its contents.
            errorMsg = "";
            return true;
        }

        /// <summary>
        /// Enables controls in this panel
        /// </summary>
        public new virtual void EnableControls()
        {
            // Only the panel's direct child controls are touched.
            foreach (Control control in Controls)
            {
                control.Enabled = true;
            }
        }

        /// <summary>
        /// Disables controls in this panel so we are in read-only mode
        /// </summary>
        public new virtual void DisableControls()
        {
            foreach (Control control in Controls)
            {
                control.Enabled = false;
            }
        }

        /// <summary>
        /// Gets the text to be shown as the tree node for this panel
        /// </summary>
        public override string TreeNodeName
        {
            get { return PatchResources.GetString("FirewallConfiguration.OutboundRules"); }
        }

        /// <summary>
        /// To load information about this panel
        /// </summary>
        /// <returns></returns>
        public override bool OnLoad()
        {
            try
            {
                // If PanelManager is not a FirewallSettingsPanelManager, pm stays null; the next
                // line then throws, and the catch only logs it.
                pm = PanelManager as FirewallSettingsPanelManager;
                // When the behavior has no stored XML, the list starts empty but the snapshot and
                // button states below are still set.
                string xmlContent = pm.InternalAgentBehavior.GetValue("FirewallConfigurationXML");
                if (null != xmlContent)
                {
                    FirewallVistaConfigurationXML XMLdoc = FirewallVistaConfigurationXML.Deserialize(xmlContent);

                    if (null != XMLdoc.Items)
                    {
                        foreach (FirewallVistaItemXML item in XMLdoc.Items)
                        {
                            // Inbound rules in the same document are skipped here.
                            if (item.Direction == FirewallItemDirection.Outbound)
                            {
                                FirewallVistaListViewItem lvItem = new FirewallVistaListViewItem(item);
                                pm.OutBoundRules.Add(lvItem.Item.Name, item);
                                firewallVistaItems.Items.Add(lvItem);
                            }
                        }
                    }
                }

                // Selecting the first rule gives Edit, Copy and Delete something to act on right
                // away.
                if (firewallVistaItems.Items.Count > 0)
                {
                    firewallVistaItems.Items[0].Selected = true;
                }

                // Subscribed only after the rules are added, so filling the list does not run the
                // handler.
                firewallVistaItems.ItemCheck += new ItemCheckEventHandler(firewallVistaItems_ItemCheck);

                FirewallVistaConfigurationXML xml = new FirewallVistaConfigurationXML(firewallVistaItems);
                oldXmlContens = xml.Serialize();
                UpdateButtonStates();
            }
            catch (System.Exception ex)
            {
                RollingLog.Log("OutboundPanel.cs OutboundPanel_Load error: {0}", ex.Message);
            }
            // The page reports success even when loading failed and the error was only logged.
            return true;
        }

        /// <summary>
        /// To perform button operations: OK/Cancel
        /// </summary>
        /// <param name="hashTable"></param>
        /// <returns></returns>
        public new bool OnOk(Hashtable hashTable)
        {
            return true;
        }

        /// <summary>
        /// Gets the HelpID associated with this panel.
        /// </summary>
        public override HelpIDs HelpID
        {
            get
            {
                return HelpIDs.FirewallConfigurationInboundRulesPanel;
            }
        }

        private void OutboundPanel_Load(object sender, System.EventArgs e)
        {
        }

        private void firewallVistaItems_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // NewValue is the state about to be applied, so the wrapped rule's Enabled flag
            // follows the check box as it changes.
            try
            {
                (firewallVistaItems.Items[e.Index] as FirewallVistaListViewItem).Item.Enabled = (e.NewValue == CheckState.Checked);
                this.UpdateButtonStates();
            }
            catch (System.Exception ex)
            {
                RollingLog.Log("OutboundPanel.cs firewallVistaItems_ItemCheck error: {0}", ex.Message);
            }
        }

        #region Button Methods

        /// <summary>
        /// Item copy and add namechanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonCopy_Click(object sender, System.EventArgs e)
        {
            try
            {
                string selectItemName = string.Empty;
                string copyName = string.Empty;
                // Localized prefix put in front of the selected rule's name to name the copy.
                string strCopyOf = PatchResources.GetString("FirewallConfiguration.CopyofAsString");

                if (firewallVistaItems.SelectedIndices.Count != 0)
                {
                    // MultiSelect is off, so the first selected index is the only one.
                    selectItemName = firewallVistaItems.Items[firewallVistaItems.SelectedIndices[0]].SubItems[0].Text;
                }

                if (selectItemName != string.Empty && selectItemName.Length > 0)
                {
                    FirewallVistaItemXML copyItem = null;
                    // The rule is found by its key, which is the name shown in the list's first
                    // column.
                    foreach (DictionaryEntry entry in pm.OutBoundRules)
                    {
                        if (entry.Key.ToString() == selectItemName)
                        {
                            // The clone is given the source's type and data as well and is forced
                            // to outbound before it is stored.
                            copyItem = (entry.Value as FirewallVistaItemXML).Clone() as FirewallVistaItemXML;
                            copyItem.TypeAsString = (entry.Value as FirewallVistaItemXML).TypeAsString;
                            FirewallVistaItemXML.CopyFirewallVistItemData(entry.Value as FirewallVistaItemXML, copyItem);
                            copyItem.DirectionAsString = FirewallItemDirection.Outbound.ToString();

                            copyName = strCopyOf + selectItemName;
                            // For example, a 10-character prefix and a 45-character name give 55
                            // characters, which is over 50, so the copy is refused and nothing
                            // changes.
                            if (copyName.Length > MaxLength)
                            {
                                StyledMessageBox.Show(PatchResources.GetString("FirewallConfiguration.RuleNameTooLong"),
                                    PatchResources.GetString("BehaviorTypeEnum.WindowsFirewall"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                                break;
                            }

                            // Copying the same rule twice makes the same name again, so the second
                            // copy is refused with a message instead of being renamed.
                            if (!pm.OutBoundRules.ContainsKey(strCopyOf + selectItemName))
                            {
                                copyItem.Name = copyName;

                                pm.OutBoundRules.Add(copyItem.Name, copyItem);
                                FirewallVistaListViewItem itemLis = new FirewallVistaListViewItem(copyItem);

                                firewallVistaItems.Items.Add(itemLis);
                                itemLis.Selected = true;
                                itemLis.Focused = true;
                                break;
                            }
                            else
                            {
                                StyledMessageBox.Show(PatchResources.GetString("FirewallConfiguration.NameExisted"),
                                    PatchResources.GetString("BehaviorTypeEnum.WindowsFirewall"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                                break;
                            }
                        }
                    }
                }

                this.UpdateButtonStates();
            }
            catch (System.Exception ex)
            {
                RollingLog.Log("OutboundPanel.cs buttonCopy_Click error: {0}", ex.Message);
            }
        }

        private void buttonNew_Click(object sender, System.EventArgs e)
        {
            try
            {
                // A new dialog (and with it a new AddEditRulePanelManager) is made for each add.
                FirewallAddEditRuleForm newRuleForm = new FirewallAddEditRuleForm();
                newRuleForm.DialogTitle = PatchResources.GetString("TreeNode.Firewall.Title.AddOutboundRule");

                // This local pm is the dialog's manager; this.pm is the firewall settings manager.
                // The dialog is given the shared outbound rule set.
                AddEditRulePanelManager pm = newRuleForm.panelManager as AddEditRulePanelManager;
                // The dialog gets the shared outbound rule set and the settings manager before its
                // pages load.
                pm.BoundRules = this.pm.OutBoundRules;
                pm.FirewallSettings = this.pm;

                // Must follow the manager setup above, because the pages read the manager as they
                // load.
                newRuleForm.SetPropertySheet();

                if (DialogResult.OK == newRuleForm.ShowDialog())
                {
                    // The direction is forced to outbound before the rule is stored under its name.
                    pm.VistaItem.DirectionAsString = FirewallItemDirection.Outbound.ToString();

                    // The rule the dialog built is stored under its name, and a matching list item
                    // is added and selected.
                    this.pm.OutBoundRules.Add(pm.VistaItem.Name, pm.VistaItem);
                    FirewallVistaListViewItem itemLis = new FirewallVistaListViewItem(pm.VistaItem);

                    firewallVistaItems.Items.Add(itemLis);
                    itemLis.Selected = true;
                    itemLis.Focused = true;
                }

                this.UpdateButtonStates();
            }
            catch (System.Exception ex)
            {
                RollingLog.Log("OutboundPanel.cs buttonNew_Click error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Item Edit and change name
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonEdit_Click(object sender, System.EventArgs e)
        {
            try
            {
                string s = string.Empty;

                // Edit works on the single selected rule; with nothing selected it only refreshes
                // the buttons.
                if (firewallVistaItems.SelectedItems.Count != 0)
                {
                    s = firewallVistaItems.SelectedItems[0].SubItems[0].Text;
                }

                if (s != string.Empty && s.Length > 0)
                {
                    FirewallAddEditRuleForm newRuleForm = new FirewallAddEditRuleForm();
                    newRuleForm.DialogTitle = PatchResources.GetString("TreeNode.Firewall.Title.EditOutboundRule");

                    AddEditRulePanelManager pm = newRuleForm.panelManager as AddEditRulePanelManager;
                    pm.BoundRules = this.pm.OutBoundRules;
                    pm.FirewallSettings = this.pm;

                    // Puts the selected rule into the dialog's manager in edit mode with outbound
                    // direction; this must happen before SetPropertySheet loads the pages.
                    foreach (DictionaryEntry entry in this.pm.OutBoundRules)
                    {
                        if (entry.Key.ToString() == s)
                        {
                            pm.VistaItem = entry.Value as FirewallVistaItemXML;
                            pm.IsEditAction = true;
                            pm.RuleDirection = FirewallItemDirection.Outbound;
                        }
                    }

                    // The pages load here and read the rule set into the manager above.
                    newRuleForm.SetPropertySheet();

                    if (DialogResult.OK == newRuleForm.ShowDialog())
                    {
                        int iIndex = firewallVistaItems.SelectedIndices[0];

                        // The old key is removed before the edited rule is added under its name,
                        // which may have changed in the dialog.
                        this.pm.OutBoundRules.Remove(s);
                        this.pm.OutBoundRules.Add(pm.VistaItem.Name, pm.VistaItem);
                        // The list item is replaced by a new one; ascending sorting places it by
                        // its new name.
                        firewallVistaItems.Items.Remove(firewallVistaItems.SelectedItems[0]);
                        FirewallVistaListViewItem itemLis = new FirewallVistaListViewItem(pm.VistaItem);
                        firewallVistaItems.Items.Add(itemLis);
                        itemLis.Selected = true;
                        itemLis.Focused = true;
                    }
                }

                this.UpdateButtonStates();
            }
            catch (System.Exception ex)
            {
                RollingLog.Log("OutboundPanel.cs buttonEdit_Click error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Item delete
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonDelete_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (firewallVistaItems.SelectedIndices.Count == 0)
                {
                    return;
                }

                // The selected row's first column holds the rule's name, which is also its key in
                // OutBoundRules.
                string s = firewallVistaItems.SelectedItems[0].SubItems[0].Text;

                // Removal needs all three conditions in order: the name is a known key, the item
                // allows deletion, and the user answers Yes; the dialog appears only when the
                // first two hold.
                if (pm.OutBoundRules.ContainsKey(s) &&
                    ((firewallVistaItems.SelectedItems[0] as FirewallVistaListViewItem).CanDelete) &&
                    StyledMessageBox.Show(PatchResources.GetString("Question.ShouldDeleteRule"),
                        PatchResources.GetString("Caption.DeleteOutboundRule"),
                        MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    pm.OutBoundRules.Remove(s);
                    int iIndex = firewallVistaItems.SelectedIndices[0];

                    firewallVistaItems.SelectedItems[0].Remove();
                    // Selection moves to the row that takes the deleted one's place; if the last
                    // row was deleted it moves up one. For example, with three rules, deleting the
                    // one at index 2 leaves two, so index 1 is selected.
                    if (iIndex < firewallVistaItems.Items.Count)
                    {
                        firewallVistaItems.Items[iIndex].Selected = true;
                        firewallVistaItems.Items[iIndex].Focused = true;
                    }
                    else
                    {
                        // Deleting the only rule makes the index -1, which the check below skips,
                        // leaving nothing selected.
                        iIndex--;
                        if (iIndex >= 0 && iIndex < firewallVistaItems.Items.Count)
                        {
                            firewallVistaItems.Items[iIndex].Selected = true;
                            firewallVistaItems.Items[iIndex].Focused = true;
                        }
                    }
                }

                this.UpdateButtonStates();
            }
            catch (System.Exception ex)
            {
                RollingLog.Log("OutboundPanel.cs buttonDelete_Click error: {0}", ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// The button status to change. 
        /// Delete/Copy/Edit
        /// </summary>
        private void UpdateButtonStates()
        {
            if (firewallVistaItems.SelectedIndices.Count == 0)
            {
                buttonDelete.Enabled = false;
                buttonEdit.Enabled = false;
                buttonCopy.Enabled = false;
            }
            else
            {
                buttonEdit.Enabled = true;
                // Edit and Copy only need a selection, while Delete also needs the rule's
                // CanDelete.
                buttonDelete.Enabled = (firewallVistaItems.SelectedItems[0] as FirewallVistaListViewItem).CanDelete;
                buttonCopy.Enabled = true;
            }

            // Runs after the buttons are set so that a read-only policy disables every control,
            // whatever the selection.
            if (pm.MakeReadOnly)
            {
                foreach (Control control in Controls)
                {
                    control.Enabled = false;
                }
            }

            // Focus goes back to the list, so the Delete and Enter keys reach its KeyDown handler.
            firewallVistaItems.Focus();
        }

        private void firewallVistaItems_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            this.UpdateButtonStates();
        }

        private void firewallVistaItems_DoubleClick(object sender, System.EventArgs e)
        {
            buttonEdit_Click(sender, e);
        }

        private void firewallVistaItems_KeyUp(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Delete runs the delete button's handler and Enter runs the edit button's handler; the
        /// null sender and arguments are not read by either.
        /// </summary>
        private void firewallVistaItems_KeyDown(object sender, KeyEventArgs e)
        {
            //delete
            if (e.KeyData == Keys.Delete && e.Modifiers == 0)
            {
                buttonDelete_Click(null, null);
            }

            //Enter
            if (e.KeyData == Keys.Return && e.Modifiers == 0)
            {
                buttonEdit_Click(null, null);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout and text for the labels, buttons and list come from the panel's resource file;
        /// the list shows check boxes, sorts ascending by name and allows one selection.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(OutboundPanel));

            this.lableOutbound = new Label();
            this.labellistview = new Label();
            this.buttonCopy = new Button();
            this.buttonNew = new Button();
            this.buttonEdit = new Button();
            this.buttonDelete = new Button();
            this.firewallVistaItems = new NonCheckingOnDoubleClickListView();
            this.nameColumn = new ColumnHeader();
            SuspendLayout();
            // 
            // lableOutbound
            // 
            resources.ApplyResources(this.lableOutbound, "lableOutbound");
            this.lableOutbound.Name = "lableOutbound";
            // 
            // labellistview
            // 
            resources.ApplyResources(this.labellistview, "labellistview");
            this.labellistview.Name = "labellistview";
            // 
            // buttonCopy
            // 
            resources.ApplyResources(this.buttonCopy, "buttonCopy");
            this.buttonCopy.Name = "buttonCopy";
            this.buttonCopy.UseVisualStyleBackColor = true;
            this.buttonCopy.Click += new System.EventHandler(this.buttonCopy_Click);
            // 
            // buttonNew
            // 
            resources.ApplyResources(this.buttonNew, "buttonNew");
            this.buttonNew.Name = "buttonNew";
            this.buttonNew.UseVisualStyleBackColor = true;
            this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
            // 
            // buttonEdit
            // 
            resources.ApplyResources(this.buttonEdit, "buttonEdit");
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.UseVisualStyleBackColor = true;
            this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
            // 
            // buttonDelete
            // 
            resources.ApplyResources(this.buttonDelete, "buttonDelete");
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // firewallVistaItems
            // 
            this.firewallVistaItems.CheckBoxes = true;
            this.firewallVistaItems.Columns.AddRange(new ColumnHeader[] {
            this.nameColumn});
            this.firewallVistaItems.HideSelection = false;
            resources.ApplyResources(this.firewallVistaItems, "firewallVistaItems");
            this.firewallVistaItems.MultiSelect = false;
            this.firewallVistaItems.Name = "firewallVistaItems";
            this.firewallVistaItems.Sorting = SortOrder.Ascending;
            this.firewallVistaItems.UseCompatibleStateImageBehavior = false;
            this.firewallVistaItems.View = View.Details;
            this.firewallVistaItems.DoubleClick += new System.EventHandler(this.firewallVistaItems_DoubleClick);
            this.firewallVistaItems.SelectedIndexChanged += new System.EventHandler(this.firewallVistaItems_SelectedIndexChanged);
            this.firewallVistaItems.KeyDown += new System.Windows.Forms.KeyEventHandler(this.firewallVistaItems_KeyDown);
            this.firewallVistaItems.KeyUp += new System.Windows.Forms.KeyEventHandler(this.firewallVistaItems_KeyUp);
            // 
            // nameColumn
            // 
            resources.ApplyResources(this.nameColumn, "nameColumn");
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.firewallVistaItems);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.buttonEdit);
            this.Controls.Add(this.buttonNew);
            this.Controls.Add(this.buttonCopy);
            this.Controls.Add(this.labellistview);
            this.Controls.Add(this.lableOutbound);
            this.Name = "OutboundPanel";
            this.Load += new System.EventHandler(this.OutboundPanel_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
