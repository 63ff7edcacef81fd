/*
 * Lists the saved agent settings of one behavior type in a dialog and lets the user add, edit,
 * copy, delete and pick one of them. The constructor stores the behavior type, checks the insert
 * right and sets the caption. On Load a settings node for that type goes into the shared parent
 * field; it supplies the list's columns and items, and the later handlers refresh through it. When
 * AgentSettingsFactory returns a provider for the type, that provider does the insert, edit, copy,
 * help and caption; otherwise a switch on BehaviorTypeEnum picks the form or node for the type. OK
 * checks the selection and can store its guid under a named setting, and closing saves the column
 * layout.
 */
namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Windows.Forms;

	using CyviVia.ManagementSuite.Data;
	using CyviVia.ManagementSuite.PatchBiz;
	using CyviVia.ManagementSuite.StyledForm;
	using CyviVia.ManagementSuite.UserManagement.Business;
	using CyviVia.ManagementSuite.WinConsole;
	using CyviVia.ManagementSuite.WinConsole.Help;
	using CyviVia.ManagementSuite.PatchManagement.Antivirus;
	using CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity;
	using CyviVia.ManagementSuite.PatchManagement.DeviceControl.Settings;
	using CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration;
	using CyviVia.ManagementSuite.PatchManagement.PatchConfiguration;

	/// <summary>
	/// Summary description for ManageAgentBehaviors.
	/// </summary>
	[System.ComponentModel.DesignerCategory("Form")]
	public class ManageAgentBehaviors : SaveableForm
	{
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnInsert;
		private System.Windows.Forms.Button btnEdit;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Hidden when the main constructor's showButton is false. Its designer DialogResult of OK
		/// closes the dialog unless btnOK_Click sets DialogResult back to None.
		/// </summary>
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button buttonClose;

        /// <summary>
        /// Panel that AgentBehaviorForm opens on when scan-and-repair or compliance settings are
        /// inserted, edited or copied here. It stays General unless a caller sets StartPanel before
        /// those actions.
        /// </summary>
        private AgentBehaviorForm.Panels startPanel = AgentBehaviorForm.Panels.General;

        /// <summary>
        /// Changes the panel which is selected when this form is loaded.
        /// </summary>
        public AgentBehaviorForm.Panels StartPanel
        {
            get { return this.startPanel; }
            set { this.startPanel = value; }
        }

		/// <summary>
		/// Setting that btnOK_Click writes the selected guid into. When it is null or empty nothing
		/// is stored, and the three-argument constructor then also hides the OK button.
		/// </summary>
		private string _settingName = null;
        /// <summary>
        /// Guid that Load looks for among the listed settings nodes so it can be preselected. When
        /// it is null or empty, Load selects the first item instead.
        /// </summary>
        private string _guidToSelect = null;
        /// <summary>
        /// When this is true and the type is scan-and-repair, OK refuses a configuration whose
        /// group value is empty.
        /// </summary>
        private bool _onlyAllowScanGroupSelection = false;
        private System.Windows.Forms.Button buttonCopy;
        private CyviVia.ManagementSuite.WinConsole.WinConsoleListView behaviorsList;
        /// <summary>
        /// BehaviorTypeEnum value held as an int. Every provider lookup and every switch in this
        /// form reads it. Each constructor chain overwrites this default with the value passed to
        /// the main constructor.
        /// </summary>
        private int _behaviorType = (int) BehaviorTypeEnum.PatchScanAndRepair;
        /// <summary>
        /// Settings node built in Load for the current type. It owns the list's columns and items,
        /// and the insert, delete, edit, copy and closing handlers all work through it, so they
        /// rely on Load having set it first.
        /// </summary>
        private SettingsChildNode parent;
        /// <summary>
        /// Decides only how many selected items enable OK. The list's own MultiSelect is set
        /// separately, by the four-argument constructor.
        /// </summary>
        public bool AllowMultiSelect = false;

		/// <summary>
		/// Is this a configuration which is referred to by another configuration
		/// </summary>
		public bool IsReferencedConfiguration
		{
			// True for the four types whose configurations can be referenced by other
			// configurations. For these types delete skips the confirmation prompt and instead
			// refuses any item whose IsInUse check reports users.
			get { return _behaviorType == (int)BehaviorTypeEnum.PatchHips || _behaviorType == (int) BehaviorTypeEnum.DeviceControl
				                                                         || _behaviorType == (int)BehaviorTypeEnum.TrustedFileList || _behaviorType == (int)BehaviorTypeEnum.LDFirewall; }
		}
		/// <summary>
		/// Worked out once in the constructor. It disables Insert for the form's whole life and is
		/// part of the Copy button's enabling in SelectedIndexChanged.
		/// </summary>
		private bool _userCanInsert = true;

		/// <summary>
		/// Main constructor that the other three chain to. It records the type, works out the
		/// insert right and picks the caption before any chained constructor adds its own settings.
		/// </summary>
		public ManageAgentBehaviors(bool showButton, int behaviorType)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.NoResizeOnLoad = true;

			_behaviorType = behaviorType;
            // Builds a new, unsaved behavior of this type only to ask whether the current user may
            // edit it. It passes false here, while SelectedIndexChanged calls the parameterless
            // overload for each selected item.
            _userCanInsert = ((CyviVia.ManagementSuite.Data.AgentBehavior)CyviVia.ManagementSuite.Data.EAgentBehavior.New(_behaviorType)).UserHasEditRight(false);

            // A registered provider supplies the caption first. Only when GetProvider returns null
            // does the chain below choose a resource string, and a type that matches none of the
            // checks keeps the designer caption.
            IAgentSettingsProvider provider = CyviVia.ManagementSuite.PatchManagement.AgentBehaviors.AgentSettingsFactory.GetProvider(_behaviorType);
            if (provider != null)
                this.Text = provider.GetManageBehaviorsTitle();

            else if (_behaviorType == (int)BehaviorTypeEnum.PatchAntiVirus)
                this.Text = PatchResources.GetString("Caption.ManageAVBehaviors");

            else if (_behaviorType == (int) BehaviorTypeEnum.CustomVariablesOverride)
                this.Text = PatchResources.GetString("Caption.ManageCVBehaviors");

            else if (_behaviorType == (int) BehaviorTypeEnum.Compliance)
                this.Text = PatchResources.GetString("Caption.ManageComplianceBehaviors");

            else if (_behaviorType == (int)BehaviorTypeEnum.PatchHips)
                this.Text = PatchResources.GetString("Caption.ManageHipsBehaviors");

            else if (_behaviorType == (int)BehaviorTypeEnum.Firewall)
                this.Text = PatchResources.GetString("Caption.ManageFirewallBehaviors");

            else if (_behaviorType == (int)BehaviorTypeEnum.EndpointSecurity)
                this.Text = PatchResources.GetString("Caption.ManageEndpointSecuritySettings");

            else if (_behaviorType == (int)BehaviorTypeEnum.DeviceControl)
                this.Text = PatchResources.GetString("Caption.ManageDeviceControlSettings");

            else if (_behaviorType == (int)BehaviorTypeEnum.LDFirewall)
                this.Text = PatchResources.GetString("Caption.ManageCyviViaFirewallSettings");

            else if (_behaviorType == (int)BehaviorTypeEnum.TrustedFileList)
                this.Text = PatchResources.GetString("Caption.ManageTrustedFileLists");

			// Nothing later re-enables Insert, because SelectedIndexChanged sets only the OK,
			// Edit, Copy and Delete buttons.
			btnInsert.Enabled = _userCanInsert;

            // Without the OK button the dialog only manages settings, and Close is its exit.
            if (!showButton)
            {
                this.btnOK.Hide();
            }
		}

        /// <summary>
        /// Chains with behavior type 0 and then turns on the group check in btnOK_Click. That check
        /// applies only when the stored type equals PatchScanAndRepair.
        /// </summary>
        public ManageAgentBehaviors(bool showUseSettingButton, bool onlyAllowScanGroupSelection)
            : this(showUseSettingButton, 0)
        {
            _onlyAllowScanGroupSelection = onlyAllowScanGroupSelection;
        }

		/// <summary>
		/// The OK button shows only when a setting name is given, so choosing a guid always comes
		/// with a place to store it. The guid to preselect is applied later, in Load.
		/// </summary>
		public ManageAgentBehaviors(string settingName, int behaviorType, string guidToSelect)
            : this(!string.IsNullOrEmpty(settingName), behaviorType)
        {
            _settingName = settingName;
            _guidToSelect = guidToSelect;
        }

        /// <summary>
        /// Runs after the main constructor and sets the list's MultiSelect. AllowMultiSelect, which
        /// decides how OK is enabled, stays false unless a caller sets it as well.
        /// </summary>
        public ManageAgentBehaviors(bool showButton, int behaviorType, bool multiSelect)
            : this(showButton, behaviorType)
        {
            behaviorsList.MultiSelect = multiSelect;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are released only on an explicit Dispose and not on finalization. The
			// base class is always called.
			if( disposing )
			{
				if(components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManageAgentBehaviors));
            this.btnDelete = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.btnInsert = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonCopy = new System.Windows.Forms.Button();
            this.behaviorsList = new CyviVia.ManagementSuite.WinConsole.WinConsoleListView();
            this.SuspendLayout();
            // 
            // maximizeButton
            // 
            resources.ApplyResources(this.maximizeButton, "maximizeButton");
            this.maximizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2019;
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2019;
            // 
            // minimizeButton
            // 
            resources.ApplyResources(this.minimizeButton, "minimizeButton");
            this.minimizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2019;
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // btnInsert
            // 
            resources.ApplyResources(this.btnInsert, "btnInsert");
            this.btnInsert.Name = "btnInsert";
            this.btnInsert.Click += new System.EventHandler(this.btnInsert_Click);
            // 
            // btnEdit
            // 
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Name = "buttonClose";
            // 
            // buttonCopy
            // 
            resources.ApplyResources(this.buttonCopy, "buttonCopy");
            this.buttonCopy.Name = "buttonCopy";
            this.buttonCopy.Click += new System.EventHandler(this.buttonCopy_Click);
            // 
            // behaviorsList
            // 
            this.behaviorsList.AcceptsKeyboardInput = true;
            this.behaviorsList.AllowDrop = true;
            resources.ApplyResources(this.behaviorsList, "behaviorsList");
            this.behaviorsList.CanDiscover = false;
            this.behaviorsList.CanKeyboardPaste = true;
            this.behaviorsList.ColumnSorting = true;
            this.behaviorsList.DataMember = null;
            this.behaviorsList.DataSource = null;
            this.behaviorsList.DoSearch = false;
            this.behaviorsList.FullRowSelect = true;
            this.behaviorsList.HeaderImageList = null;
            this.behaviorsList.HideContextMenu = false;
            this.behaviorsList.HideSelection = false;
            this.behaviorsList.IsAgentList = false;
            this.behaviorsList.LabelEdit = true;
            this.behaviorsList.Name = "behaviorsList";
            this.behaviorsList.SearchColumn = 0;
            this.behaviorsList.SearchCriteria = null;
            this.behaviorsList.ShowAllOnEmptySearch = true;
            this.behaviorsList.ShowAllOnEmptySearchEnabled = false;
            this.behaviorsList.SortAscending = true;
            this.behaviorsList.SortColumn = 0;
            this.behaviorsList.SortColumnColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(245)))), ((int)(((byte)(245)))));
            this.behaviorsList.TreeView = null;
            this.behaviorsList.UseCompatibleStateImageBehavior = false;
            this.behaviorsList.View = System.Windows.Forms.View.Details;
            this.behaviorsList.SelectedIndexChanged += new System.EventHandler(this.behaviorsList_SelectedIndexChanged);
            // 
            // ManageAgentBehaviors
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonClose;
            this.Controls.Add(this.behaviorsList);
            this.Controls.Add(this.buttonCopy);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.btnInsert);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.buttonHelp);
            this.ForeColor = System.Drawing.Color.White;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ManageAgentBehaviors";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2019;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ManageAgentBehaviors_Closing);
            this.Load += new System.EventHandler(this.ManageAgentBehaviors_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ManageAgentBehaviors_HelpRequested);
            this.Controls.SetChildIndex(this.buttonHelp, 0);
            this.Controls.SetChildIndex(this.btnDelete, 0);
            this.Controls.SetChildIndex(this.btnInsert, 0);
            this.Controls.SetChildIndex(this.btnEdit, 0);
            this.Controls.SetChildIndex(this.btnOK, 0);
            this.Controls.SetChildIndex(this.buttonClose, 0);
            this.Controls.SetChildIndex(this.buttonCopy, 0);
            this.Controls.SetChildIndex(this.behaviorsList, 0);
            this.Controls.SetChildIndex(this.maximizeButton, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.minimizeButton, 0);
            this.ResumeLayout(false);

		}
		#endregion

		#region Form event handlers

		/// <summary>
		/// Loading the form.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ManageAgentBehaviors_Load(object sender, System.EventArgs e)
		{
            // determining which parent node to use is usually going to be determined by DVM type / behavior type. 
            switch ((BehaviorTypeEnum) _behaviorType)
            {
                // Each dedicated node type is built with false and -1. Insert, edit, copy, delete
                // and help switch over the same types again, so adding a type means extending each
                // of those switches.
                case BehaviorTypeEnum.PatchAntiVirus:
                    parent = new AntiVirusNode(false, -1);
                    break;
                case BehaviorTypeEnum.CustomVariablesOverride:
                    parent = new CustomVariablesOverrideNode(false, -1);
                    break;
                case BehaviorTypeEnum.PatchScanAndRepair:
                    parent = new ScanAndRepairNode(false, -1);
                    break;
				case BehaviorTypeEnum.Compliance:
					parent = new ComplianceNode(false, -1);
					break;
				case BehaviorTypeEnum.PatchHips:
					parent = new CyviVia.ManagementSuite.PatchManagement.Hips.HipsBehaviors.HipsNode(false, -1);
					break;
				case BehaviorTypeEnum.Firewall:
					parent = new FirewallNode(false, -1);
					break;
				case BehaviorTypeEnum.EndpointSecurity:
					parent = new CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity.EndpointSecurityNode(false, -1);
					break;
				case BehaviorTypeEnum.DeviceControl:
					parent = new CyviVia.ManagementSuite.PatchManagement.DeviceControl.Settings.DeviceControlNode(false, -1);
					break;
				case BehaviorTypeEnum.LDFirewall:
					parent = new CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.CyviViaFirewall.CyviViaFirewallNode(false, -1);
					break;
				case BehaviorTypeEnum.TrustedFileList:
					parent = new CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.TrustedFileList.TrustedFileListNode(false, -1);
					break;
				default:
                    // Types without a dedicated node get a generic node wrapped around their
                    // provider.
                    IAgentSettingsProvider provider = CyviVia.ManagementSuite.PatchManagement.AgentBehaviors.AgentSettingsFactory.GetProvider(_behaviorType);
                    if (provider != null)
                        parent = new DynamicSettingsChildNode(false, -1, provider);
					break;
			}

            // Linking the node and the list in both directions lets the node fill and refresh this
            // list, and lets the list resolve the node for its items.
            parent.ListView = behaviorsList;

            behaviorsList.SelectedTreeNode = parent;

            // Columns are first created and then restored from the saved layout.
            // ManageAgentBehaviors_Closing writes them back through SaveColumns.
            parent.InitializeColumns(behaviorsList);
            parent.RestoreColumns(behaviorsList);

            // The shared view image list supplies the small icons that the node's items refer to.
            ImageList viewImageList = PatchManagement.PatchForm.LoadViewImageList();
            this.behaviorsList.SmallImageList = viewImageList;

            // set the datasource after all the columns have been set up
			this.behaviorsList.DataSource = parent.ListItems;

            // With no target guid the first item is selected. Otherwise the loop selects the first
            // settings node whose Guid equals the target in a case-sensitive comparison, and if no
            // item matches, nothing is selected.
            if (string.IsNullOrEmpty(_guidToSelect))
                behaviorsList.SelectFirstListItem();

            else
                // find the item with the specified guid
                foreach(WinConsoleListViewItem item in behaviorsList.Items)
                {
                    // Items whose tree node is not a SettingsTipNode are passed over.
                    if ((item.TreeNode is SettingsTipNode)
                        && (item.TreeNode is SettingsTipNode)
                        && string.Compare(((SettingsTipNode) item.TreeNode).Guid, _guidToSelect) == 0)
                    {
                        // Stopping at the first match leaves a single item selected even if guids
                        // repeat.
                        item.Selected = true;
						break;
                    }
                }
		}

		/// <summary>
		/// Generic call to add a new behavior to the list.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnInsert_Click(object sender, System.EventArgs e)
		{
            // Declared outside the branches because the closing loop uses its Guid to select the
            // new item.
            AgentBehavior newbehavior = null;
            // Stays None unless a form's dialog result is stored into it. The node-driven types
            // and the AgentBehaviorForm types therefore skip the Refresh at the end of this
            // branch.
            DialogResult result = DialogResult.None;

            IAgentSettingsProvider provider = CyviVia.ManagementSuite.PatchManagement.AgentBehaviors.AgentSettingsFactory.GetProvider(_behaviorType);
            // Provider path: the provider creates and edits the behavior. Only when its edit
            // succeeds is the node refreshed, with the new behavior passed in.
            if (provider != null)
            {
                newbehavior = provider.GetNewBehavior();
                if (provider.EditBehavior(newbehavior))
                    parent.Refresh(true, newbehavior);
            }
            else
            {
                newbehavior = AgentBehavior.GetNewBehavior(_behaviorType);

                switch ((BehaviorTypeEnum)_behaviorType)
                {
                    // The form gets the parent node, the new behavior and true, and it opens on
                    // the panel chosen through StartPanel.
                    case BehaviorTypeEnum.PatchScanAndRepair:
                    case BehaviorTypeEnum.Compliance:
                        AgentBehaviorForm abform = new AgentBehaviorForm(parent, newbehavior, true);
                        abform.StartPanel = this.startPanel;
                        abform.ShowDialog();
                        break;

                    case BehaviorTypeEnum.PatchAntiVirus:
                        CyviVia.ManagementSuite.PatchManagement.Antivirus.AntivirusTypeForm typeForm
                            = new CyviVia.ManagementSuite.PatchManagement.Antivirus.AntivirusTypeForm();
                        // When the type form already reports Windows, the settings form opens at
                        // once without the type form being shown. Otherwise the type form is
                        // shown, and the settings form opens only if it returns OK.
                        if (AgentBehavior.AntivirusSettingsOSType.Windows == typeForm.antivirusSettingsOSType)
                        {
                            AntivirusSettingsForm avForm = new AntivirusSettingsForm(parent, newbehavior);
                            result = avForm.ShowDialog();
                        }
                        else if (DialogResult.OK == typeForm.ShowDialog())
                        {
                            AntivirusSettingsForm avForm = new AntivirusSettingsForm(parent, newbehavior);
                            result = avForm.ShowDialog();
                        }
                        break;

                    case BehaviorTypeEnum.CustomVariablesOverride:
                        EditCustomVariablesForm cvForm = new EditCustomVariablesForm(parent, newbehavior);
                        result = cvForm.ShowDialog();
                        break;

					// These node types run their own creation from the new behavior. Nothing here
					// stores a result, so the Refresh below does not run for them.
					case BehaviorTypeEnum.PatchHips:
						((CyviVia.ManagementSuite.PatchManagement.Hips.HipsBehaviors.HipsNode)parent).NewConfiguration();
						break;

					case BehaviorTypeEnum.Firewall:
						CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration.FirewallTypeForm typeFirewallForm = new FirewallTypeForm();
						if (DialogResult.OK == typeFirewallForm.ShowDialog())
						{
							// Any choice other than Windows is stored as Windows6.
							// LoadBehaviorDefaults runs only after OSType has been set.
							if (AgentBehavior.FirewallType.Windows == typeFirewallForm.FirewallConfigurationType)
							{
								newbehavior.OSType = AgentBehavior.FirewallType.Windows.ToString();
							}
							else
							{
								newbehavior.OSType = AgentBehavior.FirewallType.Windows6.ToString();
							}

							newbehavior.LoadBehaviorDefaults();
							CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration.FirewallSettingsForm fwForm = new FirewallSettingsForm(parent, newbehavior);
							result = fwForm.ShowDialog();
						}
						break;

					case BehaviorTypeEnum.EndpointSecurity:
						((CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity.EndpointSecurityNode)parent).NewConfiguration((CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.EndpointSecurity) newbehavior);
						break;

					case BehaviorTypeEnum.DeviceControl:
						((CyviVia.ManagementSuite.PatchManagement.DeviceControl.Settings.DeviceControlNode)parent).NewConfiguration((CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.DeviceControl)newbehavior);
						break;	

					case BehaviorTypeEnum.LDFirewall:
						((CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.CyviViaFirewall.CyviViaFirewallNode)parent).NewConfiguration((CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.CyviViaFirewall)newbehavior);
						break;	

					case BehaviorTypeEnum.TrustedFileList:
						((CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.TrustedFileList.TrustedFileListNode)parent).NewConfiguration((CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.TrustedFileList)newbehavior);
						break;	
				}

                // Only the form-based types that return OK get a refresh through this path.
                if (DialogResult.OK == result)
                    parent.Refresh();
            }


			// highlight the newly created item
			foreach (ListViewItem item in behaviorsList.Items)
			{
				// Selects the list item whose text equals the new guid and clears every other
				// selection. If no item matches, the list is left with nothing selected.
				if (item.Text == newbehavior.Guid)
					item.Selected = true;
				else
					item.Selected = false;
			}
		}

		/// <summary>
		/// Removes a behavior from the list.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			string sTitle = PatchResources.GetString("AgentSettings.Title");
			// Referenced configuration types skip this prompt. For every other type, answering No
			// ends the delete before anything changes.
			if (!IsReferencedConfiguration && DialogResult.Yes != StyledMessageBox.Show(PatchResources.GetString("MessageText.BehaviorConfirmDelete"), sTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1))
				return;

			// first collect all behavior selected for deletion, then remove them without messing with the collection of selected listviewitems
			System.Collections.ArrayList behaviors = new System.Collections.ArrayList();
			// Each selected item is checked on its own. A refused item shows its own error, and
			// the remaining items still go on to deletion.
			for (int i = 0; i < behaviorsList.SelectedItems.Count; ++i)
			{
				AgentBehavior ab = null;
				bool canDelete = false;
				SettingsTipNode node = behaviorsList.SelectedItems[i].TreeNode as SettingsTipNode;
				ab = node.MyAgentBehavior;
				canDelete = node.CanDelete;

				if (ab != null)
				{
					List<string> inUseList = new List<string>();
					// Checks run in this order: the default behavior, then ExportableReadOnly,
					// then the node's CanDelete, then use by other configurations for referenced
					// types. Each item gets at most one message.
					if (ab.Default)
					{
						StyledMessageBox.Show(string.Format(PatchResources.GetString("MessageText.BehaviorNoDeleteDefault"), ab.Name), sTitle, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
					}
					else if (ab.ExportableReadOnly)
					{
						StyledMessageBox.Show(string.Format(PatchResources.GetString("MessageText.CantDeleteSyncTarget"), ab.Name), sTitle, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
					}
					else if (!canDelete)
					{
						StyledMessageBox.Show(string.Format(PatchResources.GetString("MessageText.NoRightsToDeleteBehavior"), ab.Name), sTitle, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
					}
					else if ((IsReferencedConfiguration) && ((CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.SecurityConfiguration) ab).IsInUse(ref inUseList))
					{
						// For referenced types IsInUse fills inUseList with the configurations
						// that use this one, and the error lists them one per line.
						StyledMessageBox.Show(string.Format(PatchResources.GetString("MessageText.DeleteErrorBehaviorInUse"), ab.Name, string.Join("\r\n", inUseList.ToArray())), sTitle, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
					}
					else
					{
						behaviors.Add(ab);
					}
				}
			}

			// Deletion happens only after every item has been checked, so a refused item never
			// stops the others.
			foreach (AgentBehavior ab in behaviors)
				ab.Delete();

			// The dialog's own node is refreshed first. Then, when the static NodeInstance of the
			// same node type exists, it is refreshed too, so it also drops the deleted items.
			parent.Refresh();
            switch ((BehaviorTypeEnum)_behaviorType)
            {
                case BehaviorTypeEnum.PatchScanAndRepair:
                    if (ScanAndRepairNode.NodeInstance != null)
                        ScanAndRepairNode.NodeInstance.Refresh();
					break;
				case BehaviorTypeEnum.Compliance:
					if (ComplianceNode.NodeInstance != null)
						ComplianceNode.NodeInstance.Refresh();
					break;
				case BehaviorTypeEnum.CustomVariablesOverride:
					if (CustomVariablesOverrideNode.NodeInstance != null)
						CustomVariablesOverrideNode.NodeInstance.Refresh();
					break;
				case BehaviorTypeEnum.PatchHips:
					if (CyviVia.ManagementSuite.PatchManagement.Hips.HipsBehaviors.HipsNode.NodeInstance != null)
						CyviVia.ManagementSuite.PatchManagement.Hips.HipsBehaviors.HipsNode.NodeInstance.Refresh();
					break;
				case BehaviorTypeEnum.Firewall:
					if (FirewallNode.NodeInstance != null)
						FirewallNode.NodeInstance.Refresh();
					break;
				case BehaviorTypeEnum.EndpointSecurity:
					if (CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity.EndpointSecurityNode.NodeInstance != null)
						CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity.EndpointSecurityNode.NodeInstance.Refresh();
					break;
				case BehaviorTypeEnum.DeviceControl:
					if (CyviVia.ManagementSuite.PatchManagement.DeviceControl.Settings.DeviceControlNode.NodeInstance != null)
						CyviVia.ManagementSuite.PatchManagement.DeviceControl.Settings.DeviceControlNode.NodeInstance.Refresh();
					break;
				case BehaviorTypeEnum.LDFirewall:
					if (CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.CyviViaFirewall.CyviViaFirewallNode.NodeInstance != null)
						CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.CyviViaFirewall.CyviViaFirewallNode.NodeInstance.Refresh();
					break;
				case BehaviorTypeEnum.TrustedFileList:
					if (CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.TrustedFileList.TrustedFileListNode.NodeInstance != null)
						CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.TrustedFileList.TrustedFileListNode.NodeInstance.Refresh();
					break;
			}

            // A new selection is made only when items remain.
            if (behaviorsList.Items.Count > 0)
			    behaviorsList.SelectFirstListItem();
		}

		/// <summary>
		/// Generic call to edit a behavior.
		/// </summary>
		/// <param name="ab"></param>
		public static DialogResult EditBehavior(BehaviorType ab)
		{
			// Public entry that passes no tree node and the General panel. With a null node,
			// scan-and-repair and compliance get their edit flag from a rights check, and the
			// node-driven types build a node of their own.
			return EditBehavior(null, ab, AgentBehaviorForm.Panels.General);
		}
		/// <summary>
		/// Edits one behavior through its provider when one is registered and otherwise through the
		/// form or node for its type. The provider path returns OK or Cancel, and the other types
		/// return their dialog or node result. A type matching no case returns OK without showing
		/// anything.
		/// </summary>
		internal static DialogResult EditBehavior(SettingsChildNode alternateTreeViewParent, BehaviorType behaviorType, AgentBehaviorForm.Panels startPanel)
		{
			AgentBehavior ab = (AgentBehavior)behaviorType;
			DialogResult result = DialogResult.OK;

            IAgentSettingsProvider provider = CyviVia.ManagementSuite.PatchManagement.AgentBehaviors.AgentSettingsFactory.GetProvider(ab.BehaviorType);
			if (provider != null)
			{
				bool edit = provider.EditBehavior(ab);
                if (edit)
                {
                    // On a successful provider edit the given node is refreshed with the behavior.
                    // With a null node only the outcome is reported.
                    if (alternateTreeViewParent != null)
                        alternateTreeViewParent.Refresh(false, ab);
                    
                    return DialogResult.OK;
                }
                else
                    return DialogResult.Cancel;
            }

			switch ((BehaviorTypeEnum)(ab.BehaviorType))
			{
				case BehaviorTypeEnum.PatchScanAndRepair:
				case BehaviorTypeEnum.Compliance:
					AgentBehaviorForm sabform = null;
                    if (alternateTreeViewParent != null)
                        sabform = new AgentBehaviorForm(alternateTreeViewParent, ab, alternateTreeViewParent.HasEditRights);
                    else
					{
						// The second slot holds the scan-and-repair or the compliance manage
						// right, chosen by the behavior's own type, and CheckRights on the array
						// decides whether the form may edit.
						DALSALORRights[] rights = new DALSALORRights[2];
						rights[1] = (ab.BehaviorType)== (int)BehaviorTypeEnum.PatchScanAndRepair
							?DALSALORRights.PatchManageScanRepair:DALSALORRights.PatchManageCompliance;
						bool canEdit = ResolutionFactory.CheckRights(rights);
                        // The node is null on this path, so the form receives only the computed
                        // edit flag.
                        sabform = new AgentBehaviorForm(alternateTreeViewParent, ab, canEdit);
					}

					sabform.StartPanel = startPanel;
					result = sabform.ShowDialog();
					break;

				case BehaviorTypeEnum.PatchAntiVirus:
					AntivirusSettingsForm avForm = new AntivirusSettingsForm(alternateTreeViewParent, ab);
					result = avForm.ShowDialog();
					break;

				case BehaviorTypeEnum.CustomVariablesOverride:
					EditCustomVariablesForm cvForm = new EditCustomVariablesForm(alternateTreeViewParent, ab);
					result = cvForm.ShowDialog();
					break;

				case BehaviorTypeEnum.PatchHips:
					// When no node of the matching type was passed, a new one built with -1
					// handles the edit, so this type also works from the public overload. The
					// EndpointSecurity, DeviceControl, LDFirewall and TrustedFileList cases follow
					// the same pattern.
					CyviVia.ManagementSuite.PatchManagement.Hips.HipsBehaviors.HipsNode hipsNode = alternateTreeViewParent as CyviVia.ManagementSuite.PatchManagement.Hips.HipsBehaviors.HipsNode;
					if (hipsNode == null)
						hipsNode = new CyviVia.ManagementSuite.PatchManagement.Hips.HipsBehaviors.HipsNode( - 1);
					result = hipsNode.EditConfiguration((CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.HipsState)ab);
					break;

				case BehaviorTypeEnum.Firewall:
					FirewallSettingsForm firewallForm = new FirewallSettingsForm(alternateTreeViewParent, ab);
					result = firewallForm.ShowDialog();
					break;

				// The dialog is shown only when Init succeeds for the behavior's name. Otherwise
				// result stays OK even though nothing was shown.
				case BehaviorTypeEnum.PatchManagedSwitch:
					Lta8021xSettings dlg = new Lta8021xSettings(ab);
					if (dlg.Init(ab.Name))
						result = dlg.ShowDialog();
					break;

				case BehaviorTypeEnum.EndpointSecurity:
					CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity.EndpointSecurityNode eSecNode = alternateTreeViewParent as CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity.EndpointSecurityNode;
					if (eSecNode == null)
						eSecNode = new CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity.EndpointSecurityNode(-1);
					result = eSecNode.EditConfiguration((CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.EndpointSecurity) ab);
					break;

				case BehaviorTypeEnum.DeviceControl:
					CyviVia.ManagementSuite.PatchManagement.DeviceControl.Settings.DeviceControlNode dcNode = alternateTreeViewParent as CyviVia.ManagementSuite.PatchManagement.DeviceControl.Settings.DeviceControlNode;
					if (dcNode == null)
						dcNode = new CyviVia.ManagementSuite.PatchManagement.DeviceControl.Settings.DeviceControlNode(-1);
					result = dcNode.EditConfiguration((CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.DeviceControl) ab);
					break;

				case BehaviorTypeEnum.LDFirewall:
					CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.CyviViaFirewall.CyviViaFirewallNode ldfwNode = alternateTreeViewParent as CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.CyviViaFirewall.CyviViaFirewallNode;
					if (ldfwNode == null)
						ldfwNode = new CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.CyviViaFirewall.CyviViaFirewallNode(-1);
					result = ldfwNode.EditConfiguration((CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.CyviViaFirewall) ab);
					break;

				case BehaviorTypeEnum.TrustedFileList:
					CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.TrustedFileList.TrustedFileListNode tflNode = alternateTreeViewParent as CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.TrustedFileList.TrustedFileListNode;
					if (tflNode == null)
						tflNode = new CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.TrustedFileList.TrustedFileListNode(-1);
					result = tflNode.EditConfiguration((CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.TrustedFileList) ab);
					break;
			}
			return result;
		}

		private void btnEdit_Click(object sender, System.EventArgs e)
		{
			// Edit works only on the first selected item. With nothing selected it does nothing,
			// and the result of EditBehavior is not used.
			if( behaviorsList.SelectedIndices.Count < 1 )
				return;

			AgentBehavior ab = (behaviorsList.SelectedItems[0].TreeNode as SettingsTipNode).MyAgentBehavior;
			// Passes this dialog's node and startPanel, so the edit refreshes this list and opens
			// on the configured panel.
			EditBehavior(parent, ab, startPanel);
		}

		/// <summary>
		/// Maps the Insert and Delete keys onto the button handlers, passing null for sender and
		/// event arguments, which those handlers never read.
		/// </summary>
		private void listBehaviors_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if( e.KeyCode == Keys.Insert )
			{
				btnInsert_Click(null, null);
				e.Handled = true;
			}

			if( e.KeyCode == Keys.Delete )
			{
				btnDelete_Click(null, null);
				e.Handled = true;
			}
		}

		/// <summary>
		/// A provider's own help comes first. Otherwise the security-related types share one topic,
		/// custom variables has its own, and every other type, including scan-and-repair and
		/// compliance, gets the default topic.
		/// </summary>
		private void ShowHelp()
		{
            IAgentSettingsProvider provider = CyviVia.ManagementSuite.PatchManagement.AgentBehaviors.AgentSettingsFactory.GetProvider(_behaviorType);
            if (provider != null)
            {
                provider.ShowManageBehaviorsHelp();
                return;
            }

            HelpIDs topic;
            switch ((BehaviorTypeEnum)_behaviorType)
            {
                case BehaviorTypeEnum.PatchAntiVirus:
				case BehaviorTypeEnum.PatchHips:
				case BehaviorTypeEnum.Firewall:
				case BehaviorTypeEnum.EndpointSecurity:
				case BehaviorTypeEnum.DeviceControl:
				case BehaviorTypeEnum.LDFirewall:
				case BehaviorTypeEnum.TrustedFileList:
					topic = HelpIDs.PatchAgentBehaviors;
					break;
				case BehaviorTypeEnum.CustomVariablesOverride:
					topic = HelpIDs.set7636;
					break;
				default:
					topic = HelpIDs.ws7613;
					break;
			}
			HelpApi.Help.ShowHelp(topic);
		}

		private void buttonHelp_Click(object sender, System.EventArgs e)
		{
			ShowHelp();
		}

		/// <summary>
		/// Marking the event handled keeps the help request from passing on to parent controls once
		/// this dialog's topic has opened.
		/// </summary>
		private void ManageAgentBehaviors_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			ShowHelp();
			hlpevent.Handled = true;
		}

		/// <summary>
		/// OK button was clicked.  If building an agent configuration, ensure it has been assigned to a scan group.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
            // This applies only when scan-group selection is required and the type is
            // scan-and-repair. The chosen configuration must then be found and must have a
            // non-empty group value.
            if (_onlyAllowScanGroupSelection && _behaviorType == (int)BehaviorTypeEnum.PatchScanAndRepair)
            {
                // The guid comes from the first selected item, or is the string -1 when nothing is
                // selected. A lookup that finds nothing is refused like an empty group.
                AgentBehavior scanconf = AgentBehavior.FindWithGuid(_behaviorType, this.SelectedAgentBehaviorGuid);
                if (scanconf == null || string.IsNullOrEmpty(scanconf.GetValue("group")))
                {
                    StyledMessageBox.Show(PatchResources.GetString("MessageBox.AgentConfigurationMustUseCustomGroup"), PatchResources.GetString("Patch.PatchManager"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                    // Setting None cancels the close that btnOK's own DialogResult of OK would
                    // otherwise cause, so the user can pick another item.
                    this.DialogResult = DialogResult.None;
					return;//prevent the closing of this form
				}
            }

            // Only the first selected guid is stored, even when multiple selection is on.
            if (_settingName != null && _settingName.Length > 0)
                PatchSettings.SetStringValue(_settingName, this.SelectedAgentBehaviorGuid);
		}

        /// <summary>
        /// Responds to user request to copy a behavior.
        /// </summary>
        /// <param name="sender">Addressee.</param>
        /// <param name="e">Contains event parameters.</param>
        private void buttonCopy_Click(object sender, System.EventArgs e)
        {
            // Copy needs a selection and works on the first selected item. The editors always
            // receive a copy made with MakeCopy, never the listed object.
            if( behaviorsList.SelectedItems.Count < 1 )
				return;

			// need to always get a fresh object because we're going to modify it
			AgentBehavior ab = null;
			SettingsTipNode node = null;

			node = behaviorsList.SelectedItems[0].TreeNode as SettingsTipNode;
			ab = node.MyAgentBehavior;

            IAgentSettingsProvider provider = CyviVia.ManagementSuite.PatchManagement.AgentBehaviors.AgentSettingsFactory.GetProvider(_behaviorType);
            if (provider != null)
            {
                // Provider path: the copy is edited, and only on success is the node refreshed
                // with it.
                ab = (AgentBehavior)ab.MakeCopy();
                if (provider.EditBehavior(ab))
                    parent.Refresh(true, ab);
                return;
            }

            switch ((BehaviorTypeEnum)_behaviorType)
            {
                case BehaviorTypeEnum.PatchScanAndRepair:
                case BehaviorTypeEnum.Compliance:
                    // The copy opens in the same AgentBehaviorForm used for inserts and starts on
                    // startPanel.
                    AgentBehaviorForm abform = new AgentBehaviorForm(parent, (AgentBehavior)ab.MakeCopy(), provider == null || provider.HasEditRights);
                    abform.StartPanel = this.startPanel;
                    abform.ShowDialog();
                    return;

                case BehaviorTypeEnum.PatchAntiVirus:
                    AntivirusSettingsForm avForm = new AntivirusSettingsForm(parent, (AgentBehavior)ab.MakeCopy());
                    avForm.ShowDialog();
                    return;

                case BehaviorTypeEnum.CustomVariablesOverride:
                    EditCustomVariablesForm cvForm = new EditCustomVariablesForm(parent, (AgentBehavior)ab.MakeCopy());
                    cvForm.ShowDialog();
                    return;

                // For node-driven types the node's EditConfiguration handles the copy, and its
                // result is not used here.
                case BehaviorTypeEnum.EndpointSecurity:
                    CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.EndpointSecurity eSec = (CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.EndpointSecurity)(node.MyAgentBehavior.MakeCopy());
                    ((CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity.EndpointSecurityNode)parent).EditConfiguration(eSec);
                    break;

                case BehaviorTypeEnum.PatchHips:
					CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.HipsState hipsState = (CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.HipsState)(node.MyAgentBehavior.MakeCopy());
					((CyviVia.ManagementSuite.PatchManagement.Hips.HipsBehaviors.HipsNode)parent).EditConfiguration(hipsState);
                    break;

                case BehaviorTypeEnum.Firewall:
                    CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration.FirewallSettingsForm FirewallForm = new FirewallSettingsForm(parent, (AgentBehavior)ab.MakeCopy());
                    FirewallForm.ShowDialog();
                    return;
                    
                case BehaviorTypeEnum.DeviceControl:
                    CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.DeviceControl dc = (CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.DeviceControl)(node.MyAgentBehavior.MakeCopy());
                    ((CyviVia.ManagementSuite.PatchManagement.DeviceControl.Settings.DeviceControlNode)parent).EditConfiguration(dc);
                    break;
					
                case BehaviorTypeEnum.LDFirewall:
					CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.CyviViaFirewall ldfw = (CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.CyviViaFirewall)(node.MyAgentBehavior.MakeCopy());
					((CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.CyviViaFirewall.CyviViaFirewallNode)parent).EditConfiguration(ldfw);
					break;

				case BehaviorTypeEnum.TrustedFileList:
					CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.TrustedFileList tfl = (CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.TrustedFileList)(node.MyAgentBehavior.MakeCopy());
					((CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.TrustedFileList.TrustedFileListNode)parent).EditConfiguration(tfl);
					break;
			}
        }

		/// <summary>
		/// Rebuilds the button states from the current selection. OK needs exactly one item, or at
		/// least one when AllowMultiSelect is set. Edit needs exactly one item. Copy needs exactly
		/// one editable item plus the insert right, and Delete needs at least one item with no
		/// read-only item among them.
		/// </summary>
		private void behaviorsList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int selectionCount = behaviorsList.SelectedIndices.Count;
			bool selectedItemReadOnly = false;

            if(!AllowMultiSelect)
				btnOK.Enabled = selectionCount == 1;
            else
                btnOK.Enabled = selectionCount > 0;

			btnEdit.Enabled = selectionCount == 1;

			// The flag can end up true only through an item the user cannot edit, because the loop
			// stops there. Items without a behavior leave the flag unchanged.
			for (int i = 0; i < behaviorsList.SelectedItems.Count; ++i)
			{
				AgentBehavior ab = null;
				SettingsTipNode node = behaviorsList.SelectedItems[i].TreeNode as SettingsTipNode;

				ab = node.MyAgentBehavior;

				if (ab != null)
				{
					// For example, with two items where the first is editable and the second is
					// not, the flag is false after the first item, becomes true on the second and
					// stays true.
					selectedItemReadOnly = !ab.UserHasEditRight();

					if (selectedItemReadOnly) break;
				}
			}

			buttonCopy.Enabled = _userCanInsert && !selectedItemReadOnly && selectionCount == 1;
			btnDelete.Enabled = !selectedItemReadOnly && selectionCount >= 1;
		}

		private void ManageAgentBehaviors_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Saves the layout that Load restored, whichever way the dialog closes.
			parent.SaveColumns();
		}

		#endregion

		/// <summary>
		/// Guid of the first selected behavior, or the string -1 when nothing is selected.
		/// btnOK_Click uses it both for the group check and for the stored setting.
		/// </summary>
		public string SelectedAgentBehaviorGuid
		{
			get
			{
                if (this.behaviorsList.SelectedIndices.Count < 1)
                    return "-1";

                SettingsTipNode item = this.behaviorsList.SelectedItems[0].TreeNode as SettingsTipNode;
                return item.MyAgentBehavior.Guid;
            }
        }

		/// <summary>
		/// Collects the text of each selected item, which the insert handler treats as the guid.
		/// Returns null rather than an empty list when nothing is selected, so callers must check
		/// for null.
		/// </summary>
		public List<string> SelectedAgentBehaviorGuids
		{
			get
			{
				List<string> selectionList = new List<string>();

				if (this.behaviorsList.SelectedIndices.Count < 1)
					return null;
				
				foreach (ListViewItem item in behaviorsList.SelectedItems)
				{
					selectionList.Add(item.Text);
				}
				return selectionList;
			}
		}
	}
}
