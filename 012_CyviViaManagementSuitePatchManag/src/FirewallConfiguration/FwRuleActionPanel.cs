/*
 * Panel letting the user choose whether a firewall rule allows or blocks traffic, through two
 * radio buttons. The RuleAction setter pushes a value into the buttons; the getter reads the
 * buttons back first, so it always reports what the user currently has selected.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration
{
	/// <summary>
	/// Summary description for FwRuleActionPanel.
	/// </summary>
	public class FwRuleActionPanel : FwRulePanelObject
	{
		/// <summary>
		/// Starts as Block. It is only a cache: the getter overwrites it from the radio buttons.
		/// </summary>
		private FirewallItemAction _ruleAction;

        /// <summary>
        /// Until a value is set, neither radio button is checked by the designer code, so reading
        /// this returns Block.
        /// </summary>
        public FirewallItemAction RuleAction
		{
			get 
			{
				GetDataFromControl();
				return _ruleAction;
			}
			set 
			{
				_ruleAction = value;
				SetControlState();
			}
		}
		public FwRuleActionPanel()
		{
			_ruleAction = FirewallItemAction.Block;

			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		public override string TreeNodeName
		{
			get { return PatchResources.GetString("FirewallConfiguration.TreenodeAction"); }
		}
		private void SetControlState()
		{
			// Values other than Allow and Block leave both radio buttons as they were.
			switch (_ruleAction)
			{
                case FirewallItemAction.Allow:
					radioButtonAllow.Checked = true;
					radioButtonBlock.Checked = false;
					break;
                case FirewallItemAction.Block:
					radioButtonAllow.Checked = false;
					radioButtonBlock.Checked = true;
					break;
			}

		}
		private void GetDataFromControl()
		{
			// Any state other than Allow checked, including neither button checked, maps to Block.
			if (radioButtonAllow.Checked)
				_ruleAction = FirewallItemAction.Allow;
			else
				_ruleAction = FirewallItemAction.Block;
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// InitializeComponent in this class never assigns components, so the null check is
			// what keeps disposal from throwing.
			if( disposing )
			{
				if(components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FwRuleActionPanel));
            this.radioButtonAllow = new System.Windows.Forms.RadioButton();
            this.radioButtonBlock = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // radioButtonAllow
            // 
            resources.ApplyResources(this.radioButtonAllow, "radioButtonAllow");
            this.radioButtonAllow.Name = "radioButtonAllow";
            this.radioButtonAllow.TabStop = true;
            this.radioButtonAllow.UseVisualStyleBackColor = true;
            // 
            // radioButtonBlock
            // 
            resources.ApplyResources(this.radioButtonBlock, "radioButtonBlock");
            this.radioButtonBlock.Name = "radioButtonBlock";
            this.radioButtonBlock.TabStop = true;
            this.radioButtonBlock.UseVisualStyleBackColor = true;
            // 
            // FwRuleActionPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.radioButtonBlock);
            this.Controls.Add(this.radioButtonAllow);
            this.Name = "FwRuleActionPanel";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.RadioButton radioButtonAllow;
        private System.Windows.Forms.RadioButton radioButtonBlock;
		#endregion
	}
}
