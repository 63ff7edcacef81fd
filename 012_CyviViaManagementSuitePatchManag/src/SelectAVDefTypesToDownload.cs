/*
 * Dialog with five check boxes for choosing which definition base types to download. The caller
 * shows it and, once OK closes it with DialogResult.OK, reads the five Selected properties. Those
 * properties read each box's Checked state at the moment they are called. Every box's
 * CheckedChanged handler calls UpdateButton, so OK is disabled whenever no box is checked.
 */
namespace CyviVia.ManagementSuite.PatchManagement {
	[System.ComponentModel.DesignerCategory("Form")]
	public class SelectAVDefTypesToDownload : CyviVia.ManagementSuite.StyledForm.StyledForm {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.GroupBox groupBoxType;
		private System.Windows.Forms.CheckBox checkBoxWin97;
		private System.Windows.Forms.CheckBox checkBoxWinLegacy;
		private System.Windows.Forms.CheckBox checkBoxWinPre97;
		private System.Windows.Forms.CheckBox checkBoxMacKES10;
		private System.Windows.Forms.CheckBox checkBoxMacKES8;

		public bool Win97BasesSelected {
			get {return checkBoxWin97.Checked;}
		}
		public bool PreWin97BasesSelected {
			get {return checkBoxWinPre97.Checked;}
		}
		public bool WinLegacyBasesSelected {
			get{return checkBoxWinLegacy.Checked;}
		}
		public bool MacKES10BasesSelected {
			get{return checkBoxMacKES10.Checked;}
		}
		public bool MacKES8BasesSelected {
			get{return checkBoxMacKES8.Checked;}
		}
		/// <summary>
		/// InitializeComponent has to run first, since the properties and UpdateButton use the
		/// controls it creates.
		/// </summary>
		public SelectAVDefTypesToDownload() {
			InitializeComponent();

			FixedSized = true;
			NoResizeOnLoad = true;
		}
		private void checkBoxWin97_CheckedChanged(object sender, System.EventArgs e) {
			UpdateButton();
		}
		/// <summary>
		/// Enables OK when any of the five boxes is checked. It is not called at startup; OK starts
		/// enabled because the Win97 box starts checked.
		/// </summary>
		private void UpdateButton() {
			buttonOK.Enabled = checkBoxWin97.Checked || checkBoxWinPre97.Checked ||
				checkBoxMacKES10.Checked || checkBoxWinLegacy.Checked || checkBoxMacKES8.Checked;
		}
		private void checkBoxWinPre97_CheckedChanged(object sender, System.EventArgs e) {
			UpdateButton();
		}

		private void checkBoxWinLegacy_CheckedChanged(object sender, System.EventArgs e) {
			UpdateButton();
		}

		private void checkBoxMacKES8_CheckedChanged(object sender, System.EventArgs e) {
			UpdateButton();
		}

