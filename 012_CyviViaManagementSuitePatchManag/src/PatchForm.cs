/*
 * Provides the console tool window that browses vulnerability definitions by definition type,
 * scope and view filter. The constructor keeps a single live instance in a static field, wires
 * tree and list events, hooks device context menus and import checks once per process, and loads
 * the shared image list. Load enables the toolbar from user rights, fills the three dropdowns and
 * builds the tree under one VulnerabilityTopNode. Each type, scope or filter choice is stored in
 * PatchBiz.GlobalBiz and on that root node. RefreshTree then rebuilds and reselects, unless
 * ignoreRefreshRequest is set while several choices load together.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Collections;
using System.IO;
using System.Data.Common;
using System.Collections.Generic;

using System.ComponentModel;
using System.Drawing;
using System.Collections.Specialized;
using System.Reflection;
using System.Runtime.Remoting;
using Microsoft.Win32;
using System.Security.Principal;

using API=CyviVia.ManagementSuite.PatchManagement;
using CyviVia.ManagementSuite.StyledForm;
using PatchBiz=CyviVia.ManagementSuite.PatchBiz;
using VulnerabilityGroup = CyviVia.ManagementSuite.PatchBiz.VulnerabilityGroup;
using CustomVulnerabilityGroup = CyviVia.ManagementSuite.PatchBiz.CustomVulnerabilityGroup;
using Data = CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.WinConsole.Utility;
using UserMgmtBiz = CyviVia.ManagementSuite.UserManagement.Business;
using WinCon=CyviVia.ManagementSuite.WinConsole;
using HelpApi=CyviVia.ManagementSuite.WinConsole.Help;
using PatchXML = CyviVia.ManagementSuite.PatchBiz.XML;
using ManagementSuite = CyviVia.ManagementSuite;
using Telemetry = Quamenia.ManagementSuite.Telemetry.Telemetry;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// Mixes static helpers, usable without an open window, with instance members that drive one
	/// tool window; static helpers that need the window go through CurrentInstance and return a
	/// neutral value such as false or an empty string when it is null.
	/// </summary>
	public class PatchForm : WinCon.Tools.ToolForm, WinCon.Tools.IAgentBehavior
	{
        public delegate void ClosingDelegate(object Sender, EventArgs args);
        /// <summary>
        /// Raised from Dispose(true) with the closing form as sender and EventArgs.Empty; being
        /// static, subscribers stay attached across successive form instances.
        /// </summary>
        public static event PatchForm.ClosingDelegate closingHook = null;
        /// <summary>
        /// Because the flag is static, only the first constructed form subscribes
        /// Computer_AddingContextMenus and IsImportAuthorized; later forms skip the hookup
        /// entirely.
        /// </summary>
        static bool bHookedContextMenusNotify = false; // Set to true when we hook the Computer class event.

		/// <summary>
		/// Filter that was active before switching to a spyware or blocker type, which force All
		/// Items; EnableFilterBasedOnType reselects it when a filtering type is chosen again. It is
		/// never cleared, so it is reapplied on every later switch to a filtering type.
		/// </summary>
		private Data.ViewFilter _previouslySelectedFilter = null;

		/// <summary>
		/// The current live instance, set by the constructor and cleared in Dispose(true); a new
		/// form closes and disposes whatever is stored here, so at most one PatchForm is tracked at
		/// a time.
		/// </summary>
		private static PatchForm _oldSelf = null;
		// componenets
        private System.ComponentModel.IContainer components;
		/// <summary>
		/// Public, and replaced in the constructor by the shared static list from
		/// LoadViewImageList, so every form and the tree-list control use the same images.
		/// </summary>
		public System.Windows.Forms.ImageList _viewImageList;
		private CyviVia.ManagementSuite.Win32Api.CoolBar.BandControl bandToolbar;
		private CyviVia.ManagementSuite.Win32Api.CoolBar.BandControl bandFilter;
		// needed minimum objects
		private WinCon.TreeListControl treeListControl;
		private System.Windows.Forms.ContextMenu contextMenuCreateAV;

		private System.Windows.Forms.ToolStrip toolStrip1;
		/// <summary>
		/// Starts with ALL_TYPES in its Tag; the chosen type is read back through GetSelectedType
		/// and VulTypeSelectorDropDownButton.GetVulnerabilityTypeFromButton.
		/// </summary>
		private VulTypeSelectorDropDownButton buttonTypes;
		private System.Windows.Forms.ToolStripDropDownButton buttonScopes;
		private System.Windows.Forms.ToolStripDropDownButton buttonFilters;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		internal System.Windows.Forms.ToolStripButton toolBarButtonUpdate2;
		private System.Windows.Forms.ToolStripButton ImportCVE;
		private System.Windows.Forms.ToolStripDropDownButton toolBarButtonSchedule2;
		private System.Windows.Forms.ToolStripMenuItem securityScanToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem complianceScanToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem menuItemChangeSettings;
		private System.Windows.Forms.ToolStripMenuItem menuItemReboot;
		private System.Windows.Forms.ToolStripMenuItem repairToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem gatherHistoricalInformationToolStripMenuItem;
		private System.Windows.Forms.ToolStripDropDownButton toolBarButtonConfigure2;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAgentSettings;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem definitionGroupSettingsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem alertSettingsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem menuItemRollupCoreSettings;
		private System.Windows.Forms.ToolStripMenuItem permissionsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem availableTagsToolStripMenuItem;
		private System.Windows.Forms.ToolStripButton displayDashboardBtn;
		private System.Windows.Forms.ToolStripButton toolBarButtonImport2;
		private System.Windows.Forms.ToolStripButton toolBarBtnSCAPImport;
		private System.Windows.Forms.ToolStripButton toolBarButtonExport2;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripButton scanInfoButton2;
		private System.Windows.Forms.ToolStripButton complianceButton2;
		private System.Windows.Forms.ToolStripButton RefreshBtn2;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripButton toolBarButtonNewVulnerability2;
		private System.Windows.Forms.ToolStripButton toolBarButtonProperties;
		private System.Windows.Forms.ToolStripButton toolBarDelete2;
		internal System.Windows.Forms.ToolStripButton purgeButton2;
		private System.Windows.Forms.ToolStripButton btnDisableReplaced2;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		private System.Windows.Forms.ToolStripButton HelpBtn2;
		private System.Windows.Forms.Panel panelTreeListView;

		/// <summary>
		/// When true, SelectType, SelectScope and SelectFilter still update state but skip
		/// RefreshTree; it is set around batch loads so the tree is rebuilt once at the end rather
		/// than once per dropdown.
		/// </summary>
		private bool ignoreRefreshRequest = false;

		/// <summary>
		/// Null whenever no form is alive, so static callers such as CurrentScopeName and
		/// RefreshDownloadedStateForSelectedVulsInUI test it before touching the window.
		/// </summary>
		public static PatchForm CurrentInstance
		{
			get
			{
                return _oldSelf;
			}
		}

		private delegate void DeferCloseDelegate();
		private delegate void UpdateListItemDelegate(object o);
		/// <summary>
		/// Created at the end of the constructor and posted to the UI thread by
		/// UpdateVulnerabilitiesInForeground.
		/// </summary>
		private UpdateListItemDelegate _updateListItemDelegate = null;

        internal VulnerabilityNode DetectedNodes;


        public VulnerabilityNode IncludedNodes;
        public VulnerabilityNode ScopedScanNodes;
        public VulnerabilityNode ExcludedNodes;
        public VulnerabilityNode UnassignedNodes;
        public VulnerabilityNode AvailableNodes;
        public CustomVulnerabilityGroup MyCustomGroups;
        public VulnerabilityGroup AllItems;
        public API.TagsNode TagsNode;
        public ReportedPatchesNode ReportedPatchesNode;


		#region Refresh tree nodes
		/// <summary>
		/// Bit flags meant to be combined with |; AllGroupTypes is 1 | 2 | 4 = 7, and a test such
		/// as (value &amp; MyGroups) != 0 picks out one kind.
		/// </summary>
		private enum GroupsToRefreshEnum
		{
			None = 0,
			MyGroups = 1,
			AllGroups = 2,
			PublicGroups = 4,
			AllGroupTypes = MyGroups | AllGroups | PublicGroups
		}
		#endregion



		// methods
		public WinCon.WinConsoleTreeView TreeView
		{
			get
			{
				return this.treeListControl.TreeView;
			}
		}
		public WinCon.WinConsoleListView ListView
		{
			get
			{
				return this.treeListControl.ListView;
			}
		}
		/// <summary>
		/// Selection as reported by the tree-list control; the selection checks below treat a null
		/// or empty collection as nothing selected.
		/// </summary>
		public WinCon.TreeListNodeCollection SelectedNodes
		{
			get
			{
				return( this.treeListControl.SelectedNodes );
			}
		}

		/// <summary>
		/// used by AV agent behavior in the security settings
		/// </summary>
        public static bool RefreshDownloadedStateForSelectedVulsInUI() {
        	// Get the selected patchform and its listview.
            if(CurrentInstance == null) {
            	return false;
            }

            // Only the first selected node decides: when it is a Vulnerability, the whole
            // selection is handed to RefreshDownloadedStateInUI together with that node's list
            // view. Any other first node, or an empty selection, yields false.
            WinCon.TreeListNodeCollection selectedNodes = CurrentInstance.SelectedNodes;
            if(selectedNodes != null && selectedNodes.Count > 0) {
            	// Check if the selection is a vulnerability.
	            WinCon.TreeListNode firstNode = selectedNodes[0];
	            if(firstNode is PatchBiz.Vulnerability) {
		            PatchBiz.Vulnerability.RefreshDownloadedStateInUI(
		            	((PatchBiz.Vulnerability)firstNode).ListView, selectedNodes );
		            return true;
	            }
            }

            return false;
        }

		internal void SetSearchTextAndColumn(string text, string column)
		{
			this.treeListControl.SetSearchTextAndColumn(text, column);
		}

        /// <summary>
        /// Runs on the UI thread through _updateListItemDelegate. For a Patch it redraws only the
        /// IsLocalAsString column, and any other object is ignored. Failures are logged rather than
        /// thrown into the message loop.
        /// </summary>
        private void UpdateListItem(object o)
        {
            try
            {
                if (o is Patch)
                {
                    ((Patch)o).ListView.UpdateItemColumn((WinCon.TreeListNode)(Patch)o, "IsLocalAsString");
                }
            }
            catch (Exception ex)
            {
                RollingLog.Log(ex.ToString());
            }
        }

        private void UpdateVulnerabilitiesInForeground(Hashtable vulnerabilities)
        {
            // BeginInvoke posts the delegate to the form's UI thread and returns at once, so a
            // background caller neither blocks nor touches controls directly; the Hashtable
            // travels as the delegate's single argument.
            this.BeginInvoke(_updateListItemDelegate, new object[] { vulnerabilities });
        }

        public PatchForm()
		{
            // Enforces one live form: the previous instance is closed first. Since its Dispose
            // clears _oldSelf, the second null check stops a repeat Dispose when Close has already
            // disposed it.
            if (_oldSelf != null)
            {
                _oldSelf.Close();

                if (_oldSelf != null)
                    _oldSelf.Dispose();
            }

            // Claimed only after the old form is gone; the old form's Dispose nulls this field, so
            // doing it earlier would wipe out the new reference.
            _oldSelf = this;

            // The console's license manager is handed to the business layer before
            // GlobalBiz.Initialize and before any licence check made while loading dropdowns.
            CyviVia.ManagementSuite.PatchBiz.GlobalBiz.SetLicenseManager(CyviVia.ManagementSuite.WinConsole.Global.LicenseManager);


			// Reset the sepware info cached counts in case console switched databases.
			PatchBiz.GlobalBiz.SpywareFamilyCount = null;
			PatchBiz.GlobalBiz.SpywareSignatureCount = null;

			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();

            // Must follow InitializeComponent because it appends items to
            // toolBarButtonConfigure2's drop-down.
            this.AddTestMenuOptionsIfApplicable();

			//
			// Setup listview
			//
			this.ListView.OwnerDraw = true;
			// With owner draw and virtual mode, list rows are supplied and painted on demand
			// rather than stored as ordinary ListViewItems.
			this.ListView.VirtualMode = true;

			// Selection events drive toolbar state: a list selection recomputes button enables,
			// and a tree selection also updates the status bar before doing the same.
			this.ListView.SelectedIndexChanged += new EventHandler(this.ListView_SelectedIndexChanged);
			this.TreeView.BeforeSelect += new TreeViewCancelEventHandler(this.TreeView_BeforeSelect);
			this.TreeView.AfterSelect += new TreeViewEventHandler(this.TreeView_AfterSelect);
			this.treeListControl.ListView.VisibleAreaChanged += new WinCon.WinConsoleListView.VisibleAreaChangedEvent(ListView_VisibleAreaChanged);

			// We need to hook these events only once
			if(!bHookedContextMenusNotify)
			{
				// Computer.AddingContextMenus and ImportManager.IsImportAuthorizedHandler are
				// static events that outlive any one form. Subscribing only once avoids duplicate
				// menu entries or repeated import checks when the tool is reopened.
				WinCon.Computer.AddingContextMenus +=new WinCon.Computer.AddContextMenusHandler(Computer_AddingContextMenus);
				CyviVia.ManagementSuite.WinConsole.Console.CopyToCores.ImportManager.IsImportAuthorizedHandler += new WinCon.Console.CopyToCores.ImportManager.IsImportAuthorized(IsImportAuthorized);
				bHookedContextMenusNotify = true;
			}

			PatchBiz.GlobalBiz.Initialize(false);
			// Returns the shared static list, already filled if an earlier form or caller loaded
			// it.
			_viewImageList = LoadViewImageList();

			this.treeListControl.ViewImageList = _viewImageList;

			// Reads rollup and deploy-right state once, at construction time.
			SetContextMenu();

			this._updateListItemDelegate = new UpdateListItemDelegate(UpdateListItem);
		}

		// Help() is called by interface PatchBiz.IVulnerabilityActions
		public static void Help(string alias)
		{
			// HelpURL is a format string whose {0} takes the alias; the formatted result is what
			// the help system opens.
			string urlToShow = string.Format(PatchBiz.PatchResources.HelpURL, alias);
			HelpApi.HelpApi.Help.ShowHelp(urlToShow);
		}

		private static void IsImportAuthorized(List<CyviVia.ManagementSuite.Data.Exportable> items, CancelEventArgs args)
		{
			// Null or empty batches and users with HasImportRights pass untouched; otherwise the
			// first EVulnerability found cancels the whole import and posts a progress message
			// explaining why.
			if(items == null || items.Count == 0)
				return;

			if(HasImportRights)
				return;

			foreach(CyviVia.ManagementSuite.Data.Exportable exportable in items)
			{
				if( exportable is PatchXML.EVulnerability )
				{
					Data.ProgressEvent.TriggerEvent(Data.ProgressEventTypes.OTHER, PatchBiz.PatchResources.GetString("Progress.ImportNotAllowed"));
					args.Cancel = true;
					return; 
				}
			}
		}

        #region Not for final release

        private void TestWasclicked(object sender, EventArgs e)
        {
            // For a ToolStripItem, ToString returns its text, which AddTestMenuOptionsIfApplicable
            // set to a method name. The click therefore invokes that parameterless public instance
            // method on a freshly created ManualTestClass.
            string method = sender.ToString();

            ObjectHandle handle = Activator.CreateInstance("test.patchmanagement", "ManualTests.ManualTestClass");
            if (null == handle)
                return;

            object test = handle.Unwrap();
            Type testType = test.GetType();
            testType.InvokeMember(method, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, test, new object[] { });
        }

        private void AddTestMenuOptionsIfApplicable()
        {
            try
            {
                // Extra Configure menu entries appear only when test.patchmanagement.dll sits in
                // the console's assembly path; otherwise the method returns without adding
                // anything.
                string test = Path.Combine(ConfigureProcessManagerForm.GetAssemblyPath(), "test.patchmanagement.dll");
                if (!File.Exists(test))
                    return; //test dlls are not present, just return

                ObjectHandle handle = Activator.CreateInstance("test.patchmanagement", "ManualTests.ManualTestClass");
                if (null == handle)
                    return;

                object manualTestClass = handle.Unwrap();
                Type m_testType = manualTestClass.GetType();
                // DeclaredOnly keeps inherited methods such as ToString or GetHashCode out of the
                // list, so only methods ManualTestClass itself declares are offered.
                MethodInfo[] publicMembers = m_testType.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance | BindingFlags.InvokeMethod);

                toolBarButtonConfigure2.DropDownItems.Add(new ToolStripSeparator());
                foreach (MethodInfo m in publicMembers)
                {
                    ParameterInfo[] parameters = m.GetParameters();
                    if (parameters.Length != 0) // only add ones with no parameters
                        continue;

                    toolBarButtonConfigure2.DropDownItems.Add(m.Name, null, TestWasclicked);
                }
            }
            catch (Exception e)
            {
                // Any load or reflection failure is logged and the form carries on without the
                // extra items.
                RollingLog.Log("ERROR: Unable to load test.patchmanagement debug test options.  Is dll out of date?", new object[0]);
                RollingLog.Log("{0}", new object[] { e.ToString() });
            }
        }
        #endregion


		#region PatchForm
		/// <summary>
		/// Designer-style constructor: it only builds controls. It skips the instance tracking,
		/// event wiring, image loading and context-menu setup done by the parameterless
		/// constructor.
		/// </summary>
		public PatchForm(WinCon.WinConsoleControl control) : base(control)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		#endregion

		#region Protected

		#region OnRefresh()
		/// <summary>
		/// Refresh reloads the scope dropdown. ignoreRefreshRequest is false here, so LoadScopes
		/// ends in SelectScope, which calls RefreshTree and rebuilds the tree.
		/// </summary>
		protected override void OnRefresh()
		{
			LoadScopes();
		}
		#endregion
		#endregion

        /// <summary>
        /// Each rights property calls ResolutionFactory.CheckRights on every read; nothing is
        /// stored on this form.
        /// </summary>
        public static bool HasPatchEditRight
        {
            get 
            {
                return UserMgmtBiz.ResolutionFactory.CheckRights(UserMgmtBiz.DALSALORRights.UICNTR_PATCHUI_EDIT);
            }
        }

        public static bool HasPatchEditRightPublic
        {
            get 
            {
                return UserMgmtBiz.ResolutionFactory.CheckRights(UserMgmtBiz.DALSALORRights.UICNTR_PATCHUI_EDIT_PUBLIC);
            }
        }

		/// <summary>
		/// Both rights go to CheckRights in one call; HasDownloadPatchesRight reuses this result as
		/// is.
		/// </summary>
		public static bool HasPatchEditOrDeployRight
		{
			get
			{
				return UserMgmtBiz.ResolutionFactory.CheckRights(UserMgmtBiz.DALSALORRights.UICNTR_PATCHUI_EDIT, UserMgmtBiz.DALSALORRights.UICNTR_PATCHUI_DEPLOY);
			}
		}

		public static bool HasSecurityEditOrDeployRight
		{
			get
			{
				return UserMgmtBiz.ResolutionFactory.CheckRights(UserMgmtBiz.DALSALORRights.UICNTR_SECUI_EDIT, UserMgmtBiz.DALSALORRights.UICNTR_SECUI_DEPLOY);
			}
		}

		public static bool HasDownloadPatchesRight
		{
			get
			{
				return HasPatchEditOrDeployRight;
			}
		}
		public static bool HasAdminRight
		{
			get
			{
                return UserMgmtBiz.ResolutionFactory.CheckRights(UserMgmtBiz.DALSALORRights.ADMINISTRATOR);
			}
		}
		/// <summary>
		/// Repair reuses the patch deploy right; no separate repair right is checked.
		/// </summary>
		public static bool HasRepairRight
		{
			get
			{
				return HasPatchDeployRight;
			}
		}

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            // Releases the static instance slot first so a following constructor sees no live
            // form, then notifies closingHook subscribers, then disposes the designer components.
            if (disposing)
			{
                _oldSelf = null;

				// notify anyone that hooked the event that we're closing
                if (closingHook != null)
                    closingHook(this, EventArgs.Empty);

                if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PatchForm));
			this._viewImageList = new System.Windows.Forms.ImageList(this.components);
			this.bandToolbar = new CyviVia.ManagementSuite.Win32Api.CoolBar.BandControl();
			this.bandFilter = new CyviVia.ManagementSuite.Win32Api.CoolBar.BandControl();
			this.contextMenuCreateAV = new System.Windows.Forms.ContextMenu();
			this.treeListControl = new CyviVia.ManagementSuite.WinConsole.TreeListControl();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.buttonTypes = new CyviVia.ManagementSuite.PatchManagement.VulTypeSelectorDropDownButton();
			this.buttonScopes = new System.Windows.Forms.ToolStripDropDownButton();
			this.buttonFilters = new System.Windows.Forms.ToolStripDropDownButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolBarButtonUpdate2 = new System.Windows.Forms.ToolStripButton();
			this.ImportCVE = new System.Windows.Forms.ToolStripButton();
			this.toolBarButtonSchedule2 = new System.Windows.Forms.ToolStripDropDownButton();
			this.securityScanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.complianceScanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemChangeSettings = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemReboot = new System.Windows.Forms.ToolStripMenuItem();
			this.repairToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.gatherHistoricalInformationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolBarButtonConfigure2 = new System.Windows.Forms.ToolStripDropDownButton();
			this.toolStripMenuItemAgentSettings = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.definitionGroupSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.alertSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemRollupCoreSettings = new System.Windows.Forms.ToolStripMenuItem();
			this.permissionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.availableTagsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.displayDashboardBtn = new System.Windows.Forms.ToolStripButton();
			this.toolBarButtonImport2 = new System.Windows.Forms.ToolStripButton();
			this.toolBarBtnSCAPImport = new System.Windows.Forms.ToolStripButton();
			this.toolBarButtonExport2 = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.scanInfoButton2 = new System.Windows.Forms.ToolStripButton();
			this.complianceButton2 = new System.Windows.Forms.ToolStripButton();
			this.RefreshBtn2 = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.toolBarButtonNewVulnerability2 = new System.Windows.Forms.ToolStripButton();
			this.toolBarButtonProperties = new System.Windows.Forms.ToolStripButton();
			this.toolBarDelete2 = new System.Windows.Forms.ToolStripButton();
			this.purgeButton2 = new System.Windows.Forms.ToolStripButton();
			this.btnDisableReplaced2 = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.HelpBtn2 = new System.Windows.Forms.ToolStripButton();
			this.panelTreeListView = new System.Windows.Forms.Panel();
			this.toolStrip1.SuspendLayout();
			this.panelTreeListView.SuspendLayout();
			this.SuspendLayout();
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
			this.treeListControl.ToolStrip = null;
			this.treeListControl.ViewImageList = null;
			// 
			// toolStrip1
			// 
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.ImageScalingSize = new System.Drawing.Size(18, 18);
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonTypes,
            this.buttonScopes,
            this.buttonFilters,
            this.toolStripSeparator1,
            this.toolBarButtonUpdate2,
            this.ImportCVE,
            this.toolBarButtonSchedule2,
            this.toolBarButtonConfigure2,
            this.displayDashboardBtn,
            this.toolBarButtonImport2,
            this.toolBarBtnSCAPImport,
            this.toolBarButtonExport2,
            this.toolStripSeparator3,
            this.scanInfoButton2,
            this.complianceButton2,
            this.RefreshBtn2,
            this.toolStripSeparator4,
            this.toolBarButtonNewVulnerability2,
            this.toolBarButtonProperties,
            this.toolBarDelete2,
            this.purgeButton2,
            this.btnDisableReplaced2,
            this.toolStripSeparator5,
            this.HelpBtn2});
			this.toolStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
			resources.ApplyResources(this.toolStrip1, "toolStrip1");
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			// 
			// buttonTypes
			// 
			resources.ApplyResources(this.buttonTypes, "buttonTypes");
			this.buttonTypes.Name = "buttonDefinitionTypes";
			this.buttonTypes.ReadOnly = false;
			this.buttonTypes.Tag = CyviVia.ManagementSuite.Data.VulnerabilityType.ALL_TYPES;
			this.buttonTypes.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.buttonTypes_DropDownItemClicked);
			// 
			// buttonScopes
			// 
			this.buttonScopes.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.Scope;
			resources.ApplyResources(this.buttonScopes, "buttonScopes");
			this.buttonScopes.Name = "buttonScopes";
			this.buttonScopes.DropDownOpening += new System.EventHandler(this.buttonScopes_DropDownOpening);
			this.buttonScopes.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.buttonScopes_DropDownItemClicked);
			// 
			// buttonFilters
			// 
			this.buttonFilters.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.filter;
			resources.ApplyResources(this.buttonFilters, "buttonFilters");
			this.buttonFilters.Name = "buttonFilters";
			this.buttonFilters.DropDownOpening += new System.EventHandler(this.buttonFilters_DropDownOpening);
			this.buttonFilters.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.buttonFilters_DropDownItemClicked);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			// 
			// toolBarButtonUpdate2
			// 
			this.toolBarButtonUpdate2.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.download_latest;
			resources.ApplyResources(this.toolBarButtonUpdate2, "toolBarButtonUpdate2");
			this.toolBarButtonUpdate2.Margin = new System.Windows.Forms.Padding(0, 0, 1, 0);
			this.toolBarButtonUpdate2.Name = "toolBarButtonUpdate2";
			this.toolBarButtonUpdate2.Click += new System.EventHandler(this.toolBarButtonUpdate2_Click);
			// 
			// ImportCVE
			// 
			this.ImportCVE.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ImportCVE.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.ImportCVE;
			this.ImportCVE.Name = "ImportCVE";
			resources.ApplyResources(this.ImportCVE, "ImportCVE");
			this.ImportCVE.Click += new System.EventHandler(this.importCVEButton_Click);
			// 
			// toolBarButtonSchedule2
			// 
			resources.ApplyResources(this.toolBarButtonSchedule2, "toolBarButtonSchedule2");
			this.toolBarButtonSchedule2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolBarButtonSchedule2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.securityScanToolStripMenuItem,
            this.complianceScanToolStripMenuItem,
            this.menuItemChangeSettings,
            this.menuItemReboot,
            this.repairToolStripMenuItem,
            this.gatherHistoricalInformationToolStripMenuItem});
			this.toolBarButtonSchedule2.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.schedule_task;
			this.toolBarButtonSchedule2.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
			this.toolBarButtonSchedule2.Name = "toolBarButtonSchedule2";
			// 
			// securityScanToolStripMenuItem
			// 
			this.securityScanToolStripMenuItem.Name = "securityScanToolStripMenuItem";
			resources.ApplyResources(this.securityScanToolStripMenuItem, "securityScanToolStripMenuItem");
			this.securityScanToolStripMenuItem.Click += new System.EventHandler(this.menuItemSecurityScan_Click);
			// 
			// complianceScanToolStripMenuItem
			// 
			this.complianceScanToolStripMenuItem.Name = "complianceScanToolStripMenuItem";
			resources.ApplyResources(this.complianceScanToolStripMenuItem, "complianceScanToolStripMenuItem");
			this.complianceScanToolStripMenuItem.Click += new System.EventHandler(this.menuItemComplianceScan_Click);
			// 
			// menuItemChangeSettings
			// 
			this.menuItemChangeSettings.Name = "menuItemChangeSettings";
			resources.ApplyResources(this.menuItemChangeSettings, "menuItemChangeSettings");
			this.menuItemChangeSettings.Click += new System.EventHandler(this.menuItemChangeSettings_Click);
			// 
			// menuItemReboot
			// 
			this.menuItemReboot.Name = "menuItemReboot";
			resources.ApplyResources(this.menuItemReboot, "menuItemReboot");
			this.menuItemReboot.Click += new System.EventHandler(this.menuItemReboot_Click);
			// 
			// repairToolStripMenuItem
			// 
			this.repairToolStripMenuItem.Name = "repairToolStripMenuItem";
			resources.ApplyResources(this.repairToolStripMenuItem, "repairToolStripMenuItem");
			this.repairToolStripMenuItem.Click += new System.EventHandler(this.menuItemRepair_Click);
			// 
			// gatherHistoricalInformationToolStripMenuItem
			// 
			this.gatherHistoricalInformationToolStripMenuItem.Name = "gatherHistoricalInformationToolStripMenuItem";
			resources.ApplyResources(this.gatherHistoricalInformationToolStripMenuItem, "gatherHistoricalInformationToolStripMenuItem");
			this.gatherHistoricalInformationToolStripMenuItem.Click += new System.EventHandler(this.menuItemTrendInfo_Click);
			// 
			// toolBarButtonConfigure2
			// 
			resources.ApplyResources(this.toolBarButtonConfigure2, "toolBarButtonConfigure2");
			this.toolBarButtonConfigure2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolBarButtonConfigure2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemAgentSettings,
            this.toolStripSeparator2,
            this.definitionGroupSettingsToolStripMenuItem,
            this.alertSettingsToolStripMenuItem,
            this.menuItemRollupCoreSettings,
            this.permissionsToolStripMenuItem,
            this.availableTagsToolStripMenuItem});
			this.toolBarButtonConfigure2.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.agentBehavior;
			this.toolBarButtonConfigure2.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
			this.toolBarButtonConfigure2.Name = "toolBarButtonConfigure2";
			// 
			// toolStripMenuItemAgentSettings
			// 
			this.toolStripMenuItemAgentSettings.Name = "toolStripMenuItemAgentSettings";
			resources.ApplyResources(this.toolStripMenuItemAgentSettings, "toolStripMenuItemAgentSettings");
			this.toolStripMenuItemAgentSettings.Click += new System.EventHandler(this.toolStripMenuItemAgentSettings_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
			// 
			// definitionGroupSettingsToolStripMenuItem
			// 
			this.definitionGroupSettingsToolStripMenuItem.Name = "definitionGroupSettingsToolStripMenuItem";
			resources.ApplyResources(this.definitionGroupSettingsToolStripMenuItem, "definitionGroupSettingsToolStripMenuItem");
			this.definitionGroupSettingsToolStripMenuItem.Click += new System.EventHandler(this.menuItemStatusAndGroupSettings_Click);
			// 
			// alertSettingsToolStripMenuItem
			// 
			this.alertSettingsToolStripMenuItem.Name = "alertSettingsToolStripMenuItem";
			resources.ApplyResources(this.alertSettingsToolStripMenuItem, "alertSettingsToolStripMenuItem");
			this.alertSettingsToolStripMenuItem.Click += new System.EventHandler(this.menuItemAlertSettings_Click);
			// 
			// menuItemRollupCoreSettings
			// 
			this.menuItemRollupCoreSettings.Name = "menuItemRollupCoreSettings";
			resources.ApplyResources(this.menuItemRollupCoreSettings, "menuItemRollupCoreSettings");
			this.menuItemRollupCoreSettings.Click += new System.EventHandler(this.menuItemRollupCoreSettings_Click);
			// 
			// permissionsToolStripMenuItem
			// 
			this.permissionsToolStripMenuItem.Name = "permissionsToolStripMenuItem";
			resources.ApplyResources(this.permissionsToolStripMenuItem, "permissionsToolStripMenuItem");
			this.permissionsToolStripMenuItem.Click += new System.EventHandler(this.permissionsToolStripMenuItem_Click);
			// 
			// availableTagsToolStripMenuItem
			// 
			this.availableTagsToolStripMenuItem.Name = "availableTagsToolStripMenuItem";
			resources.ApplyResources(this.availableTagsToolStripMenuItem, "availableTagsToolStripMenuItem");
			this.availableTagsToolStripMenuItem.Click += new System.EventHandler(this.availableTagsToolStripMenuItem_Click);
			// 
			// displayDashboardBtn
			// 
			this.displayDashboardBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.displayDashboardBtn, "displayDashboardBtn");
			this.displayDashboardBtn.Name = "displayDashboardBtn";
			this.displayDashboardBtn.Click += new System.EventHandler(this.displayDashboardBtn_Click);
			// 
			// toolBarButtonImport2
			// 
			resources.ApplyResources(this.toolBarButtonImport2, "toolBarButtonImport2");
			this.toolBarButtonImport2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolBarButtonImport2.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.import_vulnerability;
			this.toolBarButtonImport2.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
			this.toolBarButtonImport2.Name = "toolBarButtonImport2";
			this.toolBarButtonImport2.Click += new System.EventHandler(this.toolBarButtonImport2_Click);
			// 
			// toolBarBtnSCAPImport
			// 
			this.toolBarBtnSCAPImport.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolBarBtnSCAPImport.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.SCAP;
			resources.ApplyResources(this.toolBarBtnSCAPImport, "toolBarBtnSCAPImport");
			this.toolBarBtnSCAPImport.Name = "toolBarBtnSCAPImport";
			this.toolBarBtnSCAPImport.Click += new System.EventHandler(this.toolBarBtnSCAPImport_Click);
			// 
			// toolBarButtonExport2
			// 
			resources.ApplyResources(this.toolBarButtonExport2, "toolBarButtonExport2");
			this.toolBarButtonExport2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolBarButtonExport2.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.export_vulnerability;
			this.toolBarButtonExport2.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
			this.toolBarButtonExport2.Name = "toolBarButtonExport2";
			this.toolBarButtonExport2.Click += new System.EventHandler(this.toolBarButtonExport2_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
			// 
			// scanInfoButton2
			// 
			resources.ApplyResources(this.scanInfoButton2, "scanInfoButton2");
			this.scanInfoButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.scanInfoButton2.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.scanMachines;
			this.scanInfoButton2.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
			this.scanInfoButton2.Name = "scanInfoButton2";
			this.scanInfoButton2.Click += new System.EventHandler(this.scanInfoButton2_Click);
			// 
			// complianceButton2
			// 
			resources.ApplyResources(this.complianceButton2, "complianceButton2");
			this.complianceButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.complianceButton2.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.compliance;
			this.complianceButton2.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
			this.complianceButton2.Name = "complianceButton2";
			this.complianceButton2.Click += new System.EventHandler(this.complianceButton2_Click);
			// 
			// RefreshBtn2
			// 
			resources.ApplyResources(this.RefreshBtn2, "RefreshBtn2");
			this.RefreshBtn2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.RefreshBtn2.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.refresh;
			this.RefreshBtn2.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
			this.RefreshBtn2.Name = "RefreshBtn2";
			this.RefreshBtn2.Click += new System.EventHandler(this.RefreshBtn2_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
			// 
			// toolBarButtonNewVulnerability2
			// 
			resources.ApplyResources(this.toolBarButtonNewVulnerability2, "toolBarButtonNewVulnerability2");
			this.toolBarButtonNewVulnerability2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolBarButtonNewVulnerability2.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.new_vulnerability;
			this.toolBarButtonNewVulnerability2.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
			this.toolBarButtonNewVulnerability2.Name = "toolBarButtonNewVulnerability2";
			this.toolBarButtonNewVulnerability2.Click += new System.EventHandler(this.toolBarButtonNewVulnerability2_Click);
			// 
			// toolBarButtonProperties
			// 
			resources.ApplyResources(this.toolBarButtonProperties, "toolBarButtonProperties");
			this.toolBarButtonProperties.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolBarButtonProperties.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.properties;
			this.toolBarButtonProperties.Name = "toolBarButtonProperties";
			this.toolBarButtonProperties.Padding = new System.Windows.Forms.Padding(1, 0, 0, 0);
			this.toolBarButtonProperties.Click += new System.EventHandler(this.toolBarButtonProperties_Click);
			// 
			// toolBarDelete2
			// 
			resources.ApplyResources(this.toolBarDelete2, "toolBarDelete2");
			this.toolBarDelete2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolBarDelete2.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.delete;
			this.toolBarDelete2.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
			this.toolBarDelete2.Name = "toolBarDelete2";
			this.toolBarDelete2.Click += new System.EventHandler(this.toolBarDelete2_Click);
			// 
			// purgeButton2
			// 
			resources.ApplyResources(this.purgeButton2, "purgeButton2");
			this.purgeButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.purgeButton2.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.purge;
			this.purgeButton2.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
			this.purgeButton2.Name = "purgeButton2";
			this.purgeButton2.Click += new System.EventHandler(this.purgeButton2_Click);
			// 
			// btnDisableReplaced2
			// 
			resources.ApplyResources(this.btnDisableReplaced2, "btnDisableReplaced2");
			this.btnDisableReplaced2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnDisableReplaced2.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.disableReplaced;
			this.btnDisableReplaced2.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
			this.btnDisableReplaced2.Name = "btnDisableReplaced2";
			this.btnDisableReplaced2.Click += new System.EventHandler(this.btnDisableReplaced2_Click);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
			// 
			// HelpBtn2
			// 
			resources.ApplyResources(this.HelpBtn2, "HelpBtn2");
			this.HelpBtn2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.HelpBtn2.Image = global::CyviVia.ManagementSuite.PatchManagement.PatchResources2.help;
			this.HelpBtn2.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
			this.HelpBtn2.Name = "HelpBtn2";
			this.HelpBtn2.Click += new System.EventHandler(this.HelpBtn2_Click);
			// 
			// panelTreeListView
			// 
			this.panelTreeListView.Controls.Add(this.treeListControl);
			resources.ApplyResources(this.panelTreeListView, "panelTreeListView");
			this.panelTreeListView.Name = "panelTreeListView";
			// 
			// PatchForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.panelTreeListView);
			this.Controls.Add(this.toolStrip1);
			this.Name = "PatchForm";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.PatchForm_Closing);
			this.Load += new System.EventHandler(this.PatchForm_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PatchForm_HelpRequested);
			this.Enter += new System.EventHandler(this.PatchForm_Enter);
			this.Leave += new System.EventHandler(this.PatchForm_Leave);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.panelTreeListView.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

        // Static image list that can be used to load images in client process too - LoadViewImageList()
        public static ImageList viewImageList = new ImageList();

        /// <summary>
        /// File names for the shared image list in index order: these 151 names fill indices 0 to
        /// 150 and bitmaps2 continues from 151. Inserting or removing a name shifts every later
        /// index, including all ImageIndex values.
        /// </summary>
        private static readonly string[] bitmaps = new string[]
        {
            /*VIEW_EXCLUDED            =*/ "excluded.bmp",
            /*VIEW_VULNERABILITY       =*/ "patch.bmp",
            /*VIEW_VULNERABILITY       =*/ "patch_disabled.bmp",
            /*VIEW_VUL_GROUP           =*/ "patch_group.bmp",
            /*VIEW_PLATFORM            =*/ "platform.bmp",
            /*VIEW_PLATFORM_GROUP      =*/ "platform_group.bmp",
            /*VIEW_PRODUCT             =*/ "product.bmp",
            /*VIEW_PRODUCT_GROUP       =*/ "product_group.bmp",
            /*VIEW_UNASSIGNED_GROUP    =*/ "unassigned.bmp",
            /*VIEW_DISABLED_VUL        =*/ "vuln_disabled.bmp",
            /*VIEW_VULNERABLITIES_ROOT =*/ "vuln_root.bmp",
            /*VIEW_VUL_ROOT_GROUP      =*/ "vuln_group.bmp",
            /*VIEW_USERDEFINED_VUL     =*/ "vulnerability.bmp",
            /*type 4 root               =*/ "un_userdefinedvul.bmp",
            /*type 4                    =*/ "user_defined_vul.bmp",
            /*VIEW_DISABLED_USERDEF_VUL=*/ "user_defined_vuldis.bmp",
            ///*Spyware*/
            /*VIEW_VULNERABILITY_TYPE1          =*/ "patchSpy.bmp",
            /*VIEW_UNASSIGNED_GROUP_VULTYPE1    =*/ "patchSpy_unassigned.bmp",
            /*VIEW_VULNERABILITY_TYPE1_DISABLED =*/ "patchSpy_disabled.bmp",
            /*VIEW_VULNERABILITY_USERDEFINED_TYPE1          =*/ "patchSpy_userdefined.bmp",
            /*VIEW_UNASSIGNED_GROUP_USERDEFINED_VULTYPE1    =*/ "patchSpy_userdefined_unassigned.bmp",
            /*VIEW_VULNERABILITY_USERDEFINED_TYPE1_DISABLED =*/ "patchSpy_userdefined_disabled.bmp",
            ///*Security*/
            /*VIEW_VULNERABILITY_TYPE2          =*/ "patchSecurity.bmp",
            /*VIEW_UNASSIGNED_GROUP_VULTYPE2    =*/ "patchSecurity_unassigned.bmp",
            /*VIEW_VULNERABILITY_TYPE2_DISABLED =*/ "patchSecurity_disabled.bmp",
            /*VIEW_VULNERABILITY_USERDEFINED_TYPE2          =*/ "patchSecurity_userdefined.bmp",
            /*VIEW_UNASSIGNED_GROUP_USERDEFINED_VULTYPE2    =*/ "patchSecurity_userdefined_unassigned.bmp",
            /*VIEW_VULNERABILITY_USERDEFINED_TYPE2_DISABLED =*/ "patchSecurity_userdefined_disabled.bmp",
            ///*Security Hotfix*/
            /*VIEW_VULNERABILITY_TYPE3          =*/ "patchUpdate.bmp",
            /*VIEW_UNASSIGNED_GROUP_VULTYPE3    =*/ "patchUpdate_unassigned.bmp",
            /*VIEW_VULNERABILITY_TYPE3_DISABLED =*/ "patchUpdate_disabled.bmp",
            /*VIEW_VULNERABILITY_USERDEFINED_TYPE3          =*/ "patchUpdate_userdefined.bmp",
            /*VIEW_UNASSIGNED_GROUP_USERDEFINED_VULTYPE3    =*/ "patchUpdate_userdefined_unassigned.bmp",
            /*VIEW_VULNERABILITY_USERDEFINED_TYPE3_DISABLED =*/ "patchUpdate_userdefined_disabled.bmp",
            ///*Spyware Root*/
            /*VIEW_PATCH_SPY_ROOT      =*/ "PatchSpyRoot.bmp",
            /*VIEW_PATCH_SPY_GROUP     =*/ "PatchSpyGroup.bmp",
            ///*Security Update Root*/
            /*VIEW_PATCH_UDATE_ROOT    =*/ "PatchUpdateRoot.bmp",
            /*VIEW_PATCH_UPDATE_GROUP  =*/ "PatchUpdateGroup.bmp",
            ///*Configuration Update Root*/
            /*VIEW_PATCH_CONFIG_ROOT   =*/ "PatchConfigurationRoot.bmp",
            /*VIEW_PATCH_CONFIG_GROUP  =*/ "PatchConfigurationGroup.bmp",
            /*VIEW_VULNERABILITY_FOLDER=*/ "user_defined_vul_fldr.bmp",
            /*VIEW_VUL_DENIAL=*/ "patchDenial.bmp",
            /*VIEW_VUL_DENIALFILE=*/ "patchDenial_file.bmp",
            /*VULTYPE5 */
            /*VIEW_VULNERABILITY_TYPE5          =*/ "ApplicationBlock.bmp",
            /*VIEW_VULNERABILITY_TYPE5_DISABLED =*/ "ApplicationBlockDisabled.bmp",
            /*VIEW_GROUP_TYPE5                  =*/ "ApplicationBlockGroup.bmp",
            /*VIEW_UNASSIGNED_GROUP_VULTYPE5    =*/ "ApplicationBlockUnassigned.bmp",
            /*VIEW_VULNERABILITY_USERDEFINED_TYPE5          =*/ "ApplicationBlockUserDefined.bmp",
            /*VIEW_UNASSIGNED_GROUP_USERDEFINED_VULTYPE5    =*/ "ApplicationBlockUserDefinedUnassigned.bmp",
            /*VIEW_VULNERABILITY_USERDEFINED_TYPE5_DISABLED =*/ "ApplicationBlockUserDefinedDisabled.bmp",
            /*Security Folder*/
            /*VIEW_FOLDER =*/ "SecurityFolder.bmp",
            /*VIEW_FOLDER =*/ "Security.bmp",
            /*Compliance*/
            "complianceCustom.bmp",
            "complianceSpyware.bmp",
            "complianceThreat.bmp",
            "complianceUpdates.bmp",
            "complianceVulnerability.bmp",
            "softwareUpdate.bmp",
            "softwareUpdateUnassigned.bmp",
            "softwareUpdateDisabled.bmp",
            "softwareUpdateRoot.bmp",
            "softwareUpdateGroup.bmp",
            "driverUpdate.bmp",
            "driverUpdateUnassigned.bmp",
            "driverUpdateDisabled.bmp",
            "driverUpdateRoot.bmp",
            "driverUpdateGroup.bmp",
            "complianceSoftware.bmp",
            "complianceDriver.bmp",
            "avUpdate.bmp",
            "avUpdateUnassigned.bmp",
            "avUpdateDisabled.bmp",
            "avUpdateRoot.bmp",
            "avUpdateGroup.bmp",
            "complianceAV.bmp",
            "log.bmp",
            "scanblock18.bmp",
            "settingsnode.bmp",
            "scanrepairnode.bmp",
            "CustomVariableOverrideNode.bmp",
            "avActionFailure.bmp",
            "avActionSuccess.bmp",
            "avNode.bmp",
            "avNodeUrgent.bmp",
            "settingsnodedefault.bmp",
            "scanrepairnodedefault.bmp",
            "CustomVariableOverrideNodedefault.bmp",
            "ApplicationBlockFailure.bmp",
            "ApplicationBlockSuccess.bmp",
            "SpyActionFailure.bmp",
            "SpyActionSuccess.bmp",
            /*Late adds*/
            "ltaalloweddevices.bmp",
            "ltadhcpnac.bmp",
            "ltaipsec.bmp",
            "ltapolicy.bmp",
            "ltaalloweddevice.bmp",
            /*Late late adds*/
            "complianceSettingsNode.bmp",
            "complianceSettingsNodeDefault.bmp",
            "hips_settingsNodeHips.bmp",
            "hips_settingsNodeHipsDefault.bmp",
            "FirewallNode.bmp",
            "FirewallSettings.bmp",
            "FirewallSettingsDefault.bmp",
            "avQuarantine.bmp",
            "ScanProblemComputers.bmp",
            /*Global Settings*/
            /*VIEW_FOLDER =*/ "AffectedComputersFolder.bmp",
            /* Hips nodes*/
            "hips_settingsNode.bmp",
            "hips_settingsNodeHipsDefault.bmp",
            "hips_root.bmp",
            "hips_appCert.bmp",
            "hips_settingsNodeHips.bmp",
            "hips_actionsByActionNode.bmp",
            "hips_actionsByApplicationNode.bmp",
            "hips_actionsByComputerNode.bmp",
            "settingsRootnode.bmp",
            "securityActivityRootNode.bmp",
            "cyviviaAntivirusNode.bmp",
            "cyviviaAntivirusNodeDefault.bmp",
            "cyviviaFirewallNode.bmp",
            "cyviviaFirewallNodeDefault.bmp",
            "deviceControlNode.bmp",
            "deviceControlNodeDefault.bmp",
            "endpointSecurityNode.bmp",
            "endpointSecurityNodeDefault.bmp",
            "patchSettingsNode.bmp",
            "trustedFileListNode.bmp",
            "trustedFileListNodeDefault.bmp",
            "patch_disabled2.bmp",
            "pattern_file_dates.bmp",
            "up_to_date.bmp",
            "out_of_date.bmp",
            "unknown.bmp",
            "patchSuccess.bmp",
            "patchFailure.bmp",
            "RebootNeeded.png",
            "RebootNotNeeded.png",
            //SWD
            "SWPackage.bmp",
            "SWPackageUnassigned.bmp",
            "SWPackageDisabled.bmp",
            "SWPackageCompliance.bmp",
            "SWPackageGroup.bmp",
            "avActionWarning.bmp",
            "licenses.png",
            "licenses_up_to_date.png",
            "licenses_out_of_date.png",
            "licenses_unknown.png",
            "scap.bmp",
            "login.png",
            "logout.png",
            "tag.bmp",
            "tags.bmp",
        };

        /// <summary>
        /// Embedded images appended after the file bitmaps; their order must match ImageIndex, so
        /// Sev_Any lands at 151 and CrowdStrike at 171.
        /// </summary>
        private static readonly Image[] bitmaps2 = new Image[]
        {
            PatchResources2.Sev_Any,
            PatchResources2.Sev_Critical,
            PatchResources2.Sev_High,
            PatchResources2.Sev_Low,
            PatchResources2.Sev_Medium,
            PatchResources2.Sev_Not_Applicable,
            PatchResources2.Sev_Service_Pack,
            PatchResources2.Sev_Unknown,
            PatchResources2.Authentication_Success,
            PatchResources2.Authentication_Would_Have_Failed,
            PatchResources2.Authentication_Failed,
            PatchResources2.Decryption_Failed,
            PatchResources2.Decryption_Success,
            PatchResources2.RebootNeeded,
            PatchResources2.RebootNotNeeded,
            PatchResources2.Invisible,
            PatchResources2.ScanFailure,
            PatchResources2.ScanSuccess,
            PatchResources2.ApplicationMonitoring,
            PatchResources2.PrivMgmtNode,
            PatchResources2.CrowdStrike,
        };

            
        internal static int _updateTaskCfgID = -1;
        
        /// <summary>
        /// This method can be used in client processes to lazy-load images that are used in our list views.
        /// </summary>
        internal static ImageList LoadViewImageList()
        {
            // Lazy and shared: the first call fills the static list and later calls return it
            // unchanged, so every form reuses one loaded set of images.
            if(viewImageList.Images.Count > 0)
            {
                return viewImageList;
            }

            // Add the other status images
            viewImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            viewImageList.TransparentColor = Color.Fuchsia;
            // The ImageList scales every image to 24 by 18 pixels; bitmaps2 entries go through
            // ResizeIfNecessary before being added.
            viewImageList.ImageSize = new System.Drawing.Size(24, 18);
            // Files load from resources/patch/bmps under the setup path. The file name is appended
            // by plain string concatenation, so the trailing slash here is required.
            string imagesPath = Path.Combine(CyviVia.ManagementSuite.Data.DB.SetupPath, @"resources/patch/bmps/");

            foreach (string fileName in bitmaps)
            {
                try
                {
                    viewImageList.Images.Add(new Bitmap(imagesPath + fileName));
                }
                catch (Exception e)
                {
                    // A missing or unreadable file is logged and skipped rather than replaced, so
                    // every later image moves up one slot; ImageIndex values therefore hold only
                    // when all 151 files load.
                    RollingLog.Log(string.Format("Error loading bitmap {0}, {1}", imagesPath + fileName, e.ToString()));
                }
            }

            foreach (Image bitmap in bitmaps2)
            {
                viewImageList.Images.Add(bitmap.ResizeIfNecessary(viewImageList.ImageSize));
            }

            return viewImageList;
        }

        /// <summary>
        /// Positions of the bitmaps2 images in viewImageList. With the 151 file bitmaps first,
        /// Sev_Any is 151, and each later member follows bitmaps2 order one by one up to
        /// CrowdStrike at 171.
        /// </summary>
        public enum ImageIndex
        {
            Sev_Any = 151,
            Sev_Critical = 152,
            Sev_High = 153,
            Sev_Low = 154,
            Sev_Medium = 155,
            Sev_Not_Applicable = 156,
            Sev_Service_Pack = 157,
            Sev_Unknown = 158,
            Authentication_Success = 159,
            Authentication_Would_Have_Failed = 160,
            Authentication_Failed = 161,
            Decryption_Failed = 162,
            Decryption_Success = 163,
            RebootNeeded = 164,
            RebootNotNeeded = 165,
            Invisible = 166,
            ScanFailure = 167,
            ScanSuccess = 168,
            ApplicationMonitoring = 169,
            valrotroNode = 170,
            CrowdStrike = 171,
        }

        #region Silent property

        private bool _bSilent = false;

        public bool Silent
        {
            get
            {
                return _bSilent;
            }
            set
            {
                _bSilent = value;
            }
        }
        #endregion

        #region CoreName property

        private string _coreName = null;  // for speed, save the core name we are currently connected to.

        /// <summary>
        /// Read from DBCache.db on first use and kept for this form's lifetime; a form created
        /// later, for example after a database switch, reads it afresh.
        /// </summary>
        public string CoreName
        {
            get
            {
                if (_coreName == null)
                {
                    CyviViaDatabase db = DBCache.db;
                    _coreName = db.CoreName;
                }
                return _coreName;
            }
        }

        #endregion

        //<summary>
        // Checks for the presence of the necessary task cfg
        // files for external tasking.
        //</summary>
        public static bool VerifyTaskConfigsExist()
        {
            // Registration yields a positive task ID on success; zero or a negative value makes
            // the check report false.
            int taskID = PatchBiz.Tasks.TaskHelper.RegisterVaMinerSnapin();

            if (taskID <= 0)
                return false;

            return true;
        }

		protected override void SaveSize()
		{
			base.SaveSize();
		}

		public override void OnSaveSettings()
		{
			base.OnSaveSettings();
			// Saves which tree nodes are expanded, after the base settings are saved.
			this.treeListControl.SaveExpandedNodes();
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();
            // Clears PatchSources.Sources; PatchForm_Load checks this value and closes the tool if
            // it is still null when Load runs.
            PatchBiz.PatchSources.Sources = null;
		}

        #region // Called from Load
        private void DeferClose()
        {
            // Closes this tool by its registered name through the main form rather than calling
            // Close on the form directly.
            WinCon.Global.MainForm.CloseTool("PatchForm");
        }
        #endregion

        public void EnableButtons()
        {
            // Scheduling needs the patch deploy right and is disabled on a rollup core.
            toolBarButtonSchedule2.Enabled = 
                PatchForm.HasPatchDeployRight && !DBCache.db.IsRollup;

            purgeButton2.Enabled = HasAdminRight;
            toolBarButtonImport2.Enabled = HasImportRights;
            btnDisableReplaced2.Enabled = HasPatchEditRightPublic;
            // SCAP import is hidden without the FDCC licence. Only when licensed does its Enabled
            // state follow HasImportRights; otherwise Enabled is left as it was.
            toolBarBtnSCAPImport.Visible = PatchBiz.GlobalBiz.FDCCIsLicensed;
            if (PatchBiz.GlobalBiz.FDCCIsLicensed)
                toolBarBtnSCAPImport.Enabled = HasImportRights;
        }

        private void EnableButtonsByContextChange()
        {
            // Handles toolbar buttons. PopupContextMenu gets selected objects and if they include patch content,
            // sets the IsApplicable for the forms' general operations. NOTE: has no impact if no patch objects are selected.
            WinCon.WinConsoleContextMenu menu = this.treeListControl.PopupContextMenu();

            // New Dashboard stuff
            bool bEnableDashboard = this.treeListControl.IsMenuItemEnabled(menu, "@" + WinCon.Resources.GetString("MenuItemDisplayDashboard"));
            displayDashboardBtn.Enabled = bEnableDashboard;

            // The New button's tooltip follows a fixed priority: dashboard charts first, then a
            // new tag, and a new custom definition otherwise.
            if(bEnableDashboard)
            {
                // New dashboard visible.
                toolBarButtonNewVulnerability2.ToolTipText = PatchResources2.NewCharts_Tooltip;
            }
            else
            {
                // New dashboard not visible.

                // Is New Tag available?
                bool bEnableNewTag = this.treeListControl.IsMenuItemEnabled(menu, "@" + PatchBiz.PatchResources.GetString("MenuItem.NewTag"));
                if(bEnableNewTag)
                {
                    toolBarButtonNewVulnerability2.ToolTipText = PatchResources2.NewTag_Tooltip;
                }
                else
                {
                    toolBarButtonNewVulnerability2.ToolTipText = PatchResources2.NewCustomDefinition_Tooltip;
                }
            }

            // Only enables the new custom definition button for customizable nodes and enable importing definitions
            this.EnableButtonsForSelectedType( VulTypeSelectorDropDownButton.GetVulnerabilityTypeFromButton(buttonTypes) );
        }

        private void PatchForm_Load(object sender, System.EventArgs e)
        {
            // Order matters: buttons are enabled first, and the form closes itself if patch
            // sources were not set up. Only then are the dropdowns loaded and the tree built,
            // because CreateTree reads the selected type.
            RollingLog.Log("PatchForm: Enter Load");
            
            EnableButtons();
            EnableButtonsByContextChange();

            WarnIfGatherHistoryNotScheduledForm.Go();

            // setup source object
            if (PatchBiz.PatchSources.Sources == null)
            {
                // Posted with BeginInvoke so the close runs after Load returns, instead of tearing
                // the form down inside its own Load handler.
                this.BeginInvoke(new DeferCloseDelegate(DeferClose));
                return;
            }

            // Loads before CreateTree so the root node is built with the chosen type; on first
            // load the tree is still empty, so the refresh triggered here finds no selected node
            // and only updates the status bar.
            LoadTypesScopesAndFilters();

            RollingLog.Log("PatchForm: CreateTree()");
            CreateTree();

            // Fills the spyware definition counts when they were cleared, as the constructor does
            // on every new form.
            if(PatchBiz.GlobalBiz.SpywareCountsNeedInitialization)
                PatchBiz.GlobalBiz.InitializeSpywareDefInfo(CoreName);

            RollingLog.Log("PatchForm: LeaveLoad");
        }

		private bool DeleteableVulnerabilitiesAreSelected()
		{
			// must have at lease one vulnerability selected
			if( this.treeListControl.ListView.SelectedIndices.Count == 0 )
				return false;

			// All or nothing: any selected row that is not a deletable Vulnerability makes the
			// whole check false. With at least one index selected, reaching the end means every
			// row passed.
			int cnt = 0;
			foreach( int index in this.treeListControl.ListView.SelectedIndices )
			{
				WinCon.WinConsoleListViewItem lvItem = this.treeListControl.ListView.Items[index] as WinCon.WinConsoleListViewItem;
				// only handle Vulnerability
				if( !(lvItem.TreeNode is PatchBiz.Vulnerability) )
					return false;
				// only handle custom defined vulnerabilities
				if( !lvItem.TreeNode.CanDelete )
					return false;
				cnt++;
			}
			return cnt > 0 ;
		}

		private bool NodeTypeSelected( Data.VulnerabilityType type )
		{
			if( this.treeListControl.TreeView.SelectedNode == null )
				return false;

			// Branches are tried in order, and only the first matching class has its type
			// compared. A node that matches an earlier class with a different type returns false
			// without trying later branches; CustomVulnerabilityGroup exposes its type as VulType.
			if( this.treeListControl.TreeView.SelectedNode is VulnerabilityTopNode )
			{
				VulnerabilityTopNode tmp = this.treeListControl.TreeView.SelectedNode as VulnerabilityTopNode;
				if( tmp.Type == type )
					return true;
			}
			else if( this.treeListControl.TreeView.SelectedNode is VulnerabilityGroup )
			{
				VulnerabilityGroup tmp = this.treeListControl.TreeView.SelectedNode as VulnerabilityGroup;
				if( tmp.Type == type )
					return true;
			}
			else if( this.treeListControl.TreeView.SelectedNode is CustomVulnerabilityGroup )
			{
				CustomVulnerabilityGroup tmp = this.treeListControl.TreeView.SelectedNode as CustomVulnerabilityGroup;
				if( tmp.VulType == type )
					return true;
			}
			else if( this.treeListControl.TreeView.SelectedNode is VulnerabilityNode )
			{
				VulnerabilityNode tmp = this.treeListControl.TreeView.SelectedNode as VulnerabilityNode;
				if( tmp.Type == type )
					return true;
			}
			return false;
		}

		private bool CustomGroupsAreSelected()
		{
			if( this.treeListControl.SelectedNodes == null || this.treeListControl.SelectedNodes.Count == 0 )
				return false;

			// only delete the ones that are of type custom group
			foreach( WinCon.TreeListNode node in this.treeListControl.SelectedNodes )
			{
				// Every selected node must be a deletable CustomGroup; a single other node makes
				// the selection ineligible.
				if( !(node is WinCon.Groups.CustomGroup) )
					return false;

				if( !(node as WinCon.Groups.CustomGroup).CanDelete )
					return false;
			}
			return true;
		}

        private bool LtaSupportedNodeAreSelected()
        {
            if (this.treeListControl.SelectedNodes == null || this.treeListControl.SelectedNodes.Count == 0)
                return false;

            foreach (WinCon.TreeListNode node in this.treeListControl.SelectedNodes)
            {
                // Same all-or-nothing rule, applied to Lta8021xConfigNode selections.
                if (!(node is API.Lta8021xConfigNode))
                    return false;

                if (!node.CanDelete)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Determine whether there are settings nodes that allow the Remove (DELETE) menu item.
        /// </summary>
        private bool DeleteableSettingsAreSelected()
        {

            // A missing or empty selection counts as nothing deletable.
            if (this.treeListControl.SelectedNodes == null || this.treeListControl.SelectedNodes.Count == 0)
                return false;

            // only delete the ones that are of type SettingsTipNode
            foreach (WinCon.TreeListNode node in this.treeListControl.SelectedNodes)
            {
                if (!(node is SettingsTipNode))
                    return false;

                if (!(node as SettingsTipNode).CanDelete)
                    return false;
            }
            return true;
        }

		private GroupContainer GetFirstSelectedGroup()
		{
			if( this.treeListControl.SelectedNodes == null || this.treeListControl.SelectedNodes.Count == 0 )
				return null;

			// Walks the selection in order and wraps the first alert group, compliance group or
			// deletable custom group. Nodes of other kinds are skipped rather than ending the
			// search, and null comes back when none qualify.
			foreach( WinCon.TreeListNode node in this.treeListControl.SelectedNodes )
			{
				if( node is AlertGroup )
					return new GroupContainer(node as AlertGroup);
				else if( node is ComplianceGroup )
					return new GroupContainer(node as ComplianceGroup);
				else if( node is WinCon.Groups.CustomGroup && (node as WinCon.Groups.CustomGroup).CanDelete == true)
					return new GroupContainer(node as CustomVulnerabilityGroup);
			}
			return null;
		}


        private Data.ExportableContainer EGetSelectedVulnerabilities( bool customOnly)
        {
            Data.ExportableContainer am = new Data.ExportableContainer();
            // Returns an empty container, never null, so callers test Items.Count.
            if (this.treeListControl.ListView.SelectedIndices.Count == 0)
                return am;

            foreach( int index in this.treeListControl.ListView.SelectedIndices )
            {
                WinCon.WinConsoleListViewItem lvItem = this.treeListControl.ListView.Items[index] as WinCon.WinConsoleListViewItem;
                // only handle Vulnerability
                if( !(lvItem.TreeNode is PatchBiz.Vulnerability) )
					continue;

                // see if we should add it
				if(!customOnly)
				{
                    Data.Exportable epatch = lvItem.TreeNode.ExportableItem;
                    // Rows with no exportable form are skipped silently.
                    if(epatch != null)
					    am.Items.Add( epatch );
				}
				else
				{   // custom only
                    PatchBiz.Vulnerability bllp = lvItem.TreeNode as PatchBiz.Vulnerability;
					// Custom means a GENERIC definition, or an SPYRARE one whose Vendor is exactly
					// "custom" under case-sensitive ==. For example, an SPYRARE row with Vendor
					// "Custom" is left out.
					if(bllp.Type == Data.VulnerabilityType.GENERIC // all custom types now need import/export
						|| (bllp.Type == Data.VulnerabilityType.SPYRARE && bllp.Vendor == "custom"))
					{
                        Data.Exportable epatch = lvItem.TreeNode.ExportableItem;
                        if(epatch != null)
                        	am.Items.Add( epatch );
					}
				}
            }
            return am;
        }
		private System.Collections.ArrayList GetSelectedVulnerabilities( bool customOnly )
		{
			// pass back array of vulnerability objects
			System.Collections.ArrayList bllPatches = new System.Collections.ArrayList();

			// Uses the same selection rules as EGetSelectedVulnerabilities but returns the
			// Vulnerability objects themselves; non-vulnerability rows are skipped, not rejected.
			if( this.treeListControl.ListView.SelectedIndices.Count == 0 )
				return bllPatches;

			foreach( int index in this.treeListControl.ListView.SelectedIndices )
			{
				WinCon.WinConsoleListViewItem lvItem = this.treeListControl.ListView.Items[index] as WinCon.WinConsoleListViewItem;
				// only handle Vulnerability
				if( !(lvItem.TreeNode is PatchBiz.Vulnerability) )
					continue;

				// see if we should add it
				if(!customOnly)
				{
					bllPatches.Add( lvItem.TreeNode as PatchBiz.Vulnerability );
				}
				else
				{   // custom only
					PatchBiz.Vulnerability bllp = lvItem.TreeNode as PatchBiz.Vulnerability;
					if(bllp.Type == Data.VulnerabilityType.GENERIC // all custom types now need import/export
					   || (bllp.Type == Data.VulnerabilityType.SPYRARE && bllp.Vendor == "custom"))
						bllPatches.Add( bllp );
				}
			}
			return bllPatches;
		}

		private void ScheduleScan()
		{
			// false requests the security scan; the compliance scan menu item passes true to the
			// same Go method.
			ScheduleVulnerabilityScan.Go(false);
		}

		private VulnerabilityNode FindEnabledBlockedAppsNode()
		{
			// Only two levels are searched: the root's direct VulnerabilityGroup children, then
			// their direct VulnerabilityNode children. The first node that is enabled, with or
			// without a pending reboot, is returned.
			VulnerabilityTopNode root = this.treeListControl.TreeView.Nodes[0] as VulnerabilityTopNode;
			if(root == null)
				return null;

			// search for an enabled AppBlocker node
			foreach(WinCon.TreeListNode node in root.Nodes)
			{
				if(node is VulnerabilityGroup)
					foreach(WinCon.TreeListNode childNode in node.Nodes)
					{
						if(childNode is VulnerabilityNode)
						{   // test
							if( ((VulnerabilityNode)childNode).Status == PatchBiz.Vulnerability.Statuses.VIEW_ENABLED
							    || ((VulnerabilityNode)childNode).Status == PatchBiz.Vulnerability.Statuses.VIEW_ENABLED_REBOOT_NEEDED )
							    	return (VulnerabilityNode)childNode;
						}
					}
			}
			return null;
		}

		private Data.VulnerabilityType GetSelectedType()
		{
			return this.buttonTypes.GetSelectedType();
		}

		/// <summary>
		/// New Def causes enable / delete & import / export to be grey when a type 4 definition added
		/// </summary>
		public void EnableButtonsForSelectedType(Data.VulnerabilityType typeToDisplay)
		{
            // Under the Tags node only the import button is adjusted, using custom definition
            // rights; the New button keeps whatever state it had.
            if (this.TreeView.SelectedNode is API.TagsNode)
            {
                this.toolBarButtonImport2.Enabled = PatchForm.HasCustomDefinitionRights;
                return;
            }

			this.toolBarButtonImport2.Enabled = HasImportRights;

            // New is always enabled at the top node. Elsewhere only GENERIC, SPYRARE and ALL_TYPES
            // allow new items, and then only with HasCustomDefinitionRights.
            if ( this.TreeView.SelectedNode is VulnerabilityTopNode )
            {
            	this.toolBarButtonNewVulnerability2.Enabled = true;
            }
            else if(typeToDisplay == Data.VulnerabilityType.GENERIC
            		|| typeToDisplay == Data.VulnerabilityType.SPYRARE || typeToDisplay == Data.VulnerabilityType.ALL_TYPES)
            {
	            this.toolBarButtonNewVulnerability2.Enabled = PatchForm.HasCustomDefinitionRights;
			}
			else
			{
	            this.toolBarButtonNewVulnerability2.Enabled = false;
	        }
        }

		private void CreateTree()
		{
			// Rebuilds from scratch: old nodes are cleared and one VulnerabilityTopNode for the
			// current type becomes the only root.
			this.TreeView.Nodes.Clear();
			VulnerabilityTopNode root = new VulnerabilityTopNode(GetSelectedType());

			this.treeListControl.SetRootTreeNodes( new WinCon.TreeListNode[] { root } );
            root.Expand();

			// Expand the top level nodes.
			foreach(WinCon.TreeListNode node in root.Nodes)
			{
                // expand all vul groups
                if (node is PatchBiz.VulnerabilityGroup && !(node is API.TagsNode))
                {
				    // Vulnerability groups open so their contents show at once; the Tags node
				    // stays collapsed.
				    node.Expand();
                }
                // The settings root opens two levels deep; Nodes[0] requires that it has at least
                // one child.
                if (node is PatchBiz.PatchSettingsRootNode)
                {
                    node.Expand();
                    node.Nodes[0].Expand();
                }
			}
		}

		public void RefreshTree()
		{
			// Remembers the selection by path and the focused list row by text. It then refreshes
			// from the root, finds and reselects the same path, and refocuses the row.
			WinCon.TreeListNode node = this.treeListControl.TreeView.SelectedNode;
			if(node != null)
			{
				string SelectedListViewText = null;
				if (node.ListView.FocusedItem != null)
					SelectedListViewText = node.ListView.FocusedItem.Text;

				// Store off path of the current selection so we can reselect it
				string path = node.FullPath;

				// Check if we need to get rid of "All Patch Issues" for report node
				if ( "@" + node.Text == PatchBiz.PatchResources.GetMenuString("SecurityActivity.PatchIssueReportRootNodeAll") )
				{
					// The report root's text switches between its plain and "All" forms, so the
					// saved path is swapped to the other form. Remove(0, 1) strips the leading "@"
					// the resource string carries, matching the "@" + node.Text comparison. The
					// result is the bare node name, which FindChild looks up from the root.
					path = PatchBiz.PatchResources.GetMenuString("SecurityActivity.PatchIssueReportRootNode").Remove(0, 1);
				}
				if ( "@" + node.Text == PatchBiz.PatchResources.GetMenuString("SecurityActivity.PatchIssueReportRootNode") )
				{
					path = PatchBiz.PatchResources.GetMenuString("SecurityActivity.PatchIssueReportRootNodeAll").Remove(0, 1);
				}

				// Move to the root node
				while(node.Parent != null)
					node = node.Parent;

				// Refresh all the nodes
				node.Refresh();
				
				// An empty path skips the lookup, leaving the root itself to be selected.
				if(path.Length > 0)
				{
                    // Re-expand the node I came from.
                    node = node.FindChild(path);
				}

				// When FindChild finds nothing, node is null and no node is reselected or scrolled
				// into view.
				if(node != null)
				{
					// Select and show the original node
					node.TreeView.SelectedNode = node;
					node.EnsureVisible();
                    if (SelectedListViewText != null)
                    {
                        SelectFocusedItem(node, SelectedListViewText);
                    }
				}
			}
			// Runs even with nothing selected so the status bar stays current.
			this.UpdateStatusInfo();
		}

        /// <summary>
        /// Selects the focused item in the listview given a listview node and text.
        /// </summary>
        /// <param name="node"></param>
        /// <param name="SelectedListViewText"></param>
        /// <returns>Returns true if the item is found, and false if not.</returns>
        internal static bool SelectFocusedItem(WinCon.TreeListNode node, string SelectedListViewText)
        {
            bool bItemFound = false;
            // Select the previously focused item (remove multi-select)
            for (int i = 0; i < node.ListView.Items.Count; i++)
            {
                // Matches rows by exact, case-sensitive text and stops at the first hit; later
                // rows with the same text are never reached.
                if (string.Equals(node.ListView.Items[i].Text, SelectedListViewText))
                {
                    node.ListView.Items[i].Selected = true;
                    node.ListView.Items[i].Focused = true;
                    node.ListView.Items[i].EnsureVisible();
                    node.ListView.Focus();
                    bItemFound = true;
                    break;
                }
            }
            
            return bItemFound;
        }

        ///<remarks>
        /// Returns a new WinConsoleMenuItem if the users selects a device that transmitted a bitlocker key. Returns null if nothing was transmitted.
        /// </remarks>

        private WinCon.WinConsoleMenuItem SetRecoveryKeyMenuItem(WinCon.Computer computer)
        {
            // A device counts as having sent a key when any stored client data entry has a name
            // without "Bypass Code". A client with only bypass-code entries, no entries or no
            // record gets no menu.
            bool transmittedKey = false;
            var client = Data.ClientDataStore.CDSClient.FindUsingDeviceID(computer.DeviceID);

            if (client != null)
            {
                var clientDataList = client.ClientData;
                foreach (var clientData in clientDataList)
                {
                    if (clientData.Name.Contains("Bypass Code") == false)
                    {
                        transmittedKey = true;
                        break;
                    }
                }
            }

            if (transmittedKey)
            {
                System.Windows.Forms.MenuItem[] recoverKeys = new System.Windows.Forms.MenuItem[1];
                // Windows devices get the BitLocker entry and Macs the FileVault entry, each
                // wrapped in a Recover Keys submenu; any other platform returns null.
                if (computer.IsWindows)//bitlocker
                {
                    recoverKeys[0] = new WinCon.WinConsoleMenuItem(PatchBiz.PatchResources.GetMenuString("PatchMenuItem.RecoverBitLockerKey"), HandleRecoverEncryptedDriveSecurityKeys, false, true);
                    return new WinCon.WinConsoleMenuItem(PatchBiz.PatchResources.GetMenuString("PatchMenuItem.RecoverKeys"), recoverKeys);
                }
                else if (computer.IsMac)//File vault
                {
                    recoverKeys[0] = new WinCon.WinConsoleMenuItem(PatchBiz.PatchResources.GetMenuString("PatchMenuItem.RecoverFileVaultKey"), HandleRecoverEncryptedDriveSecurityKeys, false, true);
                    return new WinCon.WinConsoleMenuItem(PatchBiz.PatchResources.GetMenuString("PatchMenuItem.RecoverKeys"), recoverKeys);
                }
                else
                    return null;
            }
            else
                return null;
        }

        /// <summary>
        /// Determines whether the current user has the right to see the MenuItemRecovery key 
        /// </summary>
        /// <remarks>The rights checked are:
        ///          UICNTR_PATCHUI_DISPLAY_RECOVERYKEY
        ///          ADMINISTRATOR
        /// </remarks>
        /// <returns>A bool</returns>
        private bool UserIsAllowedToUseRecoveryKeys()
        {
            // Either the dedicated recovery-key right or the administrator right is enough.
            return UserMgmtBiz.ResolutionFactory.CheckRights(UserMgmtBiz.DALSALORRights.UICNTR_PATCHUI_DISPLAY_RECOVERYKEY) ||
                UserMgmtBiz.ResolutionFactory.CheckRights(UserMgmtBiz.DALSALORRights.ADMINISTRATOR);
        }
        #region Attach our menu options, reacting to right-click

        private void Computer_AddingContextMenus(object sender, WinCon.WinConsoleContextMenu menu)
        {
            // Raised while a device's context menu is being built; the sender is taken as that
            // Computer.
            WinCon.Computer computer = (sender as WinCon.Computer);

            WinCon.WinConsoleMenuItem recKeyMenuItemForCurrentUser = null;
            var AllMenuItems = new System.Collections.Generic.List<System.Windows.Forms.MenuItem>();

            if (UserIsAllowedToUseRecoveryKeys())
            {
                recKeyMenuItemForCurrentUser = SetRecoveryKeyMenuItem(computer);
            }
            
            if (computer.DALSALORManaged || computer.IsAgentlessDevice)
            {
                // A device is active when it is not stale and has an agent installed, or when it
                // was never discovered. For example, a stale device with an agent is inactive,
                // while an undiscovered device counts as active whatever its flags.
                bool deviceIsActive = ((!computer.HasStatus(CyviVia.ManagementSuite.WinConsole.ComputerStatus.DEVICE_STALE) &&
                     computer.HasStatus(CyviVia.ManagementSuite.WinConsole.ComputerStatus.AGENT_INSTALLED)) || !computer.Discovered);

                AllMenuItems.Add(new WinCon.WinConsoleMenuItem( PatchBiz.PatchResources.GetMenuString("PatchMenuItem.ShowVulnerabilities"),       HandleShowVulnerabilities,  true, true ));
                // On a rollup core only the show-vulnerabilities and AV scan entries are offered;
                // investigation and scan-now are left out.
                if( ! DBCache.db.IsRollup )
                {
                    AllMenuItems.Add(new WinCon.WinConsoleMenuItem( PatchBiz.PatchResources.GetMenuString("PatchMenuItem.AppInfo"),	            HandleInvestigate,          false, true ));
                    AllMenuItems.Add(new WinCon.WinConsoleMenuItem( PatchBiz.PatchResources.GetMenuString("PatchMenuItem.ScanNow"),	                HandleVulnerabilityScan,    true, HasPatchDeployRight && deviceIsActive ));
                }
                
               AllMenuItems.Add(new WinCon.WinConsoleMenuItem( PatchBiz.PatchResources.GetMenuString("PatchMenuItem.AVScanNow"),	                HandleAVScan,               true, IsQuameniaAvInstalledAndLicensed(computer) ));
            }
            if (recKeyMenuItemForCurrentUser != null)
            {
                AllMenuItems.Add(recKeyMenuItemForCurrentUser);
            }

            string menuName = PatchBiz.PatchResources.GetMenuString("PatchMenuItem.SecurityAndPatch");
            // Items join an existing Security and Patch submenu when another handler already
            // created one; otherwise a new submenu is added.
            if (menu.ContainsMenuItem(menuName))
            {
                WinCon.WinConsoleMenuItem mi = menu.GetMenuItem(menuName);
                mi.MenuItems.AddRange(AllMenuItems.ToArray());
            }
            else
                menu.Add(menuName, AllMenuItems.ToArray());
        }
        #endregion
		
		/// <summary>
        /// It returns true if the user has CyviVia AV installed and licensed, or we are not in DirectConnect mode
        /// Top views don't support AV.
		/// </summary>
		public static bool IsQuameniaAvInstalledAndLicensed(WinCon.Computer computer)
		{
			//virtual machines don't have an agent, so AV is not valid
			if ( !computer.DALSALORManaged )
            {
                // Devices that are not DALSALORManaged return false at once.
                return false;
            }

            // Three gates must all hold: AV licensed, not a rollup core, and the user has the AV
            // deploy right; failing any one returns false.
            if (PatchBiz.GlobalBiz.CyviViaAVIsLicensed && !DBCache.db.IsRollup && HasAVDeployRights)
            {
                bool deviceIsActive = ((!computer.HasStatus(CyviVia.ManagementSuite.WinConsole.ComputerStatus.DEVICE_STALE) &&
                     computer.HasStatus(CyviVia.ManagementSuite.WinConsole.ComputerStatus.AGENT_INSTALLED)) || !computer.Discovered);

				bool returnVal = deviceIsActive;

                //make sure device is within reasonable time frame, and CyviVia AV is installed
                if ( WinCon.Global.BackgroundDiscovery )
                {
                    // With background discovery on, status flags decide: an agent without the
                    // AV_PRODUCT_CYVIVIA flag fails, while a device without an agent keeps the
                    // activity result.
                    if (computer.HasStatus(CyviVia.ManagementSuite.WinConsole.ComputerStatus.AGENT_INSTALLED) && !computer.HasStatus(CyviVia.ManagementSuite.WinConsole.ComputerStatus.AV_PRODUCT_CYVIVIA))
                    	returnVal = false;
                }
                else //Discovery background is turned off
                {
                	//According to Data Model, CYVIVIA antivirus means that
                	//Antivirus.ProductName='CyviVia Antivirus '
                	//Antivirus.VendorId   =1
					try
					{
						// -- AV_Device_CyviViaInstalled_OnActiveDevice_BySQL
						string sqlUpdate = string.Format(
							@"SELECT a.Computer_Idn, b.ProductName
										FROM Computer a 
										LEFT OUTER JOIN AntiVirus b ON a.Computer_Idn=b.Computer_Idn
										WHERE a.DeviceId=?");

						// The device ID is bound to the ? parameter. The LEFT JOIN still returns
						// the computer row when it has no AntiVirus row, leaving ProductName null.
						DataRow row = DBCache.db.ExecuteRowP(sqlUpdate, computer.DeviceID);
						// Fails when no row comes back, ProductName is null, or its upper-cased
						// text lacks CYVIVIA. For example, "CyviVia Antivirus" passes and any
						// other vendor's product fails.
						if (row == null || row.IsNull("ProductName") || (((string)row["ProductName"]).ToUpper().Contains("CYVIVIA")) == false )
							returnVal = false;
					}
                	catch(Exception)
                	{
                	}
                }
                // A failed query is swallowed above, so the result then rests on the device
                // activity check alone.
                return returnVal;
            }
            else
            {
                return false;
            }
		}

        private void HandleInvestigate(object sender, EventArgs e)
        {
            // Restricted file info & running device do not use Patch Device Manager
            WinCon.WinconsoleEventArgs wce = e as WinCon.WinconsoleEventArgs;
	        // Only the first handler acts, and only on the first selected node, which is cast to
	        // Computer for the executed-file list dialog.
	        if(wce == null || !wce.bFirstHandler || wce.Nodes == null)
                return;

            WinCon.Computer comp = wce.Nodes[0] as WinCon.Computer;
	        CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.TrustedFileList.ExecutedFileListForm e_form
                = new CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.TrustedFileList.ExecutedFileListForm(comp, 50);
            e_form.ShowDialog();
        }

        private static void HandleRecoverEncryptedDriveSecurityKeys(object sender, EventArgs e)
        {
            WinCon.WinconsoleEventArgs wce = e as WinCon.WinconsoleEventArgs;
            if (wce == null || !wce.bFirstHandler || wce.Nodes == null)
                return;

            // Windows devices open key recovery by Computer_Idn and Macs by DeviceID; other
            // platforms do nothing.
            WinCon.Computer selectedComputer = wce.Nodes[0] as WinCon.Computer;

            if (selectedComputer.IsWindows)
            {
                new API.ClientDataStore.BitLockerKeyRecovery(selectedComputer.Computer_Idn).ShowDialog();
            }
            else if (selectedComputer.IsMac)
            {
                new API.ClientDataStore.FileVaultKeyRecovery(selectedComputer.DeviceID).ShowDialog();
            }
        }

        #region HandleShowVulnerabilities

        // constructs a vulnerability treenode for a computer selected in the device tab
        // this vulnerability tab has some special menu options
        public static void HandleShowVulnerabilities(object sender, EventArgs e)
        {
            WinCon.WinconsoleEventArgs wce = e as WinCon.WinconsoleEventArgs;
	        if(wce == null || !wce.bFirstHandler || wce.Nodes == null)
                return;

            // One device opens the single-computer view; several open one list form covering all
            // of them.
            if (1 == wce.Nodes.Count)
            {
                SingleComputerVulnerabilitiesForm.Go(wce.Nodes[0] as WinCon.Computer);
            }
            else
            {
                ComputerVulnerabilitiesForm f = new ComputerVulnerabilitiesForm(wce.Nodes);
                f.Show();
            }
        }
        #endregion
		
		#region HandleVulnerabilityScan
		private void HandleVulnerabilityScan(object sender, EventArgs e)
		{
		    WinCon.WinconsoleEventArgs wce = e as WinCon.WinconsoleEventArgs;
	        if(wce == null || !wce.bFirstHandler || wce.Nodes == null)
                return;
		        
            try
            {
                // The node collection is copied into an ArrayList, the form the scan dialog takes.
                System.Collections.ArrayList items = new System.Collections.ArrayList();
                for(int i = 0; i < wce.Nodes.Count; ++i)
                {
                    items.Add(wce.Nodes[i]);
                }

                VulnerabilityScanNow vulscan = new VulnerabilityScanNow(items);
                // AfterOKClose runs only after OK; any exception while building or showing the
                // dialog is swallowed.
                if(DialogResult.OK == vulscan.ShowDialog())
                {
                    vulscan.AfterOKClose();
                }
            }
            catch(Exception)
            {
            }
		}
		#endregion

		private void HandleAVScan(object sender, EventArgs e)
		{
		    WinCon.WinconsoleEventArgs wce = e as WinCon.WinconsoleEventArgs;
	        if(wce == null || !wce.bFirstHandler || wce.Nodes == null)
                return;
		        
            try
            {
                System.Collections.ArrayList items = new System.Collections.ArrayList();
                for(int i = 0; i < wce.Nodes.Count; ++i)
                {
                    items.Add(wce.Nodes[i]);
                }

                // Same flow as HandleVulnerabilityScan, but for an antivirus scan: copy nodes,
                // show the dialog, act only on OK, swallow errors.
                AVScanNow avscan = new AVScanNow(items);
                DialogResult result = avscan.ShowDialog();
                if(result == DialogResult.OK)
                {
					avscan.AfterOKClose();
                }
            }
            catch(Exception)
            {
            }
		}

		#region Agent Behavior Management Functions

		/// <summary>
		/// Returns the chosen behavior GUID after OK; both a cancel and any exception give
		/// string.Empty.
		/// </summary>
		public string ManageAgentBehaviors( bool onlyAllowScanGroupSelection )
		{
			try
			{
                API.AgentBehaviors.ManageAgentBehaviors frm = new API.AgentBehaviors.ManageAgentBehaviors(true, onlyAllowScanGroupSelection);
				if ( DialogResult.OK == frm.ShowDialog() )
				{
					return frm.SelectedAgentBehaviorGuid;
				}
				else
				{
					return string.Empty;
				}
			}
			catch
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Same contract, with the behavior type given as the integer value of a
		/// Data.AgentBehaviorType member.
		/// </summary>
		public string ManageBehaviors(int type)
		{
			try
			{
                API.AgentBehaviors.ManageAgentBehaviors frm = new API.AgentBehaviors.ManageAgentBehaviors(true, type);
				if ( DialogResult.OK == frm.ShowDialog() )
				{
					return frm.SelectedAgentBehaviorGuid;
				}
				else
				{
					return String.Empty;
				}
			}
			catch
			{
				return String.Empty;
			}
		}

		/// <summary>
		/// Variant that opens the dialog for a named setting with a preselected GUID.
		/// </summary>
		private string ManageBehaviors(string settingName, int type, string guid)
		{
			try
			{
                API.AgentBehaviors.ManageAgentBehaviors frm = new API.AgentBehaviors.ManageAgentBehaviors(settingName, type, guid);
				if ( DialogResult.OK == frm.ShowDialog() )
				{
					return frm.SelectedAgentBehaviorGuid;
				}
				else
				{
					return string.Empty;
				}
			}
			catch
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Each ManageXBehaviors wrapper casts one AgentBehaviorType value and reuses
		/// ManageBehaviors(int).
		/// </summary>
		public string ManageAVBehaviors()
		{
			return ManageBehaviors((int)Data.AgentBehaviorType.ANTI_VIRUS);
		}

        public string ManageMacAVNewBehaviors()
        {
            return ManageBehaviors((int)Data.AgentBehaviorType.ANTI_MAC_VIRUS);
        }

		public string ManageCVBehaviors()
		{
			return ManageBehaviors((int)Data.AgentBehaviorType.SECURITY);
		}

		public string ManageComplianceBehaviors()
		{
			return ManageBehaviors((int)Data.AgentBehaviorType.Compliance);
		}

		public string ManageFirewallBehaviors()
		{
			return ManageBehaviors((int)Data.AgentBehaviorType.Firewall);
		}

		public string ManageFirewallBehaviors(string setting, string guid)
        {
            // Firewall variant that carries a setting name and current GUID through the
            // three-argument overload.
            return ManageBehaviors(setting, (int)Data.AgentBehaviorType.Firewall, guid);
        }

		public string ManageEndpointSecurityBehaviors()
		{
			return ManageBehaviors((int)Data.AgentBehaviorType.EndpointSecurity);
		}

		public System.Collections.Specialized.ListDictionary GetBehaviors(int type)
		{
			// Initialize the agent behavior provider
            API.AgentBehaviors.AgentSettingsFactory.GetProvider(type);
			// GetProvider is called so the provider for this type is initialised before the
			// behavior dictionary is read; its return value is discarded.
			return Data.AgentBehavior.GetBehaviorsDictionary(type);
		}

		public System.Collections.Specialized.ListDictionary GetAgentBehaviors()
		{
			System.Collections.Specialized.ListDictionary behaviors = GetBehaviors((int)Data.AgentBehaviorType.AGENT);
			return behaviors;
		}

		public System.Collections.Specialized.ListDictionary ApplyComplianceBehaviors()
		{
			System.Collections.Specialized.ListDictionary behaviors = GetBehaviors((int)Data.AgentBehaviorType.Compliance);
			return behaviors;
		}

		public System.Collections.Specialized.ListDictionary GetAVBehaviors()
		{
			System.Collections.Specialized.ListDictionary behaviors = GetBehaviors((int)Data.AgentBehaviorType.ANTI_VIRUS);
			return behaviors;
		}

		public System.Collections.Specialized.ListDictionary GetFirewallBehaviors()
		{
			System.Collections.Specialized.ListDictionary behaviors = GetBehaviors((int)Data.AgentBehaviorType.Firewall);
			return behaviors;
		}

		public System.Collections.Specialized.ListDictionary GetCVBehaviors()
		{
			// CV behaviors come from their own query rather than GetBehaviors, so no provider is
			// initialised first.
			System.Collections.Specialized.ListDictionary behaviors = Data.AgentBehavior.GetCVBehaviors();
			return behaviors;
		}

		public System.Collections.Specialized.ListDictionary GetEndpointSecurityBehaviors()
		{
			System.Collections.Specialized.ListDictionary behaviors = GetBehaviors((int)Data.AgentBehaviorType.EndpointSecurity);
			return behaviors;
		}

		private System.Collections.Specialized.ListDictionary AgentBehaviorArrayListToListDictionary(System.Collections.ArrayList behaviors, bool scanGroupOnly)
		{
			return Data.AgentBehavior.AgentBehaviorArrayListToListDictionary(behaviors, scanGroupOnly);
		}

		public System.Collections.Specialized.ListDictionary GetAgentBehaviorsWithGroup()
		{
            // Unlike GetAgentBehaviors, this reads the agent dictionary without initialising the
            // provider first.
            return Data.AgentBehavior.GetBehaviorsDictionary((int)Data.AgentBehaviorType.AGENT);
		}

        public string GetReferencedGroupGuid(string guid)
        {
            // Looks the behavior up by GUID and returns its "group" setting.
            Data.AgentBehavior originalBehavior = Data.AgentBehavior.FindWithGuid(-1, guid);
            return originalBehavior.GetValue("group");
        }

		public string FormatAgentBehaviorForCommandline( string guid, bool leaveOffAgentBehavior )
		{
			return Data.AgentBehavior.FormatAgentBehaviorForCommandline( guid, leaveOffAgentBehavior );
        }
		#endregion Agent Behavior Management Functions

		#region Public Helper Functions
		private static bool HasAVDeployRights
		{
			get
			{
				return UserMgmtBiz.ResolutionFactory.CheckRights(UserMgmtBiz.DALSALORRights.UICNTR_SECUI_DEPLOY);
			}
		}
		public static bool HasPatchDeployRight
		{
			get
			{
                return UserMgmtBiz.ResolutionFactory.CheckRights(UserMgmtBiz.DALSALORRights.UICNTR_PATCHUI_DEPLOY);
			}
		}

		public static bool HasSWDDeployRight
		{
			get
			{
                return UserMgmtBiz.ResolutionFactory.CheckRights(UserMgmtBiz.DALSALORRights.UIT_SWDUI_DEPLOY);
			}
		}

		public static bool HasLegacyRebootRight
		{
			get
			{
                return UserMgmtBiz.ResolutionFactory.CheckRights(UserMgmtBiz.DALSALORRights.UICNTR_AGENTCONFIGUI_LEGACY_REBOOT_DEV);
			}
		}


		/// <summary>
        /// This bit if off, you can't import; prevents the "Require edit right to edit public definitions" setting bypass
		/// </summary>
		public static bool HasImportRights
		{
			get
			{
				// The public-edit right is demanded only when the
				// RequireEditPublicToImportDefinitions setting is on, and the plain edit right is
				// always demanded. For example, a user with edit but not public-edit gets true
				// with the setting off and false with it on.
				if(!HasPatchEditRightPublic && PatchBiz.GlobalBiz.RequireEditPublicToImportDefinitions)
					return false;

				if(!HasPatchEditRight)
					return false;

				return true;
			}
		}

        /// <summary>
        /// This bit if off, you can't change severity overrides; prevents the "Require edit right to edit public definitions" setting bypass
        /// </summary>
        public static bool HasSeverityOverrideRights
        {
            get
            {
                // Same two checks as HasImportRights, but gated by the
                // RequireEditPublicToEditDefinitions setting.
                if (!HasPatchEditRightPublic && PatchBiz.GlobalBiz.RequireEditPublicToEditDefinitions)
                    return false;

                if (!HasPatchEditRight)
                    return false;

                return true;
            }
        }

		/// <summary>
		/// This bit if off, you can't edit/delete; prevents the "Require edit right to edit public definitions" setting bypass
		/// </summary>
		public static bool HasCustomDefinitionRights
		{
			get
			{
				// A licence check comes before the edit checks: without the custom definition
				// licence, no right is enough.
				if(PatchBiz.GlobalBiz.CustomDefinitionIsLicensed == false)
					return false;

				if(!HasPatchEditRightPublic && PatchBiz.GlobalBiz.RequireEditPublicToEditDefinitions)
					return false;

				if(!HasPatchEditRight)
					return false;

				return true;
			}
		}

		#endregion

		#region Context menu items
		private void SetContextMenu()
		{
			// Called only from the constructor, so rollup and deploy-right state is fixed for the
			// form's life.
			this.menuItemRollupCoreSettings.Enabled = !DBCache.db.IsRollup;
			this.menuItemChangeSettings.Enabled = HasPatchDeployRight;
		}
		#endregion

		#region PatchForm Events
		private void PatchForm_Enter(object sender, System.EventArgs e)
		{
			UpdateStatusInfo();
		}
		#endregion

		#region public
		/// <summary>
		/// Writes the status bar only when a spyware node is selected; for other selections the
		/// existing text stays until PatchForm_Leave clears it.
		/// </summary>
		public void UpdateStatusInfo()
		{
			// display spyware def info if spyware node selected
			if( this.NodeTypeSelected( Data.VulnerabilityType.SPYWARE) )
				DisplaySpywareDefinitionInfoOnStatusBar();
		}
		#endregion

        /// <summary>
        /// Help for Patch
        /// </summary>
		private void PatchForm_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
            HelpApi.HelpApi.Help.ShowHelp(HelpApi.HelpIDs.VULNERABILITY_BROWSER);
		}

		private void PatchForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
            RollingLog.Log("Patch: PatchForm_Closing");

            // Closing the tool also closes the satellite windows opened from it, so none outlive
            // the form.
            SingleComputerVulnerabilitiesForm.CloseExistingForms();
			ComputerVulnerabilitiesForm.CloseExistingForms();
			VulnerableComputersForm.CloseExistingForms();
			VulnerableComputersOfGroupForm.CloseExistingForms();
			ScanInformationForm.CloseExistingForms();
			NotScannedComputersForm.CloseExistingForms();
            DisableReplacedRulesForm.CloseExistingForm();
            API.PatchSummaryReport.ListViewFormManager.CloseExistingForms();
            ReportedBadPatchesForm.CloseExistingForms();
		}

		private void ListView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			WinCon.WinConsoleContextMenu menu = this.treeListControl.PopupContextMenu();

			// Toolbar buttons mirror the context menu the tree-list control would pop up for the
			// current selection; Delete lights up for either a Delete or a Remove entry.
			this.toolBarButtonProperties.Enabled = this.treeListControl.IsMenuItemEnabled(menu, "MenuItem.Properties");			// command "MenuItem.Properties"
			this.toolBarDelete2.Enabled =          this.treeListControl.IsMenuItemEnabled(menu, "MenuItem.Delete") || this.treeListControl.IsMenuItemEnabled(menu, "MenuItem.Remove");	
			this.toolBarButtonExport2.Enabled =    this.treeListControl.IsMenuItemEnabled(menu, "MenuItem.Export");

			EnableButtonsByContextChange();
		}

		private void TreeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// A tree selection also recomputes list-driven buttons, because a changed tree node
			// does not raise the list's SelectedIndexChanged.
			UpdateStatusInfo();
			EnableButtonsByContextChange();
            // The treeview selected index didn't change events if a user right-clicks on a device in the listview.
            // Lets notify our listview selected index change event here
            ListView_SelectedIndexChanged(null, null);
		}
		#region private
		private void DisplaySpywareDefinitionInfoOnStatusBar()
		{
			// just in case the user screws with the db while the patch form is up, get the spyware def info
			// anew if the info has been cleared.
			if( PatchBiz.GlobalBiz.SpywareCountsNeedInitialization )
				PatchBiz.GlobalBiz.InitializeSpywareDefInfo(this.CoreName);

			try
			{
				// Format or lookup exceptions are swallowed, leaving the previous status text in
				// place.
				this.StatusBarText = String.Format( PatchBiz.PatchResources.GetString("SpywareDefinitionInformation.StatusBar"), PatchBiz.GlobalBiz.SpywareFamilyCount, PatchBiz.GlobalBiz.SpywareSignatureCount );
			}
			catch
			{
			}

		}
		#endregion

		private void TreeView_Click(object sender, System.EventArgs e)
		{
            // The treeview selected index didn't change events if a user right-clicks on a device in the listview.
            // Lets notify our listview selected index change event for that user who right-lcicks to refresh the toolbar
			ListView_SelectedIndexChanged( null, null );
		}

		private void SelectAllItemsFilter()
		{
			// Checks the All Items dummy entry without changing CurrentFilterIdn or refreshing.
			// Every dropdown item must be a ToolStripMenuItemEx holding a ViewFilter, or the cast
			// throws.
			foreach (ToolStripMenuItemEx item in this.buttonFilters.DropDownItems)
			{
				if(((CyviVia.ManagementSuite.Data.ViewFilter)item.UserData).IsAllItemsDummyEntry)
					CheckMenuItemByUserData(this.buttonFilters, item.UserData);
			}
		}

		private void EnableFilterBasedOnType()
		{
			// Nothing happens until the filter dropdown has been loaded.
			if(this.buttonFilters.DropDownItems.Count > 0)
			{
				CyviVia.ManagementSuite.Data.VulnerabilityType type = GetSelectedType();

				// Spyware and blocker types ignore filters, so the button is disabled with All
				// Items shown. The Enabled guard saves the user's filter only on the first switch.
				// Trace: with filter F active, choosing SPYWARE saves F and disables; choosing
				// SECURITY next calls SelectFilter(F) and re-enables.
				if(type == Data.VulnerabilityType.SPYWARE || type == Data.VulnerabilityType.SPYRARE)
				{
					if(this.buttonFilters.Enabled == true)
					{
					
						// save off the filter currently selected so it can be restored when we come back to another type
						_previouslySelectedFilter = PatchBiz.GlobalBiz.CurrentActiveFilter;
					
						// select "All Items" since Spyware and Vul Block ignores
						// profile filters and Scope is not relevant.
						this.SelectAllItemsFilter();
						this.buttonFilters.Enabled = false;
					}
				}
				else // filter needed in the other types
				{
					if(_previouslySelectedFilter != null)
						SelectFilter(_previouslySelectedFilter);

					this.buttonFilters.Enabled = true;
				}
			}
		}

		#region Load Types, Scope, and Filters
		internal static void SelectVulnerabilityType(System.Windows.Forms.ComboBox cbTypes, CyviVia.ManagementSuite.Data.VulnerabilityType type)
		{
			// find the type
			foreach(PatchBiz.Filters.VulTypeToDisplay item in cbTypes.Items)
			{
				// Matches items against PatchBiz.GlobalBiz.CurrentVulType; when no item ends up
				// selected, index 0 is chosen.
				if(item.Type == PatchBiz.GlobalBiz.CurrentVulType)	
				{
					cbTypes.SelectedItem = item;
					break;
				}
			}

			// couldn't find it, select index 0
			if(cbTypes.SelectedIndex < 0)
				cbTypes.SelectedIndex = 0;
		}

		/// <summary>
		/// Load the types onto the control
		/// </summary>
		/// <param name="cbTypes"></param>
		internal static void LoadTypesDropdown(System.Windows.Forms.ComboBox cbTypes)
		{
			// clear the combo box
			cbTypes.Items.Clear();

			// Don't add if patch isn't enabled
			if( PatchBiz.GlobalBiz.PatchManagerIsLicensed )
			{
				// Entries appear in a fixed, licence-gated order, and that order decides the
				// index-0 fallback: with Patch licensed it is Vulnerability, and with none of the
				// first four licences it is the always-present Update entry.
				cbTypes.Items.Add( new PatchBiz.Filters.VulTypeToDisplay(  PatchBiz.PatchResources.GetString("VulnerabilityGroup.Vulnerability"),      Data.VulnerabilityType.VULNERABILITY) );
				cbTypes.Items.Add( new PatchBiz.Filters.VulTypeToDisplay(  PatchBiz.PatchResources.GetString("VulnerabilityGroup.SecurityAndPatch"),      Data.VulnerabilityType.APP_CONTROL_COLLECTION ) ); // SecuityConfigs & PatchUpdates
			}

			// spyware
			if( PatchBiz.GlobalBiz.SpywareIsLicensed )
			{
				cbTypes.Items.Add( new PatchBiz.Filters.VulTypeToDisplay(  PatchBiz.PatchResources.GetString("VulnerabilityGroup.Spyware"),      Data.VulnerabilityType.SPYWARE ) );
			}

			// Security Configuration
			if( PatchBiz.GlobalBiz.SecurityManagerIsLicensed )
			{
				cbTypes.Items.Add( new PatchBiz.Filters.VulTypeToDisplay(  PatchBiz.PatchResources.GetString("VulnerabilityGroup.Configuration"),      Data.VulnerabilityType.SECURITY ) );
			}

			// Application Blocking
			if( PatchBiz.GlobalBiz.BlockerIsLicensed )
			{
				cbTypes.Items.Add( new PatchBiz.Filters.VulTypeToDisplay(  PatchBiz.PatchResources.GetString("VulnerabilityGroup.Blocker"),      Data.VulnerabilityType.SPYRARE ) );
			}

			// Always available
			cbTypes.Items.Add( new PatchBiz.Filters.VulTypeToDisplay(  PatchBiz.PatchResources.GetString("VulnerabilityGroup.Update"),      Data.VulnerabilityType.THIRD_PARTY) );

			// Software
            if (PatchBiz.GlobalBiz.SoftwareIsLicensed)
            {
                cbTypes.Items.Add(new PatchBiz.Filters.VulTypeToDisplay(PatchBiz.PatchResources.GetString("VulnerabilityGroup.Software"), Data.VulnerabilityType.THIRD_PARTY_APP));
            }

			// Drivers
			if( PatchBiz.GlobalBiz.DriversIsLicensed )
			{
				cbTypes.Items.Add( new PatchBiz.Filters.VulTypeToDisplay(  PatchBiz.PatchResources.GetString("VulnerabilityGroup.Drivers"),      Data.VulnerabilityType.THIRD_PARTY_DRIVER) );
			}
			//AV
			if ( PatchBiz.GlobalBiz.AVIsLicensed )
			{
				cbTypes.Items.Add( new PatchBiz.Filters.VulTypeToDisplay(  PatchBiz.PatchResources.GetString("VulnerabilityGroup.AV"),      Data.VulnerabilityType.ANTI_VIRUS) );
			}

			// always available
			cbTypes.Items.Add( new PatchBiz.Filters.VulTypeToDisplay(  PatchBiz.PatchResources.GetString("VulnerabilityGroup.Custom"),      Data.VulnerabilityType.GENERIC) );

			// all, always available
			PatchBiz.Filters.VulTypeToDisplay all = new PatchBiz.Filters.VulTypeToDisplay(  PatchBiz.PatchResources.GetString("VulnerabilityGroup.AllTypes"),      Data.VulnerabilityType.ALL_TYPES) ;
			// All Types always sits last, after the other always-present Custom entry.
			cbTypes.Items.Add( all );

			SelectVulnerabilityType(cbTypes, PatchBiz.GlobalBiz.CurrentVulType);
		}

		/// <summary>
		/// Load Types, Scopes, Filters and Settings
		/// </summary>
		internal void LoadTypesScopesAndFilters()
		{
			// Type and scope are set with refresh suppressed; the flag is cleared before
			// LoadFilters, whose SelectFilter makes one RefreshTree for all three choices.
			ignoreRefreshRequest = true;

			// load type list
			SelectType(PatchBiz.GlobalBiz.CurrentVulType);

			// load scope list
			LoadScopes();

			ignoreRefreshRequest = false;
			// load filter list
			LoadFilters(true);
		}

		/// <summary>
		/// Uses the filter dropdown to get the selected idn
		/// </summary>
		/// <returns></returns>
		private int GetSelectedViewFilterIdn()
		{
			int filterIdn = 0;

			// Returns the ID of the checked ViewFilter item, the last one if several are checked,
			// or 0 when none is.
			foreach (ToolStripMenuItemEx item in this.buttonFilters.DropDownItems)
			{
				if(item.Checked == true && (item.UserData is CyviVia.ManagementSuite.Data.ViewFilter))
					filterIdn = (item.UserData as CyviVia.ManagementSuite.Data.ViewFilter).ID;
			}

			return filterIdn;
		}

		/// <summary>
		/// loads the filter dropdown, public and private filters
		/// </summary>
		/// <param name="manageFiltersAllowed">add the "Manage Filters..." entry if true</param>
		/// <param name="selectAFilter">select the current filter after loading if true</param>
		private void LoadFilters(bool manageFiltersAllowed, bool selectAFilter = true)
		{
			// We want a silent update of the state.
			System.Windows.Forms.ComboBox tempCombo = new ComboBox();
			// Reuses the static ComboBox loader on a throwaway combo, then copies its items into
			// the dropdown.
			LoadFilters(tempCombo, manageFiltersAllowed);

			// Get the filter Idn
			int prevFilterIdn = GetSelectedViewFilterIdn();

			// now load the dropdown
			this.buttonFilters.DropDownItems.Clear();
			foreach (Data.ViewFilter filter in tempCombo.Items)
			{
				ToolStripMenuItemEx item = new ToolStripMenuItemEx(filter);

				// Items are new ViewFilter objects on each load, so the previous check mark is
				// carried over by ID rather than by reference.
				if (filter.ID == prevFilterIdn)
				{
					item.Checked = true;
				}				
				this.buttonFilters.DropDownItems.Add(item);
			}


			// Dropdown opening passes false, reloading the list without changing or refreshing the
			// selection; other callers select the filter the loader chose, which calls RefreshTree
			// unless suppressed.
			if (selectAFilter)
			{
				Data.ViewFilter filter = tempCombo.SelectedItem as Data.ViewFilter;
				SelectFilter(filter);
			}
		}

		internal static void LoadFilters(System.Windows.Forms.ComboBox cbFilters, bool manageFiltersAllowed)
		{
			cbFilters.Items.Clear();

			// loads the "all items" forst, hardcoded
			Data.ViewFilter allItemsFilter = Data.ViewFilter.AllItems;
			// All Items is always first and selected, so it stays the choice when CurrentFilterIdn
			// matches nothing.
			cbFilters.Items.Add(allItemsFilter);
			cbFilters.SelectedIndex = 0;

			// now loads the combo with the users public and own filters
			Data.ViewFilter[] filters = Data.ViewFilter.LoadMineOrPublic();
			foreach (Data.ViewFilter filter in filters )
			{
				cbFilters.Items.Add(filter);
			}

			// Manage Filters is a dummy last entry; SelectFilter opens the manager dialog for it
			// instead of filtering.
			if (manageFiltersAllowed)
			{
				// add the "Manage Filters..."
				cbFilters.Items.Add(Data.ViewFilter.ManageFilters);
			}

			// Select Filter
			int filterIdn = PatchBiz.GlobalBiz.CurrentFilterIdn;
			// The first filter whose ID equals the stored CurrentFilterIdn wins.
			foreach (Data.ViewFilter filter in cbFilters.Items)
			{
				if (filter.ID == filterIdn)
				{
					cbFilters.SelectedItem = filter;
					break;
				}
			}
		}

		/// <summary>
		/// loads the scopes into the scope cbo
		/// </summary>
		public static void LoadScopes(System.Windows.Forms.ComboBox cb)
		{
			WinCon.Users.Scope.LoadScopesIntoComboBox(cb);
		}
		/// <summary>
		/// loads the scopes into the scope dropdown
		/// </summary>
		private void LoadScopes()
		{
			ComboBox combo = new ComboBox();
			LoadScopes(combo);

			// Scopes are rebuilt from a throwaway ComboBox, and the stored current scope is
			// reselected, falling back to the first scope when it is gone.
			this.buttonScopes.DropDownItems.Clear();
			foreach (Data.Scope2 scope in combo.Items)
			{
				ToolStripMenuItemEx item = new ToolStripMenuItemEx(scope);
				this.buttonScopes.DropDownItems.Add(item);
			}
			
			// Unless ignoreRefreshRequest is set, this ends in RefreshTree through SelectScope.
			SelectScope(PatchBiz.GlobalBiz.CurrentScopeIdn);
		}
		#endregion

		
		#region ListView_VisibleAreaChanged()
		/// <summary>
		/// Called when the area of the listView area is changed.
		/// </summary>
		private void ListView_VisibleAreaChanged()
		{
			// not using this function anymore, it is handled from the SelectedIndexChanged event
		}
		#endregion
		#region Leave
		private void PatchForm_Leave(object sender, System.EventArgs e)
		{
			// clear the statusbar
			if(this.StatusBarText != null && this.StatusBarText.Length > 0)
				this.StatusBarText = "";
		}
		#endregion

		#region Context Menu Clicks

		private void menuItemSecurityScan_Click(object sender, System.EventArgs e)
		{
			// Schedule an a scan
			this.ScheduleScan();
		}

		private void menuItemReboot_Click(object sender, System.EventArgs e)
		{
			API.ScheduleRebootHelper.Go();
		}

        private void menuItemTrendInfo_Click(object sender, System.EventArgs e)
        {
            TrendInfoform.Go(this);
        }

		private void menuItemRepair_Click(object sender, System.EventArgs e)
		{
			// A selected group takes priority: its repair is scheduled and the selected
			// vulnerabilities are not examined.
			GroupContainer selectedGroup = this.GetFirstSelectedGroup();

			if(selectedGroup != null)
			{
				selectedGroup.ScheduleRepair();
				return;
			}

			// get selected nodes
			System.Collections.ArrayList patches = this.GetSelectedVulnerabilities(false);

			// make sure we selected at least one vulnerability and at least one patch
			if(patches.Count == 0
			   || !((PatchBiz.Vulnerability)patches[0]).CanRepairSlowCheck()
			   )
			{
				// Only the first selected vulnerability is tested with CanRepairSlowCheck; an
				// empty selection or a failing first item shows the warning and schedules nothing.
				StyledMessageBox.Show(PatchBiz.PatchResources.GetString("Message.NoVulsSelected"), PatchBiz.PatchResources.GetString("Patch.PatchManager"),
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}

			PatchBiz.Vulnerability.HandleScheduleRepair(patches, null);
		}

		private void menuItemScan_Click(object sender, System.EventArgs e)
		{
			// Schedule a scan
			API.AgentBehaviors.ManageAgentBehaviors frm = new API.AgentBehaviors.ManageAgentBehaviors(null, 0, null);
			// base.Refresh runs only after OK; a cancelled dialog leaves the form untouched.
			if (DialogResult.OK == frm.ShowDialog())
				base.Refresh();
		}

		private void menuItemAVSettings_Click(object sender, EventArgs e)
		{
			API.AgentBehaviors.ManageAgentBehaviors frm = new API.AgentBehaviors.ManageAgentBehaviors(false, (int)Data.AgentBehaviorType.ANTI_VIRUS);
			if (DialogResult.OK == frm.ShowDialog())
				base.Refresh();
		}
		private void menuItemCVSettings_Click(object sender, EventArgs e)
		{
			API.AgentBehaviors.ManageAgentBehaviors frm = new API.AgentBehaviors.ManageAgentBehaviors(false, (int)Data.AgentBehaviorType.SECURITY);
			if ( DialogResult.OK == frm.ShowDialog() )
				base.Refresh();
		}
		private void menuItemCompliance_Click(object sender, EventArgs e)
		{
			API.AgentBehaviors.ManageAgentBehaviors frm = new API.AgentBehaviors.ManageAgentBehaviors(null, (int)Data.AgentBehaviorType.Compliance, null);
			if ( DialogResult.OK == frm.ShowDialog() )
				base.Refresh();
		}
		private void menuItemHipsSettings_Click(object sender, EventArgs e)
		{
			API.AgentBehaviors.ManageAgentBehaviors frm = new API.AgentBehaviors.ManageAgentBehaviors(null, (int)Data.AgentBehaviorType.Hips, null);  
			if ( DialogResult.OK == frm.ShowDialog() )
				base.Refresh();
		}
		private void menuItemFWSettings_Click(object sender, EventArgs e)
		{
			API.AgentBehaviors.ManageAgentBehaviors frm = new API.AgentBehaviors.ManageAgentBehaviors(null, (int)Data.AgentBehaviorType.Firewall, null);  
			if ( DialogResult.OK == frm.ShowDialog() )
				base.Refresh();
		}

        private void menuItemDeviceControlSettings_Click(object sender, EventArgs e)
        {
            showBehaviors((int)Data.AgentBehaviorType.DeviceControl);
        }

        private void showBehaviors(int type)
        {
            // Shared by the device control menu; same open-then-refresh-on-OK pattern as the
            // behavior handlers above.
            API.AgentBehaviors.ManageAgentBehaviors abForm = new API.AgentBehaviors.ManageAgentBehaviors(null, type, null);  
            if ( DialogResult.OK == abForm.ShowDialog() )
                base.Refresh();
        }

        private void menuItemAlertSettings_Click(object sender, EventArgs e)
		{
		    AlertSettings f = new AlertSettings();
		    f.ShowDialog();
		}
				
		private void menuItemComplianceScan_Click(object sender, EventArgs e)
		{
			// true requests the compliance scan, as opposed to the false used by ScheduleScan.
			ScheduleVulnerabilityScan.Go(true);
		}

		private void menuItemRollupCoreSettings_Click(object sender, EventArgs e)
		{
			RollupCoreSettings rollupCoreSettings = new RollupCoreSettings();
			rollupCoreSettings.ShowDialog();
		}

		/// <summary>
		/// Attached in the constructor but empty, so tree selections are never cancelled here.
		/// </summary>
		private void TreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
		{
		}
		
		private void menuItemStatusAndGroupSettings_Click(object sender, EventArgs e)
		{
			StatusAndGroupsForm mf = new StatusAndGroupsForm();
			mf.ShowDialog();
		}

		private void menuItemChangeSettings_Click(object sender, System.EventArgs e)
		{
			API.ScheduleChangeSettingsPanels.ChangeSettingsHelper.Go();
		}
		#endregion

		#region New Vulnerability Clicks

		private void menuItemStateMgmt_Click(object sender, EventArgs e)
		{
			StateMgmtForm dlg = new StateMgmtForm();
			if( DialogResult.OK == dlg.ShowDialog(this) )
			{
				//it has to be invoked to become new vulnerability visible
				dlg.PerformDeferredAction();
			}
		}
        
		private void newBlockedApp_Click(object sender, EventArgs e)
        {
            // Opens the deny-file wizard seeded with VIEW_ENABLED status and this form's tree
            // view.
            DenyFileForm blockerWizard = new DenyFileForm(PatchBiz.Vulnerability.Statuses.VIEW_ENABLED,  this.TreeView);
            blockerWizard.ShowDialog();
        }

	    private void newMSIPackage_Click(object sender, System.EventArgs e)
	    {
	        // Each package handler differs only in the SWDTYPE value passed to
	        // PackagePanelManager.NewPackage, always together with this tree view.
	        PackagePanelManager.NewPackage(CyviVia.ManagementSuite.Data.SWDTYPE.MSI_PACKAGE,  this.TreeView);
	    }

	    private void newGenericExePackage_Click(object sender, System.EventArgs e)
	    {
	        PackagePanelManager.NewPackage(CyviVia.ManagementSuite.Data.SWDTYPE.GENERIC_EXE,  this.TreeView);
	    }

	    private void newESWDPackage_Click(object sender, System.EventArgs e)
	    {
	        PackagePanelManager.NewPackage(CyviVia.ManagementSuite.Data.SWDTYPE.INSTALLSHIELD_ESWD,  this.TreeView);
	    }

	    private void newBatchFilePackage_Click(object sender, System.EventArgs e)
	    {
	        PackagePanelManager.NewPackage(CyviVia.ManagementSuite.Data.SWDTYPE.BATCH_FILE,  this.TreeView);
	    }

        private void newMacintoshPackage_Click(object sender, System.EventArgs e)
        {
            PackagePanelManager.NewPackage(CyviVia.ManagementSuite.Data.SWDTYPE.MACINTOSH_INSTALLER,  this.TreeView);
        }

        private void newLinuxPackage_Click(object sender, System.EventArgs e)
        {
            PackagePanelManager.NewPackage(CyviVia.ManagementSuite.Data.SWDTYPE.LINUX_PACKAGE,  this.TreeView);
        }

        private void newVirtualAppMenuItem_Click(object sender, System.EventArgs e)
        {
            PackagePanelManager.NewPackage(CyviVia.ManagementSuite.Data.SWDTYPE.VirtualApplication, this.TreeView);
        }

        private void newWindowsScriptPkgItem_Click(object sender, System.EventArgs e)
        {
            PackagePanelManager.NewPackage(CyviVia.ManagementSuite.Data.SWDTYPE.WINDOWS_SCRIPTING_PACKAGE, this.TreeView);
        }

        private void newPowerShellPackage_Click(object sender, System.EventArgs e)
        {
            PackagePanelManager.NewPackage(CyviVia.ManagementSuite.Data.SWDTYPE.POWERSHELL_PACKAGE, this.TreeView);
        }

        #endregion

		#region Menu Items

		
		private void buttonTypes_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// Applies the clicked type, then records it in telemetry under the "New type" key.
			Data.VulnerabilityType type = VulTypeSelectorDropDownButton.GetVulnerabilityTypeFromButton(e.ClickedItem);
			SelectType(type);

			string new_type = type.ToString();
			Telemetry.TrackEvent(Telemetry.Component.PATCH_SECURITY, 
				Telemetry.Functionality.VULNERABILITIES_TYPES, 
				Telemetry.FunctionalityAction.PERFORMED,
				new Dictionary<string, string>() {{"New type", new_type}});
		}

		private void SelectType(Data.VulnerabilityType type)
		{
			// The button, the New and import buttons and the filter button update first. The root
			// node always gets the type, while the stored global type and the refresh change only
			// when the type differs, so re-picking the current type does not rebuild the tree.
			this.buttonTypes.SelectDefinitionType(type);
			EnableButtonsForSelectedType(type);
			EnableFilterBasedOnType();

            // Guarded because the tree stays empty until CreateTree runs.
            if (this.treeListControl.TreeView.Nodes != null && this.treeListControl.TreeView.Nodes.Count > 0)
            {
                (this.treeListControl.TreeView.Nodes[0] as VulnerabilityTopNode).Type = type;
            }
			if( PatchBiz.GlobalBiz.CurrentVulType != type)
			{
				PatchBiz.GlobalBiz.CurrentVulType = type;
                // During batch loads the global type is still stored; only the refresh is skipped.
                if (ignoreRefreshRequest)
                    return;

				RefreshTree();
			}
		}

		private void buttonFilters_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			Data.ViewFilter filter = (e.ClickedItem as ToolStripMenuItemEx).UserData as Data.ViewFilter;
			this.SelectFilter(filter);
		}

		internal static string CurrentScopeName
		{
			get
			{
                // Empty string when no form is open or the current scope is not in the dropdown.
                if(CurrentInstance == null)
			        return "";

			    return CurrentInstance.GetScopeNameFromToolbar(PatchBiz.GlobalBiz.CurrentScopeIdn);
			}
		}

		internal string GetScopeNameFromToolbar(int scopeIdn)
		{
			foreach(ToolStripMenuItemEx item in this.buttonScopes.DropDownItems)
			{
				if((item.UserData as CyviVia.ManagementSuite.Data.Scope2).ID == scopeIdn)
					return (item.UserData as CyviVia.ManagementSuite.Data.Scope2).Name;
			}
			return "";
		}

		internal void SelectScope(int scopeIdn)
		{
			// No scopes loaded yet, so there is nothing to select.
			if(this.buttonScopes.DropDownItems.Count == 0)
				return;

			// Defaults to the first scope, so an unknown scopeIdn selects it and also rewrites
			// CurrentScopeIdn to that scope's ID.
			Data.Scope2 scope = (this.buttonScopes.DropDownItems[0] as ToolStripMenuItemEx).UserData as Data.Scope2;

			// iterate the menu items and see which matches the scopeIdn
			foreach(ToolStripMenuItemEx item in this.buttonScopes.DropDownItems)
			{
				if((item.UserData as CyviVia.ManagementSuite.Data.Scope2).ID == scopeIdn)
				{
					scope = item.UserData as CyviVia.ManagementSuite.Data.Scope2;
					break;
				}
			}

			CheckMenuItemByUserData(this.buttonScopes, scope);

			// Alert new scope 
			PatchBiz.GlobalBiz.CurrentScopeIdn = scope.ID;
			if (this.treeListControl.TreeView.Nodes != null && this.treeListControl.TreeView.Nodes.Count > 0)
			{
				(this.treeListControl.TreeView.Nodes[0] as VulnerabilityTopNode).CurrentScopeIdn = scope.ID;
			}

            if (ignoreRefreshRequest)
                return;

			RefreshTree();
		}

		private void SelectFilter(Data.ViewFilter filter)
		{
			// The Manage Filters entry opens the manager dialog and then reloads all three
			// dropdowns; CurrentFilterIdn is not changed for this entry.
			if (filter.IsManageFiltersDummyEntry)
			{
				PatchManagement.Filters.ManageFiltersForm ff = new PatchManagement.Filters.ManageFiltersForm();
				ff.ShowDialog();

				// load type list, load scope list & load filter list
				// all three handed internally
				LoadTypesScopesAndFilters();
				return;
			}

			CheckMenuItemByUserData(this.buttonFilters, filter);
			// Alert new filter
			PatchBiz.GlobalBiz.CurrentFilterIdn = filter.ID;
            // The root node also takes the currently selected type here, so a filter change
            // rebuilds with the matching type.
            if (this.treeListControl.TreeView.Nodes != null && this.treeListControl.TreeView.Nodes.Count > 0)
            {
                (this.treeListControl.TreeView.Nodes[0] as VulnerabilityTopNode).CurrentFilterIdn = filter.ID;
                (this.treeListControl.TreeView.Nodes[0] as VulnerabilityTopNode).Type = GetSelectedType();
            }

            if (ignoreRefreshRequest)
                return;

			RefreshTree();
		}


		private static void CheckMenuItemByUserData(System.Windows.Forms.ToolStripDropDownButton button, object userData)
		{
			// iterate the menu items and check the one that matches the user data
			foreach(ToolStripMenuItemEx item in button.DropDownItems)
			{
				// Reference comparison: only the very object stored in an item gets checked, so a
				// ViewFilter or Scope2 loaded separately with the same ID checks nothing. The
				// button text is taken from userData either way.
				if(userData == item.UserData)
					item.Checked = true;
				else
					item.Checked = false;
			}

			button.Text = userData.ToString();
		}

		#endregion

		#region Drop Down Opening

		private void buttonScopes_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			Data.Scope2 scope = (e.ClickedItem as ToolStripMenuItemEx).UserData as Data.Scope2;
			// The ?. operator skips the call when no SecurityActivityForm instance exists.
			this.SelectScope(scope.ID);

			// Keeps the SecurityActivity tool, when open, on the same scope.
			CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.SecurityActivityForm.CurrentInstance?.SelectScope( scope.ID );
		}

		private void buttonScopes_DropDownOpening(object sender, EventArgs e)
		{
			// Opening the menu reloads scopes with refresh suppressed, so merely opening it never
			// rebuilds the tree.
			ignoreRefreshRequest = true;
            LoadScopes();
			ignoreRefreshRequest = false;
		}

		#endregion


        private void toolBarButtonUpdate2_Click(object sender, System.EventArgs e)
        {
            PatchSourcesForm.Go(0);
        }

        private void chartPropertiesBtn2_Click(object sender, EventArgs e)
        {
            WinCon.WinConsoleContextMenu menu = this.treeListControl.PopupContextMenu();
            // Runs Add Charts only when the current context menu enables it; otherwise the click
            // does nothing.
            if (this.treeListControl.IsMenuItemEnabled(menu, "@" + WinCon.Resources.GetString("MenuItemAddCharts")))
            {
                this.treeListControl.ExecuteCommand("@" + WinCon.Resources.GetString("MenuItemAddCharts"));
            }
        }

        private void toolBarButtonNewVulnerability2_Click(object sender, EventArgs e)
        {
            WinCon.WinConsoleContextMenu menu = this.treeListControl.PopupContextMenu();
            // New Dashboard stuff
            bool bEnableDashboard = this.treeListControl.IsMenuItemEnabled(menu, "@" + WinCon.Resources.GetString("MenuItemAddCharts"));

            // Choice order: Add Charts when the context menu offers it, a new tag under the Tags
            // node, a blocker file for SPYRARE, and otherwise an empty definition property form.
            if (bEnableDashboard)
            {
                this.treeListControl.ExecuteCommand("@" + WinCon.Resources.GetString("MenuItemAddCharts"));
            }
            else if (TreeView.SelectedNode is API.TagsNode)
            {

               PatchManagement.Tags.EditTagForm.NewTag();
            }
            else
            {
                Data.VulnerabilityType type = GetSelectedType();
                if (type == Data.VulnerabilityType.SPYRARE)
                {
                    // Make sure we start with correct vulTree (a vultype 5 node is selected)
                    VulnerabilityNode vulRootNode = this.treeListControl.TreeView.SelectedNode as VulnerabilityNode;
                    // A missing or obsolete definition selection is replaced by the first enabled
                    // node from FindEnabledBlockedAppsNode; if none exists the click does nothing.
                    if (vulRootNode == null || vulRootNode.Status == PatchBiz.Vulnerability.Statuses.OBSOLETE)
                    {
                        vulRootNode = this.FindEnabledBlockedAppsNode();

                        if (vulRootNode == null)
                            return;
                    }

                    vulRootNode.HandleAddBlockerFile( null, null );
                }
                else
                {
                    // using disposes the property dialog once it closes.
                    using (VulnerabilityPropertyForm f = new VulnerabilityPropertyForm( null, null, this.treeListControl.TreeView ))
                    {
                        f.ShowDialog();
                    }
                }
            }
        }

        private void toolBarButtonImport2_Click(object sender, EventArgs e)
        {
            WinCon.TreeListNode selNode = null;
            // The first selected node, or null, is passed to Import along with the main form.
            if (this.treeListControl.SelectedNodes.Count > 0)
                selNode = this.treeListControl.SelectedNodes[0];

            WinCon.Console.CopyToCores.ImportExportForm.Import(WinCon.Global.MainForm, selNode);
            // The tree is refreshed after the import whatever its outcome.
            RefreshTree();
        }

        private void toolBarButtonExport2_Click(object sender, EventArgs e)
        {
            // All selected vulnerabilities are exported, not only custom ones; an empty result
            // shows a warning instead of opening the export form.
            Data.ExportableContainer ic = this.EGetSelectedVulnerabilities( false );
			if(ic.Items.Count == 0)
			{
				StyledMessageBox.Show(
					PatchBiz.PatchResources.GetString("Message.NoCustomVulsSelected"), 
					PatchBiz.PatchResources.GetString("Caption.ExportVuls"),
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
				return;
			}

            WinCon.Console.CopyToCores.ImportExportForm.Export(WinCon.Global.MainForm, ic);
        }

        private void scanInfoButton2_Click(object sender, EventArgs e)
        {
            ScanInformationForm.Go();
        }

        private void RefreshBtn2_Click(object sender, EventArgs e)
        {
			this.OnRefresh();
        }

        private void complianceButton2_Click(object sender, EventArgs e)
        {
			// Opens the vulnerable-computers view for one compliance group spanning all types.
			VulnerableComputersOfGroupForm.Go(new GroupContainer( new ComplianceGroup( Data.VulnerabilityType.ALL_TYPES )) );
        }

        private void toolBarDelete2_Click(object sender, EventArgs e)
        {
            // Runs the Delete command through the tree-list control, the same command its context
            // menu offers.
            this.treeListControl.ExecuteCommand("MenuItem.Delete");
        }

        private void purgeButton2_Click(object sender, EventArgs e)
        {
            // Purge and Update stay disabled while the purge dialog is open and are re-enabled
            // afterwards whatever the result; the tree refreshes only after OK.
            purgeButton2.Enabled = false;
            toolBarButtonUpdate2.Enabled = false;
            PurgeForm purgeForm = new PurgeForm();
            if (DialogResult.OK == purgeForm.ShowDialog())
            {
                this.RefreshTree();
            }
            purgeButton2.Enabled = true;
            toolBarButtonUpdate2.Enabled = true;
        }

        private void btnDisableReplaced2_Click(object sender, EventArgs e)
        {
            DisableReplacedRulesForm.Go();
        }

        private void HelpBtn2_Click(object sender, EventArgs e)
        {
            //Tell HelpBiz to show the help panel
            HelpApi.HelpApi.Help.ShowHelp(HelpApi.HelpIDs.VULNERABILITY_BROWSER);
        }

        private void toolBarButtonProperties_Click(object sender, EventArgs e)
        {
            this.treeListControl.ExecuteCommand("MenuItem.Properties");
        }

        private void toolStripMenuItemAgentSettings_Click(object sender, EventArgs e)
        {
            // Looks the security configuration tool up by its type name through FormMain.GetTool.
            WinCon.Tools.ToolForm f = WinCon.FormMain.GetTool("CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig");
        }

        private void permissionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Permissions myPermissionForm = new Permissions();
            myPermissionForm.ShowDialog();

        }
        private void toolBarBtnSCAPImport_Click(object sender, EventArgs e)
        {
            // At most one SCAP content window exists: an existing one is focused; otherwise a new
            // one opens modelessly, owned by this form.
            if (SCAPContentForm.Instance == null)
            {
                SCAPContentForm sForm = new SCAPContentForm(this);
                sForm.Show(this);
            }
            else
            {
                SCAPContentForm.Instance.Focus();
            }
        }

        private void availableTagsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PatchManagement.Tags.AvailableTagsForm tagsForm = new PatchManagement.Tags.AvailableTagsForm();
            tagsForm.ShowDialog();

        }

        private void buttonFilters_DropDownOpening(object sender, EventArgs e)
        {
            // Reloads filters so newly created ones appear, without changing the selection or
            // refreshing.
            LoadFilters(true, false);
        }

        private void displayDashboardBtn_Click(object sender, EventArgs e)
        {
            this.treeListControl.ExecuteCommand("@" + WinCon.Resources.GetString("MenuItemDisplayDashboard"));
        }

        private void importCVEButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            // The resource text plus "|*.csv" forms the description and pattern pair that
            // OpenFileDialog.Filter expects.
            openFileDialog.Filter = PatchResources2.CVEImporter_OpenCSVFilter + "|*.csv";
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                long fileSize = new FileInfo(openFileDialog.FileName).Length;
                // A zero-byte file shows a warning; any other size opens the import form
                // modelessly with MyCustomGroups.
                if (fileSize != 0)
                {
                    CyviVia.ManagementSuite.PatchManagement.CSVImporter.CVEImportForm cveImportForm = new CSVImporter.CVEImportForm(openFileDialog.FileName, MyCustomGroups);
                    cveImportForm.Show();
                }
                else
                {
                    StyledMessageBox.Show(this,
                                          PatchResources2.CVEImporter_EmptyCSV_Warrning,
                                          PatchResources2.Filter_Warning,
                                          MessageBoxButtons.OK,
                                          MessageBoxIcon.Exclamation,
                                          MessageBoxDefaultButton.Button1);
                }

            }

        }
    }
}
