namespace CyviVia.ManagementSuite.PatchManagement
{
    partial class DeleteableLabel
    {
        private System.ComponentModel.IContainer components = null;
        private ButtonWithFocusCuesTrue buttonDelete;
        private System.Windows.Forms.Label text;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeleteableLabel));
            this.text = new System.Windows.Forms.Label();
            this.buttonDelete = new ButtonWithFocusCuesTrue();
            this.SuspendLayout();
            // 
            // text
            // 
            this.text.AutoEllipsis = true;
            this.text.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.text.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            resources.ApplyResources(this.text, "text");
            this.text.Name = "text";
            this.text.SizeChanged += new System.EventHandler(this.text_SizeChanged);
            // 
            // buttonDelete
            // 
            this.buttonDelete.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.buttonDelete.FlatAppearance.BorderColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.buttonDelete.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.buttonDelete, "buttonDelete");
            this.buttonDelete.Image = PatchResources2.clear2;
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.UseVisualStyleBackColor = false;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // DeleteableLabel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.text);
            this.Controls.Add(this.buttonDelete);
            this.Name = "DeleteableLabel";
            this.ResumeLayout(false);
        }
    }
}
