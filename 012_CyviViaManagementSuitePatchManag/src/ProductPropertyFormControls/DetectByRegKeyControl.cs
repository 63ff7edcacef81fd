/*
 * Lets a user view and edit the registry-key detection rules of a patch product: a list box holds
 * PatchProductRegkey entries and the group box edits the selected one. LoadData fills the list
 * from the product's DetectedByRegkeys, and selecting an item fills the text boxes through
 * PopulateRegistryInfo. The Update button writes the boxes back into that entry. The Update
 * button's Enabled state also serves as the unsaved-edit flag read by ChangesPending. UpdateData
 * rebuilds the product's list from the list box, so adds, removals and edits reach the product
 * only through it.
 */
#region Namespaces

using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.XML;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.WinConsole.Help;

#endregion

namespace CyviVia.ManagementSuite.PatchManagement.ProductPropertyFormControls
{
    /// <summary>
    /// Summary description for DetectByRegKeyControl.
    /// </summary>
    [DesignerCategory("UserControl")]
    public class DetectByRegKeyControl : ProductPropertyControl
    {
        private Button buttonRemoveRegistry;
        private GroupBox groupBoxReg;
        private Button buttonUpdateRegistry;
        private TextBox  textBoxMaxVersion;
        private TextBox textBoxRegKey;
        private Label labelMaxVersion;
        private Label labelRegKey;
        private Label labelRegName;
        private TextBox textBoxRegName;
        private ListBox listBoxRegistry;
        private Label labelRegistryKeys;
        private Button buttonAddRegistry;
        private Container components = null;
        private Label labelDescription;
        private Label labelSummary;
        private TextBox  textBoxMinVersion;
        private Label labelMinVersion;
        private CheckBox checkBoxUse64;
        /// <summary>
        /// Holds the list read from the product in LoadData. UpdateData clears and refills it, or
        /// creates and attaches a new one when it is null and the list box has entries.
        /// </summary>
        private ArrayList _regList;

        public string Description
        {
            get => labelDescription.Text;
            set => labelDescription.Text = value;
        }

        /// <summary>
        /// Shows or hides the three list buttons and enables Add and Remove. Update's Enabled state
        /// is left to EnableUpdateButton and PopulateRegistryInfo, and the text boxes are unlocked
        /// only when an entry is next populated.
        /// </summary>
        public override void SetEditable(bool editable)
        {
            base.SetEditable(editable);
            if (editable == false)
            {
                buttonAddRegistry.Hide();
                buttonRemoveRegistry.Hide();
                buttonUpdateRegistry.Hide();
            }
            else
            {
                buttonAddRegistry.Show();
                buttonRemoveRegistry.Show();
                buttonUpdateRegistry.Show();
            }

            buttonAddRegistry.Enabled = editable;
            buttonRemoveRegistry.Enabled = editable;
        }

