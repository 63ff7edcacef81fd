using System;
using System.ComponentModel;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.ApplicationManager
{
    /// <summary>
    /// Lower panel for the events list: it shows the selected event's raw data, or a prompt when
    /// nothing is selected.
    /// </summary>
    public class AllEventsLowerPanel : LowerDisplayPanel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private readonly System.ComponentModel.IContainer components = null;

        public AllEventsLowerPanel()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AllEventsLowerPanel));
            this.SuspendLayout();
            // 
            // winConsoleTreeView1
            // 
            resources.ApplyResources(this.winConsoleTreeView1, "winConsoleTreeView1");
            this.winConsoleTreeView1.LineColor = System.Drawing.Color.Black;
            // 
            // displayList
            // 
            resources.ApplyResources(this.displayList, "displayList");
            // 
            // labelCaption
            // 
            resources.ApplyResources(this.labelCaption, "labelCaption");
            // 
            // AllEventsLowerPanel
            // 
            this.Name = "AllEventsLowerPanel";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }
        #endregion
        
       public override void UpdateDisplayArea()
        {
            // The prompt resource is formatted with the number 7 as its first argument.
            labelCaption.Text = string.Format(PatchResources.GetString("Text.NoSecurityEventsSelected"), 7);
        }

        private void NotRecentlyScannedPanel_Load(object sender, EventArgs e)
        {
            UpdateDisplayArea();
        }

        public override void Update(TreeListNode node)
        {
            // It's perfectly OK to send us a different TreeListNode type.
            // We can sometimes get called while switching nodes 
            // and it's not worth the trouble to work out how to prevent this
            ComputerWithEPSOptions compNode = node as ComputerWithEPSOptions;

            if (compNode != null)
            {
                // A row whose raw data is null leaves the previous caption unchanged instead of
                // clearing it.
                if (compNode.SecAction.RawEventData != null)
                {
                    labelCaption.Text = compNode.SecAction.RawEventData;
                }
            }
        }
    }
}
