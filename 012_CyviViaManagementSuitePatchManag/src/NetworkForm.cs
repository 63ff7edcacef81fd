/*
 * Hosts a tool window that shows trusted access settings in a tree and list control, with toolbar
 * buttons for publish, delete and help. The parameterless constructor closes and disposes any
 * earlier instance held in a static field and then registers itself, so only the newest window
 * stays open; CurrentInstance returns it. On load, the publish button is enabled only for a user
 * with edit rights, an authorized TrustedAccess license and a core server, and the tree is built
 * with a single root. Selection changes in the tree or list re-evaluate whether delete is allowed.
 * RefreshTree rebuilds from the top node and restores the expanded paths, the selected node and
 * the focused list item. Closing raises the static closingHook event.
 */
using CyviVia.ManagementSuite.PatchBiz;
using System.ComponentModel;
using System.Windows.Forms;



#region Using directives

using System;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;

using CyviVia.ManagementSuite;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Win32Api;
using CyviVia.ManagementSuite.Win32Api.CoolBar;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Help;
using CyviVia.ManagementSuite.WinConsole.Tools;
using CyviVia.ManagementSuite.WinConsole.UI;

using CyviVia.ManagementSuite.PatchBiz;


#endregion

namespace CyviVia.ManagementSuite.PatchManagement
{
    public partial class NetworkForm : CyviVia.ManagementSuite.WinConsole.Tools.ToolForm
    {
        #region Static Methods

        /// <summary>
        /// Set by the parameterless constructor to the newest instance; the next such construction
        /// uses it to close the previous window.
        /// </summary>
        private static NetworkForm _oldSelf = null;

        public delegate void ClosingDelegate(object Sender, EventArgs args);

        /// <summary>
        /// Static, so subscribers do not need a form instance; NetworkForm_Closing raises it with
        /// the closing form as sender.
        /// </summary>
        public static event ClosingDelegate closingHook = null;

        public static NetworkForm CurrentInstance
        {
            get { return _oldSelf; }
        }

        #endregion

        #region Variables

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList _toolbarImageList;
        private System.Windows.Forms.ImageList _viewImageList;
        private CyviVia.ManagementSuite.Win32Api.CoolBar.BandControl bandToolbar;
        private CyviVia.ManagementSuite.Win32Api.CoolBar.BandControl bandFilter;
        private CyviVia.ManagementSuite.WinConsole.TreeListControl treeListControl;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.ToolBar toolBar1;
        private System.Windows.Forms.ToolBarButton toolBarButtonPublishTrustedAccessSettings;
        private System.Windows.Forms.ToolBarButton Seperator;
        private System.Windows.Forms.ToolBarButton toolBarButtonDelete;
        private System.Windows.Forms.ToolBarButton Seperator2;
        private System.Windows.Forms.ToolBarButton toolBarButtonHelp;
        internal static int _updateTaskCfgID = -1;

        private bool _bSilent = false;
        /// <summary>
        /// Cache for CoreName; null until the property is first read.
        /// </summary>
        private string _coreName = null;

        #endregion

        #region Constructors

        public NetworkForm()
        {
            // The earlier window is closed and disposed before this one registers itself, which
            // keeps a single NetworkForm open.
            if (_oldSelf != null)
            {
                _oldSelf.Close();
                _oldSelf.Dispose();
            }

            _oldSelf = this;
            InitializeComponent();

            // Wired after InitializeComponent because treeListControl is created there; these keep
            // the delete button state in step with the selection.
            treeListControl.ListView.SelectedIndexChanged += new System.EventHandler(ListView_SelectedIndexChanged);
            treeListControl.TreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(TreeView_AfterSelect);

            // Replaces the image list created by the designer with the one supplied by PatchForm,
            // and hands it to the tree control.
            _viewImageList = PatchForm.LoadViewImageList();
            this.treeListControl.ViewImageList = _viewImageList; 
            // Must follow InitializeComponent, since _toolbarImageList is created there.
            LoadToolbarImageList();

        }

