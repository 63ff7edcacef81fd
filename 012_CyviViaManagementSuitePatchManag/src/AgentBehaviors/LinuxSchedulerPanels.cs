/*
 * Two nearly identical property-sheet panels each keep one ILocalSchedulerSettings object for a
 * Linux schedule and show a read-only text summary of it. OnLoad builds a type-specific item from
 * the current behavior and stores it. The Schedule button edits it in a LocalSchedulerCommandForm,
 * and SaveSettings casts it back and writes it to the behavior. The scanner panel uses
 * LinuxPatchLocalSchedulerItem and the distribution panel uses LinuxDistSchedulerPanelItem; they
 * also differ in their dialog titles and tree node names.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CyviVia.ManagementSuite.WinConsole.Tools.Scripts;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;

namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
    public class LinuxScannerSchedulePanel : AgentBehaviorBasePanel
    {
        /// <summary>
        /// The single store behind both SchedulerSettings and CompleteSettings; setting either
        /// property replaces what the other returns.
        /// </summary>
        internal ILocalSchedulerSettings _local_scheduler_itf;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox linuxGroupBox;
        private System.Windows.Forms.Button buttonSchedule;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxSchedulerItems;

        public LinuxScannerSchedulePanel()
        {
            InitializeComponent();
        }

        internal ILocalSchedulerSettings SchedulerSettings
        {
            get { return _local_scheduler_itf; }
            set { _local_scheduler_itf = value; }
        }

        public ILocalSchedulerSettings CompleteSettings
        {
            get { return _local_scheduler_itf; }
            set { _local_scheduler_itf = value; }
        }

        public override bool OnLoad()
        {
            // The item reads its values from the behavior before it becomes the stored settings,
            // so the summary shown by UpdateUI reflects the saved behavior.
            LinuxPatchLocalSchedulerItem item = new LinuxPatchLocalSchedulerItem();
            item.LoadFromBehavior(pm.agentBehavior); //& load specific stuff
            if (item != null)
                CompleteSettings = item;
            UpdateUI(); 
            return true;
        }

        /// <summary>
        /// Opens the scheduler form on the current settings with the command line turned off, and
        /// adjusts it for Linux panels. The generic title is kept when the panel-specific resource
        /// string is empty.
        /// </summary>
        private void buttonSchedule_Click(object sender, EventArgs e)
        {
            LocalSchedulerCommandForm localSchedForm = new LocalSchedulerCommandForm(SchedulerSettings);
            localSchedForm.EnableForClientConfig();
            localSchedForm.CommandlineEnabled = false;
            localSchedForm.AdjustForLinuxPanels();
            /* set this control's title to this specific panel title instead of the generic scheduler title that comes up */
            string title = PatchResources2.LinuxScanSchedulerFormText;
            if (!String.IsNullOrEmpty(title))
                localSchedForm.Text = title;

            // Cancel leaves the stored settings and the summary unchanged; OK replaces the stored
            // object with the form's gathered content.
            if (localSchedForm.ShowDialog() == DialogResult.OK)
            {
                localSchedForm.EnableForClientConfigRevert();
                SchedulerSettings = localSchedForm.GatherContent();
                UpdateUI();
            }
        }

        /// <summary>
        /// Any exception while building the description clears the summary box instead of
        /// propagating out of load or the button handler.
        /// </summary>
        void UpdateUI()
        {
            try
            {
                LocalSchedulerListItem li = new LocalSchedulerListItem(SchedulerSettings);
                textBoxSchedulerItems.Text = li.DescriptionNoName;
            }
            catch
            {
                textBoxSchedulerItems.Text = "";
            }
        }

        /// <summary>
        /// The cast succeeds only while the stored settings are a LinuxPatchLocalSchedulerItem;
        /// after the dialog returns OK, that is whatever GatherContent produced.
        /// </summary>
        public void SaveSettings()
        {
            ((LinuxPatchLocalSchedulerItem)CompleteSettings).SaveToBehavior(pm.agentBehavior);
        }

        public override string TreeNodeName
        {
            get { return PatchResources2.TreeNode_LinuxScannerSchedulePanel; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// The summary text box is borderless, read-only, uses the control background and the
        /// default cursor, so it reads like a label.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LinuxScannerSchedulePanel));
            this.linuxGroupBox = new System.Windows.Forms.GroupBox();
            this.buttonSchedule = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxSchedulerItems = new System.Windows.Forms.TextBox();
            this.linuxGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // linuxGroupBox
            // 
            this.linuxGroupBox.Controls.Add(this.buttonSchedule);
            this.linuxGroupBox.Controls.Add(this.label4);
            this.linuxGroupBox.Controls.Add(this.textBoxSchedulerItems);
            resources.ApplyResources(this.linuxGroupBox, "linuxGroupBox");
            this.linuxGroupBox.Name = "linuxGroupBox";
            this.linuxGroupBox.TabStop = false;
            // 
            // buttonSchedule
            // 
            resources.ApplyResources(this.buttonSchedule, "buttonSchedule");
            this.buttonSchedule.Name = "buttonSchedule";
            this.buttonSchedule.Click += new System.EventHandler(this.buttonSchedule_Click);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // textBoxSchedulerItems
            // 
            this.textBoxSchedulerItems.BackColor = System.Drawing.SystemColors.Control;
            this.textBoxSchedulerItems.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxSchedulerItems.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.textBoxSchedulerItems, "textBoxSchedulerItems");
            this.textBoxSchedulerItems.Name = "textBoxSchedulerItems";
            this.textBoxSchedulerItems.ReadOnly = true;
            // 
            // LinuxScannerSchedulePanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.linuxGroupBox);
            this.Name = "LinuxScannerSchedulePanel";
            this.linuxGroupBox.ResumeLayout(false);
            this.linuxGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }

    /// <summary>
    /// Same flow as LinuxScannerSchedulePanel, but it loads and saves a LinuxDistSchedulerPanelItem
    /// and uses the distribution title and tree node name.
    /// </summary>
    public class LinuxDistributionSchedulerPanel : AgentBehaviorBasePanel
    {
        internal ILocalSchedulerSettings _local_scheduler_itf;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox linuxGroupBox;
        private System.Windows.Forms.Button buttonSchedule;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxSchedulerItems;

        public LinuxDistributionSchedulerPanel()
        {
            InitializeComponent();
        }

        internal ILocalSchedulerSettings SchedulerSettings
        {
            get { return _local_scheduler_itf; }
            set { _local_scheduler_itf = value; }
        }

        public ILocalSchedulerSettings CompleteSettings
        {
            get { return _local_scheduler_itf; }
            set { _local_scheduler_itf = value; }
        }

        public override bool OnLoad()
        {
            LinuxDistSchedulerPanelItem item = new LinuxDistSchedulerPanelItem();
            item.LoadFromBehavior(pm.agentBehavior); //& load specific stuff
            if (item != null)
                CompleteSettings = item;
            UpdateUI();
            return true;
        }

        private void buttonSchedule_Click(object sender, EventArgs e)
        {
            LocalSchedulerCommandForm localSchedForm = new LocalSchedulerCommandForm(SchedulerSettings);
            localSchedForm.EnableForClientConfig();
            localSchedForm.CommandlineEnabled = false;
            localSchedForm.AdjustForLinuxPanels();
            /* set this control's title to this specific panel title instead of the generic scheduler title that comes up */
            string title = PatchResources2.LinuxDistributionSchedulerFormText;
            if (!String.IsNullOrEmpty(title))
                localSchedForm.Text = title;

            if (localSchedForm.ShowDialog() == DialogResult.OK)
            {
                localSchedForm.EnableForClientConfigRevert();
                // The gathered content replaces the object loaded in OnLoad, and SaveSettings
                // later casts it to LinuxDistSchedulerPanelItem.
                SchedulerSettings = localSchedForm.GatherContent();
                UpdateUI();
            }          
        }

        /// <summary>
        /// Any exception while describing the settings leaves the summary empty.
        /// </summary>
        void UpdateUI()
        {
            try
            {
                LocalSchedulerListItem li = new LocalSchedulerListItem(SchedulerSettings);
                textBoxSchedulerItems.Text = li.DescriptionNoName;
            }
            catch
            {
                textBoxSchedulerItems.Text = "";
            }
        }

        /// <summary>
        /// Writes the stored settings back to the behavior; the cast requires them to be a
        /// LinuxDistSchedulerPanelItem.
        /// </summary>
        public void SaveSettings()
        {
            ((LinuxDistSchedulerPanelItem)CompleteSettings).SaveToBehavior(pm.agentBehavior);
        }

        public override string TreeNodeName
        {
            get { return PatchResources2.TreeNode_LinuxDistributionSchedulePanel; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LinuxDistributionSchedulerPanel));
            this.linuxGroupBox = new System.Windows.Forms.GroupBox();
            this.buttonSchedule = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxSchedulerItems = new System.Windows.Forms.TextBox();
            this.linuxGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // linuxGroupBox
            // 
            this.linuxGroupBox.Controls.Add(this.buttonSchedule);
            this.linuxGroupBox.Controls.Add(this.label4);
            this.linuxGroupBox.Controls.Add(this.textBoxSchedulerItems);
            resources.ApplyResources(this.linuxGroupBox, "linuxGroupBox");
            this.linuxGroupBox.Name = "linuxGroupBox";
            this.linuxGroupBox.TabStop = false;
            // 
            // buttonSchedule
            // 
            resources.ApplyResources(this.buttonSchedule, "buttonSchedule");
            this.buttonSchedule.Name = "buttonSchedule";
            this.buttonSchedule.Click += new System.EventHandler(this.buttonSchedule_Click);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // textBoxSchedulerItems
            // 
            this.textBoxSchedulerItems.BackColor = System.Drawing.SystemColors.Control;
            this.textBoxSchedulerItems.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxSchedulerItems.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.textBoxSchedulerItems, "textBoxSchedulerItems");
            this.textBoxSchedulerItems.Name = "textBoxSchedulerItems";
            this.textBoxSchedulerItems.ReadOnly = true;
            // 
            // LinuxDistributionSchedulerPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.linuxGroupBox);
            this.Name = "LinuxDistributionSchedulerPanel";
            this.linuxGroupBox.ResumeLayout(false);
            this.linuxGroupBox.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
