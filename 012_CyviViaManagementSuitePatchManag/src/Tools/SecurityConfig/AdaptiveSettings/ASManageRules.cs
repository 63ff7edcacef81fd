/*
 * A fixed-size dialog that lists every adaptive settings rule and lets the user create, edit or
 * delete one. New and Edit open ASEditRule modally and, like a successful delete, reload the whole
 * list from AdaptiveSettingsRule.GetALL only when the change succeeds. Button enablement is
 * recomputed after each reload and each selection change, based on the user's edit rights and
 * whether a rule is selected. The Delete and Enter keys and a double-click reach the same delete
 * and edit paths as the buttons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.AdaptiveSettings
{
    public partial class ASManageRules : CyviVia.ManagementSuite.StyledForm.StyledForm
    {
        public ASManageRules()
        {
            InitializeComponent();
            FixedSized = true;
        }

        private void SSEditRule_Load(object sender, EventArgs e)
        {
            LoadRules();
        }

        private void LoadRules()
        {
            List<AdaptiveSettingsRule> rules = AdaptiveSettingsRule.GetALL();
            // Clearing the data source before assigning the fresh array drops the old binding, so
            // the list shows the reloaded rules.
            lbRules.DataSource = null;
            lbRules.DataSource = rules.ToArray();
            lbRules.DisplayMember = "DisplayName";
            SetDialogState();
        }

        private void bNew_Click(object sender, EventArgs e)
        {
            ASEditRule edit = new ASEditRule(null);
            edit.ShowDialog();
            if (DialogResult.OK == edit.DialogResult)
            {
                LoadRules();
            }
        }

        private void bEdit_Click(object sender, EventArgs e)
        {
            DoEdit();
        }

        private void DoEdit()
        {
            // Returning here when no row is selected also makes Enter and a double-click on an
            // empty list do nothing.
            if (null == SelectedRule)
            {
                return;
            }

            ASEditRule edit = new ASEditRule(SelectedRule);
            edit.ShowDialog();
            if (DialogResult.OK == edit.DialogResult)
            {
                LoadRules();
            }
        }

        private void bDelete_Click(object sender, EventArgs e)
        {
            DoDelete();
        }

        private void DoDelete()
        {

            // On failure, inUseBy may list the agent behaviors that still reference the rule, and
            // the message below names them; the list is reloaded only when the delete succeeds.
            if (false == AdaptiveSettingsRule.Delete(SelectedRule, out List<CyviVia.ManagementSuite.Data.AgentBehavior> inUseBy))
            {    

                StyledMessageBox.Show(
                    GetDeleteFailedMessageString(SelectedRule, inUseBy),
                    PatchResources2.AdaptiveSettings_DeleteErrorTitle,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error,
                    MessageBoxDefaultButton.Button1);
            }
            else 
            {
                LoadRules();
            }
        }

        private string GetDeleteFailedMessageString(AdaptiveSettingsRule r, List<CyviVia.ManagementSuite.Data.AgentBehavior> inUseBy)
        {
            // With no referencing behaviors to name, a generic delete error text is returned
            // instead of the detailed message.
            if (null == inUseBy || 0 == inUseBy.Count())
            {
                return PatchResources2.AdaptiveSettings_RuleDeleteError;
            }

            string detail = string.Empty; 
            // Each pass formats the text built so far back in as the first argument, so the
            // resource template decides the separator and the detail grows by one name-and-owner
            // entry per behavior.
            foreach (CyviVia.ManagementSuite.Data.AgentBehavior ab in inUseBy)
            {
                detail = string.Format(PatchResources2.AdaptiveSettings_DeleteMessageList,
                        detail,
                        System.Environment.NewLine,
                        ab.Name,
                        ab.Owner);
            }
            // Strips any spaces and commas that the template leaves at either end of the combined
            // list.
            detail = detail.Trim(new char[]{' ', ','});
            return string.Format(PatchResources2.AdaptiveSettings_DeleteMessage, r.DisplayName, detail); 
        }

        private void lbRules_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetDialogState();
        }

        private void SetDialogState()
        {
            // If user has edit rights enable new
            bool hasEditRights = AdaptiveSettingsRule.UserHasEditRights();
            bNew.Enabled = hasEditRights;
            bEdit.Enabled = (hasEditRights && (null != SelectedRule));
            // This always equals bEdit.Enabled, since that value already requires both edit rights
            // and a selection.
            bDelete.Enabled = (hasEditRights && bEdit.Enabled);
        }

        private void lbRules_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keys.Delete == e.KeyCode)
            {
                DoDelete();
                e.Handled = true;
            }

            // The two key checks are independent, and handling either key marks it as consumed.
            if (Keys.Enter == e.KeyCode)
            {
                DoEdit();
                e.Handled = true;
            }
        }

        private void lbRules_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            DoEdit();
        }

        private AdaptiveSettingsRule SelectedRule 
        {
            // SelectedItem is null when nothing is selected, so the cast gives null, which DoEdit
            // checks for.
            get { return (AdaptiveSettingsRule)lbRules.SelectedItem; }
        }
    }
}
