using CyviVia.WinForms.Control.IPAddressControlLib;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.AdaptiveSettings
{
    partial class ASIPAddrRangeProperties
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ASIPAddrRangeProperties));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.ipAddressControlStart = new IPAddressControl();
            this.ipAddressControlEnd = new IPAddressControl();
            this.cbVerifyCoreExistence = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // ipAddressControlStart
            // 
            this.ipAddressControlStart.BackColor = System.Drawing.SystemColors.Window;
            this.ipAddressControlStart.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.ipAddressControlStart, "ipAddressControlStart");
            this.ipAddressControlStart.Name = "ipAddressControlStart";
            this.ipAddressControlStart.ReadOnly = false;
            this.ipAddressControlStart.Leave += new System.EventHandler(this.ipAddressControlStart_Leave);
            // 
            // ipAddressControlEnd
            // 
            this.ipAddressControlEnd.BackColor = System.Drawing.SystemColors.Window;
            this.ipAddressControlEnd.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.ipAddressControlEnd, "ipAddressControlEnd");
            this.ipAddressControlEnd.Name = "ipAddressControlEnd";
            this.ipAddressControlEnd.ReadOnly = false;
            // 
            // cbVerifyCoreExistence
            // 
            resources.ApplyResources(this.cbVerifyCoreExistence, "cbVerifyCoreExistence");
            this.cbVerifyCoreExistence.Name = "cbVerifyCoreExistence";
            this.cbVerifyCoreExistence.UseVisualStyleBackColor = true;
            // 
            // ASIPAddrRangeProperties
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbVerifyCoreExistence);
            this.Controls.Add(this.ipAddressControlEnd);
            this.Controls.Add(this.ipAddressControlStart);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "ASIPAddrRangeProperties";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private IPAddressControl ipAddressControlStart;
        private IPAddressControl ipAddressControlEnd;
        private System.Windows.Forms.CheckBox cbVerifyCoreExistence;
    }
}
