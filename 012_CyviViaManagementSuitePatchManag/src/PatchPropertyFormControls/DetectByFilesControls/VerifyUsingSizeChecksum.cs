/*
 * A Windows Forms user control for one file check: a requirement dropdown, a path, a recursive
 * checkbox, size and checksum fields and a gather button, with layout and text loaded from
 * localized resources. Callers read and set the public controls directly and switch editing
 * through ReadOnly.
 */
namespace CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls.DetectByFilesControls
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Text;
	using Microsoft.Win32;
	using System.Collections.Generic;
	using CyviVia.ManagementSuite.Win32Api;

	/// <summary>
	/// Summary description for VerifyUsingSizeChecksum.
	/// </summary>
	public class VerifyUsingSizeChecksum : UserControl
	{
		private Label labelFileRequirement;
		public ComboBox cbFileMustExist;
		public TextBox textBoxFileSize;
		public TextBox textBoxFileChecksum;
		public TextBox textBoxFilePath;
		public Button btnGatherData;
		private Label labelBytes;
		private Label labelFileSize;
		private Label labelChecksum;
		private Label label17;
		public CheckBox cbRecursive;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public VerifyUsingSizeChecksum()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#region Properties

		/// <summary>
		/// Makes all the controls either read or write.
		/// </summary>
		public bool ReadOnly
		{
			// Write-only property; true disables the dropdown and checkbox, makes the three text
			// boxes read-only and hides the gather button.
			set
			{
				cbFileMustExist.Enabled = !value;
				textBoxFilePath.ReadOnly = value;
				cbRecursive.Enabled = !value;
				textBoxFileSize.ReadOnly = value;
				textBoxFileChecksum.ReadOnly = value;
				if( value )
				{
					btnGatherData.Hide();
				}
				else
				{
					btnGatherData.Show();
				}
			}
		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose (disposing);
		}

		#region Component Designer generated code
    private void textBoxFileSize_KeyPress(object sender, KeyPressEventArgs e)
    {
      // Digits pass through unchanged.
      if (e.KeyChar >= '0' && e.KeyChar <= '9')
        return;

      // Keys.Back converts to 8, the backspace character code, so deleting still works.
      if (e.KeyChar == Convert.ToInt32(Keys.Back))
        return;

      // Marking any other key handled stops it from being inserted, e.g. typing "a" or "-" does
      // nothing.
      e.Handled = true;
    }
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(VerifyUsingSizeChecksum));
			this.labelFileRequirement = new System.Windows.Forms.Label();
			this.cbFileMustExist = new System.Windows.Forms.ComboBox();
			this.textBoxFileSize = new System.Windows.Forms.TextBox();
			this.textBoxFileChecksum = new System.Windows.Forms.TextBox();
			this.textBoxFilePath = new System.Windows.Forms.TextBox();
			this.btnGatherData = new System.Windows.Forms.Button();
			this.labelBytes = new System.Windows.Forms.Label();
			this.labelFileSize = new System.Windows.Forms.Label();
			this.labelChecksum = new System.Windows.Forms.Label();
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
            resources.GetString("cbFileMustExist.Items1"),
            resources.GetString("cbFileMustExist.Items2")});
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
			// textBoxFileSize
			// 
			this.textBoxFileSize.AccessibleDescription = resources.GetString("textBoxFileSize.AccessibleDescription");
			this.textBoxFileSize.AccessibleName = resources.GetString("textBoxFileSize.AccessibleName");
			this.textBoxFileSize.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textBoxFileSize.Anchor")));
			this.textBoxFileSize.AutoSize = ((bool)(resources.GetObject("textBoxFileSize.AutoSize")));
			this.textBoxFileSize.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textBoxFileSize.BackgroundImage")));
			this.textBoxFileSize.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textBoxFileSize.Dock")));
			this.textBoxFileSize.Enabled = ((bool)(resources.GetObject("textBoxFileSize.Enabled")));
			this.textBoxFileSize.Font = ((System.Drawing.Font)(resources.GetObject("textBoxFileSize.Font")));
			this.textBoxFileSize.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textBoxFileSize.ImeMode")));
			this.textBoxFileSize.Location = ((System.Drawing.Point)(resources.GetObject("textBoxFileSize.Location")));
			this.textBoxFileSize.MaxLength = ((int)(resources.GetObject("textBoxFileSize.MaxLength")));
			this.textBoxFileSize.Multiline = ((bool)(resources.GetObject("textBoxFileSize.Multiline")));
			this.textBoxFileSize.Name = "textBoxFileSize";
			this.textBoxFileSize.PasswordChar = ((char)(resources.GetObject("textBoxFileSize.PasswordChar")));
			this.textBoxFileSize.ReadOnly = true;
			this.textBoxFileSize.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textBoxFileSize.RightToLeft")));
			this.textBoxFileSize.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textBoxFileSize.ScrollBars")));
			this.textBoxFileSize.Size = ((System.Drawing.Size)(resources.GetObject("textBoxFileSize.Size")));
			this.textBoxFileSize.TabIndex = ((int)(resources.GetObject("textBoxFileSize.TabIndex")));
			this.textBoxFileSize.Text = resources.GetString("textBoxFileSize.Text");
			this.textBoxFileSize.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textBoxFileSize.TextAlign")));
			this.textBoxFileSize.Visible = ((bool)(resources.GetObject("textBoxFileSize.Visible")));
			this.textBoxFileSize.WordWrap = ((bool)(resources.GetObject("textBoxFileSize.WordWrap")));
			this.textBoxFileSize.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxFileSize_KeyPress);
			// 
			// textBoxFileChecksum
			// 
			this.textBoxFileChecksum.AccessibleDescription = resources.GetString("textBoxFileChecksum.AccessibleDescription");
			this.textBoxFileChecksum.AccessibleName = resources.GetString("textBoxFileChecksum.AccessibleName");
			this.textBoxFileChecksum.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("textBoxFileChecksum.Anchor")));
			this.textBoxFileChecksum.AutoSize = ((bool)(resources.GetObject("textBoxFileChecksum.AutoSize")));
			this.textBoxFileChecksum.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("textBoxFileChecksum.BackgroundImage")));
			this.textBoxFileChecksum.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("textBoxFileChecksum.Dock")));
			this.textBoxFileChecksum.Enabled = ((bool)(resources.GetObject("textBoxFileChecksum.Enabled")));
			this.textBoxFileChecksum.Font = ((System.Drawing.Font)(resources.GetObject("textBoxFileChecksum.Font")));
			this.textBoxFileChecksum.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("textBoxFileChecksum.ImeMode")));
			this.textBoxFileChecksum.Location = ((System.Drawing.Point)(resources.GetObject("textBoxFileChecksum.Location")));
			this.textBoxFileChecksum.MaxLength = ((int)(resources.GetObject("textBoxFileChecksum.MaxLength")));
			this.textBoxFileChecksum.Multiline = ((bool)(resources.GetObject("textBoxFileChecksum.Multiline")));
			this.textBoxFileChecksum.Name = "textBoxFileChecksum";
			this.textBoxFileChecksum.PasswordChar = ((char)(resources.GetObject("textBoxFileChecksum.PasswordChar")));
			this.textBoxFileChecksum.ReadOnly = true;
			this.textBoxFileChecksum.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("textBoxFileChecksum.RightToLeft")));
			this.textBoxFileChecksum.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("textBoxFileChecksum.ScrollBars")));
			this.textBoxFileChecksum.Size = ((System.Drawing.Size)(resources.GetObject("textBoxFileChecksum.Size")));
			this.textBoxFileChecksum.TabIndex = ((int)(resources.GetObject("textBoxFileChecksum.TabIndex")));
			this.textBoxFileChecksum.Text = resources.GetString("textBoxFileChecksum.Text");
			this.textBoxFileChecksum.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("textBoxFileChecksum.TextAlign")));
			this.textBoxFileChecksum.Visible = ((bool)(resources.GetObject("textBoxFileChecksum.Visible")));
			this.textBoxFileChecksum.WordWrap = ((bool)(resources.GetObject("textBoxFileChecksum.WordWrap")));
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
			// btnGatherData
			// 
			this.btnGatherData.AccessibleDescription = resources.GetString("btnGatherData.AccessibleDescription");
			this.btnGatherData.AccessibleName = resources.GetString("btnGatherData.AccessibleName");
			this.btnGatherData.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnGatherData.Anchor")));
			this.btnGatherData.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnGatherData.BackgroundImage")));
			this.btnGatherData.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnGatherData.Dock")));
			this.btnGatherData.Enabled = ((bool)(resources.GetObject("btnGatherData.Enabled")));
			this.btnGatherData.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnGatherData.FlatStyle")));
			this.btnGatherData.Font = ((System.Drawing.Font)(resources.GetObject("btnGatherData.Font")));
			this.btnGatherData.Image = ((System.Drawing.Image)(resources.GetObject("btnGatherData.Image")));
			this.btnGatherData.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnGatherData.ImageAlign")));
			this.btnGatherData.ImageIndex = ((int)(resources.GetObject("btnGatherData.ImageIndex")));
			this.btnGatherData.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnGatherData.ImeMode")));
			this.btnGatherData.Location = ((System.Drawing.Point)(resources.GetObject("btnGatherData.Location")));
			this.btnGatherData.Name = "btnGatherData";
			this.btnGatherData.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnGatherData.RightToLeft")));
			this.btnGatherData.Size = ((System.Drawing.Size)(resources.GetObject("btnGatherData.Size")));
			this.btnGatherData.TabIndex = ((int)(resources.GetObject("btnGatherData.TabIndex")));
			this.btnGatherData.Text = resources.GetString("btnGatherData.Text");
			this.btnGatherData.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnGatherData.TextAlign")));
			this.btnGatherData.Visible = ((bool)(resources.GetObject("btnGatherData.Visible")));
			// 
			// labelBytes
			// 
			this.labelBytes.AccessibleDescription = resources.GetString("labelBytes.AccessibleDescription");
			this.labelBytes.AccessibleName = resources.GetString("labelBytes.AccessibleName");
			this.labelBytes.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelBytes.Anchor")));
			this.labelBytes.AutoSize = ((bool)(resources.GetObject("labelBytes.AutoSize")));
			this.labelBytes.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelBytes.Dock")));
			this.labelBytes.Enabled = ((bool)(resources.GetObject("labelBytes.Enabled")));
			this.labelBytes.Font = ((System.Drawing.Font)(resources.GetObject("labelBytes.Font")));
			this.labelBytes.Image = ((System.Drawing.Image)(resources.GetObject("labelBytes.Image")));
			this.labelBytes.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelBytes.ImageAlign")));
			this.labelBytes.ImageIndex = ((int)(resources.GetObject("labelBytes.ImageIndex")));
			this.labelBytes.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelBytes.ImeMode")));
			this.labelBytes.Location = ((System.Drawing.Point)(resources.GetObject("labelBytes.Location")));
			this.labelBytes.Name = "labelBytes";
			this.labelBytes.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelBytes.RightToLeft")));
			this.labelBytes.Size = ((System.Drawing.Size)(resources.GetObject("labelBytes.Size")));
			this.labelBytes.TabIndex = ((int)(resources.GetObject("labelBytes.TabIndex")));
			this.labelBytes.Text = resources.GetString("labelBytes.Text");
			this.labelBytes.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelBytes.TextAlign")));
			this.labelBytes.Visible = ((bool)(resources.GetObject("labelBytes.Visible")));
			// 
			// labelFileSize
			// 
			this.labelFileSize.AccessibleDescription = resources.GetString("labelFileSize.AccessibleDescription");
			this.labelFileSize.AccessibleName = resources.GetString("labelFileSize.AccessibleName");
			this.labelFileSize.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelFileSize.Anchor")));
			this.labelFileSize.AutoSize = ((bool)(resources.GetObject("labelFileSize.AutoSize")));
			this.labelFileSize.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelFileSize.Dock")));
			this.labelFileSize.Enabled = ((bool)(resources.GetObject("labelFileSize.Enabled")));
			this.labelFileSize.Font = ((System.Drawing.Font)(resources.GetObject("labelFileSize.Font")));
			this.labelFileSize.Image = ((System.Drawing.Image)(resources.GetObject("labelFileSize.Image")));
			this.labelFileSize.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelFileSize.ImageAlign")));
			this.labelFileSize.ImageIndex = ((int)(resources.GetObject("labelFileSize.ImageIndex")));
			this.labelFileSize.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelFileSize.ImeMode")));
			this.labelFileSize.Location = ((System.Drawing.Point)(resources.GetObject("labelFileSize.Location")));
			this.labelFileSize.Name = "labelFileSize";
			this.labelFileSize.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelFileSize.RightToLeft")));
			this.labelFileSize.Size = ((System.Drawing.Size)(resources.GetObject("labelFileSize.Size")));
			this.labelFileSize.TabIndex = ((int)(resources.GetObject("labelFileSize.TabIndex")));
			this.labelFileSize.Text = resources.GetString("labelFileSize.Text");
			this.labelFileSize.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelFileSize.TextAlign")));
			this.labelFileSize.Visible = ((bool)(resources.GetObject("labelFileSize.Visible")));
			// 
			// labelChecksum
			// 
			this.labelChecksum.AccessibleDescription = resources.GetString("labelChecksum.AccessibleDescription");
			this.labelChecksum.AccessibleName = resources.GetString("labelChecksum.AccessibleName");
			this.labelChecksum.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("labelChecksum.Anchor")));
			this.labelChecksum.AutoSize = ((bool)(resources.GetObject("labelChecksum.AutoSize")));
			this.labelChecksum.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("labelChecksum.Dock")));
			this.labelChecksum.Enabled = ((bool)(resources.GetObject("labelChecksum.Enabled")));
			this.labelChecksum.Font = ((System.Drawing.Font)(resources.GetObject("labelChecksum.Font")));
			this.labelChecksum.Image = ((System.Drawing.Image)(resources.GetObject("labelChecksum.Image")));
			this.labelChecksum.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelChecksum.ImageAlign")));
			this.labelChecksum.ImageIndex = ((int)(resources.GetObject("labelChecksum.ImageIndex")));
			this.labelChecksum.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("labelChecksum.ImeMode")));
			this.labelChecksum.Location = ((System.Drawing.Point)(resources.GetObject("labelChecksum.Location")));
			this.labelChecksum.Name = "labelChecksum";
			this.labelChecksum.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("labelChecksum.RightToLeft")));
			this.labelChecksum.Size = ((System.Drawing.Size)(resources.GetObject("labelChecksum.Size")));
			this.labelChecksum.TabIndex = ((int)(resources.GetObject("labelChecksum.TabIndex")));
			this.labelChecksum.Text = resources.GetString("labelChecksum.Text");
			this.labelChecksum.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("labelChecksum.TextAlign")));
			this.labelChecksum.Visible = ((bool)(resources.GetObject("labelChecksum.Visible")));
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
			// VerifyUsingSizeChecksum
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.cbRecursive);
			this.Controls.Add(this.labelFileRequirement);
			this.Controls.Add(this.cbFileMustExist);
			this.Controls.Add(this.textBoxFileSize);
			this.Controls.Add(this.textBoxFileChecksum);
			this.Controls.Add(this.textBoxFilePath);
			this.Controls.Add(this.btnGatherData);
			this.Controls.Add(this.labelBytes);
			this.Controls.Add(this.labelFileSize);
			this.Controls.Add(this.labelChecksum);
			this.Controls.Add(this.label17);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "VerifyUsingSizeChecksum";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxFileSize_KeyPress);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
