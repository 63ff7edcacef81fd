/*
 * Edits the user prompt text shown before a repair or download for the agent behavior held in
 * pm.agentBehavior. OnLoad reads the stored "RepairPrompt" value and decodes its bracketed tokens
 * into the text box. SaveSettings encodes the text back, and each edit is pushed to
 * pm.RepairPrompt through the TextChanged handler. Whether the box is enabled, validated or
 * pre-filled depends on pm._promptPanel reporting that the user will be prompted before repairing
 * or downloading, so that panel's state must be current before ShowPanel or ValidateInput run.
 */
using System;
using System.Text;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.StyledForm;

namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
    public class MessagePanel : AgentBehaviorBasePanel
    {
        #region Designer Stuff
        System.ComponentModel.IContainer components;
        internal Label labelMessage;
        System.Windows.Forms.ToolTip toolTip1;
        #endregion
        System.Windows.Forms.Label label2;
        /// <summary>
        /// Public so other code can reach it through pm._messagePanel, as EnsureDefaultMessage
        /// does; it holds the decoded text with real line breaks, tabs and quotes.
        /// </summary>
        public System.Windows.Forms.TextBox textBoxPromptBeforeRepair;

        public MessagePanel()
        {
            InitializeComponent();
        }
        #region DesignerStuff
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessagePanel));
            this.labelMessage = new System.Windows.Forms.Label();
            this.textBoxPromptBeforeRepair = new System.Windows.Forms.TextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelMessage
            // 
            resources.ApplyResources(this.labelMessage, "labelMessage");
            this.labelMessage.Name = "labelMessage";
            // 
            // textBoxPromptBeforeRepair
            // 
            this.textBoxPromptBeforeRepair.AcceptsReturn = true;
            resources.ApplyResources(this.textBoxPromptBeforeRepair, "textBoxPromptBeforeRepair");
            this.textBoxPromptBeforeRepair.Name = "textBoxPromptBeforeRepair";
            this.textBoxPromptBeforeRepair.TextChanged += new System.EventHandler(this.textBoxPromptBeforeRepair_TextChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // MessagePanel
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.textBoxPromptBeforeRepair);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.label2);
            this.Name = "MessagePanel";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        #region OOP/IDxBehavior Stuff
        public override string TreeNodeName
        {
            get
            {
                return PatchResources2.MessagePanel;
            }
        }

        //BEWARE: this should now be called ASSUMING you are a EAgentBehaior and have a VALID AgentBehavior assigned to pm.agentBehavior
        public override bool OnLoad()
        {

            //load all settings from agentBeahvaior
            this.textBoxPromptBeforeRepair.Text = ((EAgentBehavior)pm.agentBehavior).GetValue("RepairPrompt").Replace("[LF]", "\n").Replace("[CR]", "\r").Replace("[TAB]", "\t").Replace("[SQUOTE]", "'").Replace("[DQUOTE]", "\"");

            // The line above turns [LF], [CR], [TAB], [SQUOTE] and [DQUOTE] back into characters,
            // the inverse of SaveSettings, so a stored "Hi[LF]there" loads as two lines.
            string sBeforeRepair = ((EAgentBehavior)pm.agentBehavior).GetValue("BeforeRepair");

            // Stays JustBegin when the stored value is null or empty, or when it names no member,
            // since the empty catch swallows the parse failure.
            PromptPanel.PossibleBeforeRepairActions nBeforeRepair = PromptPanel.PossibleBeforeRepairActions.JustBegin;

            if (!string.IsNullOrEmpty(sBeforeRepair))
            {
                try
                {
                    // Enum.Parse here is case-sensitive and also accepts a numeric string, which
                    // parses to the member with that value.
                    nBeforeRepair = (PromptPanel.PossibleBeforeRepairActions)Enum.Parse(typeof(PromptPanel.PossibleBeforeRepairActions), sBeforeRepair);
                }
                catch { }
            }

            bool bPromptUser = (nBeforeRepair == PromptPanel.PossibleBeforeRepairActions.NotifyUser || nBeforeRepair == PromptPanel.PossibleBeforeRepairActions.NotifyToCloseProcess);
            // Set directly because TextChanged fires only when the text actually changes; if the
            // loaded prompt equals what the box already held, pm.RepairPrompt would otherwise keep
            // its previous value.
            pm.RepairPrompt = textBoxPromptBeforeRepair.Text;

            return true;

        }
        internal override bool ValidateInput()
        {
            // The text is checked only when the prompt panel says a prompt will be shown; with no
            // prompt, an empty message is accepted.
            if (pm._promptPanel.WillPromptUserBeforeRepairing || pm._promptPanel.WillPromptUserBeforeDownloading)
            {
                if (this.textBoxPromptBeforeRepair.Text.Length == 0)
                {
                    // Yes fills in the resource default and lets validation pass; No returns false
                    // and leaves the box empty.
                    if (StyledMessageBox.Show(PatchResources.GetString("EditAgentBehvior.PromptUser.DefaultUserPrompt.Empty.Message"), PatchResources.GetString("EditAgentBehvior.PromptUser.DefaultUserPrompt.Empty.Caption"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    {
                        this.textBoxPromptBeforeRepair.Text = PatchResources.GetString("EditAgentBehvior.PromptUser.DefaultUserPrompt");
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        internal void EnsureDefaultMessage()
        {
            // Works through pm._messagePanel rather than this, so it fills whichever panel pm
            // holds in that field.
            if (pm._messagePanel.textBoxPromptBeforeRepair.Text.Length == 0)
            {
                pm._messagePanel.textBoxPromptBeforeRepair.Text = PatchResources.GetString("EditAgentBehvior.PromptUser.DefaultUserPrompt");
            }
        }

        public override void ShowPanel()
        {
           
            // Read-only mode keeps the box disabled even when prompting is on, and also skips
            // filling in the default message.
            bool bPromptUser = !this.pm.ReadOnly && (this.pm._promptPanel.WillPromptUserBeforeRepairing || this.pm._promptPanel.WillPromptUserBeforeDownloading);

            if (bPromptUser)
            {
                EnsureDefaultMessage();
            }

            this.labelMessage.Enabled = bPromptUser;
            this.textBoxPromptBeforeRepair.Enabled = bPromptUser;

           
            base.ShowPanel();
        }
        #endregion

        private void repairTimeoutSpinner_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Marking these keys handled keeps decimal separators and minus signs out of the
            // control, so typed values stay whole and non-negative; all other keys pass through.
            if (e.KeyChar == '.' || e.KeyChar == ',' || e.KeyChar == '-')
            {
                e.Handled = true;
            }
        }

        private void numericSadBandwidth_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Same key filter as repairTimeoutSpinner_KeyPress.
            if (e.KeyChar == '.' || e.KeyChar == ',' || e.KeyChar == '-')
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Encodes newlines, carriage returns, tabs and both quote kinds as bracketed tokens that
        /// OnLoad restores; a CRLF break "\r\n" is stored as "[CR][LF]". When no prompt will be
        /// shown before repair or download, it stores an empty string and drops the typed text.
        /// </summary>
        internal void SaveSettings()
        {
            ((EAgentBehavior)pm.agentBehavior).AddPair("RepairPrompt", (pm._promptPanel.WillPromptUserBeforeRepairing || pm._promptPanel.WillPromptUserBeforeDownloading) ? textBoxPromptBeforeRepair.Text.Replace("\n", "[LF]").Replace("\r", "[CR]").Replace("\t", "[TAB]").Replace("'", "[SQUOTE]").Replace("\"", "[DQUOTE]") : "");
        }

        private void textBoxPromptBeforeRepair_TextChanged(object sender, EventArgs e)
        {
            // Keeps pm.RepairPrompt in step with every change, including text set by code such as
            // EnsureDefaultMessage or ValidateInput.
            pm.RepairPrompt = textBoxPromptBeforeRepair.Text;
        }

        public string GetCurrentMessageText()
        {
            // Returns the decoded text as shown, not the token-encoded form that SaveSettings
            // stores.
            return this.textBoxPromptBeforeRepair.Text;
        }

    }
}
