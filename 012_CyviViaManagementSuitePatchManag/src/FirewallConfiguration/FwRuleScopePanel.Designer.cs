namespace CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration
{
    partial class FwRuleScopePanel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FwRuleScopePanel));
            this.fwScopeControlLocal = new FwScopeControl();
            this.fwScopeControlRemote = new FwScopeControlForRemoteIP();
            this.SuspendLayout();
            // 
            // fwScopeControlLocal
            // 
            this.fwScopeControlLocal.AnyIP = true;
            this.fwScopeControlLocal.IPList = new string[0];
            resources.ApplyResources(this.fwScopeControlLocal, "fwScopeControlLocal");
            this.fwScopeControlLocal.Name = "fwScopeControlLocal";
            this.fwScopeControlLocal.Title = CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("Local.IP.address");
            this.fwScopeControlLocal.Leave += new System.EventHandler(this.fwScopeControlLocal_Leave);
            // 
            // fwScopeControlRemote
            // 
            this.fwScopeControlRemote.AnyIP = true;
            this.fwScopeControlRemote.IPList = new string[0];
            resources.ApplyResources(this.fwScopeControlRemote, "fwScopeControlRemote");
            this.fwScopeControlRemote.Name = "fwScopeControlRemote";
            this.fwScopeControlRemote.Title = CyviVia.ManagementSuite.PatchBiz.PatchResources.GetString("Remote.IP.address");
            this.fwScopeControlRemote.Leave += new System.EventHandler(this.fwScopeControlRemote_Leave);
            // 
            // FwRuleScopePanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.fwScopeControlRemote);
            this.Controls.Add(this.fwScopeControlLocal);
            this.Name = "FwRuleScopePanel";
            this.Load += new System.EventHandler(this.FwRuleScopePanel_Load);
            this.ResumeLayout(false);

        }

        #endregion

        public FwScopeControl fwScopeControlLocal;
        public FwScopeControlForRemoteIP fwScopeControlRemote;
    }
}
