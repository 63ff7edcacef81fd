namespace CyviVia.ManagementSuite.PatchManagement
{
    partial class SummaryHolder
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SummaryHolder));
            this.SuspendLayout();
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "SummaryHolder";
            this.SizeChanged += new System.EventHandler(this.SummaryHolder_SizeChanged);
            this.ResumeLayout(false);
        }
    }
}