		private void checkBoxMacKES10_CheckedChanged(object sender, System.EventArgs e) {
			UpdateButton();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			// Only an explicit Dispose frees the designer container; a finalizer call with
			// disposing false leaves it alone.
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectAVDefTypesToDownload));
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.groupBoxType = new System.Windows.Forms.GroupBox();
			this.checkBoxMacKES8 = new System.Windows.Forms.CheckBox();
			this.checkBoxMacKES10 = new System.Windows.Forms.CheckBox();
			this.checkBoxWinLegacy = new System.Windows.Forms.CheckBox();
			this.checkBoxWinPre97 = new System.Windows.Forms.CheckBox();
			this.checkBoxWin97 = new System.Windows.Forms.CheckBox();
			this.groupBoxType.SuspendLayout();
			this.SuspendLayout();
			// 
			// maximizeButton
			// 
			this.maximizeButton.ForeColor = System.Drawing.SystemColors.WindowText;
			resources.ApplyResources(this.maximizeButton, "maximizeButton");
			// 
			// closeButton
			// 
			this.closeButton.ForeColor = System.Drawing.SystemColors.WindowText;
			resources.ApplyResources(this.closeButton, "closeButton");
			// 
			// minimizeButton
			// 
			this.minimizeButton.ForeColor = System.Drawing.SystemColors.WindowText;
			resources.ApplyResources(this.minimizeButton, "minimizeButton");
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.UseVisualStyleBackColor = true;
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// groupBoxType
			// 
			this.groupBoxType.Controls.Add(this.checkBoxMacKES8);
			this.groupBoxType.Controls.Add(this.checkBoxMacKES10);
			this.groupBoxType.Controls.Add(this.checkBoxWinLegacy);
			this.groupBoxType.Controls.Add(this.checkBoxWinPre97);
			this.groupBoxType.Controls.Add(this.checkBoxWin97);
			resources.ApplyResources(this.groupBoxType, "groupBoxType");
			this.groupBoxType.Name = "groupBoxType";
			this.groupBoxType.TabStop = false;
			// 
			// checkBoxMacKES8
			// 
			resources.ApplyResources(this.checkBoxMacKES8, "checkBoxMacKES8");
			this.checkBoxMacKES8.Name = "checkBoxMacKES8";
			this.checkBoxMacKES8.UseVisualStyleBackColor = true;
			this.checkBoxMacKES8.CheckedChanged += new System.EventHandler(this.checkBoxMacKES8_CheckedChanged);
			// 
			// checkBoxMacKES10
			// 
			resources.ApplyResources(this.checkBoxMacKES10, "checkBoxMacKES10");
			this.checkBoxMacKES10.Name = "checkBoxMacKES10";
			this.checkBoxMacKES10.UseVisualStyleBackColor = true;
			this.checkBoxMacKES10.CheckedChanged += new System.EventHandler(this.checkBoxMacKES10_CheckedChanged);
			// 
			// checkBoxWinLegacy
			// 
			resources.ApplyResources(this.checkBoxWinLegacy, "checkBoxWinLegacy");
			this.checkBoxWinLegacy.Name = "checkBoxWinLegacy";
			this.checkBoxWinLegacy.UseVisualStyleBackColor = true;
			this.checkBoxWinLegacy.CheckedChanged += new System.EventHandler(this.checkBoxWinLegacy_CheckedChanged);
			// 
			// checkBoxWinPre97
			// 
			resources.ApplyResources(this.checkBoxWinPre97, "checkBoxWinPre97");
			this.checkBoxWinPre97.Name = "checkBoxWinPre97";
			this.checkBoxWinPre97.UseVisualStyleBackColor = true;
			this.checkBoxWinPre97.CheckedChanged += new System.EventHandler(this.checkBoxWinPre97_CheckedChanged);
			// 
			// checkBoxWin97
			// 
			this.checkBoxWin97.Checked = true;
			this.checkBoxWin97.CheckState = System.Windows.Forms.CheckState.Checked;
			resources.ApplyResources(this.checkBoxWin97, "checkBoxWin97");
			this.checkBoxWin97.Name = "checkBoxWin97";
			this.checkBoxWin97.UseVisualStyleBackColor = true;
			this.checkBoxWin97.CheckedChanged += new System.EventHandler(this.checkBoxWin97_CheckedChanged);
			// 
			// SelectAVDefTypesToDownload
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.groupBoxType);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.ForeColor = System.Drawing.SystemColors.WindowText;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SelectAVDefTypesToDownload";
			this.ShowIcon = false;
			this.Controls.SetChildIndex(this.buttonOK, 0);
			this.Controls.SetChildIndex(this.buttonCancel, 0);
			this.Controls.SetChildIndex(this.groupBoxType, 0);
			this.Controls.SetChildIndex(this.maximizeButton, 0);
			this.Controls.SetChildIndex(this.closeButton, 0);
			this.Controls.SetChildIndex(this.minimizeButton, 0);
			this.groupBoxType.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
