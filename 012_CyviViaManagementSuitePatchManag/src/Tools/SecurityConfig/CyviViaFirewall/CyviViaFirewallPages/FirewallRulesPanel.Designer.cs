namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.CyviViaFirewall.CyviViaFirewallPages
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Windows.Forms;
    using CyviVia.ManagementSuite.PanelObjectInterface;
    using CyviVia.ManagementSuite.PatchBiz;
    using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;
    using CyviVia.ManagementSuite.WinConsole.Help;
    using CyviVia.ManagementSuite.Validation;
    using CyviVia.ManagementSuite.Database;
    
	public class FirewallRulesPanel : PanelObject
    {
        private Label labelFirewallRules;
        public ListView listViewFirewallRules;
        private Button buttonAddRule;
        private Button buttonEditRule;
        private Button buttonDeleteRule;
        private IContainer components;
        private ColumnHeader columnHeaderRule;
        private Button buttonMoveUp;
        private Button buttonMoveDown;
        private Button buttonReset;
        private CyviViaFirewallManager pm;

		public FirewallRulesPanel()
		{
			InitializeComponent();

	        listViewFirewallRules_SelectedIndexChanged(null, null);
		}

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

        public override void ShowPanel()
        {
            base.Show();
        }

        public virtual bool ValidatePanel(out string errorMsg)
        {
            errorMsg = "";
            return true;
        }

        public virtual void EnableControls()
        {
            foreach (Control control in Controls)
            {
                control.Enabled = true;
            }
        }

        public virtual void DisableControls()
        {
            foreach (Control control in Controls)
            {
                control.Enabled = false;
            }
        }
        public override string TreeNodeName
        {
            get
            {
                return (PatchResources.GetString("CyviViaFirewallPanels.ConnectionRules"));
            }
        }

        private ListViewItem AddFirewallRuleToList(FirewallRule fwr)
        {
            ListViewItem item = new ListViewItem(fwr.Name);
            item.Tag = fwr;
            listViewFirewallRules.Items.Add(item);
            return item;
        }

        public override bool OnLoad()
        {
            pm = (CyviViaFirewallManager)this.PanelManager;
            try
            {
                foreach (FirewallRule fwr in pm.agentBehavior.Rules)
                {
                    AddFirewallRuleToList(fwr);
                }

                if (listViewFirewallRules.Items.Count > 0)
                {
                    listViewFirewallRules.Items[0].Selected = true;
                }
                listViewFirewallRules_SelectedIndexChanged(null, null);//ensure nothing selected brings up the add button.
                return true;
            }
            catch (Exception e)
            {
                RollingLog.Log("FirewallRulesPanel.OnLoad: " + e.ToString());
            }
            return false;
        }

        public bool OnOk(Hashtable hashTable)
        {
            return true;
        }

        public override HelpIDs HelpID
        {
            get
            {
                return CyviVia.ManagementSuite.WinConsole.Help.HelpIDs.OmniConnectionRules;
            }
        }

        private System.Collections.Generic.List<FirewallRule> GetListOfFirewallRules()
        {
            System.Collections.Generic.List<FirewallRule> rules = new System.Collections.Generic.List<FirewallRule>();
            foreach(ListViewItem item in listViewFirewallRules.Items)
            {
                rules.Add(item.Tag as FirewallRule);
            }
            return rules;
        }

        private void buttonAddRule_Click(object sender, EventArgs e)
        {
            FirewallRuleForm fwForm = null;

            FirewallRule fwr = new FirewallRule();
            fwForm = new FirewallRuleForm(fwr, GetListOfFirewallRules());
            if (DialogResult.OK == fwForm.ShowDialog())
            {
                //Update list view
                AddFirewallRuleToList(fwr).Selected = true;
            }
        }

        private void buttonEditRule_Click(object sender, EventArgs e)
        {
            FirewallRuleForm fwForm = null;
            if (listViewFirewallRules.SelectedItems.Count == 1)
            {
                FirewallRule fwr = listViewFirewallRules.SelectedItems[0].Tag as FirewallRule;
                fwForm = new FirewallRuleForm(fwr, GetListOfFirewallRules());
                if (DialogResult.OK == fwForm.ShowDialog())
                {
                    //Update list view
                    listViewFirewallRules.SelectedItems[0].SubItems[0].Text = fwr.Name;
                }
            }
            else
            {
                StyledForm.StyledMessageBox.Show(PatchResources.GetString("Hips.OneSelectionOnly"), PatchResources.GetString("BehaviorTypeEnum.CyviViaFirewall"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            }
        }

        private void buttonDeleteRule_Click(object sender, EventArgs e)
        {
            if (listViewFirewallRules.SelectedItems.Count > 0)
            {
                DialogResult response = StyledForm.StyledMessageBox.Show(PatchResources.GetString("CyviViaFirewall.DeleteConnectionRules"), PatchResources.GetString("BehaviorTypeEnum.CyviViaFirewall"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                if (DialogResult.No == response)
                    return;
                foreach (ListViewItem item in listViewFirewallRules.SelectedItems)
                    listViewFirewallRules.Items.Remove(item); 
                listViewFirewallRules_SelectedIndexChanged(null, null);
            }
        }

        #region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FirewallRulesPanel));
            this.labelFirewallRules = new System.Windows.Forms.Label();
            this.listViewFirewallRules = new System.Windows.Forms.ListView();
            this.columnHeaderRule = new System.Windows.Forms.ColumnHeader();
            this.buttonAddRule = new System.Windows.Forms.Button();
            this.buttonEditRule = new System.Windows.Forms.Button();
            this.buttonDeleteRule = new System.Windows.Forms.Button();
            this.buttonMoveUp = new System.Windows.Forms.Button();
            this.buttonMoveDown = new System.Windows.Forms.Button();
            this.buttonReset = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelFirewallRules
            // 
            resources.ApplyResources(this.labelFirewallRules, "labelFirewallRules");
            this.labelFirewallRules.Name = "labelFirewallRules";
            // 
            // listViewFirewallRules
            // 
            this.listViewFirewallRules.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderRule});
            this.listViewFirewallRules.FullRowSelect = true;
            this.listViewFirewallRules.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewFirewallRules.HideSelection = false;
            resources.ApplyResources(this.listViewFirewallRules, "listViewFirewallRules");
            this.listViewFirewallRules.Name = "listViewFirewallRules";
            this.listViewFirewallRules.UseCompatibleStateImageBehavior = false;
            this.listViewFirewallRules.View = System.Windows.Forms.View.Details;
            this.listViewFirewallRules.SelectedIndexChanged += new System.EventHandler(this.listViewFirewallRules_SelectedIndexChanged);
            this.listViewFirewallRules.DoubleClick += new System.EventHandler(this.listViewHIPSRules_DoubleClick);
            this.listViewFirewallRules.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HipsProtectionPanel_KeyDown);
            // 
            // columnHeaderRule
            // 
            resources.ApplyResources(this.columnHeaderRule, "columnHeaderRule");
            // 
            // buttonAddRule
            // 
            resources.ApplyResources(this.buttonAddRule, "buttonAddRule");
            this.buttonAddRule.Name = "buttonAddRule";
            this.buttonAddRule.Click += new System.EventHandler(this.buttonAddRule_Click);
            // 
            // buttonEditRule
            // 
            resources.ApplyResources(this.buttonEditRule, "buttonEditRule");
            this.buttonEditRule.Name = "buttonEditRule";
            this.buttonEditRule.Click += new System.EventHandler(this.buttonEditRule_Click);
            // 
            // buttonDeleteRule
            // 
            resources.ApplyResources(this.buttonDeleteRule, "buttonDeleteRule");
            this.buttonDeleteRule.Name = "buttonDeleteRule";
            this.buttonDeleteRule.Click += new System.EventHandler(this.buttonDeleteRule_Click);
            // 
            // buttonMoveUp
            // 
            resources.ApplyResources(this.buttonMoveUp, "buttonMoveUp");
            this.buttonMoveUp.Name = "buttonMoveUp";
            this.buttonMoveUp.UseVisualStyleBackColor = true;
            this.buttonMoveUp.Click += new System.EventHandler(this.buttonMoveUp_Click);
            // 
            // buttonMoveDown
            // 
            resources.ApplyResources(this.buttonMoveDown, "buttonMoveDown");
            this.buttonMoveDown.Name = "buttonMoveDown";
            this.buttonMoveDown.UseVisualStyleBackColor = true;
            this.buttonMoveDown.Click += new System.EventHandler(this.buttonMoveDown_Click);
            // 
            // buttonReset
            // 
            resources.ApplyResources(this.buttonReset, "buttonReset");
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.UseVisualStyleBackColor = true;
            this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
            // 
            // FirewallRulesPanel
            // 
            this.Controls.Add(this.buttonReset);
            this.Controls.Add(this.buttonMoveDown);
            this.Controls.Add(this.buttonMoveUp);
            this.Controls.Add(this.listViewFirewallRules);
            this.Controls.Add(this.buttonDeleteRule);
            this.Controls.Add(this.buttonEditRule);
            this.Controls.Add(this.buttonAddRule);
            this.Controls.Add(this.labelFirewallRules);
            this.Name = "FirewallRulesPanel";
            resources.ApplyResources(this, "$this");
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HipsProtectionPanel_KeyDown);
            this.ResumeLayout(false);
		}

        private void listViewHIPSRules_DoubleClick(object sender, EventArgs e)
        {
            buttonEditRule_Click(sender, e);
        }

        private void HipsProtectionPanel_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Insert)
            {
                e.Handled = true;
                buttonAddRule_Click(null, null);
            }
            else if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
                buttonDeleteRule_Click(null, null);
            }
        }

        private void buttonMoveUp_Click(object sender, EventArgs e)
        {
            if (listViewFirewallRules.SelectedItems.Count > 0)
            {
                foreach (ListViewItem item in listViewFirewallRules.SelectedItems)
                {
                    if (item.Index == 0)
                        return; //Would have been the 2nd move up.
                    int pos = item.Index - 1;
                    listViewFirewallRules.Items.Remove(item);
                    listViewFirewallRules.Items.Insert(pos, item);
                }
            }
        }

        private void buttonMoveDown_Click(object sender, EventArgs e)
        {
            if (listViewFirewallRules.SelectedItems.Count > 0)
            {
                for (int i = listViewFirewallRules.SelectedItems.Count - 1; i >= 0; i--)
                {
                    ListViewItem item = listViewFirewallRules.SelectedItems[i];
                    if (item.Index == listViewFirewallRules.Items.Count - 1)
                        return; //Would have been the 2nd move down.
                    int pos = item.Index + 1;
                    listViewFirewallRules.Items.Remove(item);
                    listViewFirewallRules.Items.Insert(pos, item);
                }
            }
        }

        private void buttonReset_Click(object sender, EventArgs e)
        {
            listViewFirewallRules.Items.Clear();
            foreach (FirewallRule fwr in pm.agentBehavior.Rules)
            {
                AddFirewallRuleToList(fwr);
            }
        }

        private void listViewFirewallRules_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listViewFirewallRules.SelectedItems.Count > 0)
            {
                buttonEditRule.Enabled = true;
                buttonDeleteRule.Enabled = true;
            }
            else
            {
                buttonEditRule.Enabled = false;
                buttonDeleteRule.Enabled = false;
            }
        }
		#endregion

    }
}
