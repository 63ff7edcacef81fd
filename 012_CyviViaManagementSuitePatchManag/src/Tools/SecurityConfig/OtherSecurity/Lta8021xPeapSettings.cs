/*
 * Lets the user edit the PEAP settings object passed to the constructor. OnLoad copies that
 * object's values into the check boxes and text boxes. The click handlers enable, disable and
 * clear the dependent controls. Reading SelectedPEAPSettings writes the check boxes and server
 * names back into the same object. The certificate browse button copies the chosen file into the
 * ldlogon folder and reads it from there. It stores the subject/issuer text and thumbprint on the
 * object at once, not when SelectedPEAPSettings is read.
 */
using System;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Diagnostics;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.OtherSecurity
{
	public class Lta8021xPeapSettings : CyviVia.ManagementSuite.StyledForm.StyledForm
	{
		System.Windows.Forms.CheckBox checkBoxNoPrompt;
		System.Windows.Forms.GroupBox groupPeapSettings;
		private System.Windows.Forms.CheckBox checkBoxFastReconnect;
		private System.Windows.Forms.CheckBox checkBoxUseWinowsAuthentication;
		System.Windows.Forms.GroupBox validateServerGroupBox;
		System.Windows.Forms.Button certBrowserButton;
		System.Windows.Forms.Label trustedCertLabel;
		System.Windows.Forms.TextBox textBoxTrustedRootCert;
		System.Windows.Forms.TextBox textBoxServerNames;
		System.Windows.Forms.CheckBox checkBoxConnectToServer;
		System.Windows.Forms.CheckBox checkBoxValidateServer;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		/// <summary>
		/// The constructor replaces this default instance with the caller's object before any
		/// control exists, so every read and write below targets the caller's object.
		/// </summary>
		private PEAPSettings _peap = new PEAPSettings();

		string _initialDirectory = "";
		private System.ComponentModel.IContainer components;

		public PEAPSettings SelectedPEAPSettings
		{
			get
			{
				// Each read copies the current control state into _peap and returns that same
				// instance. Certificate fields are not touched here because SetCertInfo already
				// set them.
				_peap.ValidateServer = this.checkBoxValidateServer.Checked;
				_peap.ConnectToServers = this.checkBoxConnectToServer.Checked;
				_peap.ServerNames = this.textBoxServerNames.Text;
				_peap.NoPrompt = this.checkBoxNoPrompt.Checked;
				_peap.UseWinowAuthentication = this.checkBoxUseWinowsAuthentication.Checked;
				_peap.FastReconnectEnabled = this.checkBoxFastReconnect.Checked;

				return _peap;
			}
		}

		#region Windows Form Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Lta8021xPeapSettings));
            this.checkBoxNoPrompt = new System.Windows.Forms.CheckBox();
            this.groupPeapSettings = new System.Windows.Forms.GroupBox();
            this.checkBoxFastReconnect = new System.Windows.Forms.CheckBox();
            this.checkBoxUseWinowsAuthentication = new System.Windows.Forms.CheckBox();
            this.validateServerGroupBox = new System.Windows.Forms.GroupBox();
            this.textBoxTrustedRootCert = new System.Windows.Forms.TextBox();
            this.certBrowserButton = new System.Windows.Forms.Button();
            this.trustedCertLabel = new System.Windows.Forms.Label();
            this.textBoxServerNames = new System.Windows.Forms.TextBox();
            this.checkBoxConnectToServer = new System.Windows.Forms.CheckBox();
            this.checkBoxValidateServer = new System.Windows.Forms.CheckBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.groupPeapSettings.SuspendLayout();
            this.validateServerGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxNoPrompt
            // 
            resources.ApplyResources(this.checkBoxNoPrompt, "checkBoxNoPrompt");
            this.checkBoxNoPrompt.Name = "checkBoxNoPrompt";
            this.checkBoxNoPrompt.UseVisualStyleBackColor = true;
            // 
            // groupPeapSettings
            // 
            this.groupPeapSettings.Controls.Add(this.checkBoxFastReconnect);
            this.groupPeapSettings.Controls.Add(this.checkBoxUseWinowsAuthentication);
            this.groupPeapSettings.Controls.Add(this.validateServerGroupBox);
            this.groupPeapSettings.Controls.Add(this.checkBoxValidateServer);
            resources.ApplyResources(this.groupPeapSettings, "groupPeapSettings");
            this.groupPeapSettings.Name = "groupPeapSettings";
            this.groupPeapSettings.TabStop = false;
            // 
            // checkBoxFastReconnect
            // 
            resources.ApplyResources(this.checkBoxFastReconnect, "checkBoxFastReconnect");
            this.checkBoxFastReconnect.Name = "checkBoxFastReconnect";
            this.checkBoxFastReconnect.UseVisualStyleBackColor = true;
            // 
            // checkBoxUseWinowsAuthentication
            // 
            resources.ApplyResources(this.checkBoxUseWinowsAuthentication, "checkBoxUseWinowsAuthentication");
            this.checkBoxUseWinowsAuthentication.Name = "checkBoxUseWinowsAuthentication";
            this.checkBoxUseWinowsAuthentication.UseVisualStyleBackColor = true;
            // 
            // validateServerGroupBox
            // 
            this.validateServerGroupBox.Controls.Add(this.textBoxTrustedRootCert);
            this.validateServerGroupBox.Controls.Add(this.checkBoxNoPrompt);
            this.validateServerGroupBox.Controls.Add(this.certBrowserButton);
            this.validateServerGroupBox.Controls.Add(this.trustedCertLabel);
            this.validateServerGroupBox.Controls.Add(this.textBoxServerNames);
            this.validateServerGroupBox.Controls.Add(this.checkBoxConnectToServer);
            resources.ApplyResources(this.validateServerGroupBox, "validateServerGroupBox");
            this.validateServerGroupBox.Name = "validateServerGroupBox";
            this.validateServerGroupBox.TabStop = false;
            // 
            // textBoxTrustedRootCert
            // 
            resources.ApplyResources(this.textBoxTrustedRootCert, "textBoxTrustedRootCert");
            this.textBoxTrustedRootCert.Name = "textBoxTrustedRootCert";
            this.textBoxTrustedRootCert.ReadOnly = true;
            this.textBoxTrustedRootCert.TabStop = false;
            // 
            // certBrowserButton
            // 
            resources.ApplyResources(this.certBrowserButton, "certBrowserButton");
            this.certBrowserButton.Name = "certBrowserButton";
            this.certBrowserButton.UseVisualStyleBackColor = true;
            this.certBrowserButton.Click += new System.EventHandler(this.certBrowserButton_Click);
            // 
            // trustedCertLabel
            // 
            resources.ApplyResources(this.trustedCertLabel, "trustedCertLabel");
            this.trustedCertLabel.Name = "trustedCertLabel";
            // 
            // textBoxServerNames
            // 
            resources.ApplyResources(this.textBoxServerNames, "textBoxServerNames");
            this.textBoxServerNames.Name = "textBoxServerNames";
            // 
            // checkBoxConnectToServer
            // 
            resources.ApplyResources(this.checkBoxConnectToServer, "checkBoxConnectToServer");
            this.checkBoxConnectToServer.Name = "checkBoxConnectToServer";
            this.checkBoxConnectToServer.UseVisualStyleBackColor = true;
            this.checkBoxConnectToServer.Click += new System.EventHandler(this.connServerCheckBox_Click);
            // 
            // checkBoxValidateServer
            // 
            resources.ApplyResources(this.checkBoxValidateServer, "checkBoxValidateServer");
            this.checkBoxValidateServer.Name = "checkBoxValidateServer";
            this.checkBoxValidateServer.UseVisualStyleBackColor = true;
            this.checkBoxValidateServer.Click += new System.EventHandler(this.validateServercheckBox_Click);
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // Lta8021xPeapSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.groupPeapSettings);
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.Name = "Lta8021xPeapSettings";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.Lta8021xPeapSettings_Load);
            this.groupPeapSettings.ResumeLayout(false);
            this.validateServerGroupBox.ResumeLayout(false);
            this.validateServerGroupBox.PerformLayout();
            this.ResumeLayout(false);

		}

		public Lta8021xPeapSettings(PEAPSettings p)
		{
			// _peap must be assigned before the form loads, because OnLoad reads every control
			// value from it.
			this._peap = p;
			InitializeComponent();
		}

		protected override void OnLoad(EventArgs e)
		{
			// ValidateServer is restored first because the branch below depends on it. Setting
			// Checked from code does not raise Click, so the enable state is applied explicitly
			// further down.
			checkBoxValidateServer.Checked = _peap.ValidateServer;
			checkBoxUseWinowsAuthentication.Checked = _peap.UseWinowAuthentication;
			checkBoxFastReconnect.Checked = _peap.FastReconnectEnabled;
			if (checkBoxValidateServer.Checked)
			{
				checkBoxConnectToServer.Checked = _peap.ConnectToServers;
				// Server names are shown only when ConnectToServers is also set; otherwise the box
				// starts empty.
				textBoxServerNames.Text = checkBoxConnectToServer.Checked ? _peap.ServerNames : String.Empty;
				textBoxTrustedRootCert.Text = _peap.TrustedRootCertFormattedName;
				checkBoxNoPrompt.Checked = _peap.NoPrompt;
			}
			else
			{
				checkBoxConnectToServer.Checked = false;
				textBoxServerNames.Text = String.Empty;
				checkBoxNoPrompt.Checked = false;
			}						

			EnableValidateServerControls(_peap.ValidateServer);
			// This runs after EnableValidateServerControls and overrides the Enabled state that
			// call gave the server name box, using the stored ConnectToServers flag.
			textBoxServerNames.Enabled = _peap.ConnectToServers;
		}

		/// <summary>
		/// Enables or disables every control under server validation. Disabling also clears their
		/// values, so a later SelectedPEAPSettings read returns false or empty for them. The
		/// certificate fields on _peap are left as they were.
		/// </summary>
		private void EnableValidateServerControls(bool enable)
		{
			this.checkBoxConnectToServer.Enabled = enable;
			this.textBoxServerNames.Enabled = enable;
			this.certBrowserButton.Enabled = enable;
			this.checkBoxNoPrompt.Enabled = enable;
			if (!enable)
			{
				this.checkBoxConnectToServer.Checked = false;
				this.textBoxServerNames.Text = String.Empty;
				this.textBoxTrustedRootCert.Text = String.Empty;
				this.checkBoxNoPrompt.Checked = false;
			}
		}

		/// <summary>
		/// Loads the certificate from the given path and builds two lines from resource format
		/// strings: one for the subject and one for the issuer. The thumbprint is stored alongside.
		/// </summary>
		private void SetCertInfo(string certFilePathInLdlogon)
		{
			try
			{
				// On failure the formatted name and thumbprint are cleared and the error is
				// passed to the caller.
				X509Certificate2 cert = new X509Certificate2(certFilePathInLdlogon);
				_peap.TrustedRootCertFormattedName =
					String.Format(
						PatchResources2.OtherSecurityBehavior_CyviVia8021x_CertSubjectFormat,
						cert.SubjectName.Name) +
					Environment.NewLine +
					String.Format(
					PatchResources2.OtherSecurityBehavior_CyviVia8021x_CertIssueFormat,
					cert.IssuerName.Name);
				_peap.TrustedRootCertThumbPrint = cert.Thumbprint;
			}
			catch
			{
				_peap.TrustedRootCertFormattedName = String.Empty;
				_peap.TrustedRootCertThumbPrint = String.Empty;
				throw;
			}
		}

		private void certBrowserButton_Click(object sender, EventArgs e)
		{
			// The starting folder is resolved only on first use. After a successful pick it
			// follows the folder of the last chosen file.
			if (String.IsNullOrEmpty(_initialDirectory))
				_initialDirectory = CyviVia.ManagementSuite.PatchBiz.GlobalBiz.GetFolderPath(Environment.SpecialFolder.MyComputer);

			OpenFileDialog openFileDialog = new OpenFileDialog();

			openFileDialog.InitialDirectory = _initialDirectory;
			openFileDialog.Filter = "*.cer|*.cer|*.*|*.*";
			openFileDialog.FilterIndex = 0;
			openFileDialog.RestoreDirectory = true;

			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				// Path and filename are recorded before the copy, so they stay set even if the
				// copy or certificate load fails.
				_peap.TrustedRootCertPath = openFileDialog.FileName;
				_peap.TrustedRootCertFilename = System.IO.Path.GetFileName(_peap.TrustedRootCertPath);
				_initialDirectory = System.IO.Path.GetDirectoryName(openFileDialog.FileName);

				// By default the target is the core's share, for example C:\certs\root.cer becomes
				// \\CORE\ldlogon\root.cer. On the core itself the local LDLogonPath is used
				// instead.
				string destinationFile = String.Format(@"\\{0}\ldlogon\{1}", ((CyviVia.ManagementSuite.Database.Database)DBCache.db).CoreName, System.IO.Path.GetFileName(openFileDialog.FileName));
				if (((CyviVia.ManagementSuite.Database.Database)DBCache.db).IsCore)
				{
					destinationFile = System.IO.Path.Combine(((CyviVia.ManagementSuite.Database.Database)DBCache.db).LDLogonPath, System.IO.Path.GetFileName(openFileDialog.FileName));
				}
				try
				{
					// The case-insensitive comparison skips copying when the user picked the file
					// already in the destination, which would otherwise copy a file onto itself.
					// An existing file of the same name is overwritten.
					if (String.Compare(openFileDialog.FileName, destinationFile, true) != 0)	//ignore case
					{
						System.IO.File.Copy(openFileDialog.FileName, destinationFile, true);
					}

					// The certificate is read from the copied file, not the source, so the stored
					// details describe what ends up in ldlogon.
					SetCertInfo(destinationFile);
					textBoxTrustedRootCert.Text = _peap.TrustedRootCertFormattedName;
				}
				catch (Exception ex)
				{
					// Catches both copy and certificate errors. SetCertInfo has already emptied
					// the formatted name and thumbprint on a load error, but a copy error leaves
					// them at their previous values.
					RollingLog.Log("Lta8021xPeapSettings: ERROR: Failed to copy {0} -> {1}: {2}", openFileDialog.FileName, destinationFile, ex.Message);
					StyledMessageBox.Show(String.Format(PatchResources2.OtherSecurityBehavior_CyviVia8021x_FailedToCopyCertFile, openFileDialog.FileName, destinationFile, ex.Message),
						PatchResources2.CyviVia_Management_Title,
						MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
					
					textBoxTrustedRootCert.Text = "";
				}
			}
		}

		/// <summary>
		/// Click fires only on user interaction, so this keeps the dependent controls in step with
		/// the user's choice.
		/// </summary>
		private void validateServercheckBox_Click(object sender, EventArgs e)
		{
			EnableValidateServerControls(this.checkBoxValidateServer.Checked);
		}

		private void connServerCheckBox_Click(object sender, EventArgs e)
		{
			// Unchecking also empties the server list, so SelectedPEAPSettings returns an empty
			// string for it.
			this.textBoxServerNames.Enabled = this.checkBoxConnectToServer.Checked;
			if (!this.checkBoxConnectToServer.Checked)
			{
				this.textBoxServerNames.Text = string.Empty;
			}
		}

		private void Lta8021xPeapSettings_Load(object sender, EventArgs e)
		{

		}
	}
}
