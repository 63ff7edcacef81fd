/*
 * Lower panel for the not-recently-scanned view, whose caption states the current day threshold.
 * The Load handler calls UpdateDisplayArea, which formats a localized caption with
 * NotRecentlyScannedNode.RecentThreshold. A changed threshold therefore appears only when
 * UpdateDisplayArea runs again.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using CyviVia.ManagementSuite.WinConsole;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity.CyviViaAntivirus
{
	/// <summary>
	/// Lower display panel displaying computers not recently scanned.
	/// </summary>
    [System.ComponentModel.DesignerCategory( "UserControl" )]
    public class NotRecentlyScannedPanel : LowerDisplayPanel
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Constructor.
        /// </summary>
		public NotRecentlyScannedPanel()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Disposes the object.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose( bool disposing )
        {
            // Only the container's components are released here; the base class handles the rest.
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Initialized user components.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NotRecentlyScannedPanel));
            this.SuspendLayout();
            // 
            // winConsoleTreeView1
            // 
            this.winConsoleTreeView1.LineColor = System.Drawing.Color.Black;
            // 
            // displayList
            // 
            resources.ApplyResources(this.displayList, "displayList");
            // 
            // NotRecentlyScannedPanel
            // 
            this.Name = "NotRecentlyScannedPanel";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.NotRecentlyScannedPanel_Load);
            this.ResumeLayout(false);

        }
        #endregion
        
        /// <summary>
        /// Updates display area.
        /// </summary>
        public override void UpdateDisplayArea()
        {
            // The resource string is a format pattern whose first placeholder receives the
            // threshold; with the default setting it receives 7.
            labelCaption.Text = String.Format( PatchResources.GetString("Text.NotRecentThreshold"), NotRecentlyScannedNode.RecentThreshold );
        }

        private void NotRecentlyScannedPanel_Load(object sender, System.EventArgs e)
        {
            UpdateDisplayArea();
        }

    }
}
