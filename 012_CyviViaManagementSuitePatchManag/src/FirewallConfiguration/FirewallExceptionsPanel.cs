/*
 * Shows a firewall setting's exceptions as a checked list and keeps them in the agent behavior's
 * FirewallConfigurationXML value. OnLoad reads that value through the FirewallSettingsPanelManager
 * and turns each FirewallItemXML into a FirewallListViewItem row. It then selects the first row
 * and snapshots the serialized list as OldXmlContens. XmlContents serializes the current rows, so
 * a caller can compare the two to see whether anything changed. The add buttons open
 * AddProgramForm or AddPortForm and append the result, while edit and delete act on the one
 * selected row.
 */
namespace CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using CyviVia.ManagementSuite.PanelObjectInterface;
    using CyviVia.ManagementSuite.PatchBiz;
    using CyviVia.ManagementSuite.StyledForm;
    using CyviVia.ManagementSuite.WinConsole.Help;
    using CyviVia.ManagementSuite.Diagnostics;

    /// <summary>
    /// The exceptions page of a Windows firewall setting of the older kind: the programs, ports
    /// and services let through, as FirewallConfigurationForm lists them, kept as the behavior's
    /// FirewallConfigurationXML.
    /// </summary>
    public class FirewallExceptionsPanel : PanelObject
    {
        /// <summary>
        /// Set to each new instance in the constructor, so it always refers to the panel built most
        /// recently; ListViewItems returns null until one has been constructed.
        /// </summary>
        private static FirewallExceptionsPanel exceptionsPanel = null;
        private FirewallSettingsPanelManager pm = null;
        /// <summary>
        /// Serialized form of the rows right after OnLoad; it stays empty if OnLoad never ran or
        /// failed before taking the snapshot.
        /// </summary>
        private string oldXmlContens = "";
        private NonCheckingOnDoubleClickListView firewallItems;
        private Button addProgramButton;
        private Button addPortButton;
        private Button editButton;
        private Button deleteButton;

        public FirewallExceptionsPanel()
        {
            firewallItems = new NonCheckingOnDoubleClickListView();
            addProgramButton = new Button();
            addPortButton = new Button();
            editButton = new Button();
            deleteButton = new Button();
            SuspendLayout();
            firewallItems.CheckBoxes = true;
            firewallItems.Columns.Add(PatchResources.GetString("ColumnHeader.Name"), 300);
            firewallItems.FullRowSelect = true;
            firewallItems.HideSelection = false;
            firewallItems.Location = new Point(0, 0);
            // Single selection keeps edit and delete acting on exactly one row, SelectedItems[0].
            firewallItems.MultiSelect = false;
            firewallItems.Size = new Size(420, 220);
            firewallItems.View = View.Details;
            // Every selection change re-evaluates which buttons are enabled; adding a row and
            // selecting it comes through here too.
            firewallItems.SelectedIndexChanged += (s, e) => UpdateButtonStates();
            // Double-clicking a row runs the same handler as the edit button.
            firewallItems.DoubleClick += editButton_Click;
            // The four buttons sit in one row below the list, each 100 pixels wide with a 6-pixel
            // gap, so their x positions are 0, 106, 212 and 318.
            addProgramButton.Location = new Point(0, 228);
            addProgramButton.Size = new Size(100, 23);
            addProgramButton.Text = PatchResources.GetString("ButtonText.AddProgram");
            addProgramButton.Click += addProgramButton_Click;
            addPortButton.Location = new Point(106, 228);
            addPortButton.Size = new Size(100, 23);
            addPortButton.Text = PatchResources.GetString("ButtonText.AddPort");
            addPortButton.Click += addPortButton_Click;
            editButton.Location = new Point(212, 228);
            editButton.Size = new Size(100, 23);
            editButton.Text = PatchResources.GetString("ButtonText.Edit");
            editButton.Click += editButton_Click;
            deleteButton.Location = new Point(318, 228);
            deleteButton.Size = new Size(100, 23);
            deleteButton.Text = PatchResources.GetString("ButtonText.Delete");
            deleteButton.Click += deleteButton_Click;
            Controls.AddRange(new Control[] { firewallItems, addProgramButton, addPortButton, editButton, deleteButton });
            Name = "FirewallExceptionsPanel";
            Size = new Size(430, 260);
            ResumeLayout(false);
            exceptionsPanel = this;
        }

        public string XmlContents
        {
            // Built fresh from the rows on each read, so it includes every add, edit and delete
            // made since loading.
            get { return new FirewallConfigurationForm.FirewallConfigurationXML(firewallItems).Serialize(); }
        }

        public string OldXmlContens
        {
            get { return oldXmlContens; }
        }

        /// <summary>
        /// The rows of the page built last, which the rule items check for duplicates.
        /// </summary>
        public static ListView.ListViewItemCollection ListViewItems
        {
            get { return exceptionsPanel == null ? null : exceptionsPanel.firewallItems.Items; }
        }

        public override string TreeNodeName
        {
            get { return PatchResources.GetString("FirewallConfiguration.Exceptions"); }
        }

        public override HelpIDs HelpID
        {
            get { return HelpIDs.PatchConfigurationTab; }
        }

        /// <summary>
        /// Nothing on this page is checked: it always reports success with an empty message.
        /// </summary>
        public bool ValidatePanel(out string errorMsg)
        {
            errorMsg = "";
            return true;
        }

        public override bool OnLoad()
        {
            try
            {
                pm = PanelManager as FirewallSettingsPanelManager;
                // The setting's existing exceptions; an empty or missing value leaves the list
                // empty.
                string xmlContent = pm.InternalAgentBehavior.GetValue("FirewallConfigurationXML");
                if (!string.IsNullOrEmpty(xmlContent))
                {
                    FirewallConfigurationForm.FirewallConfigurationXML xml = FirewallConfigurationForm.FirewallConfigurationXML.Deserialize(xmlContent);
                    // A document that deserializes to null or has no items adds no rows.
                    if (xml != null && xml.Items != null)
                        foreach (FirewallItemXML item in xml.Items)
                            firewallItems.Items.Add(new FirewallListViewItem(item));
                }
                // Selecting the first row sets the buttons for it; UpdateButtonStates runs again
                // below for the case where no row exists.
                if (firewallItems.Items.Count > 0)
                    firewallItems.Items[0].Selected = true;
                // Taken after the rows are filled and through the same serialization as
                // XmlContents, so an unchanged list compares equal.
                oldXmlContens = XmlContents;
                UpdateButtonStates();
            }
            catch (Exception ex)
            {
                // Any failure is logged and the load still reports success, keeping whatever rows
                // were added before it.
                RollingLog.Log("FirewallExceptionsPanel.OnLoad error: {0}", ex.Message);
            }
            return true;
        }

        private void UpdateButtonStates()
        {
            // A selected row that is not a FirewallListViewItem counts as no selection.
            FirewallListViewItem item = firewallItems.SelectedItems.Count > 0 ? firewallItems.SelectedItems[0] as FirewallListViewItem : null;
            editButton.Enabled = item != null;
            // Delete also depends on the row's CanDelete, so some exceptions can be edited but
            // never removed.
            deleteButton.Enabled = item != null && item.CanDelete;
        }

        private void addProgramButton_Click(object sender, EventArgs e)
        {
            AddProgramForm form = new AddProgramForm();
            // Only an OK result adds an item; cancelling leaves the list unchanged.
            if (form.ShowDialog() == DialogResult.OK)
                AddItem(FirewallItemXML.CreateApplication(form));
        }

        private void addPortButton_Click(object sender, EventArgs e)
        {
            AddPortForm form = new AddPortForm();
            if (form.ShowDialog() == DialogResult.OK)
                AddItem(FirewallItemXML.CreatePort(form));
        }

        private void AddItem(FirewallItemXML item)
        {
            FirewallListViewItem lvItem = new FirewallListViewItem(item);
            firewallItems.Items.Add(lvItem);
            // Selecting the new row raises SelectedIndexChanged, which updates the buttons for it.
            lvItem.Selected = true;
            firewallItems.Focus();
        }

        private void editButton_Click(object sender, EventArgs e)
        {
            if (firewallItems.SelectedItems.Count == 0)
                return;
            FirewallListViewItem item = firewallItems.SelectedItems[0] as FirewallListViewItem;
            // The row edits its own data first and is then redrawn from it, so its text changes
            // only after Edit returns.
            item.Edit();
            item.RefreshFromData();
        }

        private void deleteButton_Click(object sender, EventArgs e)
        {
            if (firewallItems.SelectedItems.Count == 0)
                return;
            FirewallListViewItem item = firewallItems.SelectedItems[0] as FirewallListViewItem;
            // The confirmation appears only for deletable rows, and the row leaves the list only
            // on Yes.
            if (item.CanDelete && StyledMessageBox.Show(PatchResources.GetString("Question.ShouldDeleteException"),
                    PatchResources.GetString("Caption.DeleteException"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                item.Remove();
        }
    }
}
