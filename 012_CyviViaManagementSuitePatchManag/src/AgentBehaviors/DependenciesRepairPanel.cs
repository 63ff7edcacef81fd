/*
 * Edits the "RepairCount" setting of the behavior held by pm with a checkbox that turns continued
 * repairing on and a spinner limited to 1–25. OnLoad reads the stored count into both controls.
 * SaveSettings writes the spinner value back, or 0 when the box is unchecked, so a stored 0 means
 * off.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

using CyviVia.ManagementSuite.WinConsole.Tools.CoreSync;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.AgentBehaviors
{
    public class DependenciesRepairPanel : AgentBehaviorBasePanel
    {
        private Label label23;
        private Label label2;
        internal CheckBox checkBoxContinueRepairing;
        internal NumericUpDown repairCountSpinner;
        private Label labelRepairCount;

        public DependenciesRepairPanel()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DependenciesRepairPanel));
            this.label23 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.checkBoxContinueRepairing = new System.Windows.Forms.CheckBox();
            this.repairCountSpinner = new System.Windows.Forms.NumericUpDown();
            this.labelRepairCount = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.repairCountSpinner)).BeginInit();
            this.SuspendLayout();
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // checkBoxContinueRepairing
            // 
            resources.ApplyResources(this.checkBoxContinueRepairing, "checkBoxContinueRepairing");
            this.checkBoxContinueRepairing.Name = "checkBoxContinueRepairing";
            this.checkBoxContinueRepairing.UseVisualStyleBackColor = true;
            this.checkBoxContinueRepairing.CheckedChanged += new System.EventHandler(this.checkBoxContinueRepairing_CheckedChanged);
            // 
            // repairCountSpinner
            // 
            resources.ApplyResources(this.repairCountSpinner, "repairCountSpinner");
            this.repairCountSpinner.Maximum = new decimal(new int[] {
            25,
            0,
            0,
            0});
            this.repairCountSpinner.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.repairCountSpinner.Name = "repairCountSpinner";
            this.repairCountSpinner.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // labelRepairCount
            // 
            resources.ApplyResources(this.labelRepairCount, "labelRepairCount");
            this.labelRepairCount.Name = "labelRepairCount";
            // 
            // DependenciesRepairPanel
            // 
            this.Controls.Add(this.labelRepairCount);
            this.Controls.Add(this.repairCountSpinner);
            this.Controls.Add(this.checkBoxContinueRepairing);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label23);
            this.Name = "DependenciesRepairPanel";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.repairCountSpinner)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        public override string TreeNodeName
        {
            get
            {
                return PatchResources.GetString("AgentBehavior.DependenciesRepairNodeName");
            }
        }
        public void SaveSettings()
        {
            if (this.checkBoxContinueRepairing.Checked)
            {
                // The spinner's minimum of 1 keeps a checked box from ever saving the 0 that means
                // off.
                pm.agentBehavior.SetPair("RepairCount", Convert.ToInt32(this.repairCountSpinner.Value));
            }
            else
            {
                pm.agentBehavior.SetPair("RepairCount", 0);
            }
        }

        public override bool OnLoad()
        {
            // A missing value falls back to 5, which matches the spinner's designer default and
            // leaves the box checked.
            int count = pm.agentBehavior.GetIntValue("RepairCount", 5);
            if (count == 0)
            {
                checkBoxContinueRepairing.Checked = false;
            }
            else
            {
                checkBoxContinueRepairing.Checked = true;
                // NumericUpDown.Value throws outside 1–25 and the empty catch swallows it, so a
                // stored 30 leaves the spinner at its current value while the box stays checked.
                try
                {
                    repairCountSpinner.Value = count;
                }
                catch
                {
                }
            }

            // Called directly because assigning Checked its current value raises no
            // CheckedChanged, which would leave the spinner's enabled state stale.
            checkBoxContinueRepairing_CheckedChanged(null, null);
            return true;
        }

        private void checkBoxContinueRepairing_CheckedChanged(object sender, EventArgs e)
        {
            // Also requires the checkbox itself to be enabled, so disabling the box disables the
            // spinner and label as well.
            bool enabled = checkBoxContinueRepairing.Checked && checkBoxContinueRepairing.Enabled;
            repairCountSpinner.Enabled = enabled;
            labelRepairCount.Enabled = enabled;
        }
    }
}
