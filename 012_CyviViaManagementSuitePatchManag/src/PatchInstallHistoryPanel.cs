/*
 * Designer-built panel holding two labels and a public purge-history button. All of their text,
 * layout, fonts and visibility are read from the control's localized resources, keyed by control
 * name. No click handler is attached to the button in this class.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// Summary description for PatchInstallHistoryPanel.
	/// </summary>
	public class PatchInstallHistoryPanel : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label10;
public System.Windows.Forms.Button buttonPurgeHistory;
		private System.Windows.Forms.Label label1;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public PatchInstallHistoryPanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer container is disposed only on an explicit Dispose call, not during
			// finalization.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PatchInstallHistoryPanel));
			this.label10 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.buttonPurgeHistory = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label10
			// 
			this.label10.AccessibleDescription = resources.GetString("label10.AccessibleDescription");
			this.label10.AccessibleName = resources.GetString("label10.AccessibleName");
			this.label10.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label10.Anchor")));
			this.label10.AutoSize = ((bool)(resources.GetObject("label10.AutoSize")));
			this.label10.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label10.Dock")));
			this.label10.Enabled = ((bool)(resources.GetObject("label10.Enabled")));
			this.label10.Font = ((System.Drawing.Font)(resources.GetObject("label10.Font")));
			this.label10.Image = ((System.Drawing.Image)(resources.GetObject("label10.Image")));
			this.label10.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label10.ImageAlign")));
			this.label10.ImageIndex = ((int)(resources.GetObject("label10.ImageIndex")));
			this.label10.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label10.ImeMode")));
			this.label10.Location = ((System.Drawing.Point)(resources.GetObject("label10.Location")));
			this.label10.Name = "label10";
			this.label10.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label10.RightToLeft")));
			this.label10.Size = ((System.Drawing.Size)(resources.GetObject("label10.Size")));
			this.label10.TabIndex = ((int)(resources.GetObject("label10.TabIndex")));
			this.label10.Text = resources.GetString("label10.Text");
			this.label10.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label10.TextAlign")));
			this.label10.Visible = ((bool)(resources.GetObject("label10.Visible")));
			// 
			// label1
			// 
			this.label1.AccessibleDescription = resources.GetString("label1.AccessibleDescription");
			this.label1.AccessibleName = resources.GetString("label1.AccessibleName");
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label1.Anchor")));
			this.label1.AutoSize = ((bool)(resources.GetObject("label1.AutoSize")));
			this.label1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label1.Dock")));
			this.label1.Enabled = ((bool)(resources.GetObject("label1.Enabled")));
			this.label1.Font = ((System.Drawing.Font)(resources.GetObject("label1.Font")));
			this.label1.Image = ((System.Drawing.Image)(resources.GetObject("label1.Image")));
			this.label1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.ImageAlign")));
			this.label1.ImageIndex = ((int)(resources.GetObject("label1.ImageIndex")));
			this.label1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label1.ImeMode")));
			this.label1.Location = ((System.Drawing.Point)(resources.GetObject("label1.Location")));
			this.label1.Name = "label1";
			this.label1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label1.RightToLeft")));
			this.label1.Size = ((System.Drawing.Size)(resources.GetObject("label1.Size")));
			this.label1.TabIndex = ((int)(resources.GetObject("label1.TabIndex")));
			this.label1.Text = resources.GetString("label1.Text");
			this.label1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.TextAlign")));
			this.label1.Visible = ((bool)(resources.GetObject("label1.Visible")));
			// 
			// buttonPurgeHistory
			// 
			this.buttonPurgeHistory.AccessibleDescription = resources.GetString("buttonPurgeHistory.AccessibleDescription");
			this.buttonPurgeHistory.AccessibleName = resources.GetString("buttonPurgeHistory.AccessibleName");
			this.buttonPurgeHistory.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonPurgeHistory.Anchor")));
			this.buttonPurgeHistory.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonPurgeHistory.BackgroundImage")));
			this.buttonPurgeHistory.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonPurgeHistory.Dock")));
			this.buttonPurgeHistory.Enabled = ((bool)(resources.GetObject("buttonPurgeHistory.Enabled")));
			this.buttonPurgeHistory.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonPurgeHistory.FlatStyle")));
			this.buttonPurgeHistory.Font = ((System.Drawing.Font)(resources.GetObject("buttonPurgeHistory.Font")));
			this.buttonPurgeHistory.Image = ((System.Drawing.Image)(resources.GetObject("buttonPurgeHistory.Image")));
			this.buttonPurgeHistory.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonPurgeHistory.ImageAlign")));
			this.buttonPurgeHistory.ImageIndex = ((int)(resources.GetObject("buttonPurgeHistory.ImageIndex")));
			this.buttonPurgeHistory.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonPurgeHistory.ImeMode")));
			this.buttonPurgeHistory.Location = ((System.Drawing.Point)(resources.GetObject("buttonPurgeHistory.Location")));
			this.buttonPurgeHistory.Name = "buttonPurgeHistory";
			this.buttonPurgeHistory.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonPurgeHistory.RightToLeft")));
			this.buttonPurgeHistory.Size = ((System.Drawing.Size)(resources.GetObject("buttonPurgeHistory.Size")));
			this.buttonPurgeHistory.TabIndex = ((int)(resources.GetObject("buttonPurgeHistory.TabIndex")));
			this.buttonPurgeHistory.Text = resources.GetString("buttonPurgeHistory.Text");
			this.buttonPurgeHistory.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonPurgeHistory.TextAlign")));
			this.buttonPurgeHistory.Visible = ((bool)(resources.GetObject("buttonPurgeHistory.Visible")));
			// 
			// PatchInstallHistoryPanel
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.buttonPurgeHistory);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label10);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "PatchInstallHistoryPanel";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.ResumeLayout(false);

		}
		#endregion
	}
}
