/*
 * Turns an operation code typed by the user into an authorization code and a security operation
 * name, shown in two read-only boxes. The constructor builds the code generator from the
 * lowercased core server name read from METASYSTEMS. Typing, leaving the input box or pressing
 * Return calls ShowAuthorizationCode. Typing does so only once the text reaches the minimal
 * expected length; shorter text clears the results instead. Two error providers mark the input as
 * valid or invalid, and each update clears one before setting the other so only one icon shows.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.PatchManagement
{
	public class HipsAuthorizationCodeForm : CyviVia.ManagementSuite.StyledForm.StyledForm
	{
		#region Variables

		/// <summary>
		/// Created once in the constructor and reused for every code generated while the form is
		/// open.
		/// </summary>
		private CyviVia.ManagementSuite.EPS.Client.AuthorizationCodeReply authorizationCodeReply;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labelOperationCode;
		private System.Windows.Forms.TextBox operationCodeBox;
		private System.Windows.Forms.TextBox authorizationCodeBox;
		private System.Windows.Forms.Label labelAuthorizationCode;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.TextBox securityOperationBox;
		private System.Windows.Forms.Label labelSecurityOperation;
		private System.Windows.Forms.ErrorProvider errorProviderInvalid;
		private System.Windows.Forms.ErrorProvider errorProviderValid;
		#endregion

		#region Constructors

		public HipsAuthorizationCodeForm()
		{
			InitializeComponent();
			FixedSized = true;
			// This runs a database query while the form is being built, so creating the form needs
			// the cached database connection to be available.
			authorizationCodeReply = new CyviVia.ManagementSuite.EPS.Client.AuthorizationCodeReply(GetCoreName().ToLower());
		}

		#endregion

		#region Methods

		/// <summary>
		/// This method gets the core name for us
		/// </summary>
		/// <returns>Core name string if found, null otherwise</returns>
		private string GetCoreName()
		{
			// Each row overwrites retVal, so the result is the first row with System_Idn 0,
			// otherwise the last row's CORESERVER, or null for an empty table. Example: rows
			// (5,"A"), (0,"B"), (7,"C") give "B"; rows (5,"A"), (7,"C") give "C".
			string retVal = null;
			CyviVia.ManagementSuite.Database.CyviViaDatabase database = CyviVia.ManagementSuite.Database.DBCache.db;
			System.Data.DataTable systemTable = database.ExecuteDataTable("SELECT SYSTEM_IDN, CORESERVER FROM METASYSTEMS");

			foreach (System.Data.DataRow systemRow in systemTable.Rows)
			{
				retVal = systemRow.GetString("CORESERVER");

				if (systemRow.GetInt("System_Idn") == 0)
				{
					return retVal;
				}
			}

			return retVal;
		}

		private void ShowAuthorizationCode()
		{
			string resolvedName = string.Empty;
			uint operationOut;
			// operationOut receives the numeric security operation, which is used below as the
			// suffix of the resource key for its display name.
			string authCode = authorizationCodeReply.GenerateAuthorizationCode(operationCodeBox.Text, out operationOut);

			if (!string.IsNullOrEmpty(authCode))
			{
				// Example: operationOut 3 looks up the key
				// "HipsAuthorizationCode.SecurityOperationNames.3".
				resolvedName = PatchBiz.PatchResources.GetString("HipsAuthorizationCode.SecurityOperationNames." + Convert.ToString(operationOut));
				// Since we are not using enum the security can change so we cant hard code it
				// We can safely believe our cloud service that what ever security operation code
				// we got is right and usable. So in case if now we wont be able to make proper
				// namings we should not display these ones
				if(resolvedName.Contains("String not found"))
				{
					// Emptying the code sends control into the invalid branch below, so the user
					// sees an invalid-code mark rather than a code with no operation name.
					authCode = string.Empty;
				}
			}
			// Covers both cases: the generator returned nothing, or the operation had no display
			// name.
			if (string.IsNullOrEmpty(authCode))
			{
				authorizationCodeBox.Text = "";
				securityOperationBox.Text = "";
				// The valid icon is cleared before the invalid one is set, so both never show at
				// once.
				errorProviderValid.SetError(operationCodeBox, "");
				errorProviderInvalid.SetError(operationCodeBox, PatchBiz.PatchResources.GetString("HipsAuthorizationCode.InvalidOperationCode"));

			}
			else
			{
				authorizationCodeBox.Text = authCode;
				securityOperationBox.Text = resolvedName;
				errorProviderInvalid.SetError(operationCodeBox, "");
				errorProviderValid.SetError(operationCodeBox, PatchBiz.PatchResources.GetString("HipsAuthorizationCode.ValidOperationCode"));
			}
		}

		/// <summary>
		/// Unlike the invalid branch, no error icon is set, so input that is still too short to
		/// check is not flagged.
		/// </summary>
		private void ClearAuthorizationCode()
		{
			errorProviderInvalid.SetError(operationCodeBox, "");
			errorProviderValid.SetError(operationCodeBox, "");
			authorizationCodeBox.Text = "";
			securityOperationBox.Text = "";
		}

		private void operationCodeBox_TextChanged(object sender, EventArgs e)
		{
			// The minimal length is computed from the current text itself, so the threshold can
			// depend on what has been typed so far.
			if (operationCodeBox.Text.Length >= CyviVia.ManagementSuite.EPS.Client.AuthorizationCode.GetMinimalExpectedLength(operationCodeBox.Text))
			{
				ShowAuthorizationCode();
			}
			else
			{
				ClearAuthorizationCode();
			}
		}

		private void operationCodeBox_Leave(object sender, EventArgs e)
		{
			// Leaving the box forces a check whatever the length, so input that is still too short
			// gets the invalid mark here.
			ShowAuthorizationCode();
		}

		private void operationCodeBox_KeyDown(object sender, KeyEventArgs e)
		{
			// Return triggers the same check as leaving the box, without the length test that
			// TextChanged applies.
			if (e.KeyCode == Keys.Return)
			{
				ShowAuthorizationCode();
			}
		}

		#endregion

		#region Windows Form Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				// components owns the two error providers created in InitializeComponent, so they
				// are disposed here.
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HipsAuthorizationCodeForm));
			this.labelOperationCode = new System.Windows.Forms.Label();
			this.operationCodeBox = new System.Windows.Forms.TextBox();
			this.authorizationCodeBox = new System.Windows.Forms.TextBox();
			this.labelAuthorizationCode = new System.Windows.Forms.Label();
			this.btnClose = new System.Windows.Forms.Button();
			this.securityOperationBox = new System.Windows.Forms.TextBox();
			this.labelSecurityOperation = new System.Windows.Forms.Label();
			this.errorProviderInvalid = new System.Windows.Forms.ErrorProvider(this.components);
			this.errorProviderValid = new System.Windows.Forms.ErrorProvider(this.components);
			((System.ComponentModel.ISupportInitialize)(this.errorProviderInvalid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProviderValid)).BeginInit();
			this.SuspendLayout();
			resources.ApplyResources(this.maximizeButton, "maximizeButton");
			((VIBlend.WinForms.Controls.vButton)(this.maximizeButton)).VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2010GRAY;
			resources.ApplyResources(this.closeButton, "closeButton");
			((VIBlend.WinForms.Controls.vButton)(this.closeButton)).VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2010GRAY;
			resources.ApplyResources(this.minimizeButton, "minimizeButton");
			((VIBlend.WinForms.Controls.vButton)(this.minimizeButton)).VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2010GRAY;
			resources.ApplyResources(this.labelOperationCode, "labelOperationCode");
			this.labelOperationCode.Name = "labelOperationCode";
			this.errorProviderValid.SetIconPadding(this.operationCodeBox, ((int)(resources.GetObject("operationCodeBox.IconPadding"))));
			this.errorProviderInvalid.SetIconPadding(this.operationCodeBox, ((int)(resources.GetObject("operationCodeBox.IconPadding1"))));
			resources.ApplyResources(this.operationCodeBox, "operationCodeBox");
			this.operationCodeBox.Name = "operationCodeBox";
			this.operationCodeBox.TextChanged += new System.EventHandler(this.operationCodeBox_TextChanged);
			this.operationCodeBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.operationCodeBox_KeyDown);
			this.operationCodeBox.Leave += new System.EventHandler(this.operationCodeBox_Leave);
			this.authorizationCodeBox.BackColor = System.Drawing.SystemColors.ButtonFace;
			resources.ApplyResources(this.authorizationCodeBox, "authorizationCodeBox");
			this.authorizationCodeBox.Name = "authorizationCodeBox";
			this.authorizationCodeBox.ReadOnly = true;
			resources.ApplyResources(this.labelAuthorizationCode, "labelAuthorizationCode");
			this.labelAuthorizationCode.Name = "labelAuthorizationCode";
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.btnClose, "btnClose");
			this.btnClose.Name = "btnClose";
			this.btnClose.UseVisualStyleBackColor = true;
			this.securityOperationBox.BackColor = System.Drawing.SystemColors.ButtonFace;
			resources.ApplyResources(this.securityOperationBox, "securityOperationBox");
			this.securityOperationBox.Name = "securityOperationBox";
			this.securityOperationBox.ReadOnly = true;
			resources.ApplyResources(this.labelSecurityOperation, "labelSecurityOperation");
			this.labelSecurityOperation.Name = "labelSecurityOperation";
			this.errorProviderInvalid.ContainerControl = this;
			resources.ApplyResources(this.errorProviderInvalid, "errorProviderInvalid");
			this.errorProviderValid.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			this.errorProviderValid.ContainerControl = this;
			resources.ApplyResources(this.errorProviderValid, "errorProviderValid");
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnClose;
			this.Controls.Add(this.securityOperationBox);
			this.Controls.Add(this.labelSecurityOperation);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.authorizationCodeBox);
			this.Controls.Add(this.labelAuthorizationCode);
			this.Controls.Add(this.operationCodeBox);
			this.Controls.Add(this.labelOperationCode);
			this.ForeColor = System.Drawing.Color.White;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "HipsAuthorizationCodeForm";
			this.ShowIcon = false;
			this.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2010GRAY;
			this.Load += new System.EventHandler(this.HipsAuthorizationCodeForm_Load);
			this.Controls.SetChildIndex(this.labelOperationCode, 0);
			this.Controls.SetChildIndex(this.operationCodeBox, 0);
			this.Controls.SetChildIndex(this.labelAuthorizationCode, 0);
			this.Controls.SetChildIndex(this.authorizationCodeBox, 0);
			this.Controls.SetChildIndex(this.btnClose, 0);
			this.Controls.SetChildIndex(this.labelSecurityOperation, 0);
			this.Controls.SetChildIndex(this.securityOperationBox, 0);
			this.Controls.SetChildIndex(this.maximizeButton, 0);
			this.Controls.SetChildIndex(this.closeButton, 0);
			this.Controls.SetChildIndex(this.minimizeButton, 0);
			((System.ComponentModel.ISupportInitialize)(this.errorProviderInvalid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.errorProviderValid)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void HipsAuthorizationCodeForm_Load(object sender, EventArgs e)
		{

		}
	}
}
