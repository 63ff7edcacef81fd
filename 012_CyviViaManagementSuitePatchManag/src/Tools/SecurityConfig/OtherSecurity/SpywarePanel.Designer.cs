namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.OtherSecurity
{
	partial class SpywarePanel
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SpywarePanel));
			this.labelDescription = new System.Windows.Forms.Label();
			this.checkBoxEnableSpyware = new System.Windows.Forms.CheckBox();
			this.checkBoxNotifyUser = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.checkBoxPromptUnknownApp = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// labelDescription
			// 
			resources.ApplyResources(this.labelDescription, "labelDescription");
			this.labelDescription.Name = "labelDescription";
			// 
			// checkBoxEnableSpyware
			// 
			resources.ApplyResources(this.checkBoxEnableSpyware, "checkBoxEnableSpyware");
			this.checkBoxEnableSpyware.Name = "checkBoxEnableSpyware";
			this.checkBoxEnableSpyware.UseVisualStyleBackColor = true;
			this.checkBoxEnableSpyware.CheckedChanged += new System.EventHandler(this.checkBoxEnableSpyware_CheckedChanged);
			// 
			// checkBoxNotifyUser
			// 
			resources.ApplyResources(this.checkBoxNotifyUser, "checkBoxNotifyUser");
			this.checkBoxNotifyUser.Name = "checkBoxNotifyUser";
			this.checkBoxNotifyUser.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// checkBoxPromptUnknownApp
			// 
			resources.ApplyResources(this.checkBoxPromptUnknownApp, "checkBoxPromptUnknownApp");
			this.checkBoxPromptUnknownApp.Name = "checkBoxPromptUnknownApp";
			this.checkBoxPromptUnknownApp.UseVisualStyleBackColor = true;
			// 
			// SpywarePanel
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.checkBoxPromptUnknownApp);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.checkBoxEnableSpyware);
			this.Controls.Add(this.checkBoxNotifyUser);
			this.Controls.Add(this.labelDescription);
			this.Name = "SpywarePanel";
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Label labelDescription;
		private System.Windows.Forms.CheckBox checkBoxEnableSpyware;
		private System.Windows.Forms.CheckBox checkBoxNotifyUser;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox checkBoxPromptUnknownApp;
	}
}
