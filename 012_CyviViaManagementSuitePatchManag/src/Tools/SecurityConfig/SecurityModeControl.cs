/*
 * Holds two pieces of the security settings UI. SecurityModeControl lets the user pick one of
 * three protection modes with radio buttons. Its handlers re-evaluate which automatic-mode day
 * options are enabled and rewrite a red warning with the total day count whenever a mode, check
 * box or day value changes. SecuritySettingsNode is a tree node for one owner ID. When first
 * expanded it builds a fixed list of settings child nodes plus one node per settings provider. Its
 * export, import, rights and drag-drop answers are derived from those children.
 * SecuritySettingsRootNode creates one such node for the current user, each team, public settings
 * and all settings.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig
{
	public class SecurityModeControl : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// These controls are public so a host can read or set them directly as well as through the
		/// properties below.
		/// </summary>
		public System.Windows.Forms.RadioButton radioButtonLogMode;
		public System.Windows.Forms.RadioButton radioButtonLearnMode;
		public System.Windows.Forms.RadioButton radioButtonAutoMode;
		private System.Windows.Forms.Label labelAutoMode;
		private System.Windows.Forms.Label labelLearnMode;
		private System.Windows.Forms.Label labelLogMode;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label labelWarning;
		private System.Windows.Forms.Label labelLogDays;
		private System.Windows.Forms.Label labelLearnDays;
		public System.Windows.Forms.CheckBox checkBoxAutoLog;
		public System.Windows.Forms.CheckBox checkBoxAutoLearn;
		public System.Windows.Forms.NumericUpDown numericUpDownLogDays;
		public System.Windows.Forms.NumericUpDown numericUpDownLearnDays;

		public SecurityModeControl()
		{
			// No handler has run for the state InitializeComponent leaves behind, so enablement
			// and the warning are synchronized explicitly afterwards.
			InitializeComponent();
			
			EnableAutoModeOptions();
			ShowAutoModeWarning();
		}

		public CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.SecurityConfiguration.ProtectionMode SelectedMode
		{
			// Learn is checked first, then Log. Anything else, including no button checked, reads
			// as Automatic.
			get
			{
				if(radioButtonLearnMode.Checked)
					return CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.SecurityConfiguration.ProtectionMode.Learn;
				else if(radioButtonLogMode.Checked)
					return CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.SecurityConfiguration.ProtectionMode.Log;
				else
					return CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.SecurityConfiguration.ProtectionMode.Automatic;
			}
			set
			{
				// Any value other than Learn or Log selects the automatic button. Checking one
				// radio button unchecks its siblings, and the automatic button's CheckedChanged
				// then refreshes the options and warning.
				switch(value)
				{
					case CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.SecurityConfiguration.ProtectionMode.Learn:
						radioButtonLearnMode.Checked = true;
						break;
					case CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.SecurityConfiguration.ProtectionMode.Log:
						radioButtonLogMode.Checked = true;
						break;
					default:
						radioButtonAutoMode.Checked = true;
						break;
				}
			}
		}

		public bool UseAutoLearnDays
		{
			get { return this.checkBoxAutoLearn.Checked; }
			set { this.checkBoxAutoLearn.Checked = value; }
		}

		public bool UseAutoLogDays
		{
			get { return this.checkBoxAutoLog.Checked; }
			set { this.checkBoxAutoLog.Checked = value; }
		}

		/// <summary>
		/// The getter truncates the control's decimal to int. The setter throws
		/// ArgumentOutOfRangeException for values outside the control's range, whose Minimum is 1.
		/// </summary>
		public int AutoLearnDays
		{
			get { return (int)this.numericUpDownLearnDays.Value; }
			set { this.numericUpDownLearnDays.Value = (decimal)value; }
		}

		public int AutoLogDays
		{
			get { return (int)this.numericUpDownLogDays.Value; }
			set { this.numericUpDownLogDays.Value = (decimal)value; }
		}

		/// <summary>
		/// A warning appears only in Automatic mode with at least one day option ticked. Only
		/// ticked options count toward the total; for example, learn 3 ticked and log 5 ticked
		/// gives 8, while log unticked gives 3. The total is formatted into the resource string.
		/// </summary>
		void ShowAutoModeWarning()
		{
			if((UseAutoLearnDays || UseAutoLogDays) && SelectedMode == CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.SecurityConfiguration.ProtectionMode.Automatic)
			{
				int totalDays = (UseAutoLearnDays ? AutoLearnDays : 0) + (UseAutoLogDays ? AutoLogDays : 0);
				this.labelWarning.Text = String.Format(CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("SecurityMode.AutoModeWarning"), totalDays.ToString());
			}
			else
			{
				this.labelWarning.Text = "";
			}
		}

		/// <summary>
		/// Each day counter is enabled only when automatic mode is selected and its own check box
		/// is ticked. The check boxes depend only on the mode.
		/// </summary>
		void EnableAutoModeOptions()
		{
			this.checkBoxAutoLearn.Enabled = radioButtonAutoMode.Checked;
			this.numericUpDownLearnDays.Enabled = radioButtonAutoMode.Checked && checkBoxAutoLearn.Checked;
			this.checkBoxAutoLog.Enabled = radioButtonAutoMode.Checked;
			this.numericUpDownLogDays.Enabled = radioButtonAutoMode.Checked && checkBoxAutoLog.Checked;
		}

		/// <summary>
		/// CheckedChanged fires both when this button gains and when it loses the check, so
		/// choosing Learn or Log also disables the automatic options.
		/// </summary>
		private void radioButtonAutoMode_CheckedChanged(object sender, EventArgs e)
		{
			EnableAutoModeOptions();
			ShowAutoModeWarning();
		}


		/// <summary>
		/// Only this option's counter needs updating here, because the check box's own enablement
		/// depends only on the mode.
		/// </summary>
		private void checkBoxAutoLearn_CheckedChanged(object sender, EventArgs e)
		{
			this.numericUpDownLearnDays.Enabled = radioButtonAutoMode.Checked && checkBoxAutoLearn.Checked;
			ShowAutoModeWarning();
		}

		private void checkBoxAutoLog_CheckedChanged(object sender, EventArgs e)
		{
			this.numericUpDownLogDays.Enabled = radioButtonAutoMode.Checked && checkBoxAutoLog.Checked;
			ShowAutoModeWarning();
		}

		/// <summary>
		/// Day changes only alter the total shown in the warning.
		/// </summary>
		private void numericUpDownLearnDays_ValueChanged(object sender, EventArgs e)
		{
			ShowAutoModeWarning();
		}

		private void numericUpDownLogDays_ValueChanged(object sender, EventArgs e)
		{
			ShowAutoModeWarning();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SecurityModeControl));
            this.radioButtonLogMode = new System.Windows.Forms.RadioButton();
            this.radioButtonLearnMode = new System.Windows.Forms.RadioButton();
            this.radioButtonAutoMode = new System.Windows.Forms.RadioButton();
            this.labelAutoMode = new System.Windows.Forms.Label();
            this.labelLearnMode = new System.Windows.Forms.Label();
            this.labelLogMode = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.labelWarning = new System.Windows.Forms.Label();
            this.labelLogDays = new System.Windows.Forms.Label();
            this.labelLearnDays = new System.Windows.Forms.Label();
            this.checkBoxAutoLog = new System.Windows.Forms.CheckBox();
            this.checkBoxAutoLearn = new System.Windows.Forms.CheckBox();
            this.numericUpDownLogDays = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownLearnDays = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLogDays)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLearnDays)).BeginInit();
            this.SuspendLayout();
            // 
            // radioButtonLogMode
            // 
            resources.ApplyResources(this.radioButtonLogMode, "radioButtonLogMode");
            this.radioButtonLogMode.Name = "radioButtonLogMode";
            this.radioButtonLogMode.TabStop = true;
            this.radioButtonLogMode.UseVisualStyleBackColor = true;
            // 
            // radioButtonLearnMode
            // 
            resources.ApplyResources(this.radioButtonLearnMode, "radioButtonLearnMode");
            this.radioButtonLearnMode.Name = "radioButtonLearnMode";
            this.radioButtonLearnMode.TabStop = true;
            this.radioButtonLearnMode.UseVisualStyleBackColor = true;
            // 
            // radioButtonAutoMode
            // 
            resources.ApplyResources(this.radioButtonAutoMode, "radioButtonAutoMode");
            this.radioButtonAutoMode.Name = "radioButtonAutoMode";
            this.radioButtonAutoMode.TabStop = true;
            this.radioButtonAutoMode.UseVisualStyleBackColor = true;
            this.radioButtonAutoMode.CheckedChanged += new System.EventHandler(this.radioButtonAutoMode_CheckedChanged);
            // 
            // labelAutoMode
            // 
            resources.ApplyResources(this.labelAutoMode, "labelAutoMode");
            this.labelAutoMode.Name = "labelAutoMode";
            // 
            // labelLearnMode
            // 
            resources.ApplyResources(this.labelLearnMode, "labelLearnMode");
            this.labelLearnMode.Name = "labelLearnMode";
            // 
            // labelLogMode
            // 
            resources.ApplyResources(this.labelLogMode, "labelLogMode");
            this.labelLogMode.Name = "labelLogMode";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // labelWarning
            // 
            this.labelWarning.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.labelWarning, "labelWarning");
            this.labelWarning.Name = "labelWarning";
            // 
            // labelLogDays
            // 
            resources.ApplyResources(this.labelLogDays, "labelLogDays");
            this.labelLogDays.Name = "labelLogDays";
            // 
            // labelLearnDays
            // 
            resources.ApplyResources(this.labelLearnDays, "labelLearnDays");
            this.labelLearnDays.Name = "labelLearnDays";
            // 
            // checkBoxAutoLog
            // 
            resources.ApplyResources(this.checkBoxAutoLog, "checkBoxAutoLog");
            this.checkBoxAutoLog.Name = "checkBoxAutoLog";
            this.checkBoxAutoLog.UseVisualStyleBackColor = true;
            this.checkBoxAutoLog.CheckedChanged += new System.EventHandler(this.checkBoxAutoLog_CheckedChanged);
            // 
            // checkBoxAutoLearn
            // 
            resources.ApplyResources(this.checkBoxAutoLearn, "checkBoxAutoLearn");
            this.checkBoxAutoLearn.Name = "checkBoxAutoLearn";
            this.checkBoxAutoLearn.UseVisualStyleBackColor = true;
            this.checkBoxAutoLearn.CheckedChanged += new System.EventHandler(this.checkBoxAutoLearn_CheckedChanged);
            // 
            // numericUpDownLogDays
            // 
            resources.ApplyResources(this.numericUpDownLogDays, "numericUpDownLogDays");
            this.numericUpDownLogDays.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownLogDays.Name = "numericUpDownLogDays";
            this.numericUpDownLogDays.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.numericUpDownLogDays.ValueChanged += new System.EventHandler(this.numericUpDownLogDays_ValueChanged);
            // 
            // numericUpDownLearnDays
            // 
            resources.ApplyResources(this.numericUpDownLearnDays, "numericUpDownLearnDays");
            this.numericUpDownLearnDays.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownLearnDays.Name = "numericUpDownLearnDays";
            this.numericUpDownLearnDays.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.numericUpDownLearnDays.ValueChanged += new System.EventHandler(this.numericUpDownLearnDays_ValueChanged);
            // 
            // SecurityModeControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelWarning);
            this.Controls.Add(this.labelLogDays);
            this.Controls.Add(this.labelLearnDays);
            this.Controls.Add(this.checkBoxAutoLog);
            this.Controls.Add(this.checkBoxAutoLearn);
            this.Controls.Add(this.numericUpDownLogDays);
            this.Controls.Add(this.numericUpDownLearnDays);
            this.Controls.Add(this.labelLogMode);
            this.Controls.Add(this.labelLearnMode);
            this.Controls.Add(this.labelAutoMode);
            this.Controls.Add(this.radioButtonLogMode);
            this.Controls.Add(this.radioButtonLearnMode);
            this.Controls.Add(this.radioButtonAutoMode);
            this.Name = "SecurityModeControl";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLogDays)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLearnDays)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
    public class SecuritySettingsNode : TreeListNode
    {
        /// <summary>
        /// The root node sets this to the user's ID, a team's ID, 1 for public, or -1 for the node
        /// that lists all settings.
        /// </summary>
        public int OwnerID;
        /// <summary>
        /// Chains to the parameterless constructor so the icon is set before the text and owner.
        /// </summary>
        public SecuritySettingsNode(string name, int ownerID) : this()
        {
            this.Text = name;
            this.OwnerID = ownerID;
        }

        public SecuritySettingsNode()
        {
            this.ImageIndex = 77;
            this.SelectedImageIndex = 77;
        }

        /// <summary>
        /// Returning false keeps children in the order OnShowTreeNodes adds them.
        /// </summary>
        public override bool SortChildren
        {
            get { return false; }
        }

        public override CyviVia.ManagementSuite.Data.Exportable ExportableItemNoChildrenNeeded
        {
            get
            {
				// Each call returns a new container carrying this node's text, owner and a fixed
				// list of type names, without any child items.
				return new ExportableContainer(this.Text, this.OwnerID,
					new string[] {"EndPointSecurity", "HipsState", "CyviViaFirewall", "DeviceControl", "FirewallBehavior", "TrustedFileList"});
            }
        }

		public override bool CanExport
		{
			get
			{
				// The all-settings node (owner -1) can never export. Other nodes depend on the
				// user's security edit or deploy right.
				if (this.OwnerID <= 0)
					return false;
				return PatchForm.HasSecurityEditOrDeployRight;
			}
		}

        public override bool CanCoreSync
        {
            get
            {
                // The all-settings node is excluded from core sync as well; other owners defer to
                // the base rule.
                if (OwnerID <= 0)
                    return false;
                return base.CanCoreSync;
            }
        }

        public override bool CanImport
        {
            get
            {
                // Children are checked in order. A child that is not a SettingsChildNode ends the
                // search with false, and the first importable child ends it with true. With no
                // children yet, the result is false.
                foreach (System.Windows.Forms.TreeNode node in this.Nodes)
                {
                    if (!(node is SettingsChildNode))
                        return false;
                    if (((SettingsChildNode)node).CanImport)
                        return true;
                }
                return false;
            }
        }

        public override bool HasRight
        {
            get
            {
                // True as soon as any child grants a right; false when there are no children.
                foreach (TreeListNode node in Nodes)
                {
                    if (node.HasRight)
                        return true;
                }

                return false;
            }
        }
        public override CyviVia.ManagementSuite.Data.Exportable ExportableItem
        {
            get
            {
                // A fresh container is built each time and filled with the exports of all
                // children, skipping children that return null.
                ExportableContainer container = this.ExportableItemNoChildrenNeeded as ExportableContainer;
                container.Items = new System.Collections.Generic.List<Exportable>();
                foreach (TreeListNode node in Nodes)
                {
                    Exportable f = node.ExportableItem;
                    if (f != null)
                        container.Items.Add(f);
                }
                return container;
            }
        }
        protected override DragDropEffects GetDragDropEffects(DragEventArgs e, TreeListNodeCollection nodes)
        {
            // The foreach casts every child to SettingsChildNode. The first child reporting an
            // effect other than None decides the result.
            foreach (SettingsChildNode node in this.Nodes)
            {
                DragDropEffects retValue = node.DoGetDragDropEffects(e, nodes);
                if (retValue != DragDropEffects.None)
                    return retValue;
            }

            return DragDropEffects.None;
        }

        protected override void DragDrop(DragEventArgs e, TreeListNodeCollection nodes)
        {
            // Unlike GetDragDropEffects, the drop goes to every child that accepts it, not just
            // the first.
            foreach (SettingsChildNode node in this.Nodes)
            {
                DragDropEffects retValue = node.DoGetDragDropEffects(e, nodes);
                if (retValue != DragDropEffects.None)
                    node.DoDragDrop(e, nodes);
            }
        }

        /// <summary>
        /// The override adds nothing, so this node contributes no context menu items.
        /// </summary>
        protected override void OnShowContextMenu(WinConsoleContextMenu menu)
        {
        }

        protected override void OnInitializeColumns(WinConsoleListView listView)
        {
            // Sets two list columns: name at 240 pixels and the sync state at 80.
            listView.Columns.Add("Name", CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("ColumnHeader.Name"), 240);
            listView.Columns.Add("SyncEnabledAsString", CyviVia.ManagementSuite.WinConsole.Resources.GetString("ColumnHeader.SyncEnabled"), 80);
        }

        protected override void OnShowTreeNodes()
        {
            // Children are created only on first expansion; the guard prevents duplicates when the
            // node is shown again.
            if (Nodes.Count > 0)
                return;
            Nodes.Add(new ScanAndRepairNode(true, OwnerID));
            Nodes.Add(new AgentBehaviors.ComplianceNode(true, OwnerID));
            Nodes.Add(new AgentBehaviors.CustomVariablesOverrideNode(true, OwnerID));
            Nodes.Add(new AntiVirusNode(true, OwnerID));
            Nodes.Add(new FirewallNode(true, OwnerID));
            Nodes.Add(new Hips.HipsBehaviors.HipsNode(true, OwnerID));
            Nodes.Add(new DeviceControl.Settings.DeviceControlNode(true, OwnerID));
            Nodes.Add(new CyviViaFirewall.CyviViaFirewallNode(true, OwnerID));
            Nodes.Add(new EndpointSecurity.EndpointSecurityNode(true, OwnerID));
            Nodes.Add(new TrustedFileList.TrustedFileListNode(true, OwnerID));
            // Provider nodes come after the fixed nodes, in the order the factory returns them.
            foreach (var provider in AgentBehaviors.AgentSettingsFactory.GetProviders())
                Nodes.Add(new DynamicSettingsChildNode(true, OwnerID, provider));
        }
    }

    class SecuritySettingsRootNode : TreeListNode
    {
        public SecuritySettingsRootNode()
        {
            // The root is labelled from resources, and the owner nodes below it are created only
            // on first expansion.
            this.Text = PatchResources.GetString("SettingsRootNode");
            this.ImageIndex = 114;
            this.SelectedImageIndex = 114;
        }

        public override bool SortChildren
        {
            get { return false; }
        }

        protected override void OnShowTreeNodes()
        {
            // Like SecuritySettingsNode, the root builds its children once and reuses them
            // afterwards.
            if (Nodes.Count > 0)
                return;

            // The order is fixed: the current user, each team, then public settings with owner 1,
            // and finally all settings with -1, which blocks export and core sync.
            Nodes.Add(new SecuritySettingsNode(PatchResources.GetString("MySettingsRootNode"), WinConsole.Global.MainForm.User.ID));

            foreach (DBConsoleUser team in DBConsoleUser.MyTeams)
                Nodes.Add(new SecuritySettingsNode(String.Format(PatchResources.GetString("TeamSettingsRootNode"), team.UserName), team.ID));

            Nodes.Add(new SecuritySettingsNode(PatchResources.GetString("PublicSettingsRootNode"), 1));
            Nodes.Add(new SecuritySettingsNode(PatchResources.GetString("AllSettingsRootNode"), -1));
        }

        /// <summary>
        /// The override adds nothing, so the root offers no context menu items.
        /// </summary>
        protected override void OnShowContextMenu(WinConsoleContextMenu menu)
        {
        }
    }
}
