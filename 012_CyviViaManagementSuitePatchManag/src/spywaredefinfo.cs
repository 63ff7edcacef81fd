/*
 * A fixed-size dialog that shows spyware definition statistics: seven per-category signature
 * counts plus family and signature totals. The constructor first builds the controls from the
 * form's resources, then copies each count once from GlobalBiz properties into labels. Later
 * changes to GlobalBiz therefore do not appear while the dialog stays open. The OK button carries
 * DialogResult.OK, which closes the dialog when it is shown modally.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// Summary description for SpywareDefInfo.
	/// </summary>
	public class SpywareDefInfo : StyledForm.StyledForm
	{
		/// <summary>
		/// Holds only the total family count and its caption; the seven category counts and the
		/// signature total sit in groupBoxSignature.
		/// </summary>
		private System.Windows.Forms.GroupBox groupBoxFamily;
		private System.Windows.Forms.GroupBox groupBoxSignature;
		private System.Windows.Forms.Label labelDeepRegistry;
		private System.Windows.Forms.Label labelFileHash;
		private System.Windows.Forms.Label labelFileName;
		private System.Windows.Forms.Label labelFolder;
		private System.Windows.Forms.Label labelHost;
		private System.Windows.Forms.Label labelProcess;
		private System.Windows.Forms.Label labelRegistry;
		private System.Windows.Forms.Label labelDeepRegistryCount;
		private System.Windows.Forms.Label labelFileHashCount;
		private System.Windows.Forms.Label labelFileNameCount;
		private System.Windows.Forms.Label labelFolderCount;
		private System.Windows.Forms.Label labelHostCount;
		private System.Windows.Forms.Label labelProcessCount;
		private System.Windows.Forms.Label labelRegistryCount;
		private System.Windows.Forms.Label labelTotalFamilyCount;
		private System.Windows.Forms.Label labelTotalFamily;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Label labelTotalSignatureCount;
		private System.Windows.Forms.Label labelTotalSignature;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SpywareDefInfo(string corename)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			FixedSized = true;

			// Must run after InitializeComponent, because the labels it writes to are created
			// there and are null before that call.
			SpywareDeInfo_Load();
		}

		/// <summary>
		/// Copies each GlobalBiz value straight into its label's Text without parsing or
		/// formatting, so the labels show exactly the strings the properties return.
		/// </summary>
		private void SpywareDeInfo_Load()
		{
			this.labelDeepRegistryCount.Text = GlobalBiz.SpywareDeepRegistryCount;
			this.labelFileHashCount.Text = GlobalBiz.SpywareFileHashCount;
			this.labelFileNameCount.Text = GlobalBiz.SpywareFileNameCount;
			this.labelFolderCount.Text = GlobalBiz.SpywareFolderCount;
			this.labelHostCount.Text = GlobalBiz.SpywareHostCount;
			this.labelProcessCount.Text = GlobalBiz.SpywareProcessCount;
			this.labelRegistryCount.Text = GlobalBiz.SpywareRegistryCount;

			this.labelTotalFamilyCount.Text = GlobalBiz.SpywareFamilyCount;
			this.labelTotalSignatureCount.Text = GlobalBiz.SpywareSignatureCount;
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The field starts as null and InitializeComponent never assigns it, so this check
				// keeps Dispose from throwing.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SpywareDefInfo));
			this.groupBoxFamily = new System.Windows.Forms.GroupBox();
			this.labelTotalFamilyCount = new System.Windows.Forms.Label();
			this.labelTotalFamily = new System.Windows.Forms.Label();
			this.groupBoxSignature = new System.Windows.Forms.GroupBox();
			this.labelTotalSignatureCount = new System.Windows.Forms.Label();
			this.labelTotalSignature = new System.Windows.Forms.Label();
			this.labelRegistryCount = new System.Windows.Forms.Label();
			this.labelProcessCount = new System.Windows.Forms.Label();
			this.labelHostCount = new System.Windows.Forms.Label();
			this.labelFolderCount = new System.Windows.Forms.Label();
			this.labelFileNameCount = new System.Windows.Forms.Label();
			this.labelFileHashCount = new System.Windows.Forms.Label();
			this.labelDeepRegistryCount = new System.Windows.Forms.Label();
			this.labelRegistry = new System.Windows.Forms.Label();
			this.labelProcess = new System.Windows.Forms.Label();
			this.labelHost = new System.Windows.Forms.Label();
			this.labelFolder = new System.Windows.Forms.Label();
			this.labelFileName = new System.Windows.Forms.Label();
			this.labelFileHash = new System.Windows.Forms.Label();
			this.labelDeepRegistry = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.groupBoxFamily.SuspendLayout();
			this.groupBoxSignature.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxFamily
			// 
			this.groupBoxFamily.AccessibleDescription = ((string)(resources.GetObject("groupBoxFamily.AccessibleDescription")));
			this.groupBoxFamily.AccessibleName = ((string)(resources.GetObject("groupBoxFamily.AccessibleName")));
			this.groupBoxFamily.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBoxFamily.Anchor")));
			this.groupBoxFamily.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBoxFamily.BackgroundImage")));
			this.groupBoxFamily.Controls.Add(this.labelTotalFamilyCount);
			this.groupBoxFamily.Controls.Add(this.labelTotalFamily);
			this.groupBoxFamily.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBoxFamily.Dock")));
			this.groupBoxFamily.Enabled = ((bool)(resources.GetObject("groupBoxFamily.Enabled")));
			this.groupBoxFamily.Font = ((System.Drawing.Font)(resources.GetObject("groupBoxFamily.Font")));
			this.groupBoxFamily.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBoxFamily.ImeMode")));
			this.groupBoxFamily.Location = ((System.Drawing.Point)(resources.GetObject("groupBoxFamily.Location")));
			this.groupBoxFamily.Name = "groupBoxFamily";
			this.groupBoxFamily.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBoxFamily.RightToLeft")));
			this.groupBoxFamily.Size = ((System.Drawing.Size)(resources.GetObject("groupBoxFamily.Size")));
			this.groupBoxFamily.TabIndex = ((int)(resources.GetObject("groupBoxFamily.TabIndex")));
			this.groupBoxFamily.TabStop = false;
			this.groupBoxFamily.Text = resources.GetString("groupBoxFamily.Text");
			this.groupBoxFamily.Visible = ((bool)(resources.GetObject("groupBoxFamily.Visible")));
			// 
			// labelTotalFamilyCount
			// 
			this.labelTotalFamilyCount.AccessibleDescription = ((string)(resources.GetObject("labelTotalFamilyCount.AccessibleDescription")));
			this.labelTotalFamilyCount.AccessibleName = ((string)(resources.GetObject("labelTotalFamilyCount.AccessibleName")));
			this.labelTotalFamilyCount.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelTotalFamilyCount.Anchor")));
			this.labelTotalFamilyCount.AutoSize = ((bool)(resources.GetObject("labelTotalFamilyCount.AutoSize")));
			this.labelTotalFamilyCount.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelTotalFamilyCount.Dock")));
			this.labelTotalFamilyCount.Enabled = ((bool)(resources.GetObject("labelTotalFamilyCount.Enabled")));
			this.labelTotalFamilyCount.Font = ((System.Drawing.Font)(resources.GetObject("labelTotalFamilyCount.Font")));
			this.labelTotalFamilyCount.Image = ((System.Drawing.Image)(resources.GetObject("labelTotalFamilyCount.Image")));
			this.labelTotalFamilyCount.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelTotalFamilyCount.ImageAlign")));
			this.labelTotalFamilyCount.ImageIndex = ((int)(resources.GetObject("labelTotalFamilyCount.ImageIndex")));
			this.labelTotalFamilyCount.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelTotalFamilyCount.ImeMode")));
			this.labelTotalFamilyCount.Location = ((System.Drawing.Point)(resources.GetObject("labelTotalFamilyCount.Location")));
			this.labelTotalFamilyCount.Name = "labelTotalFamilyCount";
			this.labelTotalFamilyCount.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelTotalFamilyCount.RightToLeft")));
			this.labelTotalFamilyCount.Size = ((System.Drawing.Size)(resources.GetObject("labelTotalFamilyCount.Size")));
			this.labelTotalFamilyCount.TabIndex = ((int)(resources.GetObject("labelTotalFamilyCount.TabIndex")));
			this.labelTotalFamilyCount.Text = resources.GetString("labelTotalFamilyCount.Text");
			this.labelTotalFamilyCount.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelTotalFamilyCount.TextAlign")));
			this.labelTotalFamilyCount.Visible = ((bool)(resources.GetObject("labelTotalFamilyCount.Visible")));
			// 
			// labelTotalFamily
			// 
			this.labelTotalFamily.AccessibleDescription = ((string)(resources.GetObject("labelTotalFamily.AccessibleDescription")));
			this.labelTotalFamily.AccessibleName = ((string)(resources.GetObject("labelTotalFamily.AccessibleName")));
			this.labelTotalFamily.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelTotalFamily.Anchor")));
			this.labelTotalFamily.AutoSize = ((bool)(resources.GetObject("labelTotalFamily.AutoSize")));
			this.labelTotalFamily.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelTotalFamily.Dock")));
			this.labelTotalFamily.Enabled = ((bool)(resources.GetObject("labelTotalFamily.Enabled")));
			this.labelTotalFamily.Font = ((System.Drawing.Font)(resources.GetObject("labelTotalFamily.Font")));
			this.labelTotalFamily.Image = ((System.Drawing.Image)(resources.GetObject("labelTotalFamily.Image")));
			this.labelTotalFamily.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelTotalFamily.ImageAlign")));
			this.labelTotalFamily.ImageIndex = ((int)(resources.GetObject("labelTotalFamily.ImageIndex")));
			this.labelTotalFamily.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelTotalFamily.ImeMode")));
			this.labelTotalFamily.Location = ((System.Drawing.Point)(resources.GetObject("labelTotalFamily.Location")));
			this.labelTotalFamily.Name = "labelTotalFamily";
			this.labelTotalFamily.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelTotalFamily.RightToLeft")));
			this.labelTotalFamily.Size = ((System.Drawing.Size)(resources.GetObject("labelTotalFamily.Size")));
			this.labelTotalFamily.TabIndex = ((int)(resources.GetObject("labelTotalFamily.TabIndex")));
			this.labelTotalFamily.Text = resources.GetString("labelTotalFamily.Text");
			this.labelTotalFamily.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelTotalFamily.TextAlign")));
			this.labelTotalFamily.Visible = ((bool)(resources.GetObject("labelTotalFamily.Visible")));
			// 
			// groupBoxSignature
			// 
			this.groupBoxSignature.AccessibleDescription = ((string)(resources.GetObject("groupBoxSignature.AccessibleDescription")));
			this.groupBoxSignature.AccessibleName = ((string)(resources.GetObject("groupBoxSignature.AccessibleName")));
			this.groupBoxSignature.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBoxSignature.Anchor")));
			this.groupBoxSignature.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBoxSignature.BackgroundImage")));
			this.groupBoxSignature.Controls.Add(this.labelTotalSignatureCount);
			this.groupBoxSignature.Controls.Add(this.labelTotalSignature);
			this.groupBoxSignature.Controls.Add(this.labelRegistryCount);
			this.groupBoxSignature.Controls.Add(this.labelProcessCount);
			this.groupBoxSignature.Controls.Add(this.labelHostCount);
			this.groupBoxSignature.Controls.Add(this.labelFolderCount);
			this.groupBoxSignature.Controls.Add(this.labelFileNameCount);
			this.groupBoxSignature.Controls.Add(this.labelFileHashCount);
			this.groupBoxSignature.Controls.Add(this.labelDeepRegistryCount);
			this.groupBoxSignature.Controls.Add(this.labelRegistry);
			this.groupBoxSignature.Controls.Add(this.labelProcess);
			this.groupBoxSignature.Controls.Add(this.labelHost);
			this.groupBoxSignature.Controls.Add(this.labelFolder);
			this.groupBoxSignature.Controls.Add(this.labelFileName);
			this.groupBoxSignature.Controls.Add(this.labelFileHash);
			this.groupBoxSignature.Controls.Add(this.labelDeepRegistry);
			this.groupBoxSignature.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBoxSignature.Dock")));
			this.groupBoxSignature.Enabled = ((bool)(resources.GetObject("groupBoxSignature.Enabled")));
			this.groupBoxSignature.Font = ((System.Drawing.Font)(resources.GetObject("groupBoxSignature.Font")));
			this.groupBoxSignature.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBoxSignature.ImeMode")));
			this.groupBoxSignature.Location = ((System.Drawing.Point)(resources.GetObject("groupBoxSignature.Location")));
			this.groupBoxSignature.Name = "groupBoxSignature";
			this.groupBoxSignature.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBoxSignature.RightToLeft")));
			this.groupBoxSignature.Size = ((System.Drawing.Size)(resources.GetObject("groupBoxSignature.Size")));
			this.groupBoxSignature.TabIndex = ((int)(resources.GetObject("groupBoxSignature.TabIndex")));
			this.groupBoxSignature.TabStop = false;
			this.groupBoxSignature.Text = resources.GetString("groupBoxSignature.Text");
			this.groupBoxSignature.Visible = ((bool)(resources.GetObject("groupBoxSignature.Visible")));
			// 
			// labelTotalSignatureCount
			// 
			this.labelTotalSignatureCount.AccessibleDescription = ((string)(resources.GetObject("labelTotalSignatureCount.AccessibleDescription")));
			this.labelTotalSignatureCount.AccessibleName = ((string)(resources.GetObject("labelTotalSignatureCount.AccessibleName")));
			this.labelTotalSignatureCount.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelTotalSignatureCount.Anchor")));
			this.labelTotalSignatureCount.AutoSize = ((bool)(resources.GetObject("labelTotalSignatureCount.AutoSize")));
			this.labelTotalSignatureCount.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelTotalSignatureCount.Dock")));
			this.labelTotalSignatureCount.Enabled = ((bool)(resources.GetObject("labelTotalSignatureCount.Enabled")));
			this.labelTotalSignatureCount.Font = ((System.Drawing.Font)(resources.GetObject("labelTotalSignatureCount.Font")));
			this.labelTotalSignatureCount.Image = ((System.Drawing.Image)(resources.GetObject("labelTotalSignatureCount.Image")));
			this.labelTotalSignatureCount.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelTotalSignatureCount.ImageAlign")));
			this.labelTotalSignatureCount.ImageIndex = ((int)(resources.GetObject("labelTotalSignatureCount.ImageIndex")));
			this.labelTotalSignatureCount.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelTotalSignatureCount.ImeMode")));
			this.labelTotalSignatureCount.Location = ((System.Drawing.Point)(resources.GetObject("labelTotalSignatureCount.Location")));
			this.labelTotalSignatureCount.Name = "labelTotalSignatureCount";
			this.labelTotalSignatureCount.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelTotalSignatureCount.RightToLeft")));
			this.labelTotalSignatureCount.Size = ((System.Drawing.Size)(resources.GetObject("labelTotalSignatureCount.Size")));
			this.labelTotalSignatureCount.TabIndex = ((int)(resources.GetObject("labelTotalSignatureCount.TabIndex")));
			this.labelTotalSignatureCount.Text = resources.GetString("labelTotalSignatureCount.Text");
			this.labelTotalSignatureCount.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelTotalSignatureCount.TextAlign")));
			this.labelTotalSignatureCount.Visible = ((bool)(resources.GetObject("labelTotalSignatureCount.Visible")));
			// 
			// labelTotalSignature
			// 
			this.labelTotalSignature.AccessibleDescription = ((string)(resources.GetObject("labelTotalSignature.AccessibleDescription")));
			this.labelTotalSignature.AccessibleName = ((string)(resources.GetObject("labelTotalSignature.AccessibleName")));
			this.labelTotalSignature.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelTotalSignature.Anchor")));
			this.labelTotalSignature.AutoSize = ((bool)(resources.GetObject("labelTotalSignature.AutoSize")));
			this.labelTotalSignature.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelTotalSignature.Dock")));
			this.labelTotalSignature.Enabled = ((bool)(resources.GetObject("labelTotalSignature.Enabled")));
			this.labelTotalSignature.Font = ((System.Drawing.Font)(resources.GetObject("labelTotalSignature.Font")));
			this.labelTotalSignature.Image = ((System.Drawing.Image)(resources.GetObject("labelTotalSignature.Image")));
			this.labelTotalSignature.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelTotalSignature.ImageAlign")));
			this.labelTotalSignature.ImageIndex = ((int)(resources.GetObject("labelTotalSignature.ImageIndex")));
			this.labelTotalSignature.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelTotalSignature.ImeMode")));
			this.labelTotalSignature.Location = ((System.Drawing.Point)(resources.GetObject("labelTotalSignature.Location")));
			this.labelTotalSignature.Name = "labelTotalSignature";
			this.labelTotalSignature.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelTotalSignature.RightToLeft")));
			this.labelTotalSignature.Size = ((System.Drawing.Size)(resources.GetObject("labelTotalSignature.Size")));
			this.labelTotalSignature.TabIndex = ((int)(resources.GetObject("labelTotalSignature.TabIndex")));
			this.labelTotalSignature.Text = resources.GetString("labelTotalSignature.Text");
			this.labelTotalSignature.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelTotalSignature.TextAlign")));
			this.labelTotalSignature.Visible = ((bool)(resources.GetObject("labelTotalSignature.Visible")));
			// 
			// labelRegistryCount
			// 
			this.labelRegistryCount.AccessibleDescription = ((string)(resources.GetObject("labelRegistryCount.AccessibleDescription")));
			this.labelRegistryCount.AccessibleName = ((string)(resources.GetObject("labelRegistryCount.AccessibleName")));
			this.labelRegistryCount.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelRegistryCount.Anchor")));
			this.labelRegistryCount.AutoSize = ((bool)(resources.GetObject("labelRegistryCount.AutoSize")));
			this.labelRegistryCount.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelRegistryCount.Dock")));
			this.labelRegistryCount.Enabled = ((bool)(resources.GetObject("labelRegistryCount.Enabled")));
			this.labelRegistryCount.Font = ((System.Drawing.Font)(resources.GetObject("labelRegistryCount.Font")));
			this.labelRegistryCount.Image = ((System.Drawing.Image)(resources.GetObject("labelRegistryCount.Image")));
			this.labelRegistryCount.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelRegistryCount.ImageAlign")));
			this.labelRegistryCount.ImageIndex = ((int)(resources.GetObject("labelRegistryCount.ImageIndex")));
			this.labelRegistryCount.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelRegistryCount.ImeMode")));
			this.labelRegistryCount.Location = ((System.Drawing.Point)(resources.GetObject("labelRegistryCount.Location")));
			this.labelRegistryCount.Name = "labelRegistryCount";
			this.labelRegistryCount.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelRegistryCount.RightToLeft")));
			this.labelRegistryCount.Size = ((System.Drawing.Size)(resources.GetObject("labelRegistryCount.Size")));
			this.labelRegistryCount.TabIndex = ((int)(resources.GetObject("labelRegistryCount.TabIndex")));
			this.labelRegistryCount.Text = resources.GetString("labelRegistryCount.Text");
			this.labelRegistryCount.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelRegistryCount.TextAlign")));
			this.labelRegistryCount.Visible = ((bool)(resources.GetObject("labelRegistryCount.Visible")));
			// 
			// labelProcessCount
			// 
			this.labelProcessCount.AccessibleDescription = ((string)(resources.GetObject("labelProcessCount.AccessibleDescription")));
			this.labelProcessCount.AccessibleName = ((string)(resources.GetObject("labelProcessCount.AccessibleName")));
			this.labelProcessCount.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelProcessCount.Anchor")));
			this.labelProcessCount.AutoSize = ((bool)(resources.GetObject("labelProcessCount.AutoSize")));
			this.labelProcessCount.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelProcessCount.Dock")));
			this.labelProcessCount.Enabled = ((bool)(resources.GetObject("labelProcessCount.Enabled")));
			this.labelProcessCount.Font = ((System.Drawing.Font)(resources.GetObject("labelProcessCount.Font")));
			this.labelProcessCount.Image = ((System.Drawing.Image)(resources.GetObject("labelProcessCount.Image")));
			this.labelProcessCount.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelProcessCount.ImageAlign")));
			this.labelProcessCount.ImageIndex = ((int)(resources.GetObject("labelProcessCount.ImageIndex")));
			this.labelProcessCount.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelProcessCount.ImeMode")));
			this.labelProcessCount.Location = ((System.Drawing.Point)(resources.GetObject("labelProcessCount.Location")));
			this.labelProcessCount.Name = "labelProcessCount";
			this.labelProcessCount.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelProcessCount.RightToLeft")));
			this.labelProcessCount.Size = ((System.Drawing.Size)(resources.GetObject("labelProcessCount.Size")));
			this.labelProcessCount.TabIndex = ((int)(resources.GetObject("labelProcessCount.TabIndex")));
			this.labelProcessCount.Text = resources.GetString("labelProcessCount.Text");
			this.labelProcessCount.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelProcessCount.TextAlign")));
			this.labelProcessCount.Visible = ((bool)(resources.GetObject("labelProcessCount.Visible")));
			// 
			// labelHostCount
			// 
			this.labelHostCount.AccessibleDescription = ((string)(resources.GetObject("labelHostCount.AccessibleDescription")));
			this.labelHostCount.AccessibleName = ((string)(resources.GetObject("labelHostCount.AccessibleName")));
			this.labelHostCount.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelHostCount.Anchor")));
			this.labelHostCount.AutoSize = ((bool)(resources.GetObject("labelHostCount.AutoSize")));
			this.labelHostCount.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelHostCount.Dock")));
			this.labelHostCount.Enabled = ((bool)(resources.GetObject("labelHostCount.Enabled")));
			this.labelHostCount.Font = ((System.Drawing.Font)(resources.GetObject("labelHostCount.Font")));
			this.labelHostCount.Image = ((System.Drawing.Image)(resources.GetObject("labelHostCount.Image")));
			this.labelHostCount.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelHostCount.ImageAlign")));
			this.labelHostCount.ImageIndex = ((int)(resources.GetObject("labelHostCount.ImageIndex")));
			this.labelHostCount.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelHostCount.ImeMode")));
			this.labelHostCount.Location = ((System.Drawing.Point)(resources.GetObject("labelHostCount.Location")));
			this.labelHostCount.Name = "labelHostCount";
			this.labelHostCount.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelHostCount.RightToLeft")));
			this.labelHostCount.Size = ((System.Drawing.Size)(resources.GetObject("labelHostCount.Size")));
			this.labelHostCount.TabIndex = ((int)(resources.GetObject("labelHostCount.TabIndex")));
			this.labelHostCount.Text = resources.GetString("labelHostCount.Text");
			this.labelHostCount.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelHostCount.TextAlign")));
			this.labelHostCount.Visible = ((bool)(resources.GetObject("labelHostCount.Visible")));
			// 
			// labelFolderCount
			// 
			this.labelFolderCount.AccessibleDescription = ((string)(resources.GetObject("labelFolderCount.AccessibleDescription")));
			this.labelFolderCount.AccessibleName = ((string)(resources.GetObject("labelFolderCount.AccessibleName")));
			this.labelFolderCount.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelFolderCount.Anchor")));
			this.labelFolderCount.AutoSize = ((bool)(resources.GetObject("labelFolderCount.AutoSize")));
			this.labelFolderCount.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelFolderCount.Dock")));
			this.labelFolderCount.Enabled = ((bool)(resources.GetObject("labelFolderCount.Enabled")));
			this.labelFolderCount.Font = ((System.Drawing.Font)(resources.GetObject("labelFolderCount.Font")));
			this.labelFolderCount.Image = ((System.Drawing.Image)(resources.GetObject("labelFolderCount.Image")));
			this.labelFolderCount.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelFolderCount.ImageAlign")));
			this.labelFolderCount.ImageIndex = ((int)(resources.GetObject("labelFolderCount.ImageIndex")));
			this.labelFolderCount.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelFolderCount.ImeMode")));
			this.labelFolderCount.Location = ((System.Drawing.Point)(resources.GetObject("labelFolderCount.Location")));
			this.labelFolderCount.Name = "labelFolderCount";
			this.labelFolderCount.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelFolderCount.RightToLeft")));
			this.labelFolderCount.Size = ((System.Drawing.Size)(resources.GetObject("labelFolderCount.Size")));
			this.labelFolderCount.TabIndex = ((int)(resources.GetObject("labelFolderCount.TabIndex")));
			this.labelFolderCount.Text = resources.GetString("labelFolderCount.Text");
			this.labelFolderCount.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelFolderCount.TextAlign")));
			this.labelFolderCount.Visible = ((bool)(resources.GetObject("labelFolderCount.Visible")));
			// 
			// labelFileNameCount
			// 
			this.labelFileNameCount.AccessibleDescription = ((string)(resources.GetObject("labelFileNameCount.AccessibleDescription")));
			this.labelFileNameCount.AccessibleName = ((string)(resources.GetObject("labelFileNameCount.AccessibleName")));
			this.labelFileNameCount.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelFileNameCount.Anchor")));
			this.labelFileNameCount.AutoSize = ((bool)(resources.GetObject("labelFileNameCount.AutoSize")));
			this.labelFileNameCount.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelFileNameCount.Dock")));
			this.labelFileNameCount.Enabled = ((bool)(resources.GetObject("labelFileNameCount.Enabled")));
			this.labelFileNameCount.Font = ((System.Drawing.Font)(resources.GetObject("labelFileNameCount.Font")));
			this.labelFileNameCount.Image = ((System.Drawing.Image)(resources.GetObject("labelFileNameCount.Image")));
			this.labelFileNameCount.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelFileNameCount.ImageAlign")));
			this.labelFileNameCount.ImageIndex = ((int)(resources.GetObject("labelFileNameCount.ImageIndex")));
			this.labelFileNameCount.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelFileNameCount.ImeMode")));
			this.labelFileNameCount.Location = ((System.Drawing.Point)(resources.GetObject("labelFileNameCount.Location")));
			this.labelFileNameCount.Name = "labelFileNameCount";
			this.labelFileNameCount.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelFileNameCount.RightToLeft")));
			this.labelFileNameCount.Size = ((System.Drawing.Size)(resources.GetObject("labelFileNameCount.Size")));
			this.labelFileNameCount.TabIndex = ((int)(resources.GetObject("labelFileNameCount.TabIndex")));
			this.labelFileNameCount.Text = resources.GetString("labelFileNameCount.Text");
			this.labelFileNameCount.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelFileNameCount.TextAlign")));
			this.labelFileNameCount.Visible = ((bool)(resources.GetObject("labelFileNameCount.Visible")));
			// 
			// labelFileHashCount
			// 
			this.labelFileHashCount.AccessibleDescription = ((string)(resources.GetObject("labelFileHashCount.AccessibleDescription")));
			this.labelFileHashCount.AccessibleName = ((string)(resources.GetObject("labelFileHashCount.AccessibleName")));
			this.labelFileHashCount.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelFileHashCount.Anchor")));
			this.labelFileHashCount.AutoSize = ((bool)(resources.GetObject("labelFileHashCount.AutoSize")));
			this.labelFileHashCount.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelFileHashCount.Dock")));
			this.labelFileHashCount.Enabled = ((bool)(resources.GetObject("labelFileHashCount.Enabled")));
			this.labelFileHashCount.Font = ((System.Drawing.Font)(resources.GetObject("labelFileHashCount.Font")));
			this.labelFileHashCount.Image = ((System.Drawing.Image)(resources.GetObject("labelFileHashCount.Image")));
			this.labelFileHashCount.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelFileHashCount.ImageAlign")));
			this.labelFileHashCount.ImageIndex = ((int)(resources.GetObject("labelFileHashCount.ImageIndex")));
			this.labelFileHashCount.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelFileHashCount.ImeMode")));
			this.labelFileHashCount.Location = ((System.Drawing.Point)(resources.GetObject("labelFileHashCount.Location")));
			this.labelFileHashCount.Name = "labelFileHashCount";
			this.labelFileHashCount.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelFileHashCount.RightToLeft")));
			this.labelFileHashCount.Size = ((System.Drawing.Size)(resources.GetObject("labelFileHashCount.Size")));
			this.labelFileHashCount.TabIndex = ((int)(resources.GetObject("labelFileHashCount.TabIndex")));
			this.labelFileHashCount.Text = resources.GetString("labelFileHashCount.Text");
			this.labelFileHashCount.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelFileHashCount.TextAlign")));
			this.labelFileHashCount.Visible = ((bool)(resources.GetObject("labelFileHashCount.Visible")));
			// 
			// labelDeepRegistryCount
			// 
			this.labelDeepRegistryCount.AccessibleDescription = ((string)(resources.GetObject("labelDeepRegistryCount.AccessibleDescription")));
			this.labelDeepRegistryCount.AccessibleName = ((string)(resources.GetObject("labelDeepRegistryCount.AccessibleName")));
			this.labelDeepRegistryCount.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelDeepRegistryCount.Anchor")));
			this.labelDeepRegistryCount.AutoSize = ((bool)(resources.GetObject("labelDeepRegistryCount.AutoSize")));
			this.labelDeepRegistryCount.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelDeepRegistryCount.Dock")));
			this.labelDeepRegistryCount.Enabled = ((bool)(resources.GetObject("labelDeepRegistryCount.Enabled")));
			this.labelDeepRegistryCount.Font = ((System.Drawing.Font)(resources.GetObject("labelDeepRegistryCount.Font")));
			this.labelDeepRegistryCount.Image = ((System.Drawing.Image)(resources.GetObject("labelDeepRegistryCount.Image")));
			this.labelDeepRegistryCount.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelDeepRegistryCount.ImageAlign")));
			this.labelDeepRegistryCount.ImageIndex = ((int)(resources.GetObject("labelDeepRegistryCount.ImageIndex")));
			this.labelDeepRegistryCount.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelDeepRegistryCount.ImeMode")));
			this.labelDeepRegistryCount.Location = ((System.Drawing.Point)(resources.GetObject("labelDeepRegistryCount.Location")));
			this.labelDeepRegistryCount.Name = "labelDeepRegistryCount";
			this.labelDeepRegistryCount.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelDeepRegistryCount.RightToLeft")));
			this.labelDeepRegistryCount.Size = ((System.Drawing.Size)(resources.GetObject("labelDeepRegistryCount.Size")));
			this.labelDeepRegistryCount.TabIndex = ((int)(resources.GetObject("labelDeepRegistryCount.TabIndex")));
			this.labelDeepRegistryCount.Text = resources.GetString("labelDeepRegistryCount.Text");
			this.labelDeepRegistryCount.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelDeepRegistryCount.TextAlign")));
			this.labelDeepRegistryCount.Visible = ((bool)(resources.GetObject("labelDeepRegistryCount.Visible")));
			// 
			// labelRegistry
			// 
			this.labelRegistry.AccessibleDescription = ((string)(resources.GetObject("labelRegistry.AccessibleDescription")));
			this.labelRegistry.AccessibleName = ((string)(resources.GetObject("labelRegistry.AccessibleName")));
			this.labelRegistry.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelRegistry.Anchor")));
			this.labelRegistry.AutoSize = ((bool)(resources.GetObject("labelRegistry.AutoSize")));
			this.labelRegistry.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelRegistry.Dock")));
			this.labelRegistry.Enabled = ((bool)(resources.GetObject("labelRegistry.Enabled")));
			this.labelRegistry.Font = ((System.Drawing.Font)(resources.GetObject("labelRegistry.Font")));
			this.labelRegistry.Image = ((System.Drawing.Image)(resources.GetObject("labelRegistry.Image")));
			this.labelRegistry.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelRegistry.ImageAlign")));
			this.labelRegistry.ImageIndex = ((int)(resources.GetObject("labelRegistry.ImageIndex")));
			this.labelRegistry.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelRegistry.ImeMode")));
			this.labelRegistry.Location = ((System.Drawing.Point)(resources.GetObject("labelRegistry.Location")));
			this.labelRegistry.Name = "labelRegistry";
			this.labelRegistry.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelRegistry.RightToLeft")));
			this.labelRegistry.Size = ((System.Drawing.Size)(resources.GetObject("labelRegistry.Size")));
			this.labelRegistry.TabIndex = ((int)(resources.GetObject("labelRegistry.TabIndex")));
			this.labelRegistry.Text = resources.GetString("labelRegistry.Text");
			this.labelRegistry.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelRegistry.TextAlign")));
			this.labelRegistry.Visible = ((bool)(resources.GetObject("labelRegistry.Visible")));
			// 
			// labelProcess
			// 
			this.labelProcess.AccessibleDescription = ((string)(resources.GetObject("labelProcess.AccessibleDescription")));
			this.labelProcess.AccessibleName = ((string)(resources.GetObject("labelProcess.AccessibleName")));
			this.labelProcess.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelProcess.Anchor")));
			this.labelProcess.AutoSize = ((bool)(resources.GetObject("labelProcess.AutoSize")));
			this.labelProcess.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelProcess.Dock")));
			this.labelProcess.Enabled = ((bool)(resources.GetObject("labelProcess.Enabled")));
			this.labelProcess.Font = ((System.Drawing.Font)(resources.GetObject("labelProcess.Font")));
			this.labelProcess.Image = ((System.Drawing.Image)(resources.GetObject("labelProcess.Image")));
			this.labelProcess.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelProcess.ImageAlign")));
			this.labelProcess.ImageIndex = ((int)(resources.GetObject("labelProcess.ImageIndex")));
			this.labelProcess.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelProcess.ImeMode")));
			this.labelProcess.Location = ((System.Drawing.Point)(resources.GetObject("labelProcess.Location")));
			this.labelProcess.Name = "labelProcess";
			this.labelProcess.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelProcess.RightToLeft")));
			this.labelProcess.Size = ((System.Drawing.Size)(resources.GetObject("labelProcess.Size")));
			this.labelProcess.TabIndex = ((int)(resources.GetObject("labelProcess.TabIndex")));
			this.labelProcess.Text = resources.GetString("labelProcess.Text");
			this.labelProcess.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelProcess.TextAlign")));
			this.labelProcess.Visible = ((bool)(resources.GetObject("labelProcess.Visible")));
			// 
			// labelHost
			// 
			this.labelHost.AccessibleDescription = ((string)(resources.GetObject("labelHost.AccessibleDescription")));
			this.labelHost.AccessibleName = ((string)(resources.GetObject("labelHost.AccessibleName")));
			this.labelHost.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelHost.Anchor")));
			this.labelHost.AutoSize = ((bool)(resources.GetObject("labelHost.AutoSize")));
			this.labelHost.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelHost.Dock")));
			this.labelHost.Enabled = ((bool)(resources.GetObject("labelHost.Enabled")));
			this.labelHost.Font = ((System.Drawing.Font)(resources.GetObject("labelHost.Font")));
			this.labelHost.Image = ((System.Drawing.Image)(resources.GetObject("labelHost.Image")));
			this.labelHost.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelHost.ImageAlign")));
			this.labelHost.ImageIndex = ((int)(resources.GetObject("labelHost.ImageIndex")));
			this.labelHost.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelHost.ImeMode")));
			this.labelHost.Location = ((System.Drawing.Point)(resources.GetObject("labelHost.Location")));
			this.labelHost.Name = "labelHost";
			this.labelHost.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelHost.RightToLeft")));
			this.labelHost.Size = ((System.Drawing.Size)(resources.GetObject("labelHost.Size")));
			this.labelHost.TabIndex = ((int)(resources.GetObject("labelHost.TabIndex")));
			this.labelHost.Text = resources.GetString("labelHost.Text");
			this.labelHost.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelHost.TextAlign")));
			this.labelHost.Visible = ((bool)(resources.GetObject("labelHost.Visible")));
			// 
			// labelFolder
			// 
			this.labelFolder.AccessibleDescription = ((string)(resources.GetObject("labelFolder.AccessibleDescription")));
			this.labelFolder.AccessibleName = ((string)(resources.GetObject("labelFolder.AccessibleName")));
			this.labelFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelFolder.Anchor")));
			this.labelFolder.AutoSize = ((bool)(resources.GetObject("labelFolder.AutoSize")));
			this.labelFolder.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelFolder.Dock")));
			this.labelFolder.Enabled = ((bool)(resources.GetObject("labelFolder.Enabled")));
			this.labelFolder.Font = ((System.Drawing.Font)(resources.GetObject("labelFolder.Font")));
			this.labelFolder.Image = ((System.Drawing.Image)(resources.GetObject("labelFolder.Image")));
			this.labelFolder.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelFolder.ImageAlign")));
			this.labelFolder.ImageIndex = ((int)(resources.GetObject("labelFolder.ImageIndex")));
			this.labelFolder.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelFolder.ImeMode")));
			this.labelFolder.Location = ((System.Drawing.Point)(resources.GetObject("labelFolder.Location")));
			this.labelFolder.Name = "labelFolder";
			this.labelFolder.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelFolder.RightToLeft")));
			this.labelFolder.Size = ((System.Drawing.Size)(resources.GetObject("labelFolder.Size")));
			this.labelFolder.TabIndex = ((int)(resources.GetObject("labelFolder.TabIndex")));
			this.labelFolder.Text = resources.GetString("labelFolder.Text");
			this.labelFolder.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelFolder.TextAlign")));
			this.labelFolder.Visible = ((bool)(resources.GetObject("labelFolder.Visible")));
			// 
			// labelFileName
			// 
			this.labelFileName.AccessibleDescription = ((string)(resources.GetObject("labelFileName.AccessibleDescription")));
			this.labelFileName.AccessibleName = ((string)(resources.GetObject("labelFileName.AccessibleName")));
			this.labelFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelFileName.Anchor")));
			this.labelFileName.AutoSize = ((bool)(resources.GetObject("labelFileName.AutoSize")));
			this.labelFileName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelFileName.Dock")));
			this.labelFileName.Enabled = ((bool)(resources.GetObject("labelFileName.Enabled")));
			this.labelFileName.Font = ((System.Drawing.Font)(resources.GetObject("labelFileName.Font")));
			this.labelFileName.Image = ((System.Drawing.Image)(resources.GetObject("labelFileName.Image")));
			this.labelFileName.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelFileName.ImageAlign")));
			this.labelFileName.ImageIndex = ((int)(resources.GetObject("labelFileName.ImageIndex")));
			this.labelFileName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelFileName.ImeMode")));
			this.labelFileName.Location = ((System.Drawing.Point)(resources.GetObject("labelFileName.Location")));
			this.labelFileName.Name = "labelFileName";
			this.labelFileName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelFileName.RightToLeft")));
			this.labelFileName.Size = ((System.Drawing.Size)(resources.GetObject("labelFileName.Size")));
			this.labelFileName.TabIndex = ((int)(resources.GetObject("labelFileName.TabIndex")));
			this.labelFileName.Text = resources.GetString("labelFileName.Text");
			this.labelFileName.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelFileName.TextAlign")));
			this.labelFileName.Visible = ((bool)(resources.GetObject("labelFileName.Visible")));
			// 
			// labelFileHash
			// 
			this.labelFileHash.AccessibleDescription = ((string)(resources.GetObject("labelFileHash.AccessibleDescription")));
			this.labelFileHash.AccessibleName = ((string)(resources.GetObject("labelFileHash.AccessibleName")));
			this.labelFileHash.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelFileHash.Anchor")));
			this.labelFileHash.AutoSize = ((bool)(resources.GetObject("labelFileHash.AutoSize")));
			this.labelFileHash.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelFileHash.Dock")));
			this.labelFileHash.Enabled = ((bool)(resources.GetObject("labelFileHash.Enabled")));
			this.labelFileHash.Font = ((System.Drawing.Font)(resources.GetObject("labelFileHash.Font")));
			this.labelFileHash.Image = ((System.Drawing.Image)(resources.GetObject("labelFileHash.Image")));
			this.labelFileHash.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelFileHash.ImageAlign")));
			this.labelFileHash.ImageIndex = ((int)(resources.GetObject("labelFileHash.ImageIndex")));
			this.labelFileHash.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelFileHash.ImeMode")));
			this.labelFileHash.Location = ((System.Drawing.Point)(resources.GetObject("labelFileHash.Location")));
			this.labelFileHash.Name = "labelFileHash";
			this.labelFileHash.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelFileHash.RightToLeft")));
			this.labelFileHash.Size = ((System.Drawing.Size)(resources.GetObject("labelFileHash.Size")));
			this.labelFileHash.TabIndex = ((int)(resources.GetObject("labelFileHash.TabIndex")));
			this.labelFileHash.Text = resources.GetString("labelFileHash.Text");
			this.labelFileHash.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelFileHash.TextAlign")));
			this.labelFileHash.Visible = ((bool)(resources.GetObject("labelFileHash.Visible")));
			// 
			// labelDeepRegistry
			// 
			this.labelDeepRegistry.AccessibleDescription = ((string)(resources.GetObject("labelDeepRegistry.AccessibleDescription")));
			this.labelDeepRegistry.AccessibleName = ((string)(resources.GetObject("labelDeepRegistry.AccessibleName")));
			this.labelDeepRegistry.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelDeepRegistry.Anchor")));
			this.labelDeepRegistry.AutoSize = ((bool)(resources.GetObject("labelDeepRegistry.AutoSize")));
			this.labelDeepRegistry.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelDeepRegistry.Dock")));
			this.labelDeepRegistry.Enabled = ((bool)(resources.GetObject("labelDeepRegistry.Enabled")));
			this.labelDeepRegistry.Font = ((System.Drawing.Font)(resources.GetObject("labelDeepRegistry.Font")));
			this.labelDeepRegistry.Image = ((System.Drawing.Image)(resources.GetObject("labelDeepRegistry.Image")));
			this.labelDeepRegistry.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelDeepRegistry.ImageAlign")));
			this.labelDeepRegistry.ImageIndex = ((int)(resources.GetObject("labelDeepRegistry.ImageIndex")));
			this.labelDeepRegistry.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelDeepRegistry.ImeMode")));
			this.labelDeepRegistry.Location = ((System.Drawing.Point)(resources.GetObject("labelDeepRegistry.Location")));
			this.labelDeepRegistry.Name = "labelDeepRegistry";
			this.labelDeepRegistry.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelDeepRegistry.RightToLeft")));
			this.labelDeepRegistry.Size = ((System.Drawing.Size)(resources.GetObject("labelDeepRegistry.Size")));
			this.labelDeepRegistry.TabIndex = ((int)(resources.GetObject("labelDeepRegistry.TabIndex")));
			this.labelDeepRegistry.Text = resources.GetString("labelDeepRegistry.Text");
			this.labelDeepRegistry.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelDeepRegistry.TextAlign")));
			this.labelDeepRegistry.Visible = ((bool)(resources.GetObject("labelDeepRegistry.Visible")));
			// 
			// buttonOK
			// 
			this.buttonOK.AccessibleDescription = ((string)(resources.GetObject("buttonOK.AccessibleDescription")));
			this.buttonOK.AccessibleName = ((string)(resources.GetObject("buttonOK.AccessibleName")));
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonOK.Anchor")));
			this.buttonOK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonOK.BackgroundImage")));
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonOK.Dock")));
			this.buttonOK.Enabled = ((bool)(resources.GetObject("buttonOK.Enabled")));
			this.buttonOK.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonOK.FlatStyle")));
			this.buttonOK.Font = ((System.Drawing.Font)(resources.GetObject("buttonOK.Font")));
			this.buttonOK.Image = ((System.Drawing.Image)(resources.GetObject("buttonOK.Image")));
			this.buttonOK.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonOK.ImageAlign")));
			this.buttonOK.ImageIndex = ((int)(resources.GetObject("buttonOK.ImageIndex")));
			this.buttonOK.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonOK.ImeMode")));
			this.buttonOK.Location = ((System.Drawing.Point)(resources.GetObject("buttonOK.Location")));
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonOK.RightToLeft")));
			this.buttonOK.Size = ((System.Drawing.Size)(resources.GetObject("buttonOK.Size")));
			this.buttonOK.TabIndex = ((int)(resources.GetObject("buttonOK.TabIndex")));
			this.buttonOK.Text = resources.GetString("buttonOK.Text");
			this.buttonOK.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonOK.TextAlign")));
			this.buttonOK.Visible = ((bool)(resources.GetObject("buttonOK.Visible")));
			// 
			// SpywareDefInfo
			// 
			this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.groupBoxSignature);
			this.Controls.Add(this.groupBoxFamily);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "SpywareDefInfo";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.groupBoxFamily.ResumeLayout(false);
			this.groupBoxSignature.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
