/*
 * A Windows Forms user control that groups a drop-down list, a path text box and a check box,
 * taking their text, layout and most settings from its resource file. A containing form reads and
 * sets the inputs through the public fields, and the ReadOnly setter locks or unlocks all three
 * together.
 */
namespace CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls.DetectByFilesControls
{
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class VerifyUsingFileExistence : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label labelFileRequirement;
		public System.Windows.Forms.ComboBox cbFileMustExist;
		public System.Windows.Forms.TextBox textBoxFilePath;
		private System.Windows.Forms.Label label17;
		public System.Windows.Forms.CheckBox cbRecursive;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public VerifyUsingFileExistence()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// This property is write-only. True disables the list and the check box but only makes the
		/// text box read-only, so its path can still be selected. The designer starts the text box
		/// read-only, so a caller must set false to allow typing.
		/// </summary>
		public bool ReadOnly
		{
			set
			{
				cbFileMustExist.Enabled = !value;
				textBoxFilePath.ReadOnly = value;
				cbRecursive.Enabled = !value;
			}
		}

		#region Windows Form Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// InitializeComponent never assigns components, so it stays null and only the base
			// disposal does work.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(VerifyUsingFileExistence));
			this.labelFileRequirement = new System.Windows.Forms.Label();
			this.cbFileMustExist = new System.Windows.Forms.ComboBox();
			this.textBoxFilePath = new System.Windows.Forms.TextBox();
			this.label17 = new System.Windows.Forms.Label();
			this.cbRecursive = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// labelFileRequirement
			// 
			this.labelFileRequirement.AccessibleDescription = resources.GetString("labelFileRequirement.AccessibleDescription");
			this.labelFileRequirement.AccessibleName = resources.GetString("labelFileRequirement.AccessibleName");
			this.labelFileRequirement.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelFileRequirement.Anchor")));
			this.labelFileRequirement.AutoSize = ((bool)(resources.GetObject("labelFileRequirement.AutoSize")));
			this.labelFileRequirement.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelFileRequirement.Dock")));
			this.labelFileRequirement.Enabled = ((bool)(resources.GetObject("labelFileRequirement.Enabled")));
			this.labelFileRequirement.Font = ((System.Drawing.Font)(resources.GetObject("labelFileRequirement.Font")));
			this.labelFileRequirement.Image = ((System.Drawing.Image)(resources.GetObject("labelFileRequirement.Image")));
			this.labelFileRequirement.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelFileRequirement.ImageAlign")));
			this.labelFileRequirement.ImageIndex = ((int)(resources.GetObject("labelFileRequirement.ImageIndex")));
			this.labelFileRequirement.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelFileRequirement.ImeMode")));
			this.labelFileRequirement.Location = ((System.Drawing.Point)(resources.GetObject("labelFileRequirement.Location")));
			this.labelFileRequirement.Name = "labelFileRequirement";
			this.labelFileRequirement.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelFileRequirement.RightToLeft")));
			this.labelFileRequirement.Size = ((System.Drawing.Size)(resources.GetObject("labelFileRequirement.Size")));
			this.labelFileRequirement.TabIndex = ((int)(resources.GetObject("labelFileRequirement.TabIndex")));
			this.labelFileRequirement.Text = resources.GetString("labelFileRequirement.Text");
			this.labelFileRequirement.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelFileRequirement.TextAlign")));
			this.labelFileRequirement.Visible = ((bool)(resources.GetObject("labelFileRequirement.Visible")));
			// 
			// cbFileMustExist
			// 
			this.cbFileMustExist.AccessibleDescription = resources.GetString("cbFileMustExist.AccessibleDescription");
			this.cbFileMustExist.AccessibleName = resources.GetString("cbFileMustExist.AccessibleName");
			this.cbFileMustExist.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbFileMustExist.Anchor")));
			this.cbFileMustExist.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbFileMustExist.BackgroundImage")));
			this.cbFileMustExist.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbFileMustExist.Dock")));
			this.cbFileMustExist.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbFileMustExist.Enabled = ((bool)(resources.GetObject("cbFileMustExist.Enabled")));
			this.cbFileMustExist.Font = ((System.Drawing.Font)(resources.GetObject("cbFileMustExist.Font")));
			this.cbFileMustExist.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbFileMustExist.ImeMode")));
			this.cbFileMustExist.IntegralHeight = ((bool)(resources.GetObject("cbFileMustExist.IntegralHeight")));
			this.cbFileMustExist.ItemHeight = ((int)(resources.GetObject("cbFileMustExist.ItemHeight")));
			this.cbFileMustExist.Items.AddRange(new object[] {
				resources.GetString("cbFileMustExist.Items"),
				resources.GetString("cbFileMustExist.Items1")});
			this.cbFileMustExist.Location = ((System.Drawing.Point)(resources.GetObject("cbFileMustExist.Location")));
			this.cbFileMustExist.MaxDropDownItems = ((int)(resources.GetObject("cbFileMustExist.MaxDropDownItems")));
			this.cbFileMustExist.MaxLength = ((int)(resources.GetObject("cbFileMustExist.MaxLength")));
			this.cbFileMustExist.Name = "cbFileMustExist";
			this.cbFileMustExist.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbFileMustExist.RightToLeft")));
			this.cbFileMustExist.Size = ((System.Drawing.Size)(resources.GetObject("cbFileMustExist.Size")));
			this.cbFileMustExist.TabIndex = ((int)(resources.GetObject("cbFileMustExist.TabIndex")));
			this.cbFileMustExist.Text = resources.GetString("cbFileMustExist.Text");
			this.cbFileMustExist.Visible = ((bool)(resources.GetObject("cbFileMustExist.Visible")));
			// 
			// textBoxFilePath
			// 
			this.textBoxFilePath.AccessibleDescription = resources.GetString("textBoxFilePath.AccessibleDescription");
			this.textBoxFilePath.AccessibleName = resources.GetString("textBoxFilePath.AccessibleName");
			this.textBoxFilePath.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textBoxFilePath.Anchor")));
			this.textBoxFilePath.AutoSize = ((bool)(resources.GetObject("textBoxFilePath.AutoSize")));
			this.textBoxFilePath.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textBoxFilePath.BackgroundImage")));
			this.textBoxFilePath.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textBoxFilePath.Dock")));
			this.textBoxFilePath.Enabled = ((bool)(resources.GetObject("textBoxFilePath.Enabled")));
			this.textBoxFilePath.Font = ((System.Drawing.Font)(resources.GetObject("textBoxFilePath.Font")));
			this.textBoxFilePath.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textBoxFilePath.ImeMode")));
			this.textBoxFilePath.Location = ((System.Drawing.Point)(resources.GetObject("textBoxFilePath.Location")));
			this.textBoxFilePath.MaxLength = ((int)(resources.GetObject("textBoxFilePath.MaxLength")));
			this.textBoxFilePath.Multiline = ((bool)(resources.GetObject("textBoxFilePath.Multiline")));
			this.textBoxFilePath.Name = "textBoxFilePath";
			this.textBoxFilePath.PasswordChar = ((char)(resources.GetObject("textBoxFilePath.PasswordChar")));
			this.textBoxFilePath.ReadOnly = true;
			this.textBoxFilePath.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textBoxFilePath.RightToLeft")));
			this.textBoxFilePath.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textBoxFilePath.ScrollBars")));
			this.textBoxFilePath.Size = ((System.Drawing.Size)(resources.GetObject("textBoxFilePath.Size")));
			this.textBoxFilePath.TabIndex = ((int)(resources.GetObject("textBoxFilePath.TabIndex")));
			this.textBoxFilePath.Text = resources.GetString("textBoxFilePath.Text");
			this.textBoxFilePath.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textBoxFilePath.TextAlign")));
			this.textBoxFilePath.Visible = ((bool)(resources.GetObject("textBoxFilePath.Visible")));
			this.textBoxFilePath.WordWrap = ((bool)(resources.GetObject("textBoxFilePath.WordWrap")));
			// 
			// label17
			// 
			this.label17.AccessibleDescription = resources.GetString("label17.AccessibleDescription");
			this.label17.AccessibleName = resources.GetString("label17.AccessibleName");
			this.label17.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label17.Anchor")));
			this.label17.AutoSize = ((bool)(resources.GetObject("label17.AutoSize")));
			this.label17.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label17.Dock")));
			this.label17.Enabled = ((bool)(resources.GetObject("label17.Enabled")));
			this.label17.Font = ((System.Drawing.Font)(resources.GetObject("label17.Font")));
			this.label17.Image = ((System.Drawing.Image)(resources.GetObject("label17.Image")));
			this.label17.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label17.ImageAlign")));
			this.label17.ImageIndex = ((int)(resources.GetObject("label17.ImageIndex")));
			this.label17.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label17.ImeMode")));
			this.label17.Location = ((System.Drawing.Point)(resources.GetObject("label17.Location")));
			this.label17.Name = "label17";
			this.label17.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label17.RightToLeft")));
			this.label17.Size = ((System.Drawing.Size)(resources.GetObject("label17.Size")));
			this.label17.TabIndex = ((int)(resources.GetObject("label17.TabIndex")));
			this.label17.Text = resources.GetString("label17.Text");
			this.label17.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label17.TextAlign")));
			this.label17.Visible = ((bool)(resources.GetObject("label17.Visible")));
			// 
			// cbRecursive
			// 
			this.cbRecursive.AccessibleDescription = resources.GetString("cbRecursive.AccessibleDescription");
			this.cbRecursive.AccessibleName = resources.GetString("cbRecursive.AccessibleName");
			this.cbRecursive.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbRecursive.Anchor")));
			this.cbRecursive.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("cbRecursive.Appearance")));
			this.cbRecursive.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbRecursive.BackgroundImage")));
			this.cbRecursive.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cbRecursive.CheckAlign")));
			this.cbRecursive.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbRecursive.Dock")));
			this.cbRecursive.Enabled = ((bool)(resources.GetObject("cbRecursive.Enabled")));
			this.cbRecursive.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("cbRecursive.FlatStyle")));
			this.cbRecursive.Font = ((System.Drawing.Font)(resources.GetObject("cbRecursive.Font")));
			this.cbRecursive.Image = ((System.Drawing.Image)(resources.GetObject("cbRecursive.Image")));
			this.cbRecursive.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cbRecursive.ImageAlign")));
			this.cbRecursive.ImageIndex = ((int)(resources.GetObject("cbRecursive.ImageIndex")));
			this.cbRecursive.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbRecursive.ImeMode")));
			this.cbRecursive.Location = ((System.Drawing.Point)(resources.GetObject("cbRecursive.Location")));
			this.cbRecursive.Name = "cbRecursive";
			this.cbRecursive.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbRecursive.RightToLeft")));
			this.cbRecursive.Size = ((System.Drawing.Size)(resources.GetObject("cbRecursive.Size")));
			this.cbRecursive.TabIndex = ((int)(resources.GetObject("cbRecursive.TabIndex")));
			this.cbRecursive.Text = resources.GetString("cbRecursive.Text");
			this.cbRecursive.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("cbRecursive.TextAlign")));
			this.cbRecursive.Visible = ((bool)(resources.GetObject("cbRecursive.Visible")));
			// 
			// VerifyUsingFileExistence
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.cbRecursive,
				this.labelFileRequirement,
				this.cbFileMustExist,
				this.textBoxFilePath,
				this.label17});
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "VerifyUsingFileExistence";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.ResumeLayout(false);

		}
		#endregion
	}
}
