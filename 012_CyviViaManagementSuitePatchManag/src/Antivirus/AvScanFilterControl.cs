/*
 * Edits one scan mode's file filter: scan all files or only infectable types, heuristics, archive
 * scanning, and a list of excluded paths. RestoreSettings reads AgentBehavior keys formed by
 * appending a suffix to fixed names and fills the controls; SaveSettings writes the same keys
 * back, joining the excluded paths with '|'. Add and Edit open EditAVScanObject with the current
 * list keyed by upper-cased path, and Delete removes a row and reselects a neighbour.
 * VirusScanFilterControl and RealTimeFilterControl supply the behavior key for the
 * infectable-extension string and the dialog that edits it; the base class has an empty key and
 * throws if asked for the dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Text;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.LDAgent;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchManagement.Antivirus.AntivirusSettings;

namespace CyviVia.ManagementSuite.PatchManagement.Antivirus
{
	public class AvScanFilterControl : System.Windows.Forms.UserControl
    {
        #region GUI Variables
        private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.RadioButton radioButtonScanAll;
		private System.Windows.Forms.RadioButton radioButtonScanInfectable;
		private System.Windows.Forms.Button buttonEdit;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button buttonDelete;
        private CheckBox _checkBoxUseHeuristics;
        private ListView _listViewExcludedItems;
        private ColumnHeader _columnHeaderPath;
        private ColumnHeader _columnHeaderType;
        private Button bConfigExtensions;
        private CheckBox _checkBoxScanArchives;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        #endregion
        #region Member Variables
        /// <summary>
        /// An empty key, as in the base class, makes RestoreSettings and SaveSettings skip the
        /// extension string entirely.
        /// </summary>
        protected virtual string InfectableExtentionsKey { get { return string.Empty; } }
        /// <summary>
        /// Extension string loaded by RestoreSettings or returned by the extensions dialog, and
        /// written back unchanged by SaveSettings.
        /// </summary>
        protected string InfectableExtentions = string.Empty;
        
        #endregion     
        #region Constructor/Destructor
		public AvScanFilterControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AvScanFilterControl));
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.bConfigExtensions = new System.Windows.Forms.Button();
            this.radioButtonScanAll = new System.Windows.Forms.RadioButton();
            this.radioButtonScanInfectable = new System.Windows.Forms.RadioButton();
            this.buttonEdit = new System.Windows.Forms.Button();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.buttonDelete = new System.Windows.Forms.Button();
            this._checkBoxUseHeuristics = new System.Windows.Forms.CheckBox();
            this._listViewExcludedItems = new System.Windows.Forms.ListView();
            this._columnHeaderPath = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this._columnHeaderType = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this._checkBoxScanArchives = new System.Windows.Forms.CheckBox();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.bConfigExtensions);
            this.groupBox4.Controls.Add(this.radioButtonScanAll);
            this.groupBox4.Controls.Add(this.radioButtonScanInfectable);
            this.groupBox4.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // bConfigExtensions
            // 
            resources.ApplyResources(this.bConfigExtensions, "bConfigExtensions");
            this.bConfigExtensions.Name = "bConfigExtensions";
            this.bConfigExtensions.UseVisualStyleBackColor = true;
            this.bConfigExtensions.Click += new System.EventHandler(this.bConfigExtensions_Click);
            // 
            // radioButtonScanAll
            // 
            this.radioButtonScanAll.Checked = true;
            resources.ApplyResources(this.radioButtonScanAll, "radioButtonScanAll");
            this.radioButtonScanAll.Name = "radioButtonScanAll";
            this.radioButtonScanAll.TabStop = true;
            // 
            // radioButtonScanInfectable
            // 
            resources.ApplyResources(this.radioButtonScanInfectable, "radioButtonScanInfectable");
            this.radioButtonScanInfectable.Name = "radioButtonScanInfectable";
            this.radioButtonScanInfectable.CheckedChanged += new System.EventHandler(this.radioButtonScanInfectable_CheckedChanged);
            // 
            // buttonEdit
            // 
            resources.ApplyResources(this.buttonEdit, "buttonEdit");
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
            // 
            // buttonAdd
            // 
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // buttonDelete
            // 
            resources.ApplyResources(this.buttonDelete, "buttonDelete");
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // _checkBoxUseHeuristics
            // 
            resources.ApplyResources(this._checkBoxUseHeuristics, "_checkBoxUseHeuristics");
            this._checkBoxUseHeuristics.Name = "_checkBoxUseHeuristics";
            // 
            // _listViewExcludedItems
            // 
            this._listViewExcludedItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._columnHeaderPath,
            this._columnHeaderType});
            this._listViewExcludedItems.FullRowSelect = true;
            this._listViewExcludedItems.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            resources.ApplyResources(this._listViewExcludedItems, "_listViewExcludedItems");
            this._listViewExcludedItems.MultiSelect = false;
            this._listViewExcludedItems.Name = "_listViewExcludedItems";
            this._listViewExcludedItems.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this._listViewExcludedItems.UseCompatibleStateImageBehavior = false;
            this._listViewExcludedItems.View = System.Windows.Forms.View.Details;
            this._listViewExcludedItems.SelectedIndexChanged += new System.EventHandler(this._listViewExcludedItems_SelectedIndexChanged);
            this._listViewExcludedItems.Leave += new System.EventHandler(this._listViewExcludedItems_Leave);
            this._listViewExcludedItems.Enter += new System.EventHandler(this._listViewExcludedItems_Enter);
            // 
            // _columnHeaderPath
            // 
            resources.ApplyResources(this._columnHeaderPath, "_columnHeaderPath");
            // 
            // _columnHeaderType
            // 
            resources.ApplyResources(this._columnHeaderType, "_columnHeaderType");
            // 
            // _checkBoxScanArchives
            // 
            resources.ApplyResources(this._checkBoxScanArchives, "_checkBoxScanArchives");
            this._checkBoxScanArchives.Name = "_checkBoxScanArchives";
            // 
            // AvScanFilterControl
            // 
            this.Controls.Add(this._checkBoxScanArchives);
            this.Controls.Add(this._listViewExcludedItems);
            this.Controls.Add(this._checkBoxUseHeuristics);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.buttonEdit);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.buttonDelete);
            this.Name = "AvScanFilterControl";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.AvScanFilterControl_Load);
            this.groupBox4.ResumeLayout(false);
            this.ResumeLayout(false);
		}
        #endregion
        #region Events
        /// <summary>
        /// Removes the first selected row, then selects the row now at that index, or the new last
        /// row. E.g. deleting index 2 of 3 rows leaves 2, Min(2, 1) = 1 selects the last one;
        /// deleting the only row gives -1 and nothing is selected.
        /// </summary>
        private void buttonDelete_Click(object sender, System.EventArgs e)
        {
            if (_listViewExcludedItems.SelectedIndices.Count > 0)
            {
                int i = _listViewExcludedItems.SelectedIndices[0];
                _listViewExcludedItems.Items.RemoveAt(i);
                i = Math.Min(i, _listViewExcludedItems.Items.Count -1);
                if (i >= 0)
                {
                    _listViewExcludedItems.Items[i].Selected = true;
                    _listViewExcludedItems.Focus();
                }
            }
        }

        /// <summary>
        /// The dialog gets every current path, including the one being edited. The row is
        /// reselected and focused whether or not the dialog returns OK.
        /// </summary>
        private void buttonEdit_Click(object sender, System.EventArgs e)
        {
            if (_listViewExcludedItems.SelectedIndices.Count > 0)
            {
                Dictionary<string, string> excludedPaths = GetExcludedItems();
                int i = _listViewExcludedItems.SelectedIndices[0];
                EditAVScanObject eavso = new EditAVScanObject(PatchResources.GetString("Antivirus.EditExcludedPath"), _listViewExcludedItems.Items[i].Text, excludedPaths);
                if (DialogResult.OK == eavso.ShowDialog())
                {
                    _listViewExcludedItems.Items[i].Text = eavso.Path;
                    _listViewExcludedItems.Items[i].SubItems[1].Text = GetTypeStr(eavso.Type);
                }
                _listViewExcludedItems.Items[i].Selected = true;
                _listViewExcludedItems.Focus();
            }
        }

        /// <summary>
        /// The new row goes through the Items collection, and the list's ascending sort decides
        /// where it appears.
        /// </summary>
        private void buttonAdd_Click(object sender, System.EventArgs e)
        {
            Dictionary<string, string> excludedPaths = GetExcludedItems();
            EditAVScanObject eavso = new EditAVScanObject(PatchResources.GetString("Antivirus.AddExcludedPath"), "", excludedPaths);
            if (DialogResult.OK == eavso.ShowDialog())
            {
                ListViewItem lvi = _listViewExcludedItems.Items.Add(eavso.Path);
                lvi.SubItems.Add(GetTypeStr(eavso.Type));
            }
        }

        /// <summary>
        /// Maps upper-cased path text to type text, so paths differing only in case share one key
        /// and the later row's type wins.
        /// </summary>
        Dictionary<string, string> GetExcludedItems()
        {
            Dictionary<string, string> epd= new Dictionary<string,string>();
            foreach (ListViewItem item in _listViewExcludedItems.Items)
            {
                epd[item.SubItems[0].Text.ToUpper()] = item.SubItems[1].Text;
            }
            return epd;
        }
        private void _listViewExcludedItems_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Edit and Delete are enabled only while a row is selected.
            bool enabled = (_listViewExcludedItems.Items.Count == 0 || _listViewExcludedItems.SelectedIndices.Count <= 0) ? false : true;
            buttonEdit.Enabled = enabled;
            buttonDelete.Enabled = enabled;
        }

        /// <summary>
        /// Load, Leave and Enter all rerun the selection handler with null arguments so the button
        /// states match the current selection at those moments.
        /// </summary>
        private void AvScanFilterControl_Load(object sender, System.EventArgs e)
        {
            _listViewExcludedItems_SelectedIndexChanged(null, null);
        }

        private void _listViewExcludedItems_Leave(object sender, System.EventArgs e)
        {
            _listViewExcludedItems_SelectedIndexChanged(null, null);
        }

        private void _listViewExcludedItems_Enter(object sender, System.EventArgs e)
        {
            _listViewExcludedItems_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// The extensions button is usable only while the infectable-files option is checked.
        /// </summary>
        private void radioButtonScanInfectable_CheckedChanged(object sender, System.EventArgs e)
        {
            bConfigExtensions.Enabled = radioButtonScanInfectable.Checked;
        }

        /// <summary>
        /// The dialog comes from the subclass override; only an OK result replaces the stored
        /// extension string.
        /// </summary>
        private void bConfigExtensions_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.DialogResult dr = System.Windows.Forms.DialogResult.Cancel;
            InfectableFileTypes inft = null;
            inft = GetInfectableExtensionsDialog();
            dr = inft.ShowDialog();
            if (dr == System.Windows.Forms.DialogResult.OK)
                InfectableExtentions = inft.ResultExtensionString;
        }
        #endregion



        #region Methods
        /// <summary>
        /// Any value other than File or Extension gets the Folder text.
        /// </summary>
        private string GetTypeStr(AVExcludeItemType type)
        {
            switch (type)
            {
                case AVExcludeItemType.File:
                    return PatchResources.GetString("AVFilter.File");
                case AVExcludeItemType.Extension:
                    return PatchResources.GetString("AVFilter.Extension");
                default :
                case AVExcludeItemType.Folder:
                    return PatchResources.GetString("AVFilter.Folder");
            }
        }
        /// <summary>
        /// Keys are the base name plus suffix, e.g. suffix "_RealTime" reads
        /// "ScanAllFiles_RealTime". The infectable option is always set to the opposite of the
        /// scan-all option.
        /// </summary>
        public void RestoreSettings(string suffix, AgentBehavior behaviors)
        {
            radioButtonScanAll.Checked = behaviors.GetBool("ScanAllFiles" + suffix);
            radioButtonScanInfectable.Checked = !radioButtonScanAll.Checked;
            _checkBoxUseHeuristics.Checked = behaviors.GetBool("EnableHeuristics" + suffix);

            // For real-time scanning, heuristics is forced on and hidden, so SaveSettings always
            // stores true for that suffix.
            if ("_RealTime" == suffix)
            {
                _checkBoxUseHeuristics.Checked = true;
                _checkBoxUseHeuristics.Enabled = false;
                _checkBoxUseHeuristics.Visible = false;
            }

            // A behavior with a negative ID uses the two-argument GetBool, passing false for
            // real-time and true for every other suffix; saved behaviors use the one-argument
            // form.
            if (behaviors.ID < 0) //behavior is not yet in the DB, so apply defaults (it is just being added)
                _checkBoxScanArchives.Checked = (suffix == "_RealTime") ? behaviors.GetBool("ScanArchives" + suffix, false) : behaviors.GetBool("ScanArchives" + suffix, true);
            else
                _checkBoxScanArchives.Checked = behaviors.GetBool("ScanArchives" + suffix);

            // Each '|'-separated entry becomes a row; EditAVScanObject is built with a null list
            // only to get the Path and Type it produces for that string.
            string sExcludedFilesAndDirs = behaviors.GetValue("ExcludedFilesAndDirs" + suffix);
            if (sExcludedFilesAndDirs != null && sExcludedFilesAndDirs.Length > 0)
            {
                string[] saExludedFilesAndDirs = sExcludedFilesAndDirs.Split('|');
                foreach (string path in saExludedFilesAndDirs)
                {
                    EditAVScanObject eavso = new EditAVScanObject("title", path, null);
                    ListViewItem lvi = new ListViewItem(eavso.Path);
                    lvi.SubItems.Add(GetTypeStr(eavso.Type));
                    _listViewExcludedItems.Items.Add(lvi);
                }
            }
            if (this.InfectableExtentionsKey.Length > 0)
            {
                InfectableExtentions = behaviors.GetValue(this.InfectableExtentionsKey);
            }
        }

        /// <summary>
        /// Excluded rows are joined in list order with '|', e.g. rows "C:\A" and "*.tmp" give
        /// "C:\A|*.tmp", and an empty list stores an empty string. Only the path text is saved; the
        /// type column is recomputed on restore.
        /// </summary>
        public void SaveSettings(string suffix, AgentBehavior behaviors)
        {
            behaviors.AddPair("ScanAllFiles" + suffix, radioButtonScanAll.Checked);
            behaviors.AddPair("ScanArchives" + suffix, _checkBoxScanArchives.Checked);
            behaviors.AddPair("EnableHeuristics" + suffix, _checkBoxUseHeuristics.Checked);
            StringBuilder sb = new StringBuilder();
            foreach (ListViewItem item in _listViewExcludedItems.Items)
            {
                if (sb.Length == 0)
                {
                    sb.Append(item.Text);
                }
                else
                {
                    sb.AppendFormat("|{0}", item.Text);
                }
            }
            behaviors.AddPair("ExcludedFilesAndDirs" + suffix, sb.ToString());

            if(this.InfectableExtentionsKey.Length > 0)
            {
                behaviors.AddPair(this.InfectableExtentionsKey, this.InfectableExtentions);
            }
        }
        /// <summary>
        /// Subclasses must override this; in the base class the extensions button throws.
        /// </summary>
        protected virtual InfectableFileTypes GetInfectableExtensionsDialog()
        {
            throw new Exception("you forgot to override GetInfectableExtensionsDialog");
        }
        #endregion
    }
    /// <summary>
    /// Filter control for the virus scan pages; it stores its extension string under
    /// "VirusScanExtensions".
    /// </summary>
    [LocalizeIgnore]
    public class VirusScanFilterControl : AvScanFilterControl
    {
        #region Constructor/Destructor
        public VirusScanFilterControl()
            : base()
        {
        }
        #endregion
        #region Properties
        protected override string InfectableExtentionsKey
        {
            get
            {
                return "VirusScanExtensions";
            }
        }
        #endregion
        #region other overrides
        protected override InfectableFileTypes GetInfectableExtensionsDialog()
        {
            return new VirusScanInfectableFileTypes(this.InfectableExtentions);
        }
        #endregion
    }
    /// <summary>
    /// Filter control for the real-time scan page; it stores its extension string under
    /// "RealtimeExtensions".
    /// </summary>
    [LocalizeIgnore]
    public class RealTimeFilterControl : AvScanFilterControl
    {
        #region Constructor/Destructor
        public RealTimeFilterControl()
            : base()
        {
        }
        #endregion
        #region Properties
        protected override string InfectableExtentionsKey
        {
            get
            {
                return "RealtimeExtensions";
            }
        }
        #endregion
        #region other overrides
        protected override InfectableFileTypes GetInfectableExtensionsDialog()
        {
            return new RealTimeInfectableFileTypes(this.InfectableExtentions);
        }
        #endregion
    }
}