        public DetectByRegKeyControl()
        {
            InitializeComponent();
            helpID = HelpIDs.PatchProductPropertiesRegistryHelp;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DetectByRegKeyControl));
            labelDescription = new Label();
            buttonRemoveRegistry = new Button();
            groupBoxReg = new GroupBox();
            checkBoxUse64 = new CheckBox();
            textBoxMinVersion = new TextBox();
            textBoxMaxVersion = new TextBox();
            labelMinVersion = new Label();
            textBoxRegKey = new TextBox();
            labelMaxVersion = new Label();
            labelRegKey = new Label();
            labelRegName = new Label();
            textBoxRegName = new TextBox();
            buttonUpdateRegistry = new Button();
            listBoxRegistry = new ListBox();
            labelRegistryKeys = new Label();
            buttonAddRegistry = new Button();
            labelSummary = new Label();
            groupBoxReg.SuspendLayout();
            SuspendLayout();
            // 
            // labelDescription
            // 
            resources.ApplyResources(labelDescription, "labelDescription");
            labelDescription.Name = "labelDescription";
            // 
            // buttonRemoveRegistry
            // 
            resources.ApplyResources(buttonRemoveRegistry, "buttonRemoveRegistry");
            buttonRemoveRegistry.Name = "buttonRemoveRegistry";
            buttonRemoveRegistry.Click += buttonRemoveRegistry_Click;
            // 
            // groupBoxReg
            // 
            resources.ApplyResources(groupBoxReg, "groupBoxReg");
            groupBoxReg.Controls.Add(checkBoxUse64);
            groupBoxReg.Controls.Add(textBoxMinVersion);
            groupBoxReg.Controls.Add(textBoxMaxVersion);
            groupBoxReg.Controls.Add(labelMinVersion);
            groupBoxReg.Controls.Add(textBoxRegKey);
            groupBoxReg.Controls.Add(labelMaxVersion);
            groupBoxReg.Controls.Add(labelRegKey);
            groupBoxReg.Controls.Add(labelRegName);
            groupBoxReg.Controls.Add(textBoxRegName);
            groupBoxReg.Name = "groupBoxReg";
            groupBoxReg.TabStop = false;
            // 
            // checkBoxUse64
            // 
            resources.ApplyResources(checkBoxUse64, "checkBoxUse64");
            checkBoxUse64.Name = "checkBoxUse64";
            checkBoxUse64.UseVisualStyleBackColor = true;
            checkBoxUse64.CheckedChanged += EnableUpdateButton;
            // 
            // textBoxMinVersion
            // 
            resources.ApplyResources(textBoxMinVersion, "textBoxMinVersion");
            textBoxMinVersion.Name = "textBoxMinVersion";
            textBoxMinVersion.ReadOnly = true;
            textBoxMinVersion.TextChanged += EnableUpdateButton;
            // 
            // textBoxMaxVersion
            // 
            resources.ApplyResources(textBoxMaxVersion, "textBoxMaxVersion");
            textBoxMaxVersion.Name = "textBoxMaxVersion";
            textBoxMaxVersion.ReadOnly = true;
            textBoxMaxVersion.TextChanged += EnableUpdateButton;
            // 
            // labelMinVersion
            // 
            resources.ApplyResources(labelMinVersion, "labelMinVersion");
            labelMinVersion.Name = "labelMinVersion";
            // 
            // textBoxRegKey
            // 
            resources.ApplyResources(textBoxRegKey, "textBoxRegKey");
            textBoxRegKey.Name = "textBoxRegKey";
            textBoxRegKey.ReadOnly = true;
            textBoxRegKey.TextChanged += EnableUpdateButton;
            // 
            // labelMaxVersion
            // 
            resources.ApplyResources(labelMaxVersion, "labelMaxVersion");
            labelMaxVersion.Name = "labelMaxVersion";
            // 
            // labelRegKey
            // 
            resources.ApplyResources(labelRegKey, "labelRegKey");
            labelRegKey.Name = "labelRegKey";
            // 
            // labelRegName
            // 
            resources.ApplyResources(labelRegName, "labelRegName");
            labelRegName.Name = "labelRegName";
            // 
            // textBoxRegName
            // 
            resources.ApplyResources(textBoxRegName, "textBoxRegName");
            textBoxRegName.Name = "textBoxRegName";
            textBoxRegName.ReadOnly = true;
            textBoxRegName.TextChanged += EnableUpdateButton;
            // 
            // buttonUpdateRegistry
            // 
            resources.ApplyResources(buttonUpdateRegistry, "buttonUpdateRegistry");
            buttonUpdateRegistry.Name = "buttonUpdateRegistry";
            buttonUpdateRegistry.Click += btnUpdateRegistry_Click;
            // 
            // listBoxRegistry
            // 
            resources.ApplyResources(listBoxRegistry, "listBoxRegistry");
            listBoxRegistry.Name = "listBoxRegistry";
            listBoxRegistry.SelectedIndexChanged += listBoxRegistry_SelectedIndexChanged;
            // 
            // labelRegistryKeys
            // 
            resources.ApplyResources(labelRegistryKeys, "labelRegistryKeys");
            labelRegistryKeys.Name = "labelRegistryKeys";
            // 
            // buttonAddRegistry
            // 
            resources.ApplyResources(buttonAddRegistry, "buttonAddRegistry");
            buttonAddRegistry.Name = "buttonAddRegistry";
            buttonAddRegistry.Click += buttonAddRegistry_Click;
            // 
            // labelSummary
            // 
            resources.ApplyResources(labelSummary, "labelSummary");
            labelSummary.Name = "labelSummary";
            // 
            // DetectByRegKeyControl
            // 
            Controls.Add(labelSummary);
            Controls.Add(labelDescription);
            Controls.Add(buttonRemoveRegistry);
            Controls.Add(groupBoxReg);
            Controls.Add(listBoxRegistry);
            Controls.Add(labelRegistryKeys);
            Controls.Add(buttonAddRegistry);
            Controls.Add(buttonUpdateRegistry);
            Name = "DetectByRegKeyControl";
            VisibleChanged += DetectByRegKeyControl_VisibleChanged;
            groupBoxReg.ResumeLayout(false);
            groupBoxReg.PerformLayout();
            ResumeLayout(false);

        }
        #endregion

        private void listBoxRegistry_SelectedIndexChanged(object sender, EventArgs e)
        {
            PopulateRegistryInfo();
        }

        /// <summary>
        /// Copies the selected entry into the edit fields, or clears and locks them when nothing is
        /// selected. StripOffHKLM splits the stored key, and its out flag sets the 64-bit check
        /// box.
        /// </summary>
        private void PopulateRegistryInfo()
        {
            if (listBoxRegistry.Items.Count > 0 && listBoxRegistry.SelectedItem != null)
            {
                PatchProductRegkey r = (PatchProductRegkey)listBoxRegistry.SelectedItem;
                bool isX64Reg = false;
                this.textBoxRegKey.Text = PatchPropertyFormControls.DetectByRegKeyControl.StripOffHKLM(r.regkey, out isX64Reg);
                this.checkBoxUse64.Checked = isX64Reg;
                this.textBoxRegName.Text = r.regname;
                this.textBoxMaxVersion.Text = r.maxVersion;
                this.textBoxMinVersion.Text = r.minVersion;

                if (Editable)
                {
                    this.textBoxRegKey.ReadOnly = false;
                    this.textBoxRegName.ReadOnly = false;
                    this.textBoxMaxVersion.ReadOnly = false;
                    this.textBoxMinVersion.ReadOnly = false;
                    this.checkBoxUse64.Enabled = true;
                }
            }
            else
            {
                this.textBoxRegKey.Text = "";
                this.textBoxRegKey.ReadOnly = true;
                this.textBoxRegName.Text = "";
                this.textBoxRegName.ReadOnly = true;
                this.textBoxMaxVersion.Text = "";
                this.textBoxMaxVersion.ReadOnly = true;
                this.textBoxMinVersion.Text = "";
                this.textBoxMinVersion.ReadOnly = true;
                this.checkBoxUse64.Enabled = false;
            }

            // Setting Text above fires TextChanged and so EnableUpdateButton. Disabling Update
            // last keeps freshly loaded values from counting as pending changes.
            this.buttonUpdateRegistry.Enabled = false;
        }

        /// <summary>
        /// Clearing and populating before the null check blanks and locks the fields even when the
        /// product has no registry rules.
        /// </summary>
        public override void LoadData(PatchProductXML productXML)
        {
            base.LoadData(productXML);

            _regList = _productXML.DetectedByRegkeys;
            listBoxRegistry.Items.Clear();
            PopulateRegistryInfo();
            
            if (_regList == null)
            {
                return;
            }

            listBoxRegistry.Items.Clear();

            foreach (PatchProductRegXML xmlReg in _regList)
            {
                // The list box holds the PatchProductRegkey objects taken from the XML entries,
                // and edits change those objects in place.
                listBoxRegistry.Items.Add(xmlReg._r);
            }
            if (listBoxRegistry.Items.Count > 0)
            {
                listBoxRegistry.SetSelected(0, true);
            }
        }

        /// <summary>
        /// Does nothing when not editable. With includePendingChanges, uncommitted field edits are
        /// first written into the selected entry. The product's list is then rebuilt in list-box
        /// order, one new PatchProductRegXML per entry. When there is no list and no entries, the
        /// product is left without one.
        /// </summary>
        public override void UpdateData(bool includePendingChanges)
        {
            if (!Editable)
            {
                return;
            }

            if (includePendingChanges && ChangesPending())
            {
                btnUpdateRegistry_Click(null, null);
            }
            if (_regList == null)
            {
                if (listBoxRegistry.Items.Count == 0)
                    return;
                _regList = new ArrayList();
                _productXML.DetectedByRegkeys = _regList;
            }
            _regList.Clear();

            foreach (PatchProductRegkey xRegkey in listBoxRegistry.Items)
            {
                PatchProductRegXML xmlregkey = new PatchProductRegXML(xRegkey);
                _regList.Add(xmlregkey);
            }
        }

        private void btnUpdateRegistry_Click(object sender, EventArgs e)
        {
            UpdateSelectedRegistryEntry();
        }

        /// <summary>
        /// Rebuilds the key from the key text and the 64-bit box with PrependHKLM. Returns early
        /// when nothing is selected or all four values already match.
        /// </summary>
        private void UpdateSelectedRegistryEntry()
        {
            PatchProductRegkey r = listBoxRegistry.SelectedItem as PatchProductRegkey;
            if (r == null)
            {
                return;
            }

            string regKey = PatchPropertyFormControls.DetectByRegKeyControl.PrependHKLM(this.textBoxRegKey.Text, this.checkBoxUse64.Checked);            
            if (r.regkey == regKey &&
                r.regname == this.textBoxRegName.Text &&
                r.maxVersion == this.textBoxMaxVersion.Text &&
                r.minVersion == this.textBoxMinVersion.Text)
            {
                return;
            }

            r.regkey = regKey;
            r.regname = this.textBoxRegName.Text;
            r.maxVersion = this.textBoxMaxVersion.Text;
            r.minVersion = this.textBoxMinVersion.Text;

            // Reassigning the item at its own index makes the list box show the entry's new text.
            listBoxRegistry.Items[listBoxRegistry.SelectedIndex] = r;
        }

        /// <summary>
        /// An enabled Update button is the only record of unsaved field edits, and it counts only
        /// while the control is editable.
        /// </summary>
        public override bool ChangesPending()
        {
            return this.buttonUpdateRegistry.Enabled && Editable;
        }

        private void buttonAddRegistry_Click(object sender, EventArgs e)
        {
            // Cancel abandons the add. Yes commits pending edits and rebuilds the product list. No
            // drops them, since selecting the new entry refills the fields.
            if (ChangesPending())
            {
                DialogResult result = StyledMessageBox.Show(PatchResources.GetString("Prompt.CommitRegistryChanges"), PatchResources.GetString("Patch.PatchManager"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);

                if (result == DialogResult.Cancel)
                {
                    return;
                }
                else if (result == DialogResult.Yes)
                {
                    UpdateData(true);
                }
            }

            PatchProductRegkey r = new PatchProductRegkey();
            // The new entry's key starts as a resource placeholder; selecting it fills the fields,
            // and focus moves to the key box.
            r.regkey = PatchResources.GetString("NewRegistryKeyPlaceHolder");
           
            int i = listBoxRegistry.Items.Add(r);
            listBoxRegistry.SetSelected(i, true);
            this.textBoxRegKey.Focus();
        }

        /// <summary>
        /// Keeps the selection at the same index, or at the last entry when the last one was
        /// removed. With 3 entries, removing index 2 gives i = 1. Removing the only entry gives i =
        /// -1, which leaves nothing selected.
        /// </summary>
        private void buttonRemoveRegistry_Click(object sender, EventArgs e)
        {
            int i = listBoxRegistry.SelectedIndex;
            if (i < 0 || listBoxRegistry.Items.Count == 0)
            {
                return;
            }

            listBoxRegistry.Items.RemoveAt(i);
            if (i >= listBoxRegistry.Items.Count)
            {
                i = listBoxRegistry.Items.Count - 1;
            }
            listBoxRegistry.SelectedIndex = i;
        }

        private void SaveRegistryInfo(PatchProductRegkey reg)
        {
            reg.regkey = this.textBoxRegKey.Text;
            reg.regname = this.textBoxRegName.Text;
            reg.maxVersion = this.textBoxMaxVersion.Text;
            reg.minVersion = this.textBoxMinVersion.Text;
        }

        /// <summary>
        /// Shared by the four text boxes and the 64-bit box. Any edit enables Update, but only
        /// while the key text is non-empty.
        /// </summary>
        private void EnableUpdateButton(object sender, EventArgs e)
        {
            if (this.textBoxRegKey.Text.Length == 0)
            {
                this.buttonUpdateRegistry.Enabled = false;
                return;
            }

            this.buttonUpdateRegistry.Enabled = true;
        }

        private void DetectByRegKeyControl_VisibleChanged(object sender, EventArgs e)
        {

        }
    }
}
