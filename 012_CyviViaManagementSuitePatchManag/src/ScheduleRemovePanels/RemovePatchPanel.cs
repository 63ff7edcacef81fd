/*
 * Shows the information page of a remove-patch task: the patch's unique file name and the
 * vulnerability definitions linked to that patch. The constructor gives the list view a dummy
 * parent node and tree view to serve as its selected node and tree. That node's delete and paste
 * handlers refuse both actions. OnLoad shows the "removepatch" setting and fills the list through
 * LoadVulnerabilities, which caches its result.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.SoftwareDistribution.WinUI.TaskScheduler;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;

namespace CyviVia.ManagementSuite.PatchManagement.ScheduleRemovePanels
{
    /// <summary>
    /// This now takes the patch uniquefile name to allow longer task names for audit inventory.
    /// </summary>
    public class RemovePatchPanel : ScheduledTaskPanel
    {
        /// <summary>
        /// Null until the first LoadVulnerabilities call; after that, the same list is returned and
        /// the database is not queried again.
        /// </summary>
        private ArrayList _vulnerabilities = null;

        DummyParentThatCanPaste dummyParent = new DummyParentThatCanPaste();
        WinConsoleTreeView dummyTreeView = new WinConsoleTreeView();
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxPatch;
        private System.Windows.Forms.Label labelAssociatedDefinitions;
        private CyviVia.ManagementSuite.WinConsole.WinConsoleListView vulnerabilityList;
        private System.ComponentModel.IContainer components = null;

		public RemovePatchPanel()
		{
			InitializeComponent();

			// These next few lines setup the list view to show vulnerabilities
			System.Windows.Forms.ImageList patchImageList = PatchForm.LoadViewImageList();
            Vulnerability.AddColumns(VulnerabilityType.MOFFiles, this.vulnerabilityList.Columns, false, false, false, false, false, false);
			vulnerabilityList.SmallImageList = patchImageList;
			dummyParent.ListView = vulnerabilityList;
			vulnerabilityList.SelectedTreeNode = dummyParent;
            // Both handlers return false, so items can be neither deleted from nor pasted into the
            // dummy parent.
            dummyParent.CanDeleteChildEvent += new DummyParentThatCanPaste.CanDeleteChildDelegate(dummyParent_CanDeleteChildEvent);
            dummyParent.CanAcceptPasteEvent += new DummyParentThatCanPaste.CanAcceptPasteDelegate(dummyParent_CanAcceptPasteEvent);

			vulnerabilityList.TreeView = dummyTreeView;
            dummyTreeView.Nodes.Add(dummyParent);
			dummyTreeView.SelectedNode = dummyParent;
		}

		public override string TreeNodeName
		{
			get
			{
				return PatchResources2.TreeNode_PatchInformation;
			}
		}

        internal System.Collections.ArrayList LoadVulnerabilities()
        {
            if (_vulnerabilities != null)
            {
                return _vulnerabilities;
            }

            _vulnerabilities = new ArrayList();
            // Joins vulnerability to patch on vulnerability_idn and filters by the patch's unique
            // file name, oldest publish date first.
            DataTable table = DBCache.db.ExecuteDataTableP("Select v.guid, v.publishdate from vulnerability v, patch p where v.vulnerability_idn = p.vulnerability_idn and p.UniqueFilename = ? order by v.PublishDate", new object[] { eTask.ClientPolicy.RunInfo.GetSetting("removepatch") });
            int i = 0;
            foreach (DataRow row in table.Rows)
            {
                string guid = row.GetString("guid");

                // Progress is reported before each row is handled, and a cancel stops the loop
                // while the partial list is still bound and cached. For example, with three rows,
                // cancelling at the second update keeps at most the first vulnerability.
                if (!ProgressWithCancel.Update(++i, table.Rows.Count))
                {
                    break;
                }

                // The GUID is trimmed before lookup, and a row whose GUID Vulnerability.Find does
                // not resolve is skipped, so the list can be shorter than the row count.
                string sguid = guid.Trim();

                Vulnerability v = Vulnerability.Find(sguid, null);
                if (v != null)
                {
                    _vulnerabilities.Add(v);
                }
            }
            ProgressWithCancel.Done();

            vulnerabilityList.DataSource = _vulnerabilities;

            return _vulnerabilities;
        }

        #region DummyParentProtection
        private bool dummyParent_CanDeleteChildEvent(TreeListNode child)
        {
            return false;
        }

        private bool dummyParent_CanAcceptPasteEvent()
        {
            return false;
        }
        #endregion DummyParentProtection

		public override bool OnLoad()
		{
			// Shows the unique file name stored by RemovePatchHelper.CreateNewETask; the same
			// setting drives the query in LoadVulnerabilities.
			textBoxPatch.Text = eTask.ClientPolicy.RunInfo.GetSetting("removepatch");
            LoadVulnerabilities();

			return true;
		}

		public override WinConsole.Help.HelpIDs HelpID
		{
			get { return WinConsole.Help.HelpIDs.stsk_CreateRemovePatchInstallTask; }
		}

		#region Component Designer generated code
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

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RemovePatchPanel));
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxPatch = new System.Windows.Forms.TextBox();
            this.labelAssociatedDefinitions = new System.Windows.Forms.Label();
            this.vulnerabilityList = new CyviVia.ManagementSuite.WinConsole.WinConsoleListView();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // textBoxPatch
            // 
            resources.ApplyResources(this.textBoxPatch, "textBoxPatch");
            this.textBoxPatch.Name = "textBoxPatch";
            this.textBoxPatch.ReadOnly = true;
            // 
            // labelAssociatedDefinitions
            // 
            resources.ApplyResources(this.labelAssociatedDefinitions, "labelAssociatedDefinitions");
            this.labelAssociatedDefinitions.Name = "labelAssociatedDefinitions";
            // 
            // vulnerabilityList
            // 
            this.vulnerabilityList.AcceptsKeyboardInput = true;
            this.vulnerabilityList.AllowDrop = true;
            resources.ApplyResources(this.vulnerabilityList, "vulnerabilityList");
            this.vulnerabilityList.CanDiscover = false;
            this.vulnerabilityList.CanKeyboardPaste = true;
            this.vulnerabilityList.ColumnSorting = true;
            this.vulnerabilityList.DataMember = null;
            this.vulnerabilityList.DataSource = null;
            this.vulnerabilityList.DoSearch = false;
            this.vulnerabilityList.FullRowSelect = true;
            this.vulnerabilityList.HeaderImageList = null;
            this.vulnerabilityList.HideContextMenu = false;
            this.vulnerabilityList.HideSelection = false;
            this.vulnerabilityList.IsAgentList = false;
            this.vulnerabilityList.LabelEdit = true;
            this.vulnerabilityList.Name = "vulnerabilityList";
            this.vulnerabilityList.OwnerDraw = true;
            this.vulnerabilityList.SearchColumn = 0;
            this.vulnerabilityList.SearchCriteria = null;
            this.vulnerabilityList.ShowAllOnEmptySearch = true;
            this.vulnerabilityList.ShowAllOnEmptySearchEnabled = false;
            this.vulnerabilityList.SortAscending = true;
            this.vulnerabilityList.SortColumn = 0;
            this.vulnerabilityList.SortColumnColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.vulnerabilityList.TreeView = null;
            this.vulnerabilityList.UseCompatibleStateImageBehavior = false;
            this.vulnerabilityList.View = System.Windows.Forms.View.Details;
            // 
            // RemovePatchPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.vulnerabilityList);
            this.Controls.Add(this.labelAssociatedDefinitions);
            this.Controls.Add(this.textBoxPatch);
            this.Controls.Add(this.label1);
            this.Name = "RemovePatchPanel";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
