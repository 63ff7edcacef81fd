namespace CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration
{
    partial class FwRuleProfilePanel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox checkBoxDomain;
        private System.Windows.Forms.CheckBox checkBoxPrivate;
        private System.Windows.Forms.CheckBox checkBoxPublic;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox groupBoxProfiles;
        private System.Windows.Forms.GroupBox groupBoxInterface;
        private System.Windows.Forms.RadioButton radioButtonTheseProfiles;
        private System.Windows.Forms.RadioButton radioButtonAllProfiles;
        private System.Windows.Forms.CheckBox checkBoxWireless;
        private System.Windows.Forms.CheckBox checkBoxRemote;
        private System.Windows.Forms.CheckBox checkBoxLocal;
        private System.Windows.Forms.RadioButton radioButtonTheseInterfaceTypes;
        private System.Windows.Forms.RadioButton radioButtonAllInterfaceTypes;
        private System.Windows.Forms.ErrorProvider errorProvider1;


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FwRuleProfilePanel));
            this.checkBoxDomain = new System.Windows.Forms.CheckBox();
            this.checkBoxPrivate = new System.Windows.Forms.CheckBox();
            this.checkBoxPublic = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBoxProfiles = new System.Windows.Forms.GroupBox();
            this.radioButtonTheseProfiles = new System.Windows.Forms.RadioButton();
            this.radioButtonAllProfiles = new System.Windows.Forms.RadioButton();
            this.groupBoxInterface = new System.Windows.Forms.GroupBox();
            this.checkBoxWireless = new System.Windows.Forms.CheckBox();
            this.checkBoxRemote = new System.Windows.Forms.CheckBox();
            this.checkBoxLocal = new System.Windows.Forms.CheckBox();
            this.radioButtonTheseInterfaceTypes = new System.Windows.Forms.RadioButton();
            this.radioButtonAllInterfaceTypes = new System.Windows.Forms.RadioButton();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.groupBoxProfiles.SuspendLayout();
            this.groupBoxInterface.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // checkBoxDomain
            // 
            resources.ApplyResources(this.checkBoxDomain, "checkBoxDomain");
            this.checkBoxDomain.Name = "checkBoxDomain";
            this.checkBoxDomain.UseVisualStyleBackColor = true;
            // 
            // checkBoxPrivate
            // 
            resources.ApplyResources(this.checkBoxPrivate, "checkBoxPrivate");
            this.checkBoxPrivate.Name = "checkBoxPrivate";
            this.checkBoxPrivate.UseVisualStyleBackColor = true;
            // 
            // checkBoxPublic
            // 
            resources.ApplyResources(this.checkBoxPublic, "checkBoxPublic");
            this.checkBoxPublic.Name = "checkBoxPublic";
            this.checkBoxPublic.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // groupBoxProfiles
            // 
            this.groupBoxProfiles.Controls.Add(this.radioButtonTheseProfiles);
            this.groupBoxProfiles.Controls.Add(this.radioButtonAllProfiles);
            this.groupBoxProfiles.Controls.Add(this.label4);
            this.groupBoxProfiles.Controls.Add(this.label2);
            this.groupBoxProfiles.Controls.Add(this.label3);
            resources.ApplyResources(this.groupBoxProfiles, "groupBoxProfiles");
            this.groupBoxProfiles.Name = "groupBoxProfiles";
            this.groupBoxProfiles.TabStop = false;
            // 
            // radioButtonTheseProfiles
            // 
            resources.ApplyResources(this.radioButtonTheseProfiles, "radioButtonTheseProfiles");
            this.radioButtonTheseProfiles.Name = "radioButtonTheseProfiles";
            this.radioButtonTheseProfiles.TabStop = true;
            this.radioButtonTheseProfiles.UseVisualStyleBackColor = true;
            // 
            // radioButtonAllProfiles
            // 
            resources.ApplyResources(this.radioButtonAllProfiles, "radioButtonAllProfiles");
            this.radioButtonAllProfiles.Name = "radioButtonAllProfiles";
            this.radioButtonAllProfiles.TabStop = true;
            this.radioButtonAllProfiles.UseVisualStyleBackColor = true;
            this.radioButtonAllProfiles.CheckedChanged += new System.EventHandler(this.radioButtonAllProfiles_CheckedChanged);
            // 
            // groupBoxInterface
            // 
            this.groupBoxInterface.Controls.Add(this.checkBoxWireless);
            this.groupBoxInterface.Controls.Add(this.checkBoxRemote);
            this.groupBoxInterface.Controls.Add(this.checkBoxLocal);
            this.groupBoxInterface.Controls.Add(this.radioButtonTheseInterfaceTypes);
            this.groupBoxInterface.Controls.Add(this.radioButtonAllInterfaceTypes);
            resources.ApplyResources(this.groupBoxInterface, "groupBoxInterface");
            this.groupBoxInterface.Name = "groupBoxInterface";
            this.groupBoxInterface.TabStop = false;
            // 
            // checkBoxWireless
            // 
            resources.ApplyResources(this.checkBoxWireless, "checkBoxWireless");
            this.checkBoxWireless.Name = "checkBoxWireless";
            this.checkBoxWireless.UseVisualStyleBackColor = true;
            // 
            // checkBoxRemote
            // 
            resources.ApplyResources(this.checkBoxRemote, "checkBoxRemote");
            this.checkBoxRemote.Name = "checkBoxRemote";
            this.checkBoxRemote.UseVisualStyleBackColor = true;
            // 
            // checkBoxLocal
            // 
            resources.ApplyResources(this.checkBoxLocal, "checkBoxLocal");
            this.checkBoxLocal.Name = "checkBoxLocal";
            this.checkBoxLocal.UseVisualStyleBackColor = true;
            // 
            // radioButtonTheseInterfaceTypes
            // 
            resources.ApplyResources(this.radioButtonTheseInterfaceTypes, "radioButtonTheseInterfaceTypes");
            this.radioButtonTheseInterfaceTypes.Name = "radioButtonTheseInterfaceTypes";
            this.radioButtonTheseInterfaceTypes.TabStop = true;
            this.radioButtonTheseInterfaceTypes.UseVisualStyleBackColor = true;
            // 
            // radioButtonAllInterfaceTypes
            // 
            resources.ApplyResources(this.radioButtonAllInterfaceTypes, "radioButtonAllInterfaceTypes");
            this.radioButtonAllInterfaceTypes.Name = "radioButtonAllInterfaceTypes";
            this.radioButtonAllInterfaceTypes.TabStop = true;
            this.radioButtonAllInterfaceTypes.UseVisualStyleBackColor = true;
            this.radioButtonAllInterfaceTypes.CheckedChanged += new System.EventHandler(this.radioButtonAllInterfaceTypes_CheckedChanged);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // FwRuleProfilePanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxInterface);
            this.Controls.Add(this.checkBoxPublic);
            this.Controls.Add(this.checkBoxPrivate);
            this.Controls.Add(this.checkBoxDomain);
            this.Controls.Add(this.groupBoxProfiles);
            this.Name = "FwRuleProfilePanel";
            this.groupBoxProfiles.ResumeLayout(false);
            this.groupBoxProfiles.PerformLayout();
            this.groupBoxInterface.ResumeLayout(false);
            this.groupBoxInterface.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
