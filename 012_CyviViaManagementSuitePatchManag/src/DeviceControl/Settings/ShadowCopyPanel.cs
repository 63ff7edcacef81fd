/*
 * A settings page that edits the shadow-copy options held on the panel manager's agentBehavior.
 * OnLoad stores the manager, and LoadSettings then copies the mode, directory, size limit, size
 * unit and file age into the controls; SaveSettings writes them back. Two check boxes encode three
 * modes: off, on, and log, where log means both boxes are checked. The unit combo sets the size
 * box's upper bound, so the unit has to be applied before the size. The exceptions dialog writes
 * straight into agentBehavior when it closes with OK.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.WinConsole.Help;
using static CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.DeviceControl;
using CyviVia.ManagementSuite.PanelObjectInterface;


namespace CyviVia.ManagementSuite.PatchManagement.DeviceControl.Settings
{
    public class ShadowCopyPanel : PanelObject
    {       	
		#region Private variables
        private System.Windows.Forms.GroupBox groupBoxLocalCache;
        private System.Windows.Forms.TextBox textBoxShadowDir;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown numericUpDownMaxFileAge;
        private System.Windows.Forms.NumericUpDown numericUpDownMaxDirSize;
        private System.Windows.Forms.Button buttonExceptions;
        private System.Windows.Forms.CheckBox checkBoxEnableShadowCopy;
        private System.Windows.Forms.CheckBox checkBoxLogOnly;
        private System.Windows.Forms.ComboBox comboBoxUnits;
        private System.Windows.Forms.Label labelPercent;
		#endregion

		/// <summary>
		/// Set in OnLoad. Loading, saving and the handlers all read it, so they can only run after
		/// OnLoad.
		/// </summary>
		DeviceControlSettingsPanelManager pm;

        public ShadowCopyPanel()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShadowCopyPanel));
			this.groupBoxLocalCache = new System.Windows.Forms.GroupBox();
			this.labelPercent = new System.Windows.Forms.Label();
			this.comboBoxUnits = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.numericUpDownMaxFileAge = new System.Windows.Forms.NumericUpDown();
			this.numericUpDownMaxDirSize = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.textBoxShadowDir = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.buttonExceptions = new System.Windows.Forms.Button();
			this.checkBoxEnableShadowCopy = new System.Windows.Forms.CheckBox();
			this.checkBoxLogOnly = new System.Windows.Forms.CheckBox();
			this.groupBoxLocalCache.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMaxFileAge)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMaxDirSize)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBoxLocalCache
			// 
			this.groupBoxLocalCache.Controls.Add(this.labelPercent);
			this.groupBoxLocalCache.Controls.Add(this.comboBoxUnits);
			this.groupBoxLocalCache.Controls.Add(this.label5);
			this.groupBoxLocalCache.Controls.Add(this.numericUpDownMaxFileAge);
			this.groupBoxLocalCache.Controls.Add(this.numericUpDownMaxDirSize);
			this.groupBoxLocalCache.Controls.Add(this.label3);
			this.groupBoxLocalCache.Controls.Add(this.label2);
			this.groupBoxLocalCache.Controls.Add(this.textBoxShadowDir);
			this.groupBoxLocalCache.Controls.Add(this.label1);
			resources.ApplyResources(this.groupBoxLocalCache, "groupBoxLocalCache");
			this.groupBoxLocalCache.Name = "groupBoxLocalCache";
			this.groupBoxLocalCache.TabStop = false;
			// 
			// labelPercent
			// 
			resources.ApplyResources(this.labelPercent, "labelPercent");
			this.labelPercent.Name = "labelPercent";
			// 
			// comboBoxUnits
			// 
			this.comboBoxUnits.AutoCompleteCustomSource.AddRange(new string[] {
            resources.GetString("comboBoxUnits.AutoCompleteCustomSource"),
            resources.GetString("comboBoxUnits.AutoCompleteCustomSource1")});
			this.comboBoxUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxUnits.FormattingEnabled = true;
			this.comboBoxUnits.Items.AddRange(new object[] {
            resources.GetString("comboBoxUnits.Items"),
            resources.GetString("comboBoxUnits.Items1"),
            resources.GetString("comboBoxUnits.Items2")});
			resources.ApplyResources(this.comboBoxUnits, "comboBoxUnits");
			this.comboBoxUnits.Name = "comboBoxUnits";
			this.comboBoxUnits.SelectedIndexChanged += new System.EventHandler(this.comboBoxUnits_SelectedIndexChanged);
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// numericUpDownMaxFileAge
			// 
			resources.ApplyResources(this.numericUpDownMaxFileAge, "numericUpDownMaxFileAge");
			this.numericUpDownMaxFileAge.Maximum = new decimal(new int[] {
            1095,
            0,
            0,
            0});
			this.numericUpDownMaxFileAge.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numericUpDownMaxFileAge.Name = "numericUpDownMaxFileAge";
			this.numericUpDownMaxFileAge.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// numericUpDownMaxDirSize
			// 
			resources.ApplyResources(this.numericUpDownMaxDirSize, "numericUpDownMaxDirSize");
			this.numericUpDownMaxDirSize.Maximum = new decimal(new int[] {
            102400,
            0,
            0,
            0});
			this.numericUpDownMaxDirSize.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numericUpDownMaxDirSize.Name = "numericUpDownMaxDirSize";
			this.numericUpDownMaxDirSize.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// textBoxShadowDir
			// 
			resources.ApplyResources(this.textBoxShadowDir, "textBoxShadowDir");
			this.textBoxShadowDir.Name = "textBoxShadowDir";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// buttonExceptions
			// 
			resources.ApplyResources(this.buttonExceptions, "buttonExceptions");
			this.buttonExceptions.Name = "buttonExceptions";
			this.buttonExceptions.UseVisualStyleBackColor = true;
			this.buttonExceptions.Click += new System.EventHandler(this.buttonExceptions_Click);
			// 
			// checkBoxEnableShadowCopy
			// 
			resources.ApplyResources(this.checkBoxEnableShadowCopy, "checkBoxEnableShadowCopy");
			this.checkBoxEnableShadowCopy.Name = "checkBoxEnableShadowCopy";
			this.checkBoxEnableShadowCopy.UseVisualStyleBackColor = true;
			this.checkBoxEnableShadowCopy.CheckedChanged += new System.EventHandler(this.checkBoxEnableShadowCopy_CheckedChanged);
			// 
			// checkBoxLogOnly
			// 
			resources.ApplyResources(this.checkBoxLogOnly, "checkBoxLogOnly");
			this.checkBoxLogOnly.Name = "checkBoxLogOnly";
			this.checkBoxLogOnly.UseVisualStyleBackColor = true;
			this.checkBoxLogOnly.CheckedChanged += new System.EventHandler(this.checkBoxLogOnly_CheckedChanged);
			// 
			// ShadowCopyPanel
			// 
			this.Controls.Add(this.checkBoxLogOnly);
			this.Controls.Add(this.checkBoxEnableShadowCopy);
			this.Controls.Add(this.buttonExceptions);
			this.Controls.Add(this.groupBoxLocalCache);
			this.Name = "ShadowCopyPanel";
			resources.ApplyResources(this, "$this");
			this.groupBoxLocalCache.ResumeLayout(false);
			this.groupBoxLocalCache.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMaxFileAge)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMaxDirSize)).EndInit();
			this.ResumeLayout(false);

        }
        #endregion

		public override string TreeNodeName
		{
			get { return PatchResources.GetString("DeviceControlPanels.ShadowCopy"); }
		}

		public override bool OnLoad()
		{
			// The cast throws InvalidCastException if the panel is hosted by any other manager
			// type.
			pm = (DeviceControlSettingsPanelManager)PanelManager;
            
			LoadSettings();

			return true;
		}

        public void LoadSettings()
		{
            // A mode that matches none of these three cases leaves both boxes as they were.
            switch (pm.agentBehavior.ShadowMode)
            {
                case ShadowCopyMode.Off:
                    checkBoxEnableShadowCopy.Checked = false;
                    checkBoxLogOnly.Checked = false;
                    break;
                case ShadowCopyMode.On:
                    checkBoxEnableShadowCopy.Checked = true;
                    checkBoxLogOnly.Checked = false;
                    break;
                case ShadowCopyMode.Log:
                    checkBoxEnableShadowCopy.Checked = true;
                    checkBoxLogOnly.Checked = true;
                    break;
            }

            textBoxShadowDir.Text = pm.agentBehavior.ShadowCopyDir;
            // The enum value is used directly as the combo index, so the enum order must match the
            // item order. Setting the index fires comboBoxUnits_SelectedIndexChanged, which treats
            // index 0 as percent.
            comboBoxUnits.SelectedIndex = (int)pm.agentBehavior.ShadowCopyDirMaxSizeUnits;
            // The unit is chosen first, so Value is set under that unit's Maximum; a larger size
            // stored with percent is clamped to 100.
            numericUpDownMaxDirSize.Value = Math.Min(pm.agentBehavior.ShadowCopyDirMaxSize, numericUpDownMaxDirSize.Maximum);
            // Not clamped: the stored age must lie in 1..1095, or the NumericUpDown throws
            // ArgumentOutOfRangeException.
            numericUpDownMaxFileAge.Value = pm.agentBehavior.ShadowCopyDirMaxAge;

            // Called directly because setting Checked fires the handler only when the value
            // changes. This makes the enabled states correct even when the boxes kept their
            // earlier values.
            checkBoxEnableShadowCopy_CheckedChanged(null, null);
		}
		
		/// <summary>
		/// Always passes; the value ranges are enforced only by the NumericUpDown limits and the
		/// fixed combo list.
		/// </summary>
		public bool ValidateInput()
		{
			return true;
		}
		
		public void SaveSettings()
		{
			// Log is saved only when both boxes are checked. A checked log box with shadow copy
			// off still saves Off.
			if( checkBoxEnableShadowCopy.Checked)
			{
				if (checkBoxLogOnly.Checked)
				{
					pm.agentBehavior.ShadowMode = ShadowCopyMode.Log;
				}
				else
				{
					pm.agentBehavior.ShadowMode = ShadowCopyMode.On;
				}
			}
			else
			{
				pm.agentBehavior.ShadowMode = ShadowCopyMode.Off;
			}

            pm.agentBehavior.ShadowCopyDir = textBoxShadowDir.Text;
            // The size means nothing without the unit saved on the next line. For example, 50 with
            // unit index 0 is read as 50 percent.
            pm.agentBehavior.ShadowCopyDirMaxSize = (int)numericUpDownMaxDirSize.Value;
            pm.agentBehavior.ShadowCopyDirMaxSizeUnits = (UnitsEnum)comboBoxUnits.SelectedIndex;
            pm.agentBehavior.ShadowCopyDirMaxAge = (int)numericUpDownMaxFileAge.Value;
		}
		
		public override HelpIDs HelpID
		{
			get { return HelpIDs.csh_PermittedActions_ShadowCopyPanel; }
		}

        private void buttonExceptions_Click(object sender, System.EventArgs e)
        {
            // The dialog starts from the current list. On OK its result replaces agentBehavior's
            // list at once, so the change stands even if SaveSettings never runs; any other result
            // leaves the list unchanged.
            ExceptionsForm exceptions = ExceptionsForm.GetNewShadowCopyExceptionsForm(pm.agentBehavior.ShadowCopyExceptions);

            DialogResult result = exceptions.ShowDialog();

            if (result == DialogResult.OK)
            {
                pm.agentBehavior.ShadowCopyExceptions = exceptions.GetExceptions();
            }
        }

        /// <summary>
        /// With shadow copy off, everything under it is disabled. The cache group is enabled only
        /// when shadow copy is on and log-only is off.
        /// </summary>
        private void checkBoxEnableShadowCopy_CheckedChanged(object sender, System.EventArgs e)
        {
            checkBoxLogOnly.Enabled = checkBoxEnableShadowCopy.Checked;
            groupBoxLocalCache.Enabled = checkBoxEnableShadowCopy.Checked && !checkBoxLogOnly.Checked;
            buttonExceptions.Enabled = checkBoxEnableShadowCopy.Checked;
        }

        private void checkBoxLogOnly_CheckedChanged(object sender, System.EventArgs e)
        {
            // Looks only at log-only. LoadSettings then calls
            // checkBoxEnableShadowCopy_CheckedChanged, so the combined rule wins after loading.
            groupBoxLocalCache.Enabled = !checkBoxLogOnly.Checked;
        }

        private void comboBoxUnits_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            //If units equals % then limit max dir size to 100, else set
            //max dir size to 102400.
            if (comboBoxUnits.SelectedIndex == 0)
            {
                labelPercent.Visible = true;
                // Lowering Maximum below the current Value makes NumericUpDown pull Value down, so
                // 500 becomes 100 on a switch to percent.
                numericUpDownMaxDirSize.Maximum = 100;
            }
            else
            {
                labelPercent.Visible = false;
                numericUpDownMaxDirSize.Maximum = 102400;
            }
        }
    }
}
