namespace CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration
{
    partial class FwScopeControlForRemoteIP
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FwScopeControlForRemoteIP));
            this.groupBoxIPAddress = new System.Windows.Forms.GroupBox();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.buttonEdit = new System.Windows.Forms.Button();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.listBoxIP = new System.Windows.Forms.ListBox();
            this.radioButtonTheseIP = new System.Windows.Forms.RadioButton();
            this.radioButtonAnyIP = new System.Windows.Forms.RadioButton();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.groupBoxIPAddress.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxIPAddress
            // 
            this.groupBoxIPAddress.Controls.Add(this.buttonRemove);
            this.groupBoxIPAddress.Controls.Add(this.buttonEdit);
            this.groupBoxIPAddress.Controls.Add(this.buttonAdd);
            this.groupBoxIPAddress.Controls.Add(this.listBoxIP);
            this.groupBoxIPAddress.Controls.Add(this.radioButtonTheseIP);
            this.groupBoxIPAddress.Controls.Add(this.radioButtonAnyIP);
            resources.ApplyResources(this.groupBoxIPAddress, "groupBoxIPAddress");
            this.groupBoxIPAddress.Name = "groupBoxIPAddress";
            this.groupBoxIPAddress.TabStop = false;
            // 
            // buttonRemove
            // 
            resources.ApplyResources(this.buttonRemove, "buttonRemove");
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // buttonEdit
            // 
            resources.ApplyResources(this.buttonEdit, "buttonEdit");
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.UseVisualStyleBackColor = true;
            this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
            // 
            // buttonAdd
            // 
            resources.ApplyResources(this.buttonAdd, "buttonAdd");
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // listBoxIP
            // 
            this.listBoxIP.FormattingEnabled = true;
            resources.ApplyResources(this.listBoxIP, "listBoxIP");
            this.listBoxIP.Name = "listBoxIP";
            this.listBoxIP.Leave += new System.EventHandler(this.listBoxIP_Leave);
            this.listBoxIP.DoubleClick += new System.EventHandler(this.listBoxIP_DoubleClick);
            this.listBoxIP.SelectedIndexChanged += new System.EventHandler(this.listBoxIP_SelectedIndexChanged);
            this.listBoxIP.SelectedValueChanged += new System.EventHandler(this.listBoxIP_SelectedValueChanged);
            this.listBoxIP.Click += new System.EventHandler(this.listBoxIP_Click);
            // 
            // radioButtonTheseIP
            // 
            resources.ApplyResources(this.radioButtonTheseIP, "radioButtonTheseIP");
            this.radioButtonTheseIP.Name = "radioButtonTheseIP";
            this.radioButtonTheseIP.TabStop = true;
            this.radioButtonTheseIP.UseVisualStyleBackColor = true;
            // 
            // radioButtonAnyIP
            // 
            resources.ApplyResources(this.radioButtonAnyIP, "radioButtonAnyIP");
            this.radioButtonAnyIP.Name = "radioButtonAnyIP";
            this.radioButtonAnyIP.TabStop = true;
            this.radioButtonAnyIP.UseVisualStyleBackColor = true;
            this.radioButtonAnyIP.CheckedChanged += new System.EventHandler(this.radioButtonAnyIP_CheckedChanged);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // FwScopeControlForRemoteIP
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxIPAddress);
            this.Name = "FwScopeControlForRemoteIP";
            this.groupBoxIPAddress.ResumeLayout(false);
            this.groupBoxIPAddress.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxIPAddress;
        private System.Windows.Forms.Button buttonEdit;
        private System.Windows.Forms.Button buttonAdd;
        public System.Windows.Forms.ListBox listBoxIP;
        private System.Windows.Forms.RadioButton radioButtonTheseIP;
        private System.Windows.Forms.RadioButton radioButtonAnyIP;
        private System.Windows.Forms.Button buttonRemove;
        private System.Windows.Forms.ErrorProvider errorProvider1;
    }
}
