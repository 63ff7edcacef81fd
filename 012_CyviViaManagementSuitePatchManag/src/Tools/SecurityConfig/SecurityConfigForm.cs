/*
 * Hosts a console tool window for security configuration: a tree/list view under a single settings
 * root node, plus a toolbar whose buttons either run the tree's context-menu commands or open
 * dialogs and task helpers. Only one instance is tracked at a time through the static _oldSelf,
 * and building a new form with the parameterless constructor closes and disposes the previous one.
 * That constructor wires tree selection events, hooks the computer context menu once per process,
 * loads image lists, initializes global state and agent settings providers, and then starts a
 * background variable check. Toolbar buttons are enabled by building the tree's context menu and
 * checking which commands in it are enabled, while drop-down items are enabled from rights when
 * the drop-down is clicked. Refreshing rebuilds the top-level node while keeping expanded paths,
 * the selection and the focused list item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.Tasks;
using CyviVia.ManagementSuite.PatchManagement.AgentBehaviors;
using CyviVia.ManagementSuite.PatchManagement.CrowdStrike;
using CyviVia.ManagementSuite.PatchManagement.ScheduleChangeSettingsPanels;
using CyviVia.ManagementSuite.PatchManagement.ScheduleSecurityActionPanels;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.AdaptiveSettings;
using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.TrustedFileList;
using CyviVia.ManagementSuite.UserManagement.Business;
using CyviVia.ManagementSuite.UserManagement.License;
using CyviVia.ManagementSuite.UserManagement.License.Modules;
using CyviVia.ManagementSuite.Win32Api.CoolBar;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Help;
using CyviVia.ManagementSuite.WinConsole.Tools;
using Microsoft.Win32;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig
{
	/// <summary>
	/// Summary description for SecurityConfigForm.
	/// </summary>
	public class SecurityConfigForm : ToolForm
	{
		/// <summary>
		/// Holds the most recently built instance; only the parameterless constructor assigns it,
		/// and CurrentInstance returns it.
		/// </summary>
		private static SecurityConfigForm _oldSelf = null;
		private IContainer components;
		private ImageList _toolbarImageList;
		private ImageList _viewImageList;

		/// <summary>
		/// Static so the handler is added to Computer.AddShutdownRebootMenus only once per process;
		/// the delegate stays bound to the instance that registered it, not to later forms.
		/// </summary>
		private static bool bHookedContextMenusNotify = false;

		/// <summary>
		/// Filled by LoadHIPSImageListImages, where the load order fixes each image's index.
		/// </summary>
		internal ImageList _viewHIPSImageList;
		private delegate void DeferCloseDelegate();
		internal static int _updateTaskCfgID = -1;
		private BandControl bandToolbar;

		public delegate void ClosingDelegate(object Sender, EventArgs args);
		/// <summary>
		/// Raised from SecurityConfigForm_Closing with the closing form as sender; being static,
		/// subscribers hear from whichever instance closes.
		/// </summary>
		public static event ClosingDelegate closingHook = null;

		private BandControl bandFilter;
		private MenuItem menuItem2;
		public TreeListControl treeListControl;
		private ToolStrip toolStripMenu;
		private ToolStripButton toolStripButtonUpdate;
		private ToolStripDropDownButton toolStripDropDownButtonCreateTask;
		public ToolStripDropDownButton toolStripDropDownButtonCommonSettings;
		private ToolStripMenuItem toolStripMenuItemChangeSettings;
		private ToolStripButton toolStripButtonDelete;
		private ToolStripButton toolStripButtonRefresh;
		private ToolStripButton toolStripButtonHelp;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripMenuItem toolStripMenuItemInstallUpdateComp;
		private ToolStripMenuItem toolStripMenuItemRemoveSecurityComp;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripMenuItem toolStripMenuItemLDAVTask;
		private ToolStripMenuItem toolStripMenuItemAlertSettings;
		private ToolStripMenuItem toolStripMenuItemGenerateAuthCode;
		private ToolStripSeparator toolStripSeparator3;
		private ToolStripMenuItem toolStripMenuItemSecurityScan;
		private ToolStripMenuItem toolStripMenuItemComplianceScan;
		private ToolStripSeparator toolStripSeparator4;
		private ToolStripButton toolStripButtonProperties;
		private ToolStripSeparator toolStripSeparator5;
		private ToolStripButton toolStripButtonNew;
		private ToolStripMenuItem triggersToolStripMenuItem;
 
		private ToolStripMenuItem fileReputationsToolStripMenuItem;
		private ToolStripMenuItem brandingToolStripMenuItem;
		private ToolStripMenuItem crowdStrikeActionCenterToolStripMenuItem;

		public static SecurityConfigForm CurrentInstance
		{
			get { return _oldSelf; }
		}

		/// <summary>
		/// Order matters here: the old instance is closed before _oldSelf is replaced, and the tree
		/// events are wired only after InitializeComponent creates treeListControl.
		/// </summary>
		public SecurityConfigForm()
		{
			// If theres an old one, kill it off...
			if (_oldSelf != null)
			{
				// After Close and Dispose the previous form is gone, and the next line makes this
				// form the tracked instance.
				_oldSelf.Close();
				_oldSelf.Dispose();
			}
			_oldSelf = this;

			InitializeComponent();

			treeListControl.ListView.SelectedIndexChanged += new EventHandler(ListView_SelectedIndexChanged);
			treeListControl.TreeView.AfterSelect += new TreeViewEventHandler(TreeView_AfterSelect);

			if (!bHookedContextMenusNotify)
			{
				Computer.AddShutdownRebootMenus += new CyviVia.ManagementSuite.WinConsole.Computer.AddComputerContextMenusHandler(Computer_AddShutdownRebootMenu);
				bHookedContextMenusNotify = true;
			}

			// The designer-created list is replaced by the one PatchForm supplies, and that list
			// is handed to the tree.
			_viewImageList = PatchForm.LoadViewImageList();
            treeListControl.ViewImageList = _viewImageList;			
			LoadHIPSImageListImages();

            LoadToolbarImageList();

			// Make sure PatchBiz global initialized
			GlobalBiz.Initialize(false);

            // Each agent settings provider runs its form setup only after GlobalBiz.Initialize, so
            // providers can rely on that global state.
            foreach(IAgentSettingsProvider iAgentSettingsProvider in AgentSettingsFactory.GetProviders())
            {
                iAgentSettingsProvider.OnInitializeAgentSettingsForm();
            }

		    // Evaluated once at construction from the TrustedFilesSettings right; unlike the other
		    // drop-down items, it is not re-evaluated when the drop-down is clicked.
		    fileReputationsToolStripMenuItem.Enabled = ResolutionFactory.CheckRights(new DALSALORRights[] { DALSALORRights.TrustedFilesSettings });

		    // Not awaited, so the constructor returns while the canned-variable check is still
		    // running.
		    HandlePostProcessing();
        }

		/// <summary>
		/// async void with nothing after the await: CheckCannedVariables runs on a thread-pool
		/// thread, and the caller never sees its completion.
		/// </summary>
		private async void HandlePostProcessing()
		{
			await System.Threading.Tasks.Task.Run(() =>
			{
				VariableAgentSettingsChecker.CheckCannedVariables();
			});
		}

		/// <summary>
		/// This overload runs only the designer setup; it does not become CurrentInstance, wire
		/// selection events, hook context menus or load image lists.
		/// </summary>
		public SecurityConfigForm(CyviVia.ManagementSuite.WinConsole.WinConsoleControl control) : base(control)
		{
			InitializeComponent();
		}

		/// <summary>
		/// Adds the shutdown/reboot entry to a computer's context menu, but not for computers that
		/// are not DALSALORManaged or when the database is a rollup.
		/// </summary>
		private void Computer_AddShutdownRebootMenu(CyviVia.ManagementSuite.WinConsole.Computer computer, WinConsoleContextMenu menu)
		{
			if (!computer.DALSALORManaged)
			{
				return;
			}

			if (DBCache.db.IsRollup)
			{
				return;
			}
			// Enabled when the computer is powered on and not suspended, or is not discovered, and
			// the device check is false. For example, a discovered computer that is powered off
			// gives false on both sides of the OR, so the entry is disabled, while an undiscovered
			// computer that is powered off gives true.
			bool menuEnabled = ( ((!computer.HasStatus(ComputerStatus.Suspended) && computer.HasStatus(ComputerStatus.PoweredOn))
				|| //We do NOT want to show an unmanaged PC that is turned off
				(!computer.Discovered))
				&& !computer.IsHPElitePad()); 
			// The entry is enabled only if the user holds one of three deploy or reboot rights and
			// menuEnabled is true.
			menu.Add(PatchResources.GetMenuString("PatchMenuItem.ShutdownRebootNow"), new System.EventHandler(this.HandleShutdownReboot), true,
				(PatchForm.HasPatchDeployRight || PatchForm.HasSWDDeployRight || PatchForm.HasLegacyRebootRight) & menuEnabled);
		}

		/// <summary>
		/// Acts only on WinconsoleEventArgs flagged as the first handler that carry nodes; any
		/// other args return immediately.
		/// </summary>
		private void HandleShutdownReboot(object sender, System.EventArgs e)
		{
			CyviVia.ManagementSuite.WinConsole.WinconsoleEventArgs ce = e as CyviVia.ManagementSuite.WinConsole.WinconsoleEventArgs;
			if (ce == null || !ce.bFirstHandler || ce.Nodes == null)
				return;

			try
			{
				// The nodes are copied into an ArrayList because RebootShutdownNow takes one.
				System.Collections.ArrayList listNodes = new System.Collections.ArrayList();
				for (int i=0; i<ce.Nodes.Count; i++)
					listNodes.Add(ce.Nodes[i]);

				RebootShutdownNow shutdownNow = new RebootShutdownNow(listNodes);
				// AfterOKClose runs only on OK; any exception while building or showing the dialog
				// is caught and ignored, so the menu action ends without a message.
				if (DialogResult.OK == shutdownNow.ShowDialog())
				{
					shutdownNow.AfterOKClose();
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Shared by the console's refresh path and the toolbar Refresh button.
		/// </summary>
		protected override void OnRefresh()
		{
			RefreshTree();
		}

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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SecurityConfigForm));
            this._toolbarImageList = new System.Windows.Forms.ImageList(this.components);
            this._viewImageList = new System.Windows.Forms.ImageList(this.components);
            this._viewHIPSImageList = new System.Windows.Forms.ImageList(this.components);
            this.bandToolbar = new CyviVia.ManagementSuite.Win32Api.CoolBar.BandControl();
            this.bandFilter = new CyviVia.ManagementSuite.Win32Api.CoolBar.BandControl();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.treeListControl = new CyviVia.ManagementSuite.WinConsole.TreeListControl();
            this.toolStripMenu = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonUpdate = new System.Windows.Forms.ToolStripButton();
            this.toolStripDropDownButtonCreateTask = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripMenuItemChangeSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemInstallUpdateComp = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemRemoveSecurityComp = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemLDAVTask = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemSecurityScan = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemComplianceScan = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripDropDownButtonCommonSettings = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripMenuItemAlertSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemGenerateAuthCode = new System.Windows.Forms.ToolStripMenuItem();
            this.triggersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileReputationsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.brandingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButtonRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonProperties = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
            this.crowdStrikeActionCenterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenu.SuspendLayout();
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
            // _viewHIPSImageList
            // 
            this._viewHIPSImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this._viewHIPSImageList, "_viewHIPSImageList");
            this._viewHIPSImageList.TransparentColor = System.Drawing.Color.Fuchsia;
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
            // menuItem2
            // 
            this.menuItem2.Index = -1;
            resources.ApplyResources(this.menuItem2, "menuItem2");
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
            // toolStripMenu
            // 
            this.toolStripMenu.ImageScalingSize = new System.Drawing.Size(18, 18);
            this.toolStripMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonUpdate,
            this.toolStripDropDownButtonCreateTask,
            this.toolStripDropDownButtonCommonSettings,
            this.toolStripButtonRefresh,
            this.toolStripSeparator4,
            this.toolStripButtonNew,
            this.toolStripButtonProperties,
            this.toolStripButtonDelete,
            this.toolStripSeparator5,
            this.toolStripButtonHelp});
            resources.ApplyResources(this.toolStripMenu, "toolStripMenu");
            this.toolStripMenu.Name = "toolStripMenu";
            this.toolStripMenu.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // toolStripButtonUpdate
            // 
            resources.ApplyResources(this.toolStripButtonUpdate, "toolStripButtonUpdate");
            this.toolStripButtonUpdate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonUpdate.Image = PatchResources2.download_latest;
            this.toolStripButtonUpdate.Name = "toolStripButtonUpdate";
            this.toolStripButtonUpdate.Click += new System.EventHandler(this.toolStripButtonUpdate_Click);
            // 
            // toolStripDropDownButtonCreateTask
            // 
            this.toolStripDropDownButtonCreateTask.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownButtonCreateTask.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemChangeSettings,
            this.toolStripSeparator1,
            this.toolStripMenuItemInstallUpdateComp,
            this.toolStripMenuItemRemoveSecurityComp,
            this.toolStripSeparator2,
            this.toolStripMenuItemLDAVTask,
            this.toolStripSeparator3,
            this.toolStripMenuItemSecurityScan,
            this.toolStripMenuItemComplianceScan});
            this.toolStripDropDownButtonCreateTask.Image = PatchResources2.schedule_task;
            resources.ApplyResources(this.toolStripDropDownButtonCreateTask, "toolStripDropDownButtonCreateTask");
            this.toolStripDropDownButtonCreateTask.Name = "toolStripDropDownButtonCreateTask";
            this.toolStripDropDownButtonCreateTask.Click += new System.EventHandler(this.toolStripDropDownButtonCreateTask_Click);
            // 
            // toolStripMenuItemChangeSettings
            // 
            this.toolStripMenuItemChangeSettings.Name = "toolStripMenuItemChangeSettings";
            resources.ApplyResources(this.toolStripMenuItemChangeSettings, "toolStripMenuItemChangeSettings");
            this.toolStripMenuItemChangeSettings.Click += new System.EventHandler(this.toolStripMenuItemChangeSettings_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripMenuItemInstallUpdateComp
            // 
            this.toolStripMenuItemInstallUpdateComp.Name = "toolStripMenuItemInstallUpdateComp";
            resources.ApplyResources(this.toolStripMenuItemInstallUpdateComp, "toolStripMenuItemInstallUpdateComp");
            this.toolStripMenuItemInstallUpdateComp.Click += new System.EventHandler(this.toolStripMenuItemInstallUpdateComp_Click);
            // 
            // toolStripMenuItemRemoveSecurityComp
            // 
            this.toolStripMenuItemRemoveSecurityComp.Name = "toolStripMenuItemRemoveSecurityComp";
            resources.ApplyResources(this.toolStripMenuItemRemoveSecurityComp, "toolStripMenuItemRemoveSecurityComp");
            this.toolStripMenuItemRemoveSecurityComp.Click += new System.EventHandler(this.toolStripMenuItemRemoveSecurityComp_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripMenuItemLDAVTask
            // 
            this.toolStripMenuItemLDAVTask.Name = "toolStripMenuItemLDAVTask";
            resources.ApplyResources(this.toolStripMenuItemLDAVTask, "toolStripMenuItemLDAVTask");
            this.toolStripMenuItemLDAVTask.Click += new System.EventHandler(this.toolStripMenuItemLDAVTask_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // toolStripMenuItemSecurityScan
            // 
            this.toolStripMenuItemSecurityScan.Name = "toolStripMenuItemSecurityScan";
            resources.ApplyResources(this.toolStripMenuItemSecurityScan, "toolStripMenuItemSecurityScan");
            this.toolStripMenuItemSecurityScan.Click += new System.EventHandler(this.toolStripMenuItemSecurityScan_Click);
            // 
            // toolStripMenuItemComplianceScan
            // 
            this.toolStripMenuItemComplianceScan.Name = "toolStripMenuItemComplianceScan";
            resources.ApplyResources(this.toolStripMenuItemComplianceScan, "toolStripMenuItemComplianceScan");
            this.toolStripMenuItemComplianceScan.Click += new System.EventHandler(this.toolStripMenuItemComplianceScan_Click);
            // 
            // toolStripDropDownButtonCommonSettings
            // 
            this.toolStripDropDownButtonCommonSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownButtonCommonSettings.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemAlertSettings,
            this.toolStripMenuItemGenerateAuthCode,
            this.triggersToolStripMenuItem,
            this.fileReputationsToolStripMenuItem,
            this.brandingToolStripMenuItem,
            this.crowdStrikeActionCenterToolStripMenuItem});
            this.toolStripDropDownButtonCommonSettings.Image = PatchResources2.agentBehavior;
            resources.ApplyResources(this.toolStripDropDownButtonCommonSettings, "toolStripDropDownButtonCommonSettings");
            this.toolStripDropDownButtonCommonSettings.Name = "toolStripDropDownButtonCommonSettings";
            this.toolStripDropDownButtonCommonSettings.Click += new System.EventHandler(this.toolStripDropDownButtonCommonSettings_Click);
            // 
            // toolStripMenuItemAlertSettings
            // 
            this.toolStripMenuItemAlertSettings.Name = "toolStripMenuItemAlertSettings";
            resources.ApplyResources(this.toolStripMenuItemAlertSettings, "toolStripMenuItemAlertSettings");
            this.toolStripMenuItemAlertSettings.Click += new System.EventHandler(this.toolStripMenuItemAlertSettings_Click);
            // 
            // toolStripMenuItemGenerateAuthCode
            // 
            this.toolStripMenuItemGenerateAuthCode.Name = "toolStripMenuItemGenerateAuthCode";
            resources.ApplyResources(this.toolStripMenuItemGenerateAuthCode, "toolStripMenuItemGenerateAuthCode");
            this.toolStripMenuItemGenerateAuthCode.Click += new System.EventHandler(this.toolStripMenuItemGenerateAuthCode_Click);
            // 
            // triggersToolStripMenuItem
            // 
            this.triggersToolStripMenuItem.Name = "triggersToolStripMenuItem";
            resources.ApplyResources(this.triggersToolStripMenuItem, "triggersToolStripMenuItem");
            this.triggersToolStripMenuItem.Click += new System.EventHandler(this.triggersToolStripMenuItem_Click);
            // 
            // fileReputationsToolStripMenuItem
            // 
            this.fileReputationsToolStripMenuItem.Name = "fileReputationsToolStripMenuItem";
            resources.ApplyResources(this.fileReputationsToolStripMenuItem, "fileReputationsToolStripMenuItem");
            this.fileReputationsToolStripMenuItem.Click += new System.EventHandler(this.fileReputationsToolStripMenuItem_Click);
            // 
            // brandingToolStripMenuItem
            // 
            this.brandingToolStripMenuItem.Name = "brandingToolStripMenuItem";
            resources.ApplyResources(this.brandingToolStripMenuItem, "brandingToolStripMenuItem");
            this.brandingToolStripMenuItem.Click += new System.EventHandler(this.brandingToolStripMenuItem_Click);
            // 
            // toolStripButtonRefresh
            // 
            this.toolStripButtonRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonRefresh.Image = PatchResources2.refresh;
            resources.ApplyResources(this.toolStripButtonRefresh, "toolStripButtonRefresh");
            this.toolStripButtonRefresh.Name = "toolStripButtonRefresh";
            this.toolStripButtonRefresh.Click += new System.EventHandler(this.toolStripButtonRefresh_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // toolStripButtonNew
            // 
            this.toolStripButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonNew.Image = PatchResources2.new_vulnerability;
            resources.ApplyResources(this.toolStripButtonNew, "toolStripButtonNew");
            this.toolStripButtonNew.Name = "toolStripButtonNew";
            this.toolStripButtonNew.Click += new System.EventHandler(this.toolStripButtonNew_Click);
            // 
            // toolStripButtonProperties
            // 
            this.toolStripButtonProperties.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonProperties.Image = PatchResources2.properties;
            resources.ApplyResources(this.toolStripButtonProperties, "toolStripButtonProperties");
            this.toolStripButtonProperties.Name = "toolStripButtonProperties";
            this.toolStripButtonProperties.Click += new System.EventHandler(this.toolStripButtonProperties_Click);
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDelete.Image = PatchResources2.delete;
            resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Click += new System.EventHandler(this.toolStripButtonDelete_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // toolStripButtonHelp
            // 
            this.toolStripButtonHelp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonHelp.Image = PatchResources2.help;
            resources.ApplyResources(this.toolStripButtonHelp, "toolStripButtonHelp");
            this.toolStripButtonHelp.Name = "toolStripButtonHelp";
            this.toolStripButtonHelp.Click += new System.EventHandler(this.toolStripButtonHelp_Click);
            // 
            // crowdStrikeActionCenterToolStripMenuItem
            // 
            this.crowdStrikeActionCenterToolStripMenuItem.Name = "crowdStrikeActionCenterToolStripMenuItem";
            resources.ApplyResources(this.crowdStrikeActionCenterToolStripMenuItem, "crowdStrikeActionCenterToolStripMenuItem");
            this.crowdStrikeActionCenterToolStripMenuItem.Click += new System.EventHandler(this.CrowdstrikeActionCenterToolStripMenuItem_Click);
            // 
            // SecurityConfigForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.treeListControl);
            this.Controls.Add(this.toolStripMenu);
            this.Name = "SecurityConfigForm";
            this.ShowIcon = false;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.SecurityConfigForm_Closing);
            this.Load += new System.EventHandler(this.SecurityConfigForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.SecurityConfigForm_HelpRequested);
            this.Leave += new System.EventHandler(this.SecurityConfigForm_Leave);
            this.toolStripMenu.ResumeLayout(false);
            this.toolStripMenu.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		/// <summary>
		/// Loads ten images. NetSec comes from the tools folder and the rest from the patch folder.
		/// Because SafeImageAdd always adds exactly one image, the indexes 0 to 9 stay fixed: if
		/// hips_root.bmp is missing, a blank image fills index 4 and hips_appCert stays at 5.
		/// </summary>
		private void LoadHIPSImageListImages()
		{
			// Both folders are built from MainForm.LaunchFolder, whereas LoadToolbarImageList uses
			// Application.StartupPath.
			string toolsSubdirectory = CyviVia.ManagementSuite.WinConsole.Global.MainForm.LaunchFolder + @"/resources/Tools/bmps/" ;
			string patchSubdirectory = CyviVia.ManagementSuite.WinConsole.Global.MainForm.LaunchFolder + @"/resources/patch/bmps/" ;

			// The order of the images here defines their indexes in the list.
			SafeImageAdd(_viewHIPSImageList, toolsSubdirectory + @"NetSec.bmp");

			SafeImageAdd(_viewHIPSImageList, patchSubdirectory + @"hips_avUpdateGroup.bmp");
			SafeImageAdd(_viewHIPSImageList, patchSubdirectory + @"hips_settingsNode.bmp");
			SafeImageAdd(_viewHIPSImageList, patchSubdirectory + @"hips_settingsNodeHipsDefault.bmp");			
			SafeImageAdd(_viewHIPSImageList, patchSubdirectory + @"hips_root.bmp");
			SafeImageAdd(_viewHIPSImageList, patchSubdirectory + @"hips_appCert.bmp");
			SafeImageAdd(_viewHIPSImageList, patchSubdirectory + @"hips_settingsNodeHips.bmp");
			SafeImageAdd(_viewHIPSImageList, patchSubdirectory + @"hips_actionsByActionNode.bmp");
			SafeImageAdd(_viewHIPSImageList, patchSubdirectory + @"hips_actionsByApplicationNode.bmp");
			SafeImageAdd(_viewHIPSImageList, patchSubdirectory + @"hips_actionsByComputerNode.bmp");
		}
		protected void SafeImageAdd(ImageList imageList, string imagePath)
		{
			// If our image does not exist, drop a blank one in there instead- this keeps the indexes of the following images intact.
			if (File.Exists(imagePath))
			{
				imageList.Images.Add(new Bitmap(imagePath));
			}
			else
			{
				// A blank bitmap sized to the list's ImageSize keeps the slot so that later
				// indexes do not shift.
				imageList.Images.Add(new Bitmap(imageList.ImageSize.Width, imageList.ImageSize.Height));
			}
		}
        
        /// <summary>
        /// Rebuilds the toolbar list at 32-bit color and 18x18, the same size as
        /// toolStripMenu.ImageScalingSize. Clearing it first stops a repeat call from appending
        /// duplicates.
        /// </summary>
        private void LoadToolbarImageList()
        {
            string launchFolder = Application.StartupPath + "/resources/patch/bmps/";

            _toolbarImageList.ColorDepth = ColorDepth.Depth32Bit;
            _toolbarImageList.TransparentColor = Color.Fuchsia;
			_toolbarImageList.ImageSize = new Size(18, 18);      

            // If there's an exception here, The file is missing- not found? permissions?
            try
            {
                // If any file is missing, the Bitmap constructor throws, the remaining images are
                // skipped and the exception is logged; images added before the failure keep the
                // indexes shown.
                _toolbarImageList.Images.Clear();
                _toolbarImageList.Images.Add(new Bitmap(launchFolder + "schedule_task.bmp"));   // 0
                _toolbarImageList.Images.Add(new Bitmap(launchFolder + "AVMachines.bmp"));      // 1
                _toolbarImageList.Images.Add(new Bitmap(launchFolder + "refresh.bmp"));         // 2
                _toolbarImageList.Images.Add(new Bitmap(launchFolder + "delete.bmp"));          // 3
                _toolbarImageList.Images.Add(new Bitmap(launchFolder + "help.bmp"));            // 4
                _toolbarImageList.Images.Add(new Bitmap(launchFolder + "agentBehavior.bmp"));   // 5
                _toolbarImageList.Images.Add(new Bitmap(launchFolder + "download_latest.bmp")); // 6
            }
            catch (Exception Exc)
            {
                RollingLog.Log(Exc.ToString());
            }           
        }

		private bool _bSilent = false;
		public bool Silent { get { return _bSilent; } set { _bSilent = value; } }

		/// <summary>
		/// Null means the name has not been fetched yet. The name is read once through a fresh
		/// database connection that is disposed right after; if the database returns null, every
		/// access queries again.
		/// </summary>
		private string _coreName = null;
		public string CoreName
		{
			get 
			{
				if (_coreName == null)
				{
					using (CyviViaDatabase ldDatabase = CyviViaDatabase.GetFresh())
					{
						_coreName = ldDatabase.CoreName; // Cache this.. it won't change
					}
				}
				return _coreName; 
			}
		}

		/// <summary>
		/// Checked on every read rather than cached, so a rights change shows the next time a
		/// drop-down is clicked.
		/// </summary>
		public static bool UserHasDeployRight
		{
			get { return ResolutionFactory.CheckRights(DALSALORRights.GroupPatchDeployment); }
		}

		public static bool UserHasEditRight
		{
			get { return ResolutionFactory.CheckRights(DALSALORRights.GroupPatchConfiguring); }
		}

		/// <summary>
		/// Registers the VaMiner snapin task configuration.
		/// </summary>
		/// <returns>True if the configuration registers successfully</returns>
		public static bool VerifyTaskConfigsExist()
		{
			// Any ID of zero or less counts as failure; for example, -1 returns false and 5
			// returns true.
			int vaMinerCfgID = TaskHelper.RegisterVaMinerSnapin();

			//If we could not register the snapin, return false for error
			if (vaMinerCfgID <= 0)
			{
				return false;
			}
			return true;
		}

		protected override void OnInitialize()
		{
			// The base initialization runs before the sources are cleared.
			base.OnInitialize ();

			// Need to reset our 'Patch Sources' here
			PatchSources.Sources = null;
		}

		/// <summary>
		/// Asks the main form to close this tool by its registered name rather than calling Close
		/// directly.
		/// </summary>
		private void DeferClose()
		{
			CyviVia.ManagementSuite.WinConsole.Global.MainForm.CloseTool("SecurityConfigForm");
		}

		/// <summary>
		/// The tree is built on Load rather than in the constructor, so the form's controls already
		/// exist when nodes are added.
		/// </summary>
		private void SecurityConfigForm_Load(object sender, System.EventArgs e)
		{
			Database.RollingLog.Log("SecurityConfigForm: Enter Load");
			// Create the tree...
			Database.RollingLog.Log("SecurityConfigForm: CreateTree()");
			this.CreateTree();

			Database.RollingLog.Log("SecurityConfigForm: LeaveLoad");
		}

		/// <summary>
		/// True only for a non-empty selection in which every node is a SettingsTipNode with
		/// CanDelete set and no read-only exportable item. A selection holding one deletable tip
		/// and one folder node returns false.
		/// </summary>
		bool DeleteableSettingsAreSelected()
		{
			if (treeListControl.SelectedNodes == null || treeListControl.SelectedNodes.Count == 0)
				return false;

			foreach (TreeListNode node in treeListControl.SelectedNodes)
			{
				if (!(node is SettingsTipNode))
					return false;
				if (! ((SettingsTipNode)node).CanDelete)
					return false;
				if (node.ExportableItem != null && node.ExportableItem.ExportableReadOnly)
					return false;
			}

			return true;
		}

		/// <summary>
		/// Populates the entire tree based upon the current state of all the objects.
		/// </summary>
		private void CreateTree()
		{
			// Clear the tree
			this.treeListControl.TreeView.Nodes.Clear();
 
			// The list holds one root node; once SetRootTreeNodes installs it, it is expanded so
			// its children show right away.
			List<TreeListNode> nodeList = new List<TreeListNode>();

			// Add our new nodes to it
			nodeList.Add(new SecuritySettingsRootNode());

			treeListControl.SetRootTreeNodes(nodeList.ToArray());
			nodeList[0].Expand();
		}

		/// <summary>
		/// Recursive function to expand nodes
		/// </summary>
		/// <param name="parent">The TreeListNode in question</param>
		/// <param name="expandedNodes">an output list of expanded node names</param>
		void FindExpandedNodes(TreeListNode parent, System.Collections.Hashtable expandedNodes)
		{
			// Records the FullPath of each expanded node and descends only into expanded nodes, so
			// expanded children under a collapsed parent are not recorded.
			if(parent.IsExpanded)
			{
				expandedNodes[parent.FullPath] = true;
				foreach(TreeListNode node in parent.Nodes)
				{
					FindExpandedNodes(node, expandedNodes);
				}
			}
		}

		/// <summary>
		/// recursive function to restore an expanded tree
		/// </summary>
		/// <param name="node">The node to affect</param>
		/// <param name="expandedNodes">list of nodes to expand</param>
		void RestoreExpandedNodes(TreeListNode node, System.Collections.Hashtable expandedNodes)
		{
			// Each saved path is looked up from the given node and expanded if found; paths that
			// no longer exist after the refresh are skipped.
			foreach(string nodeName in expandedNodes.Keys)
			{
				TreeListNode checkNode = node.FindChild(nodeName);
				if(checkNode != null)
					checkNode.Expand();
			}
		}

		/// <summary>
		/// A refresh without any data loss
		/// </summary>
		internal void RefreshTree()
		{
			// Without a selected tree node nothing is refreshed.
			TreeListNode selectedNode = treeListControl.TreeView.SelectedNode;
			if(selectedNode == null)
				return;

			// Get the focusted text           
			string selectedListViewText = null;
			// The focused item's text and the selected path are captured before the refresh
			// because the nodes are rebuilt and old references can no longer be used to find them.
			if (selectedNode.ListView.FocusedItem != null)
				selectedListViewText = selectedNode.ListView.FocusedItem.Text;

			// Get the current top/parent node
			string currentPath = selectedNode.FullPath;
			// Walks up to the top-level ancestor so the whole subtree holding the selection is
			// refreshed and scanned for expanded nodes.
			while(selectedNode.Parent != null)
				selectedNode = selectedNode.Parent;

			// Build a hash of the expanded nodes
			System.Collections.Hashtable hash = new System.Collections.Hashtable();
			FindExpandedNodes(selectedNode, hash);

			// Refresh our nodes
			selectedNode.Refresh();
			
 			// Restore the hash
			RestoreExpandedNodes(selectedNode, hash);
			// With an empty path the top-level node stays selected; if FindChild returns null, the
			// old selection is gone and nothing is selected or focused.
			if(currentPath.Length > 0)
				selectedNode = selectedNode.FindChild(currentPath);
			if(selectedNode != null)
			{
				selectedNode.TreeView.SelectedNode = selectedNode;
				selectedNode.EnsureVisible();
			
				// If we have an item that needs to be focused in the listview...
				if(selectedListViewText != null)
				{
					 SelectFocusedItem(selectedNode, selectedListViewText);
				}
			}
		}

		/// <summary>
		/// For refresh
		/// </summary>
		/// <param name="selectedListViewText"></param>
		bool SelectFocusedItem(TreeListNode node, string SelectedListViewText)
		{
			// Selects and focuses the first list item whose text matches exactly (string.Equals is
			// case-sensitive) and gives the list focus; it returns false if none matches, and
			// RefreshTree does not use the result.
			bool bReturn = false;

			for(int i = 0; i < node.ListView.Items.Count; i++)
			{
				if (string.Equals(node.ListView.Items[i].Text, SelectedListViewText))
				{
					node.ListView.Items[i].Selected = true;
					node.ListView.Items[i].Focused = true;
					node.ListView.Items[i].EnsureVisible();
					node.ListView.Focus();
					bReturn = true;
					break;
				}
			}

			return bReturn;
		}

		#endregion

		private void SecurityConfigForm_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			HelpApi.Help.ShowHelp(HelpIDs.SecurityConfigForm);
		}

		private void SecurityConfigForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			RollingLog.Log("Patch: SecurityConfigForm_Closing");

			// Subscribers run before the form finishes closing; the cancel argument is not passed
			// on to them.
			if (closingHook != null)
				closingHook(this, EventArgs.Empty);
		}

		private void ListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Builds the context menu for the current selection and copies the enabled state of
			// its edit, delete/remove and new commands onto the matching toolbar buttons. Delete
			// is enabled when either Delete or Remove is enabled.
			WinConsoleContextMenu menu = treeListControl.PopupContextMenu();

			toolStripButtonProperties.Enabled = treeListControl.IsMenuItemEnabled(menu, PatchResources.GetMenuString("PatchMenuItem.EditTip"));
			toolStripButtonDelete.Enabled = treeListControl.IsMenuItemEnabled(menu, "MenuItem.Delete") || treeListControl.IsMenuItemEnabled(menu, "MenuItem.Remove");
			toolStripButtonNew.Enabled = treeListControl.IsMenuItemEnabled(menu, PatchResources.GetMenuString("MenuItem.New"));
		}

		private void TreeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// Tree selection changes reuse the same button-state logic, passing null arguments
			// that the handler does not read.
			ListView_SelectedIndexChanged(null, null);
		}

		private void TreeView_Click(object sender, EventArgs e)
		{
			ListView_SelectedIndexChanged(null, null);
		}

        private void SecurityConfigForm_Leave(object sender, System.EventArgs e)
        {
            // Clears any status bar text when focus leaves the tool.
            if(this.StatusBarText != null && this.StatusBarText.Length > 0)
                this.StatusBarText = "";
        }

        private void menuItemUpdateSettings_Click(object sender, System.EventArgs e)
        {
            ChangeSettingsHelper.Go();
        }

		private void menuItemAVScanSchedTask_Click(object sender, EventArgs e)
		{
			AVTaskHelper.Go();
		}

		private void menuItemInstallComponents_Click(object sender, EventArgs e)
		{
			SecurityInstallHelper.Go();
		}

		private void menuItemRemoveComponents_Click(object sender, EventArgs e)
		{
			SecurityRemoveHelper.Go();
		}

		private void menuItemGenerateAuthCode_Click(object sender, EventArgs e)
		{
			HipsAuthorizationCodeForm authorizationCodeForm = new HipsAuthorizationCodeForm();
			authorizationCodeForm.ShowDialog();
		}
			
		private void menuItemAlertSettings_Click(object sender, EventArgs e)
		{
			AlertSettings alertSettingsForm = new AlertSettings();
			alertSettingsForm.ShowDialog();
		}

		private void toolStripButtonRefresh_Click(object sender, EventArgs e)
		{
			this.OnRefresh();
		}

		private void toolStripButtonHelp_Click(object sender, EventArgs e)
		{
			HelpApi.Help.ShowHelp(HelpIDs.SecurityConfigForm);
		}

		private void toolStripButtonDelete_Click(object sender, EventArgs e)
		{
			treeListControl.ExecuteCommand("MenuItem.Delete");
		}

		private void toolStripDropDownButtonCreateTask_Click(object sender, EventArgs e)
		{
			// Create Tasks Items...
			toolStripMenuItemInstallUpdateComp.Enabled = UserHasDeployRight;
			// Rechecked on every click of the drop-down; the AV task item also needs one of two AV
			// licenses as well as the deploy right.
			toolStripMenuItemRemoveSecurityComp.Enabled = UserHasDeployRight;
			toolStripMenuItemLDAVTask.Enabled = (GlobalBiz.CyviViaAVIsLicensed || GlobalBiz.QuameniaAVBDSubscriptionIsLicensed) && UserHasDeployRight;
			toolStripMenuItemSecurityScan.Enabled = UserHasDeployRight;
			toolStripMenuItemComplianceScan.Enabled = UserHasDeployRight;
		}

		private void toolStripMenuItemChangeSettings_Click(object sender, EventArgs e)
		{
			ChangeSettingsHelper.Go();
		}

		private void toolStripMenuItemInstallUpdateComp_Click(object sender, EventArgs e)
		{
			SecurityInstallHelper.Go();
		}

		private void toolStripMenuItemRemoveSecurityComp_Click(object sender, EventArgs e)
		{
			SecurityRemoveHelper.Go();
		}

		private void toolStripMenuItemLDAVTask_Click(object sender, EventArgs e)
		{
			AVTaskHelper.Go();
		}

		private void toolStripMenuItemSecurityScan_Click(object sender, EventArgs e)
		{
			// The flag picks the scan kind: false for the security scan item, true for the
			// compliance scan item.
			ScheduleVulnerabilityScan.Go(false);
		}

		private void toolStripMenuItemComplianceScan_Click(object sender, EventArgs e)
		{
			ScheduleVulnerabilityScan.Go(true);
		}

		private void toolStripMenuItemAlertSettings_Click(object sender, EventArgs e)
		{
			AlertSettings alertSettingsForm = new AlertSettings();
			alertSettingsForm.ShowDialog();
		}

		private void toolStripMenuItemGenerateAuthCode_Click(object sender, EventArgs e)
		{
			HipsAuthorizationCodeForm authorizationCodeForm = new HipsAuthorizationCodeForm();
			authorizationCodeForm.ShowDialog();
		}

		private void toolStripDropDownButtonCommonSettings_Click(object sender, EventArgs e)
		{
			// Only these two items are re-evaluated here; the other settings items keep the state
			// they were given earlier.
			toolStripMenuItemAlertSettings.Enabled = UserHasEditRight;
			toolStripMenuItemGenerateAuthCode.Enabled = UserHasEditRight;
		}

		private void toolStripButtonUpdate_Click(object sender, EventArgs e)
		{
			PatchSourcesForm.Go(3);
		}

        private void toolStripMenuItemScanAndRepairSettings_Click(object sender, EventArgs e)
        {
            ManageAgentBehaviors manageAgentBehaviors = new ManageAgentBehaviors(null, (int)BehaviorTypeEnum.PatchScanAndRepair, null);
            // The form calls Refresh() only when the behavior dialog returns OK; a cancel leaves
            // the view as it is.
            if (DialogResult.OK == manageAgentBehaviors.ShowDialog())
            {
                Refresh();
            }
        }

		private void toolStripMenuItemComplianceSettings_Click(object sender, EventArgs e)
		{
			ManageAgentBehaviors manageAgentBehaviors = new ManageAgentBehaviors(null, (int)BehaviorTypeEnum.Compliance, null);
			if (DialogResult.OK == manageAgentBehaviors.ShowDialog())
			{
				Refresh();
			}
		}

		private void toolStripMenuItemCustomVarsSettings_Click(object sender, EventArgs e)
		{
			ManageAgentBehaviors manageAgentBehaviors = new ManageAgentBehaviors(false, (int)BehaviorTypeEnum.CustomVariablesOverride);
			if (DialogResult.OK == manageAgentBehaviors.ShowDialog())
			{
				Refresh();
			}
		}

		private void toolStripButtonProperties_Click(object sender, EventArgs e)
		{
			// Runs the same command that ListView_SelectedIndexChanged checks, so the button is
			// enabled exactly when this command is available.
			treeListControl.ExecuteCommand(PatchResources.GetMenuString("PatchMenuItem.EditTip"));
		}

		private void toolStripButtonNew_Click(object sender, EventArgs e)
		{
			treeListControl.ExecuteCommand(PatchResources.GetMenuString("MenuItem.New"));
		}

		private void softwareScanToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ScheduleSoftwareScanForm scheduleSoftwareScanForm = new ScheduleSoftwareScanForm();
			scheduleSoftwareScanForm.ShowDialog();
		}

		private void triggersToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ASManageRules settingsWindow = new ASManageRules();
			settingsWindow.ShowDialog();
		}

		private void fileReputationsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Opens the trusted files dialog in NotImport mode; the dialog result is not acted on
			// here.
			ImportTrustedFilesForm settingsWindow = new ImportTrustedFilesForm(SelectMode.NotImport);
			DialogResult rslt = settingsWindow.ShowDialog();
		}

		private void brandingToolStripMenuItem_Click(object sender, EventArgs e)
		{
			BrandingDialog settingsWindow = new BrandingDialog();
			settingsWindow.ShowDialog();
		}

		private void CrowdstrikeActionCenterToolStripMenuItem_Click(object sender, EventArgs e)
		{
			CrowdStrikeActionCenter panel = new CrowdStrikeActionCenter();
			panel.ShowDialog();
		}
	}
}
