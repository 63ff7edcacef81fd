/*
 * A WinForms user control that edits the common options of an adaptive settings rule: whether to
 * lock when triggered, and whether to run a security scan on activation using a behavior chosen
 * from a combo box. Checking the run-scan box enables the combo and Configure button and fills the
 * combo with security behaviors. These behaviors come from the "PatchForm" tool returned by
 * FormMain.GetTool, when that tool implements IAgentBehavior. SelectedBehavior reads and writes
 * the combo's value, falling back to the default security behavior ID. Configure lets that tool
 * edit its behaviors, then reloads the list and restores the selection.
 */
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Diagnostics;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.AdaptiveSettings
{
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Windows.Forms;
    using WinConsole;
    using WinConsole.Tools;

    public class ASCommonOptions : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Rule stored by UpdateUIState and handed to ConfigureScriptForm; it stays null until a
        /// non-null rule is passed in.
        /// </summary>
        private AdaptiveSettingsRule _rule = null;
        #region UI members
        private System.ComponentModel.IContainer components;
        private CheckBox cbRunScanOnActivation;
        private CheckBox cbLockWhenTriggered;
        private System.Windows.Forms.ComboBox comboBoxActivationScan;
        private System.Windows.Forms.Button buttonConfigure;
        #endregion
        /// <summary>
        /// Holds AgentBehaviorItem entries and is bound as the combo's DataSource;
        /// GetAgentBehaviors rebuilds it in place.
        /// </summary>
        private ArrayList agentBehaviors = new ArrayList();


        public ASCommonOptions()
        {
            InitializeComponent();
        }

        public bool LockOnActivation { 
            get 
            {
                return cbLockWhenTriggered.Checked; 
            } 
            set 
            {
                cbLockWhenTriggered.Checked = value;
            } 
        }

        public bool RunScanOnActivation 
        { 
            get
            { 
                return cbRunScanOnActivation.Checked; 
            }
            set 
            { 
                cbRunScanOnActivation.Checked = value; 
                // The Checked assignment raises CheckedChanged only when the value changes, which
                // reloads behaviors if checked; UpdateUIState here refreshes the enabled state
                // either way.
                UpdateUIState();
            } 
        }

        public string SelectedBehavior 
        { 
            get 
            { 
                try
                {
                    // With nothing selected or nothing bound, SelectedValue is null and the
                    // default security behavior ID is returned; any exception yields null.
                    return (this.comboBoxActivationScan.SelectedValue == null ? EAgentBehavior.GetDefaultBehaviorID(EBehaviorType.Security) : this.comboBoxActivationScan.SelectedValue.ToString());
                }
                catch
                {
                    return null;
                }
            } 

            set 
            {
                // Null or empty input selects the default security behavior instead.
                if (string.IsNullOrEmpty(value))
                {
                    value = EAgentBehavior.GetDefaultBehaviorID(EBehaviorType.Security);
                }
                // Errors while assigning the value are ignored, so the combo may keep its previous
                // selection.
                try
                {
                    this.comboBoxActivationScan.SelectedValue = value;
                }
                catch {}
            }
        }

        /// <summary>
        /// This can be called to update the UI, since some values (like triggered script) are stored in other interfaces (like rules) we need to be able to pass them in
        /// </summary>
        public void UpdateUIState(AdaptiveSettingsRule rule = null)
        { 
            // The combo and Configure button are usable only while the run-scan box is checked.
            comboBoxActivationScan.Enabled = cbRunScanOnActivation.Checked;
            buttonConfigure.Enabled = comboBoxActivationScan.Enabled;
            // Passing null keeps the rule stored earlier.
            if (rule != null) _rule = rule;
            
        }       
        private void cbRunRepairGroup_CheckedChanged ( object sender, System.EventArgs e )
        {
            UpdateUIState();
            // Behaviors are loaded only on turning the option on; unchecking leaves the current
            // list bound.
            if (cbRunScanOnActivation.Checked)
            {
                SetEndUserSettings();
            }
        }

        public void GetAgentBehaviors()
        {
            // Cleared first, so when the tool is unavailable the list ends up empty.
            agentBehaviors.Clear();

            IAgentBehavior iabPatchMgmt = FormMain.GetTool( "PatchForm", false, true ) as IAgentBehavior;
            if ( iabPatchMgmt != null )
            {
                ListDictionary behaviors = iabPatchMgmt.GetBehaviors( EBehaviorType.Security );                
                foreach ( string key in behaviors.Keys )
                {
                    // Each dictionary key becomes the BehaviorValue and its value's string form
                    // the displayed BehaviorName.
                    agentBehaviors.Add( new AgentBehaviorItem( behaviors[key].ToString( ), key ) );

                }
                try
                {
                    // Sorting uses AgentBehaviorItem.CompareTo (by name); if it throws, the list
                    // stays in dictionary order.
                    agentBehaviors.Sort();
                }
                catch (Exception) { }
            }
        }
        
        private void SetEndUserSettings ( )
        {
            try
            {
                GetAgentBehaviors ( );
                // Clearing DataSource before reassigning the same ArrayList makes the combo rebind
                // and show the rebuilt contents.
                comboBoxActivationScan.DataSource = null;
                comboBoxActivationScan.DataSource = agentBehaviors;
                comboBoxActivationScan.DisplayMember = "BehaviorName";
                comboBoxActivationScan.ValueMember = "BehaviorValue";
            }
            catch ( Exception )
            {
                RollingLog.Log ( string.Format ( "Exception loading agent behaviors type: {0}", EBehaviorType.Security ) );
            }
        }

        private void buttonConfigure_Click ( object sender, System.EventArgs e )
        {
            try {
                // Captured before the reload, because rebinding the combo resets its selection.
                string selectedValue = SelectedBehavior;
        
                IAgentBehavior iabPatchMgmt = FormMain.GetTool( "PatchForm", false, true ) as IAgentBehavior;
                if ( iabPatchMgmt != null )
                {
                    string result = iabPatchMgmt.ManageBehaviors ( EBehaviorType.Security );
                    // An empty result keeps the earlier selection. A null result is taken as-is
                    // and then becomes the default ID in the SelectedBehavior setter.
                    selectedValue = (result != String.Empty ) ? result : selectedValue;
                }
            
                SetEndUserSettings ( );
                SelectedBehavior = selectedValue;
            }
            catch (Exception) {
            }
        }
        private void SSCommonOptions_Load ( object sender, System.EventArgs e )
        {
            UpdateUIState ( );
        }

        /// <summary>
        /// Opens the script edit dialog for the current rule
        /// </summary>
        private void buttonConfigureScript_Click ( object sender, EventArgs e )
        {            
            // Shown modally for whichever rule UpdateUIState last stored, and disposed when the
            // dialog closes.
            using ( ConfigureScriptForm confScriptDlg = new ConfigureScriptForm( _rule ) )
            {
                DialogResult dlgResult = confScriptDlg.ShowDialog ( );
            }
        }


        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ASCommonOptions));
            this.cbRunScanOnActivation = new System.Windows.Forms.CheckBox();
            this.cbLockWhenTriggered = new System.Windows.Forms.CheckBox();
            this.comboBoxActivationScan = new System.Windows.Forms.ComboBox();
            this.buttonConfigure = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cbRunScanOnActivation
            // 
            resources.ApplyResources(this.cbRunScanOnActivation, "cbRunScanOnActivation");
            this.cbRunScanOnActivation.Name = "cbRunScanOnActivation";
            this.cbRunScanOnActivation.UseVisualStyleBackColor = true;
            this.cbRunScanOnActivation.CheckedChanged += new System.EventHandler(this.cbRunRepairGroup_CheckedChanged);
            // 
            // cbLockWhenTriggered
            // 
            resources.ApplyResources(this.cbLockWhenTriggered, "cbLockWhenTriggered");
            this.cbLockWhenTriggered.Name = "cbLockWhenTriggered";
            this.cbLockWhenTriggered.UseVisualStyleBackColor = true;
            // 
            // comboBoxActivationScan
            // 
            resources.ApplyResources(this.comboBoxActivationScan, "comboBoxActivationScan");
            this.comboBoxActivationScan.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxActivationScan.Name = "comboBoxActivationScan";
            // 
            // buttonConfigure
            // 
            resources.ApplyResources(this.buttonConfigure, "buttonConfigure");
            this.buttonConfigure.Name = "buttonConfigure";
            this.buttonConfigure.Click += new System.EventHandler(this.buttonConfigure_Click);
            // 
            // ASCommonOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboBoxActivationScan);
            this.Controls.Add(this.buttonConfigure);
            this.Controls.Add(this.cbRunScanOnActivation);
            this.Controls.Add(this.cbLockWhenTriggered);
            this.Name = "ASCommonOptions";
            this.Load += new System.EventHandler(this.SSCommonOptions_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }


        #endregion
        #region Nested Classes
        /// <summary>
        /// Name/value pair bound to the combo: BehaviorName is displayed and BehaviorValue is the
        /// selected value.
        /// </summary>
        public class AgentBehaviorItem : IComparable
        {
            private string _behaviorName;
            private string _behaviorValue;

            public AgentBehaviorItem ( string behaviorName, string behaviorValue )
            {
                _behaviorName = behaviorName;
                _behaviorValue = behaviorValue;
            }

            public string BehaviorName
            {
                get { return _behaviorName; }
            }

            public string BehaviorValue
            {
                get { return _behaviorValue; }
            }

            public override string ToString ( )
            {
                return this._behaviorName;
            }

            public int CompareTo ( object obj )
            {
                // Orders items by name with culture-sensitive string comparison. obj must be an
                // AgentBehaviorItem, or the cast throws.
                return this._behaviorName.CompareTo(((AgentBehaviorItem)obj)._behaviorName);
            }
        }
        #endregion
    }
}
