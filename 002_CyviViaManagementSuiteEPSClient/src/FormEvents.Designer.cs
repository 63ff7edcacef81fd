namespace CyviVia.ManagementSuite.EPS.Client
{
    partial class FormEvents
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEvents));
            this.eventsLV = new System.Windows.Forms.ListView();
            this.EventsLvDateTime = new System.Windows.Forms.ColumnHeader();
            this.EventsLvOperation = new System.Windows.Forms.ColumnHeader();
            this.EventsLvProgran = new System.Windows.Forms.ColumnHeader();
            this.EventsLvTarget = new System.Windows.Forms.ColumnHeader();
            this.eventsImages = new System.Windows.Forms.ImageList(this.components);
            this.eventsMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.notifyViolationsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.learnGloballyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.learnLocallyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.requestExceptionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.eventsMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // eventsLV
            // 
            this.eventsLV.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.eventsLV.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.EventsLvDateTime,
            this.EventsLvOperation,
            this.EventsLvProgran,
            this.EventsLvTarget});
            resources.ApplyResources(this.eventsLV, "eventsLV");
            this.eventsLV.MultiSelect = false;
            this.eventsLV.Name = "eventsLV";
            this.eventsLV.SmallImageList = this.eventsImages;
            this.eventsLV.UseCompatibleStateImageBehavior = false;
            this.eventsLV.View = System.Windows.Forms.View.Details;
            this.eventsLV.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.eventsLV_ColumnClick);
            this.eventsLV.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.eventsLV_ItemSelectionChanged);
            // 
            // EventsLvDateTime
            // 
            resources.ApplyResources(this.EventsLvDateTime, "EventsLvDateTime");
            // 
            // EventsLvOperation
            // 
            resources.ApplyResources(this.EventsLvOperation, "EventsLvOperation");
            // 
            // EventsLvProgran
            // 
            resources.ApplyResources(this.EventsLvProgran, "EventsLvProgran");
            // 
            // EventsLvTarget
            // 
            resources.ApplyResources(this.EventsLvTarget, "EventsLvTarget");
            // 
            // eventsImages
            // 
            this.eventsImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("eventsImages.ImageStream")));
            this.eventsImages.TransparentColor = System.Drawing.Color.Transparent;
            this.eventsImages.Images.SetKeyName(0, "remove.png");
            this.eventsImages.Images.SetKeyName(1, "ok.png");
            this.eventsImages.Images.SetKeyName(2, "information.png");
            this.eventsImages.Images.SetKeyName(3, "add.png");
            // 
            // eventsMenu
            // 
            this.eventsMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.notifyViolationsMenuItem,
            this.learnGloballyMenuItem,
            this.learnLocallyMenuItem,
            this.requestExceptionToolStripMenuItem});
            this.eventsMenu.Name = "eventsMenu";
            resources.ApplyResources(this.eventsMenu, "eventsMenu");
            // 
            // notifyViolationsMenuItem
            // 
            this.notifyViolationsMenuItem.Name = "notifyViolationsMenuItem";
            resources.ApplyResources(this.notifyViolationsMenuItem, "notifyViolationsMenuItem");
            this.notifyViolationsMenuItem.Click += new System.EventHandler(this.notifyViolationsMenuItem_Click);
            // 
            // learnGloballyMenuItem
            // 
            this.learnGloballyMenuItem.Name = "learnGloballyMenuItem";
            resources.ApplyResources(this.learnGloballyMenuItem, "learnGloballyMenuItem");
            this.learnGloballyMenuItem.Click += new System.EventHandler(this.learnMenuItem_Click);
            // 
            // learnLocallyMenuItem
            // 
            this.learnLocallyMenuItem.Name = "learnLocallyMenuItem";
            resources.ApplyResources(this.learnLocallyMenuItem, "learnLocallyMenuItem");
            this.learnLocallyMenuItem.Click += new System.EventHandler(this.learnMenuItem_Click);
            // 
            // requestExceptionToolStripMenuItem
            // 
            this.requestExceptionToolStripMenuItem.Name = "requestExceptionToolStripMenuItem";
            resources.ApplyResources(this.requestExceptionToolStripMenuItem, "requestExceptionToolStripMenuItem");
            this.requestExceptionToolStripMenuItem.Click += new System.EventHandler(this.requestExceptionToolStripMenuItem_Click);
            // 
            // FormEvents
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.eventsLV);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FormEvents";
            this.Load += new System.EventHandler(this.ReportEvents_Load);
            this.eventsMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ListView eventsLV;
        private System.Windows.Forms.ColumnHeader EventsLvDateTime;
        private System.Windows.Forms.ColumnHeader EventsLvOperation;
        private System.Windows.Forms.ColumnHeader EventsLvProgran;
        private System.Windows.Forms.ColumnHeader EventsLvTarget;
        private System.Windows.Forms.ContextMenuStrip eventsMenu;
        private System.Windows.Forms.ToolStripMenuItem notifyViolationsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem learnGloballyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem learnLocallyMenuItem;
        private System.Windows.Forms.ImageList eventsImages;
        private System.Windows.Forms.ToolStripMenuItem requestExceptionToolStripMenuItem;
    }
}
