/*
 * Lists computers whose recorded scan dates are older than a configurable number of days, and
 * provides the dialog that sets that number. NotRecentlyScannedNode builds an IDAL query from its
 * saved column set, one date condition per vulnerability type selected by a shared
 * StateInformation, and the current scope filter, then wraps each result row as a list item.
 * ScanThresholdSettingsForm reads and writes ChartData.RecentVulscanThreshold, which the node
 * reads afresh each time it builds its query, so a new threshold applies on the next refresh.
 * PanelUpdateInfo only bundles a tab page, label, label format string, vulnerability type and list
 * view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.Charts;
using CyviVia.ManagementSuite.UserManagement.Business;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Tools.ColumnSets;
using CyviVia.ManagementSuite.WinConsole.Help;

namespace CyviVia.ManagementSuite.PatchManagement
{
    class PanelUpdateInfo
    {
        internal System.Windows.Forms.TabPage tabpage;
        internal Label label;
        internal string labelFormatString;
        internal PatchBiz.Vulnerability.ComputerVulnerabilityType computerVulnerabilityType;
        internal WinConsoleListView listView;

        internal PanelUpdateInfo(System.Windows.Forms.TabPage page, Label lbl, string lblFormatString, PatchBiz.Vulnerability.ComputerVulnerabilityType cvType, WinConsoleListView lstview)
        {
            this.tabpage = page;
            this.label = lbl;
            this.labelFormatString = lblFormatString;
            this.computerVulnerabilityType = cvType;
            this.listView = lstview;
        }
    }

    #region NotRecentlyScannedNode
    /// <summary>
    /// Tree node whose list shows computers not scanned within the threshold; its icon and date
    /// filters follow the StateInformation it was given.
    /// </summary>
    public class NotRecentlyScannedNode: PatchTreeListNode
    {
        const int DEFAULT_THRESHOLD = 7;
        StateInformation _TypeToDisplay;

        System.Collections.ArrayList _qualifiers = new System.Collections.ArrayList();   
		System.Collections.ArrayList _columnBnfs = new System.Collections.ArrayList();

        /// <summary>
        /// Key prefix for the saved column set; the current user's ID is appended, so each user
        /// keeps their own choice.
        /// </summary>
        private readonly string columnSettingsName = "NotRecentlyScanned2";

        public NotRecentlyScannedNode(StateInformation typeToDisplay)
        {
            _TypeToDisplay = typeToDisplay;

            Text = PatchResources.GetString("TreeNode.NotRecentlyScanned2");

            ImageIndex = SelectedImageIndex = VulnerabilityNode.GetImageIndex(typeToDisplay.Type);
            SelectedImageIndex = ImageIndex;
            // Subscribing here keeps the icon in step with later type changes; the node holds the
            // same StateInformation instance, so GetSql also sees the new type.
            typeToDisplay.TypeChangedEvent += new StateInformation.TypeChangedDelegate(typeToDisplay_TypeChangedEvent);
        }

        private void typeToDisplay_TypeChangedEvent()
        {
            ImageIndex = SelectedImageIndex = VulnerabilityNode.GetImageIndex(_TypeToDisplay.Type);
        }

        protected override System.Windows.Forms.DragDropEffects GetDragDropEffects(System.Windows.Forms.DragEventArgs e, TreeListNodeCollection nodes)
        {
            if (nodes == null || nodes.Count == 0)
                return DragDropEffects.None;

            // Only a dragged column set is accepted, and only the first dragged node is inspected.
            if (!(nodes[0] is ColumnSet)) return DragDropEffects.None;

            return DragDropEffects.Copy;
        }

        protected override void DragDrop(System.Windows.Forms.DragEventArgs e, TreeListNodeCollection nodes)
        {
            if (nodes == null || nodes.Count == 0)
                return;

            if (nodes.Count == 0)
                return;

            ColumnSet columnSet = nodes[0] as ColumnSet;

            if (columnSet == null)
                return;

            // save the session stuff now
            Data.PatchSettings.SetIntValue(columnSettingsName + WinConsole.Global.MainForm.User.ID.ToString(), columnSet.ID);
            Refresh();
        }

        protected override void OnInitializeColumns(WinConsoleListView listView)
        {
            listView.SmallImageList = WinConsole.Global.Bitmaps._imageList;

            // The column and qualifier lists filled for this list view are the same ones GetSql
            // and GetComputersWithOldScanDate later read, so columns must be initialized before
            // items are listed.
            VulnerableComputersForm.ReloadContentsPrep(this.columnSettingsName, listView, _columnBnfs, _qualifiers, false, VulnerabilityType.NotData);
        }

        protected override void OnShowContextMenu(WinConsoleContextMenu menu)
        {
            menu.Add(PatchResources.GetMenuString("MenuItem.ColumnSet"), new EventHandler(HandleColumnsClick));

            base.OnShowContextMenu(menu);
        }

        public override bool CanConfigureColumns { get { return true; } }
        public override bool CanViewAsReport { get { return true; } }

        public void ConfigureColumns()
        {
            HandleColumnsClick(null, null);
        }

        private void HandleColumnsClick(object sender, EventArgs e)
        {
            ConfigureColumns configureColumns = new ConfigureColumns(this.columnSettingsName);

            if (configureColumns.ShowDialog() == DialogResult.OK)
                this.Refresh();
        }

		protected override void HandleViewAsReportMenuClick(object sender, EventArgs e)
		{
            string type = Vulnerability.GetVulnerabilityTypeAsString(_TypeToDisplay.Type);

			ListView.ViewAsReport(Text, type);
		}

		string MinimumLastScanDate
		{
			get
			{
                CyviViaDatabase db = (CyviViaDatabase)DBCache.db;

                // Recomputed on every read from the current time; with a threshold of 7 days the
                // cutoff is now minus 7 days, so a date 8 days old compares as older and matches.
                DateTime scanThreshold = System.DateTime.Now.AddDays((-1 * CyviVia.ManagementSuite.PatchBiz.Charts.ChartData.RecentVulscanThreshold));
                string minimumLastScanDate = db.PrepToString(scanThreshold);
                return minimumLastScanDate;
			}
		}

        private string GetSql()
        {
            Object columns = _columnBnfs.ToArray();
            Object qualifiers = VulnerableComputersForm.AddColumnQualifiers(_columnBnfs, _qualifiers, false);
            Object joins = null;

            // The clause starts from this ID list; every further condition is appended with AND,
            // and the generated SQL is passed through NeverScannedNode.Replace123WithCVResults
            // before use.
            string baseWhere = "\"Computer\".\"ID\" in (1,2,3)";

            foreach (DateDictionaryEntry entry in CyviVia.ManagementSuite.PatchBiz.CVResults.dateEntryMappings)
            {
                // With the state at NotData every date mapping adds a condition; otherwise only
                // the mapping whose type equals the state does.
                if (_TypeToDisplay.ShouldDisplayType(entry.Type))
                {
                    baseWhere = baseWhere + " AND ";

                    if (_TypeToDisplay.Type == VulnerabilityType.NotData)
                    {
                        // In the NotData case a computer with no value in the column also matches,
                        // so computers lacking that date are listed too.
                        baseWhere = baseWhere + string.Format("({0} < \"{1}\" OR {0} NOT Exists)",
                            entry.DalColumnName, MinimumLastScanDate);
                    }
                    else
                    {
                        baseWhere = baseWhere + string.Format("({0} < \"{1}\")",
                            entry.DalColumnName, MinimumLastScanDate);
                    }
                }                  
            }

            // The current scope filter is appended last, after all date conditions.
            baseWhere += CyviVia.ManagementSuite.Data.Scope2.GetDALScopeFilter(CyviVia.ManagementSuite.PatchBiz.GlobalBiz.CurrentScopeIdn);

            IDALLib.IIDALRecordset idal = (IDALLib.IIDALRecordset)DBCache.IDAL;
            // The user ID is set before GetSQL is called so the generated SQL is built for the
            // current console user.
            idal.UserID = DBConsoleUser.CurrentUser.ID;

            string sql = idal.GetSQL(CyviViaDatabase.Get().ConnectionString,
                baseWhere,
                ref columns,
                ref joins,
                ref qualifiers,
                0);

            sql = NeverScannedNode.Replace123WithCVResults(sql);

            return sql;
        }

		protected System.Collections.ArrayList GetComputersWithOldScanDate()
		{
            System.Collections.ArrayList results = new System.Collections.ArrayList();

            CyviViaDatabase db = (CyviViaDatabase)DBCache.db;

            string sql = GetSql();

            // A null SQL string or a null table both yield an empty list rather than an error.
            if (sql != null)
            {
				System.Data.DataTable table = db.ExecuteDataTable(sql);

				if(table != null)
				{
					foreach(System.Data.DataRow row in table.Rows)
					{
						// Each row is interpreted with the same column list used to build the
						// query, and gets this node's list view.
						ComputerWithNoGroupMenuOptions cvType = new ComputerWithNoGroupMenuOptions(row, _columnBnfs);

						cvType.ListView = base.ListView;

						results.Add(cvType);
					}
				}
            }

			return results;

		}

		protected override void OnShowListItems(System.Collections.ArrayList items)
		{
            items.AddRange(GetComputersWithOldScanDate());
		}

    }
    #endregion NotRecentlyScannedNode

    #region ScanThresholdSettingsForm
    public class ScanThresholdSettingsForm : StyledForm.StyledForm
    {
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private NumericUpDown notRecentlyScannedSpinner;

        private System.ComponentModel.Container components = null;

        public ScanThresholdSettingsForm()
        {
            InitializeComponent();

			// Prevent resizing after controls moved around after localization changes
			this.NoResizeOnLoad = true;

			this.FixedSized = true;
        }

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

        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScanThresholdSettingsForm));
			this.label4 = new System.Windows.Forms.Label();
			this.notRecentlyScannedSpinner = new System.Windows.Forms.NumericUpDown();
			this.label5 = new System.Windows.Forms.Label();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.notRecentlyScannedSpinner)).BeginInit();
			this.SuspendLayout();
			// 
			// maximizeButton
			// 
			resources.ApplyResources(this.maximizeButton, "maximizeButton");
			this.maximizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.AERO;
			// 
			// closeButton
			// 
			resources.ApplyResources(this.closeButton, "closeButton");
			this.closeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.AERO;
			// 
			// minimizeButton
			// 
			resources.ApplyResources(this.minimizeButton, "minimizeButton");
			this.minimizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.AERO;
			// 
			// label4
			// 
			this.label4.ForeColor = System.Drawing.SystemColors.WindowText;
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// notRecentlyScannedSpinner
			// 
			resources.ApplyResources(this.notRecentlyScannedSpinner, "notRecentlyScannedSpinner");
			this.notRecentlyScannedSpinner.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
			this.notRecentlyScannedSpinner.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.notRecentlyScannedSpinner.Name = "notRecentlyScannedSpinner";
			this.notRecentlyScannedSpinner.Value = new decimal(new int[] {
            7,
            0,
            0,
            0});
			this.notRecentlyScannedSpinner.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.notRecentlyScannedSpinner_KeyPress);
			this.notRecentlyScannedSpinner.KeyUp += new System.Windows.Forms.KeyEventHandler(this.notRecentlyScannedSpinner_KeyUp);
			// 
			// label5
			// 
			this.label5.ForeColor = System.Drawing.SystemColors.WindowText;
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// ScanThresholdSettingsForm
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.notRecentlyScannedSpinner);
			this.Controls.Add(this.label5);
			this.ForeColor = System.Drawing.Color.White;
			this.MaximizeBox = false;
			this.Name = "ScanThresholdSettingsForm";
			this.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.AERO;
			this.Load += new System.EventHandler(this.ScanThresholdSettingsForm_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ScanThresholdSettingsForm_HelpRequested);
			this.Controls.SetChildIndex(this.label5, 0);
			this.Controls.SetChildIndex(this.notRecentlyScannedSpinner, 0);
			this.Controls.SetChildIndex(this.label4, 0);
			this.Controls.SetChildIndex(this.buttonOK, 0);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			this.Controls.SetChildIndex(this.buttonHelp, 0);
			this.Controls.SetChildIndex(this.maximizeButton, 0);
			this.Controls.SetChildIndex(this.closeButton, 0);
			this.Controls.SetChildIndex(this.minimizeButton, 0);
			((System.ComponentModel.ISupportInitialize)(this.notRecentlyScannedSpinner)).EndInit();
			this.ResumeLayout(false);

        }

        private void notRecentlyScannedSpinner_KeyUp(object sender, KeyEventArgs e)
        {
            decimal value = notRecentlyScannedSpinner.Value;
        }

        /// <summary>
        /// Blocking the decimal point, comma and minus sign means only digits reach the spinner,
        /// keeping typed values whole and non-negative.
        /// </summary>
        private void recentActivitySpinner_KeyPress(object sender, KeyPressEventArgs e)
        {
            if(e.KeyChar == '.' || e.KeyChar == ',' || e.KeyChar == '-')
                e.Handled = true;
        }

        private void notRecentlyScannedSpinner_KeyPress(object sender, KeyPressEventArgs e)
        {
            if(e.KeyChar == '.' || e.KeyChar == ',' || e.KeyChar == '-')
                e.Handled = true;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The spinner range of 1 to 999 keeps this conversion within int and the threshold at
            // least one day.
            ChartData.RecentVulscanThreshold = Convert.ToInt32(notRecentlyScannedSpinner.Value);
        }

        private void ScanThresholdSettingsForm_Load(object sender, EventArgs e)
        {
            // Loading the current shared threshold means Cancel leaves it unchanged, since only OK
            // writes it back.
            notRecentlyScannedSpinner.Value = (decimal)(ChartData.RecentVulscanThreshold);
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            HelpApi.Help.ShowHelp((HelpIDs)7628);
        }

        private void ScanThresholdSettingsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Marking the event handled stops the default help handling from also running.
            hlpevent.Handled = true; // The event has been handled.
            HelpApi.Help.ShowHelp((HelpIDs)7647);
        }
    }
    #endregion ScanThresholdSettingsForm
}
