/*
 * Edits the endpoint security agent behavior's signed-code policy, its trusted vendor list and its
 * discovered signer list. OnLoad casts PanelManager to EndpointSecurityManager and keeps it in pm,
 * and ApplySettings copies WinTrust, VendorList and DigitalSigners into the radio buttons, the
 * trusted list view and the discovered list box. User actions move vendors between the two lists
 * and add, rename or delete trusted entries, while the trusted list stays sorted by
 * case-insensitive name. SaveSettings writes the three values back to pm.agentBehavior, so pm must
 * first be set by OnLoad or Reset.
 */
using CyviVia.ManagementSuite.StyledForm;
using System;
using System.Collections.Generic;
using System.Collections;
using CyviVia.ManagementSuite.Database;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.WinConsole.Help;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
using CyviVia.ManagementSuite.PatchManagement.Hips;
using System.Linq;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity.EndpointSecurityPages
{
    public class DigitalSignaturesPanel : CyviVia.ManagementSuite.PanelObjectInterface.PanelObject
    {
        public RadioButton radioButtonAutoAllowSignedCode;
        public RadioButton radioButtonAllowSignedCodeFromVendors;
        public RadioButton radioButtonDontCheckSignedCode;
        private Label label4;
        private Label label;
        private Panel panelTrustedVendors;
        private Button buttonReset;
        private Button buttonRemove;
        private Label labelDiscoveredVendors;
        private Button buttonAdd;
        public ListBox listBoxDiscoveredVendors;
        public Button buttonDelete;
        public Button buttonEdit;
        public Button buttonAddNew;
        private ListViewWithCheckBox listViewTrustedVendors;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private Button btnImport;
        private Label label1;

        /// <summary>
        /// Set in OnLoad and buttonReset_Click; SaveSettings dereferences it, so it throws
        /// NullReferenceException if called before either.
        /// </summary>
        private EndpointSecurityManager pm;
        
        public DigitalSignaturesPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The vendors-mode radio button starts checked, which matches the trusted vendor panel
        /// starting enabled.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DigitalSignaturesPanel));
            this.radioButtonAutoAllowSignedCode = new System.Windows.Forms.RadioButton();
            this.radioButtonAllowSignedCodeFromVendors = new System.Windows.Forms.RadioButton();
            this.radioButtonDontCheckSignedCode = new System.Windows.Forms.RadioButton();
            this.label4 = new System.Windows.Forms.Label();
            this.label = new System.Windows.Forms.Label();
            this.panelTrustedVendors = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.listViewTrustedVendors = new CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity.EndpointSecurityPages.ListViewWithCheckBox();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.buttonReset = new System.Windows.Forms.Button();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.labelDiscoveredVendors = new System.Windows.Forms.Label();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.listBoxDiscoveredVendors = new System.Windows.Forms.ListBox();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.buttonEdit = new System.Windows.Forms.Button();
            this.buttonAddNew = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.panelTrustedVendors.SuspendLayout();
            this.SuspendLayout();
            // 
            // radioButtonAutoAllowSignedCode
            // 
            resources.ApplyResources(this.radioButtonAutoAllowSignedCode, "radioButtonAutoAllowSignedCode");
            this.radioButtonAutoAllowSignedCode.Name = "radioButtonAutoAllowSignedCode";
            this.radioButtonAutoAllowSignedCode.Click += new System.EventHandler(this.radioButtonAutoAllowSignedCode_Click);
            // 
            // radioButtonAllowSignedCodeFromVendors
            // 
            this.radioButtonAllowSignedCodeFromVendors.Checked = true;
            resources.ApplyResources(this.radioButtonAllowSignedCodeFromVendors, "radioButtonAllowSignedCodeFromVendors");
            this.radioButtonAllowSignedCodeFromVendors.Name = "radioButtonAllowSignedCodeFromVendors";
            this.radioButtonAllowSignedCodeFromVendors.TabStop = true;
            this.radioButtonAllowSignedCodeFromVendors.Click += new System.EventHandler(this.radioButtonAllowSignedCodeFromVendors_Click);
            // 
            // radioButtonDontCheckSignedCode
            // 
            resources.ApplyResources(this.radioButtonDontCheckSignedCode, "radioButtonDontCheckSignedCode");
            this.radioButtonDontCheckSignedCode.Name = "radioButtonDontCheckSignedCode";
            this.radioButtonDontCheckSignedCode.Click += new System.EventHandler(this.radioButtonDontCheckSignedCode_Click);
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
            // panelTrustedVendors
            // 
            this.panelTrustedVendors.Controls.Add(this.listViewTrustedVendors);
            this.panelTrustedVendors.Controls.Add(this.buttonReset);
            this.panelTrustedVendors.Controls.Add(this.buttonRemove);
            this.panelTrustedVendors.Controls.Add(this.labelDiscoveredVendors);
            this.panelTrustedVendors.Controls.Add(this.buttonAdd);
            this.panelTrustedVendors.Controls.Add(this.listBoxDiscoveredVendors);
            this.panelTrustedVendors.Controls.Add(this.buttonDelete);
            this.panelTrustedVendors.Controls.Add(this.buttonEdit);
            this.panelTrustedVendors.Controls.Add(this.buttonAddNew);
            resources.ApplyResources(this.panelTrustedVendors, "panelTrustedVendors");
            this.panelTrustedVendors.Name = "panelTrustedVendors";
            this.panelTrustedVendors.EnabledChanged += new System.EventHandler(this.panelTrustedVendors_EnabledChanged);
            // 
            // listViewTrustedVendors
            // 
            this.listViewTrustedVendors.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.listViewTrustedVendors.FullRowSelect = true;
            this.listViewTrustedVendors.HideSelection = false;
            resources.ApplyResources(this.listViewTrustedVendors, "listViewTrustedVendors");
            this.listViewTrustedVendors.Name = "listViewTrustedVendors";
            this.listViewTrustedVendors.OwnerDraw = true;
            this.listViewTrustedVendors.UseCompatibleStateImageBehavior = false;
            this.listViewTrustedVendors.View = System.Windows.Forms.View.Details;
            this.listViewTrustedVendors.SelectedIndexChanged += new System.EventHandler(this.listViewTrustedVendors_SelectedIndexChanged);
            this.listViewTrustedVendors.DoubleClick += new System.EventHandler(this.listViewTrustedVendors_DoubleClick);
            this.listViewTrustedVendors.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listViewTrustedVendors_KeyDown);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // buttonReset
            // 
            this.buttonReset.AllowDrop = true;
            resources.ApplyResources(this.buttonReset, "buttonReset");
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
            // 
            // buttonRemove
            // 
            resources.ApplyResources(this.buttonRemove, "buttonRemove");
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // labelDiscoveredVendors
            // 
            resources.ApplyResources(this.labelDiscoveredVendors, "labelDiscoveredVendors");
            this.labelDiscoveredVendors.Name = "labelDiscoveredVendors";
            // 
            // buttonAdd
            // 
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // listBoxDiscoveredVendors
            // 
            resources.ApplyResources(this.listBoxDiscoveredVendors, "listBoxDiscoveredVendors");
            this.listBoxDiscoveredVendors.Name = "listBoxDiscoveredVendors";
            this.listBoxDiscoveredVendors.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBoxDiscoveredVendors.Sorted = true;
            this.listBoxDiscoveredVendors.SelectedIndexChanged += new System.EventHandler(this.listBoxDiscoveredVendors_SelectedIndexChanged);
            this.listBoxDiscoveredVendors.DoubleClick += new System.EventHandler(this.listBoxDiscoveredVendors_DoubleClick);
            // 
            // buttonDelete
            // 
            resources.ApplyResources(this.buttonDelete, "buttonDelete");
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // buttonEdit
            // 
            resources.ApplyResources(this.buttonEdit, "buttonEdit");
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
            // 
            // buttonAddNew
            // 
            resources.ApplyResources(this.buttonAddNew, "buttonAddNew");
            this.buttonAddNew.Name = "buttonAddNew";
            this.buttonAddNew.Click += new System.EventHandler(this.buttonAddNew_Click);
            // 
            // btnImport
            // 
            this.btnImport.AllowDrop = true;
            resources.ApplyResources(this.btnImport, "btnImport");
            this.btnImport.Name = "btnImport";
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // DigitalSignaturesPanel
            // 
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label);
            this.Controls.Add(this.radioButtonAutoAllowSignedCode);
            this.Controls.Add(this.radioButtonDontCheckSignedCode);
            this.Controls.Add(this.radioButtonAllowSignedCodeFromVendors);
            this.Controls.Add(this.panelTrustedVendors);
            this.Name = "DigitalSignaturesPanel";
            resources.ApplyResources(this, "$this");
            this.panelTrustedVendors.ResumeLayout(false);
            this.panelTrustedVendors.PerformLayout();
            this.ResumeLayout(false);

        }
        public override void ShowPanel()
        {
            this.Show();
        }

        /// <summary>
        /// Always succeeds with an empty message; the panel does no validation of its own.
        /// </summary>
        public virtual bool ValidatePanel(out string errorMsg)
        {
            errorMsg = "";
            return true;
        }
        
        public override string TreeNodeName
        {
            get
            {
                return PatchBiz.PatchResources.GetString("EndpointSecurityPanel.DigitalSignatures");
            }
        }

        /// <summary>
        /// Wraps each name as a TrustedVendor with the trusted-installer flag false, so list box
        /// items have the same type as items moved in from the list view. Selecting the first item
        /// raises SelectedIndexChanged, which enables the Add button.
        /// </summary>
        private void LoadDiscoveredVendor(List<string> vendors)
        {
            listBoxDiscoveredVendors.Items.Clear();
            foreach (string vendor in vendors)
            {
                listBoxDiscoveredVendors.Items.Add(new TrustedVendor(vendor, false));
            }
            if (listBoxDiscoveredVendors.Items.Count > 0)
            {
                listBoxDiscoveredVendors.SetSelected(0, true);
            }
        }

        /// <summary>
        /// Inserts one vendor at a time through InsertTrustedVendorAscendingly, so the list view
        /// ends up sorted whatever order VendorList has.
        /// </summary>
        private void LoadTrustedVendor(List<TrustedVendor> vendors)
        {
            listViewTrustedVendors.Items.Clear();
            foreach (TrustedVendor vendor in vendors)
            {
                InsertTrustedVendorAscendingly(vendor.Name, vendor.TrustedInstaller);
            }
        }
        #region overrides

        /// <summary>
        /// WinTrust is matched by its string name. Any value other than the two named ones,
        /// AllowSignedCodeFromVendors included, falls to the last branch. The panel's Enabled state
        /// is set here directly because setting Checked in code does not raise the radio buttons'
        /// Click handlers.
        /// </summary>
        private void ApplySettings(PatchBiz.AgentBehaviors.EndpointSecurity settings)
        {
            if (settings.WinTrust.ToString() == "DontCheckForSigned")
            {
                this.radioButtonDontCheckSignedCode.Checked = true;
                this.panelTrustedVendors.Enabled = false;
            }
            else if (settings.WinTrust.ToString() == "AllowSigned")
            {
                this.radioButtonAutoAllowSignedCode.Checked = true;
                this.panelTrustedVendors.Enabled = false;
            }
            else
            {
                this.radioButtonAllowSignedCodeFromVendors.Checked = true;
                this.panelTrustedVendors.Enabled = true;
            }

            LoadTrustedVendor(settings.VendorList);
            List<string> discovered = settings.DigitalSigners;
            LoadDiscoveredVendor(discovered);
        }

        public override bool OnLoad()
        {
            try
            {
                // An InvalidCastException from a manager of another type is caught below, logged,
                // and turned into a false result.
                this.pm = (EndpointSecurityManager)this.PanelManager;

                this.ApplySettings(this.pm.agentBehavior);

                return true;
            }
            catch (Exception e)
            {
                RollingLog.Log(@"DigitalSignaturesPanel.OnLoad: " + e.ToString());
            }
            return false;
        }

        /// <summary>
        /// Ignores the hashtable and always accepts; values are written to the behavior only by
        /// SaveSettings.
        /// </summary>
        public bool OnOk(Hashtable hashTable) {
            return true;
        }

        /// <summary>
        /// The radio checks run in the same order as in ApplySettings, and the vendors-mode value
        /// is the fallback. Both vendor lists are saved whichever mode is chosen.
        /// </summary>
        public void SaveSettings() {

            if (radioButtonDontCheckSignedCode.Checked)
            {
                pm.agentBehavior.WinTrust = PatchBiz.AgentBehaviors.EndpointSecurity.WinTrustEnum.DontCheckForSigned;
            }
            else if (radioButtonAutoAllowSignedCode.Checked)
            {
                pm.agentBehavior.WinTrust = PatchBiz.AgentBehaviors.EndpointSecurity.WinTrustEnum.AllowSigned;
            }
            else
            {
                pm.agentBehavior.WinTrust = PatchBiz.AgentBehaviors.EndpointSecurity.WinTrustEnum.AllowSignedCodeFromVendors;
            }

            // Trusted vendors are saved in the list view's display order, each with its
            // trusted-installer checkbox state.
            List<TrustedVendor> trustedVendorList = new List<TrustedVendor>();
            foreach (ListViewItem lvi in listViewTrustedVendors.Items)
            {
                trustedVendorList.Add(this.GetVendorFromListViewItem(lvi));
            }
            pm.agentBehavior.VendorList = trustedVendorList;
            List<string> discovered = new List<string>();

            // Only names are kept for discovered entries, so the trusted-installer flag of an item
            // moved back from the trusted list is dropped on save.
            foreach(object o in listBoxDiscoveredVendors.Items){
                TrustedVendor tv = (TrustedVendor)o;
                discovered.Add(tv.Name);
            }
            pm.agentBehavior.DigitalSigners = discovered;
            
        }

        public override HelpIDs HelpID
        {
            get
            {
                return HelpIDs.TOOL_SECCONFIG_ENDPOINTS_DIGITAL_SIGNATURES;
            }
        }
        private void radioButtonAutoAllowSignedCode_Click(object sender, EventArgs e)
        {
            this.panelTrustedVendors.Enabled = false;
        }

        private void radioButtonDontCheckSignedCode_Click(object sender, EventArgs e)
        {
            this.panelTrustedVendors.Enabled = false;
        }

        private void radioButtonAllowSignedCodeFromVendors_Click(object sender, EventArgs e)
        {
            this.panelTrustedVendors.Enabled = true;
        }

        /// <summary>
        /// Compares upper-cased names, so "acme" and "ACME" clash. The trusted list is checked
        /// before the discovered list. A message box is shown for the first match only, and then
        /// the method returns.
        /// </summary>
        private bool IsUniqueVendor(string vendor)
        {
            foreach (ListViewItem lvi in listViewTrustedVendors.Items)
            {
                if (lvi.Text.ToUpper() == vendor.ToUpper())
                {
                    StyledMessageBox.Show(string.Format(PatchResources.GetString("EndpointSecurity.DuplicateTrustedVendor"), vendor), PatchResources.GetString("EndpointSecurity.SettingsNodeName"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    return false;
                }
            }

            foreach (TrustedVendor lvsi in listBoxDiscoveredVendors.Items)
            {
                if (lvsi.Name.ToUpper() == vendor.ToUpper())
                {
                    StyledMessageBox.Show(string.Format(PatchResources.GetString("EndpointSecurity.DuplicateDiscoveredVendor"), vendor), PatchResources.GetString("EndpointSecurity.SettingsNodeName"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region listbox events
        /// <summary>
        /// Moves the selected discovered vendors into the trusted list, keeping each one's
        /// trusted-installer flag. SelectedItems is copied into an ArrayList first because removing
        /// items from the box changes that collection during the loop.
        /// </summary>
        private void MoveSelectedItem(ListBox source)
        {
            if (source.SelectedItems.Count <= 0)
            {
                return;
            }

            int index = source.SelectedIndex;

            ArrayList moveList = new ArrayList();
            moveList.AddRange(source.SelectedItems);
            foreach (TrustedVendor tv in moveList)
            {
                InsertTrustedVendorAscendingly(tv.Name, tv.TrustedInstaller);
                source.Items.Remove(tv);
            }

            // Clamps the old selection index down to the last remaining item. With 5 items and
            // indices 3 and 4 moved, 3 items remain and index 3 steps to 2, which is then
            // selected. An emptied list leaves -1, and nothing is selected.
            for (; index >= source.Items.Count; index--) ;

            if (index < 0)
            {
                return;
            }

            source.SelectedIndex = index;
        }

        /// <summary>
        /// Moves the selected trusted vendors back to the discovered list box. Because that box is
        /// Sorted, the added items take their sorted places in it.
        /// </summary>
        private void MoveSelectedItem(ListViewWithCheckBox source, ListBox dest)
        {
            if (source.SelectedItems.Count <= 0)
            {
                return;
            }

            // Remembered before removal so that a neighbouring item can be reselected, using the
            // same clamping as the list box overload.
            int index = source.SelectedIndices[0];

            ArrayList moveList = new ArrayList();
            moveList.AddRange(source.SelectedItems);
            foreach (ListViewItem lvi in moveList)
            {
                dest.Items.Add(this.GetVendorFromListViewItem(lvi));
                source.Items.Remove(lvi);
            }

            for (; index >= source.Items.Count; index--) ;

            if (index < 0)
            {
                return;
            }

            source.Items[index].Selected = true;
        }

        private void buttonAdd_Click(object sender, EventArgs e) {

            this.MoveSelectedItem(this.listBoxDiscoveredVendors);

        }

        private void buttonRemove_Click(object sender, EventArgs e){

            this.MoveSelectedItem(this.listViewTrustedVendors, this.listBoxDiscoveredVendors);

        }

        /// <summary>
        /// Reloads both lists from the stored behavior and discards unsaved list edits and any
        /// imported lists. The radio selection is left as it is.
        /// </summary>
        private void buttonReset_Click(object sender, EventArgs e)
        {
            this.pm = (EndpointSecurityManager)this.PanelManager;

            LoadTrustedVendor(pm.agentBehavior.VendorList);

            List<string> discovered = pm.agentBehavior.DigitalSigners;
            LoadDiscoveredVendor(discovered);
        }

        /// <summary>
        /// Uniqueness is checked only after the dialog returns OK. New vendors start without the
        /// trusted-installer flag. Because Insert does not change the selection, the button states
        /// are refreshed by hand afterwards.
        /// </summary>
        private void buttonAddNew_Click(object sender, EventArgs e){
            HipsVendorNameForm vendorNameSelector = new HipsVendorNameForm();
            if ((vendorNameSelector.ShowDialog() == DialogResult.OK) && IsUniqueVendor(vendorNameSelector.VendorName))
            {
                InsertTrustedVendorAscendingly(vendorNameSelector.VendorName, false);
                this.listViewTrustedVendors_SelectedIndexChanged(null, null);
            }
        }

        /// <summary>
        /// Renaming needs exactly one selected item. The old item's checkbox state is read before
        /// the item is removed, and the entry is then reinserted so that its sorted position is
        /// recomputed for the new name. The reinserted item is left unselected.
        /// </summary>
        private void buttonEdit_Click(object sender, EventArgs e)
        {
            if (this.listViewTrustedVendors.SelectedItems.Count == 1)
            {
                HipsVendorNameForm vendorNameSelector = new HipsVendorNameForm(this.listViewTrustedVendors.SelectedItems[0].Text);
                if ((vendorNameSelector.ShowDialog() == DialogResult.OK) && IsUniqueVendor(vendorNameSelector.VendorName))
                {
                    TrustedVendor vendor = GetVendorFromListViewItem(this.listViewTrustedVendors.SelectedItems[0]);

                    this.listViewTrustedVendors.Items.Remove(
                        this.listViewTrustedVendors.SelectedItems[0]
                    );
                    InsertTrustedVendorAscendingly(vendorNameSelector.VendorName, vendor.TrustedInstaller);
                }
            }
            else
            {
                StyledMessageBox.Show(PatchBiz.PatchResources.GetString("Hips.OneSelectionOnly"), PatchResources.GetString("BehaviorTypeEnum.EndpointSecurity"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }            
        }

        /// <summary>
        /// Deletes the selected trusted vendors outright, unlike Remove, which moves them to the
        /// discovered list. Afterwards a neighbour is selected with the same index clamping.
        /// </summary>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            if (listViewTrustedVendors.SelectedItems.Count <= 0)
            {
                return;
            }

            int index = listViewTrustedVendors.SelectedIndices[0];

            ArrayList moveList = new ArrayList();
            moveList.AddRange(listViewTrustedVendors.SelectedItems);
            foreach (ListViewItem lvi in moveList)
            {
                listViewTrustedVendors.Items.Remove(lvi);
            }

            for (; index >= listViewTrustedVendors.Items.Count; index--) ;

            if (index < 0)
            {
                return;
            }

            listViewTrustedVendors.Items[index].Selected = true;
        }

        private void listViewTrustedVendors_DoubleClick(object sender, EventArgs e)
        {
            this.buttonRemove_Click(sender, e);
        }

        /// <summary>
        /// Insert runs Add New and Delete runs Delete; Handled keeps the list view from processing
        /// those keys further.
        /// </summary>
        private void listViewTrustedVendors_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Insert)
            {
                e.Handled = true;
                this.buttonAddNew_Click(null, null);
            }
            else if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
                this.buttonDelete_Click(null, null);
            }
        }

        /// <summary>
        /// Remove needs a selection, while Edit and Delete are enabled whenever any item exists.
        /// buttonEdit_Click warns unless exactly one item is selected, and buttonDelete_Click
        /// returns early when none is.
        /// </summary>
        private void listViewTrustedVendors_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.buttonRemove.Enabled = this.listViewTrustedVendors.SelectedIndices.Count > 0;
            if (this.listViewTrustedVendors.Items.Count > 0)
            {
                this.buttonEdit.Enabled = true;
                this.buttonDelete.Enabled = true;
            }
            else
            {
                this.buttonEdit.Enabled = false;
                this.buttonDelete.Enabled = false;
            }
        }

        private void listBoxDiscoveredVendors_DoubleClick(object sender, EventArgs e)
        {
            this.buttonAdd_Click(null, null);
        }

        private void listBoxDiscoveredVendors_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.buttonAdd.Enabled = this.listBoxDiscoveredVendors.SelectedIndices.Count > 0;
        }
        #endregion

        /// <summary>
        /// On each switch to enabled, the button states are recomputed from the current selections
        /// and item counts.
        /// </summary>
        private void panelTrustedVendors_EnabledChanged(object sender, EventArgs e)
        {
            if (this.panelTrustedVendors.Enabled)
            {
                this.listViewTrustedVendors_SelectedIndexChanged(null, null);
                this.listBoxDiscoveredVendors_SelectedIndexChanged(null, null);
            }
        }

        /// <summary>
        /// The insert position is the number of existing items whose upper-cased text compares less
        /// than or equal to the new name, so the new entry goes after any equal names. With ALPHA
        /// and DELTA present, "beta" counts 1 and is inserted at index 1. This holds only while the
        /// list is already sorted by the same rule, which every insert path here keeps.
        /// </summary>
        private void InsertTrustedVendorAscendingly(string vendorName, bool isTrustedInstaller)
        {
            string strName = vendorName.ToUpper();
            int relativeIndex = this.listViewTrustedVendors.Items.Cast<ListViewItem>().Count(item => item.Text.ToUpper().CompareTo(strName) <= 0);
            int index = relativeIndex;
            ListViewItem lvi = new ListViewItem(vendorName);
            // Subitem 1 is the checkbox column that GetVendorFromListViewItem reads back.
            lvi.SubItems.Add(new ListViewWithCheckBox.CheckBoxSubItem(isTrustedInstaller));
            this.listViewTrustedVendors.Items.Insert(index, lvi);
        }

        private TrustedVendor GetVendorFromListViewItem(ListViewItem item)
        {
            // Relies on subitem 1 being a CheckBoxSubItem as created in
            // InsertTrustedVendorAscendingly; any other subitem makes the "as" cast yield null,
            // and reading Checked then throws.
            ListViewWithCheckBox.CheckBoxSubItem subItem = item.SubItems[1] as ListViewWithCheckBox.CheckBoxSubItem;
            TrustedVendor vendor = new TrustedVendor(item.Text, subItem.Checked);
            return vendor;
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            // The current agent behavior is passed to the import form as the single element of the
            // array.
            using (DigitalSignaturesImportForm form = new DigitalSignaturesImportForm(new PatchBiz.AgentBehaviors.EndpointSecurity[] { ((EndpointSecurityManager)this.PanelManager).agentBehavior }))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // Cancelling, a null selection or declining the confirmation leaves the panel
                    // unchanged. Otherwise ApplySettings replaces the radio choice and both lists,
                    // but nothing is stored until SaveSettings runs.
                    var config = form.SelectedConfig;
                    if(config != null)
                    {
                        if(StyledMessageBox.Show(PatchResources2.EPS_DigitalSignatures_ImportConfirm, form.Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.OK)
                        {
                            this.ApplySettings(config);
                        }
                    }
                }
            }
        }
    }
}