        /// <summary>
        /// Rights are checked again on every read, not cached, so a change in the user's rights
        /// takes effect on the next selection or load.
        /// </summary>
        static bool UserHasViewRight
        {
            get
            {
                return CyviVia.ManagementSuite.UserManagement.Business.ResolutionFactory.CheckRights(new CyviVia.ManagementSuite.UserManagement.Business.DALSALORRights[] { CyviVia.ManagementSuite.UserManagement.Business.DALSALORRights.VIEW_SETTING });
            }
        }

        static bool UserHasEditRight
        {
            get
            {
                return CyviVia.ManagementSuite.UserManagement.Business.ResolutionFactory.CheckRights(new CyviVia.ManagementSuite.UserManagement.Business.DALSALORRights[] { CyviVia.ManagementSuite.UserManagement.Business.DALSALORRights.EDIT_SETTING });
            }
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one does not register the instance, wire the
        /// selection handlers or load the image lists.
        /// </summary>
        public NetworkForm(CyviVia.ManagementSuite.WinConsole.WinConsoleControl control) : base(control)
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// A console refresh request runs the same path as RefreshTree, keeping expansion and
        /// selection.
        /// </summary>
        protected override void OnRefresh()
        {
            RefreshTree();
        }
        

        #endregion

        #region Windows Form Designer generated code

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NetworkForm));
            this._toolbarImageList = new System.Windows.Forms.ImageList(this.components);
            this._viewImageList = new System.Windows.Forms.ImageList(this.components);
            this.bandToolbar = new CyviVia.ManagementSuite.Win32Api.CoolBar.BandControl();
            this.bandFilter = new CyviVia.ManagementSuite.Win32Api.CoolBar.BandControl();
            this.treeListControl = new CyviVia.ManagementSuite.WinConsole.TreeListControl();
            this.panelTop = new System.Windows.Forms.Panel();
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.toolBarButtonPublishTrustedAccessSettings = new System.Windows.Forms.ToolBarButton();
            this.Seperator = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonDelete = new System.Windows.Forms.ToolBarButton();
            this.Seperator2 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButtonHelp = new System.Windows.Forms.ToolBarButton();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // _toolbarImageList
            // 
            this._toolbarImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this._toolbarImageList, "_toolbarImageList");
            this._toolbarImageList.TransparentColor = System.Drawing.Color.Fuchsia;
            // 
            // _viewImageList
            // 
            this._viewImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this._viewImageList, "_viewImageList");
            this._viewImageList.TransparentColor = System.Drawing.Color.Fuchsia;
            // 
            // bandToolbar
            // 
            this.bandToolbar.AllowVertical = false;
            this.bandToolbar.Header = -1;
            this.bandToolbar.IdealWidth = 120;
            this.bandToolbar.Integral = 1;
            this.bandToolbar.MaxHeight = 0;
            // 
            // bandFilter
            // 
            this.bandFilter.Header = -1;
            this.bandFilter.Integral = 1;
            this.bandFilter.MaxHeight = 0;
            this.bandFilter.NewRow = false;
            // 
            // treeListControl
            // 
            this.treeListControl.CanKeyboardPaste = true;
            resources.ApplyResources(this.treeListControl, "treeListControl");
            this.treeListControl.FixedToolBarButtons = new string[0];
            this.treeListControl.Name = "treeListControl";
            this.treeListControl.ToolBar = null;
            this.treeListControl.ViewImageList = null;
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.toolBar1);
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.Name = "panelTop";
            // 
            // toolBar1
            // 
            resources.ApplyResources(this.toolBar1, "toolBar1");
            this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonPublishTrustedAccessSettings,
            this.Seperator,
            this.toolBarButtonDelete,
            this.Seperator2,
            this.toolBarButtonHelp});
            this.toolBar1.Divider = false;
            this.toolBar1.ImageList = this._toolbarImageList;
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
            // 
            // toolBarButtonPublishTrustedAccessSettings
            // 
            resources.ApplyResources(this.toolBarButtonPublishTrustedAccessSettings, "toolBarButtonPublishTrustedAccessSettings");
            this.toolBarButtonPublishTrustedAccessSettings.Name = "toolBarButtonPublishTrustedAccessSettings";
            // 
            // Seperator
            // 
            this.Seperator.Name = "Seperator";
            this.Seperator.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonDelete
            // 
            resources.ApplyResources(this.toolBarButtonDelete, "toolBarButtonDelete");
            this.toolBarButtonDelete.Name = "toolBarButtonDelete";
            // 
            // Seperator2
            // 
            this.Seperator2.Name = "Seperator2";
            this.Seperator2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButtonHelp
            // 
            resources.ApplyResources(this.toolBarButtonHelp, "toolBarButtonHelp");
            this.toolBarButtonHelp.Name = "toolBarButtonHelp";
            // 
            // NetworkForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.treeListControl);
            this.Controls.Add(this.panelTop);
            this.Name = "NetworkForm";
            this.Load += new System.EventHandler(this.NetworkForm_Load);
            this.Leave += new System.EventHandler(this.NetworkForm_Leave);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.NetworkForm_Closing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.NetworkForm_HelpRequested);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        #region Methods

        /// <summary>
        /// Images are added in the order publish, delete, help, matching the order of the toolbar
        /// buttons. The path is built by appending "/resources/patch/bmps/" to the startup folder.
        /// </summary>
        void LoadToolbarImageList()
        {
            string resourcePath = System.Windows.Forms.Application.StartupPath + "/resources/patch/bmps/";
            _toolbarImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            System.Drawing.Size size = new Size(18, 18);
            _toolbarImageList.TransparentColor = System.Drawing.Color.Fuchsia;
            _toolbarImageList.ImageSize = size;
            try
            {
                _toolbarImageList.Images.Clear();
                _toolbarImageList.Images.Add(new Bitmap(resourcePath + "publish_trusted_access.bmp"));
                _toolbarImageList.Images.Add(new Bitmap(resourcePath + "delete.bmp"));
                _toolbarImageList.Images.Add(new Bitmap(resourcePath + "help.bmp"));
            }
            catch (System.Exception ex)
            {
                // A missing or unreadable bitmap is only logged; images added before the failure
                // stay in the list and the later ones are skipped.
                CyviVia.ManagementSuite.Database.RollingLog.Log(ex.ToString());
            }
        }




        [
            DefaultValue(false),
        ]
        public bool Silent
        {
            get { return _bSilent; }
            set { _bSilent = value; }
        }

        /// <summary>
        /// Read from the cached database on first access and kept for this instance; a null result
        /// is not cached, so the next read queries again.
        /// </summary>
        public string CoreName
        {
            get
            {
                if (_coreName == null)
                {
                    CyviVia.ManagementSuite.Database.CyviViaDatabase database = CyviVia.ManagementSuite.Database.DBCache.db;
                    _coreName = database.CoreName;
                }
                return _coreName;
            }
        }



        protected override void OnInitialize()
        {
            base.OnInitialize();

            //
            // make sure the vulnerability list is fresh			
            //
            PatchSources.Sources = null;
        }

        private void DeferClose()
        {
            CyviVia.ManagementSuite.WinConsole.Global.MainForm.CloseTool("NetworkForm");
        }
        delegate void DeferCloseDelegate();

        /// <summary>
        /// Handle the form's Load event and create the tree nodes.
        /// </summary>
        private void NetworkForm_Load(object sender, System.EventArgs e)
        {
            CyviVia.ManagementSuite.Database.RollingLog.Log("NetworkForm: Enter Load");

            // The conditions are checked in order and stop at the first false one, so the license
            // is looked up only for users with edit rights. If any condition fails, the button
            // keeps the state set by the designer resources.
            if ((UserHasEditRight) &&
                        CyviVia.ManagementSuite.WinConsole.Global.LicenseManager.GetLicense("TrustedAccess", CyviVia.ManagementSuite.PatchBiz.GlobalBiz.ProductVersion).IsAuthorized &&
                        CyviVia.ManagementSuite.PatchBiz.GlobalBiz.IsCoreServer())
            {
                this.toolBarButtonPublishTrustedAccessSettings.Enabled = true;
            }
            CyviVia.ManagementSuite.Database.RollingLog.Log("NetworkForm: CreateTree()");
            CreateTree();
            CyviVia.ManagementSuite.Database.RollingLog.Log("NetworkForm: LeaveLoad");
        }

        /// <summary>
        /// Fills the tree with its one root, the trusted access node, and expands it so its
        /// children show on first load.
        /// </summary>
        private void CreateTree()
        {
            // Clearing first means a repeated call replaces the tree instead of adding a second
            // root.
            this.treeListControl.TreeView.Nodes.Clear();
            LtaTrustedAccessNode rootNode = new LtaTrustedAccessNode();
            treeListControl.SetRootTreeNodes(new CyviVia.ManagementSuite.WinConsole.TreeListNode[] { rootNode });
            rootNode.Expand();
        }

        /// <summary>
        /// True only when at least one node is selected and every selected node is an
        /// Lta8021xConfigNode that reports CanDelete. Example: one such node plus a node of another
        /// type gives false.
        /// </summary>
        private bool LtaSupportedNodeAreSelected()
        {
            if (treeListControl.SelectedNodes == null || treeListControl.SelectedNodes.Count == 0)
            {
                return false;
            }

            foreach (TreeListNode node in treeListControl.SelectedNodes)
            {
                if (!(node is Lta8021xConfigNode))
                {
                    return false;
                }
                if (!node.CanDelete)
                {
                    return false;
                }
            }
            return true;
        }

        private bool DeleteableSettingsAreSelected()
        {
            if (treeListControl.SelectedNodes == null || treeListControl.SelectedNodes.Count == 0)
            {
                return false;
            }

            foreach (TreeListNode node in treeListControl.SelectedNodes)
            {
                if (!(node is SettingsTipNode))
                {
                    return false;
                }
                if (!((SettingsTipNode)node).CanDelete)
                {
                    return false;
                }
            }
            return true;
        }

        private void toolBar1_ButtonClick(System.Object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            if (e.Button == toolBarButtonHelp)
            {
                CyviVia.ManagementSuite.WinConsole.Help.HelpApi.Help.ShowHelp(HelpIDs.TrustedAccessSettings);
            }
            else if (e.Button == toolBarButtonPublishTrustedAccessSettings)
            {
                // The publish dialog comes from another assembly loaded by name at run time and is
                // shown modally.
                Form sba = GetScanAndBlockForm("PublishForm");
                sba.ShowDialog();
            }
            else if (e.Button == toolBarButtonDelete)
            {
                // Deletion is routed as a command to the tree and list control rather than handled
                // here.
                treeListControl.ExecuteCommand("MenuItem.Delete");
            }
        }

        private Form GetScanAndBlockForm(string formName)
        {
            string typeName = "CyviVia.ManagementSuite.ScanAndBlock.Winconsole." + formName;
            string assemblyName = "CyviVia.ManagementSuite.ScanAndBlock.Winconsole";

            // Activator.CreateInstance loads the assembly and type by name and throws if either
            // cannot be found; the unwrapped object must be a Form, or the cast throws.
            System.Runtime.Remoting.ObjectHandle handle = System.Activator.CreateInstance(assemblyName, typeName);
            return (Form)handle.Unwrap();
        }


        /// <summary>
        /// Records the FullPath of each expanded node, descending only into expanded nodes.
        /// Example: if A is expanded but its child A\B is collapsed, only A is recorded, even when
        /// a child of B is itself expanded.
        /// </summary>
        private void FindExpandedNodes(CyviVia.ManagementSuite.WinConsole.TreeListNode parent, Hashtable expandedNodes)
        {
            if (parent.IsExpanded)
            {
                expandedNodes[parent.FullPath] = true;
                foreach (CyviVia.ManagementSuite.WinConsole.TreeListNode child in parent.Nodes)
                {
                    FindExpandedNodes(child, expandedNodes);
                }
            }
        }

        /// <summary>
        /// Each stored path is looked up from the given node; paths that no longer exist after the
        /// refresh are skipped.
        /// </summary>
        private void RestoreExpandedNodes(CyviVia.ManagementSuite.WinConsole.TreeListNode node, Hashtable expandedNodes)
        {
            foreach (string key in expandedNodes.Keys)
            {
                CyviVia.ManagementSuite.WinConsole.TreeListNode child = node.FindChild(key);
                if (child != null)
                {
                    child.Expand();
                }
            }
        }

        /// <summary>
        /// Rebuilds the tree from its top node while keeping what the user had open. The steps are:
        /// save the selected path and focused list text, walk up to the root, record expanded
        /// paths, refresh, re-expand, then reselect. Nothing happens when no tree node is selected.
        /// </summary>
        internal void RefreshTree()
        {
            CyviVia.ManagementSuite.WinConsole.TreeListNode selectedNode = (CyviVia.ManagementSuite.WinConsole.TreeListNode)treeListControl.TreeView.SelectedNode;
            if (selectedNode != null)
            {
                // The focused item's text is captured before the refresh, because the refresh
                // rebuilds the list.
                string selectedListViewTextBefore = null;
                if (selectedNode.ListView.FocusedItem != null)
                {
                    selectedListViewTextBefore = selectedNode.ListView.FocusedItem.Text;
                }

                // The selection is remembered by its path rather than by the node object, since
                // the refresh can replace the nodes.
                string selectedNodeText = selectedNode.FullPath;

                // always refresh the top node so the structure is up-to-date
                while (selectedNode.Parent != null)
                {
                    selectedNode = selectedNode.Parent;
                }

                //
                // gather expanded nodes from the treeview
                //
                System.Collections.Hashtable expandedNodes = new System.Collections.Hashtable();
                // Expansion state must be gathered before Refresh, which would lose it.
                FindExpandedNodes(selectedNode, expandedNodes);

                //
                // refresh the list
                //
                selectedNode.Refresh();

                //
                // re-expand the treeview nodes from the hashtable
                //
                RestoreExpandedNodes(selectedNode, expandedNodes);

                // select the node that was selected previous to refresh
                if (selectedNodeText.Length > 0)
                {
                    // FindChild returns null when the old path no longer exists, and in that case
                    // the reselection below is skipped.
                    selectedNode = (CyviVia.ManagementSuite.WinConsole.TreeListNode)selectedNode.FindChild(selectedNodeText);
                }

                if (selectedNode != null)
                {
                    selectedNode.TreeView.SelectedNode = selectedNode;
                    selectedNode.EnsureVisible();

                    if (selectedListViewTextBefore != null)
                    {
                        SelectFocusedItem(selectedNode, selectedListViewTextBefore);
                    }
                }
            }
        }

        /// <summary>
        /// Selects, focuses and scrolls to the first item whose text matches exactly, with case
        /// counting. It returns whether an item was found; RefreshTree ignores that result.
        /// </summary>
        private bool SelectFocusedItem(TreeListNode node, string SelectedListViewText)
        {
            bool foundItem = false;
            for (int i = 0; i < node.ListView.Items.Count; i++)
            {
                if (string.Equals(node.ListView.Items[i].Text, SelectedListViewText))
                {
                    node.ListView.Items[i].Selected = true;
                    node.ListView.Items[i].Focused = true;
                    node.ListView.Items[i].EnsureVisible();
                    node.ListView.Focus();
                    foundItem = true;
                    break;
                }
            }

            return foundItem;

        }

		#endregion

		private void NetworkForm_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			// F1 help opens the PatchNetworkSettings topic, while the toolbar help button opens
			// TrustedAccessSettings.
			CyviVia.ManagementSuite.WinConsole.Help.HelpApi.Help.ShowHelp( CyviVia.ManagementSuite.WinConsole.Help.HelpIDs.PatchNetworkSettings );
		}

		private void NetworkForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			CyviVia.ManagementSuite.Database.RollingLog.Log( "Patch: NetworkForm_Closing" );

			// The static event is null when nothing has subscribed, hence the check before raising
			// it.
			if(closingHook != null)
			{
				closingHook(this, System.EventArgs.Empty);
			}
		}

        private void ListView_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Delete is enabled only when the selection is deletable and the user has edit rights.
            this.toolBarButtonDelete.Enabled = LtaSupportedNodeAreSelected() && UserHasEditRight;
        }

        private void TreeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            // A tree selection changes the list contents, so the same enablement logic is reused;
            // the handler ignores its arguments, so nulls are passed.
            ListView_SelectedIndexChanged(null, null);
        }

        private void TreeView_Click(object sender, System.EventArgs e)
        {
            ListView_SelectedIndexChanged(null, null);
        }

        private void NetworkForm_Leave(object sender, EventArgs e)
        {
            // Clears any status bar text when focus leaves the form.
            if (StatusBarText != null && StatusBarText.Length > 0)
            {
                StatusBarText = "";
            }
        }

	}

}
