/*
 * Edits the general settings of an endpoint-security behavior in a property-sheet page. OnLoad
 * takes the behavior from the owning EndpointSecurityManager, and LoadSettings copies its ID,
 * default flag, password state and checkbox options into the controls; ValidateInput and
 * SaveSettings write them back. A stored admin password is never displayed: both password boxes
 * hold a fixed mask, and saving skips the mask so the stored password is kept. When the behavior
 * reports that its hash method changed, painting or validating wipes the mask so the user has to
 * type the password again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.WinConsole.Help;
using CyviVia.ManagementSuite.SoftwareDistribution.WinUI;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.EndpointSecurity.EndpointSecurityPages
{
	public class GeneralSettingsPanel : PanelObject
	{
		private System.Windows.Forms.Label DefaultSettingText;
		private System.Windows.Forms.CheckBox checkBoxDefault;
		private System.Windows.Forms.TextBox labelID;
		private System.Windows.Forms.Label labelIDTitle;
		/// <summary>
		/// Records whether the behavior was already default when loaded; MakeDefault keeps
		/// returning true even though the checkbox is then hidden.
		/// </summary>
		private bool _originalMakeDefault = false;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Label labelPictureDefaultSetting;
		private ConfigurationName configurationName;
		private System.Windows.Forms.Label label;
		private System.Windows.Forms.Label label1;
		public System.Windows.Forms.CheckBox checkBoxUseAdminPassword;
		private System.Windows.Forms.Label labelAdminPassword;
		public System.Windows.Forms.TextBox textBoxAdminPassword;
		public System.Windows.Forms.TextBox textBoxConfirmAdminPassword;
		private System.Windows.Forms.Label labelConfirmAdminPassword;
		private Label label2;
		private CheckBox checkBoxShowStartMenuShortcut;
		private CheckBox checkBoxShowNotificationAreaIcon;
		public CheckBox checkBoxShowBalloonTips;
		private Label label4;
		private Label label5;
		private Label label6;
		private CheckBox chbxCollectUrl;
		private CheckBox chbxCollectCPUMemory;
		/// <summary>
		/// Assigned in OnLoad; LoadSettings, SaveSettings and the event handlers all read
		/// pm.agentBehavior, so they depend on OnLoad having run.
		/// </summary>
		EndpointSecurityManager pm;
		/// <summary>
		/// Placeholder shown instead of a stored password; SaveSettings treats text equal to it as
		/// unchanged, and clicking a box clears it.
		/// </summary>
		const string MASQUED_PASSWORD = "**********";

		public bool OriginalMakeDefault
		{
			get { return _originalMakeDefault; }
		}

		public GeneralSettingsPanel()
		{
			InitializeComponent();
            // Stacks the checkbox over the default-setting picture; LoadSettings shows one or the
            // other.
            checkBoxDefault.Location = labelPictureDefaultSetting.Location;
		}

		/// <summary>
		/// Designer-generated layout. Text, sizes and positions come from the resource file via
		/// ApplyResources, and the password, confirm and notification controls get their event
		/// handlers here.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeneralSettingsPanel));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.DefaultSettingText = new System.Windows.Forms.Label();
            this.checkBoxDefault = new System.Windows.Forms.CheckBox();
            this.labelID = new System.Windows.Forms.TextBox();
            this.labelIDTitle = new System.Windows.Forms.Label();
            this.labelPictureDefaultSetting = new System.Windows.Forms.Label();
            this.label = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBoxUseAdminPassword = new System.Windows.Forms.CheckBox();
            this.labelAdminPassword = new System.Windows.Forms.Label();
            this.textBoxAdminPassword = new System.Windows.Forms.TextBox();
            this.textBoxConfirmAdminPassword = new System.Windows.Forms.TextBox();
            this.labelConfirmAdminPassword = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.checkBoxShowStartMenuShortcut = new System.Windows.Forms.CheckBox();
            this.checkBoxShowNotificationAreaIcon = new System.Windows.Forms.CheckBox();
            this.checkBoxShowBalloonTips = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.chbxCollectUrl = new System.Windows.Forms.CheckBox();
            this.chbxCollectCPUMemory = new System.Windows.Forms.CheckBox();
            this.configurationName = new CyviVia.ManagementSuite.PatchManagement.ConfigurationName();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Fuchsia;
            this.imageList1.Images.SetKeyName(0, "");
            // 
            // DefaultSettingText
            // 
            resources.ApplyResources(this.DefaultSettingText, "DefaultSettingText");
            this.DefaultSettingText.Name = "DefaultSettingText";
            // 
            // checkBoxDefault
            // 
            resources.ApplyResources(this.checkBoxDefault, "checkBoxDefault");
            this.checkBoxDefault.Name = "checkBoxDefault";
            // 
            // labelID
            // 
            resources.ApplyResources(this.labelID, "labelID");
            this.labelID.Name = "labelID";
            this.labelID.ReadOnly = true;
            // 
            // labelIDTitle
            // 
            resources.ApplyResources(this.labelIDTitle, "labelIDTitle");
            this.labelIDTitle.Name = "labelIDTitle";
            // 
            // labelPictureDefaultSetting
            // 
            resources.ApplyResources(this.labelPictureDefaultSetting, "labelPictureDefaultSetting");
            this.labelPictureDefaultSetting.ImageList = this.imageList1;
            this.labelPictureDefaultSetting.Name = "labelPictureDefaultSetting";
            // 
            // label
            // 
            resources.ApplyResources(this.label, "label");
            this.label.Name = "label";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // checkBoxUseAdminPassword
            // 
            resources.ApplyResources(this.checkBoxUseAdminPassword, "checkBoxUseAdminPassword");
            this.checkBoxUseAdminPassword.Name = "checkBoxUseAdminPassword";
            this.checkBoxUseAdminPassword.UseVisualStyleBackColor = true;
            this.checkBoxUseAdminPassword.CheckedChanged += new System.EventHandler(this.checkBoxUseAdminPassword_CheckedChanged);
            // 
            // labelAdminPassword
            // 
            resources.ApplyResources(this.labelAdminPassword, "labelAdminPassword");
            this.labelAdminPassword.Name = "labelAdminPassword";
            // 
            // textBoxAdminPassword
            // 
            resources.ApplyResources(this.textBoxAdminPassword, "textBoxAdminPassword");
            this.textBoxAdminPassword.Name = "textBoxAdminPassword";
            this.textBoxAdminPassword.Click += new System.EventHandler(this.textBoxAdminPassword_Click);
            // 
            // textBoxConfirmAdminPassword
            // 
            resources.ApplyResources(this.textBoxConfirmAdminPassword, "textBoxConfirmAdminPassword");
            this.textBoxConfirmAdminPassword.Name = "textBoxConfirmAdminPassword";
            this.textBoxConfirmAdminPassword.Click += new System.EventHandler(this.textBoxAdminPassword_Click);
            this.textBoxConfirmAdminPassword.Leave += new System.EventHandler(this.textBoxConfirmAdminPassword_Leave);
            // 
            // labelConfirmAdminPassword
            // 
            resources.ApplyResources(this.labelConfirmAdminPassword, "labelConfirmAdminPassword");
            this.labelConfirmAdminPassword.Name = "labelConfirmAdminPassword";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // checkBoxShowStartMenuShortcut
            // 
            resources.ApplyResources(this.checkBoxShowStartMenuShortcut, "checkBoxShowStartMenuShortcut");
            this.checkBoxShowStartMenuShortcut.Name = "checkBoxShowStartMenuShortcut";
            this.checkBoxShowStartMenuShortcut.UseVisualStyleBackColor = true;
            // 
            // checkBoxShowNotificationAreaIcon
            // 
            resources.ApplyResources(this.checkBoxShowNotificationAreaIcon, "checkBoxShowNotificationAreaIcon");
            this.checkBoxShowNotificationAreaIcon.Name = "checkBoxShowNotificationAreaIcon";
            this.checkBoxShowNotificationAreaIcon.UseVisualStyleBackColor = true;
            this.checkBoxShowNotificationAreaIcon.CheckedChanged += new System.EventHandler(this.checkBoxShowNotificationAreaIcon_CheckedChanged);
            // 
            // checkBoxShowBalloonTips
            // 
            resources.ApplyResources(this.checkBoxShowBalloonTips, "checkBoxShowBalloonTips");
            this.checkBoxShowBalloonTips.Name = "checkBoxShowBalloonTips";
            // 
            // label4
            // 
            this.label4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            this.label5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            this.label6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // chbxCollectUrl
            // 
            resources.ApplyResources(this.chbxCollectUrl, "chbxCollectUrl");
            this.chbxCollectUrl.Name = "chbxCollectUrl";
            this.chbxCollectUrl.UseVisualStyleBackColor = true;
            // 
            // chbxCollectCPUMemory
            // 
            resources.ApplyResources(this.chbxCollectCPUMemory, "chbxCollectCPUMemory");
            this.chbxCollectCPUMemory.Name = "chbxCollectCPUMemory";
            this.chbxCollectCPUMemory.UseVisualStyleBackColor = true;
            // 
            // configurationName
            // 
            this.configurationName.AgentBehavior = null;
            this.configurationName.BehaviorName = "";
            resources.ApplyResources(this.configurationName, "configurationName");
            this.configurationName.Name = "configurationName";
            // 
            // GeneralSettingsPanel
            // 
            this.Controls.Add(this.chbxCollectCPUMemory);
            this.Controls.Add(this.chbxCollectUrl);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.checkBoxShowStartMenuShortcut);
            this.Controls.Add(this.checkBoxShowNotificationAreaIcon);
            this.Controls.Add(this.checkBoxShowBalloonTips);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.checkBoxUseAdminPassword);
            this.Controls.Add(this.labelAdminPassword);
            this.Controls.Add(this.textBoxAdminPassword);
            this.Controls.Add(this.textBoxConfirmAdminPassword);
            this.Controls.Add(this.labelConfirmAdminPassword);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label);
            this.Controls.Add(this.configurationName);
            this.Controls.Add(this.labelPictureDefaultSetting);
            this.Controls.Add(this.DefaultSettingText);
            this.Controls.Add(this.checkBoxDefault);
            this.Controls.Add(this.labelID);
            this.Controls.Add(this.labelIDTitle);
            this.Name = "GeneralSettingsPanel";
            resources.ApplyResources(this, "$this");
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.onPaint);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

		public override string TreeNodeName
		{
			get { return PatchResources.GetString( "EndpointSecurityPanel.GeneralSettings" ); }
		}

		public override bool OnLoad()
		{
			pm = (EndpointSecurityManager)PanelManager;
			configurationName.AgentBehavior = pm.agentBehavior;
			LoadSettings();

			return true;
		}

		public void LoadSettings() {
			// IDs of zero or less hide the GUID box and its title instead of filling them.
			if (pm.agentBehavior.ID > 0)
			{
				labelID.Text = pm.agentBehavior.Guid;
			}
			else
			{
				labelID.Hide();
				labelIDTitle.Hide();
			}
			if (pm.agentBehavior.Default)
			{
				_originalMakeDefault = true;
				checkBoxDefault.Checked = true;
				checkBoxDefault.Visible = false;
				labelPictureDefaultSetting.Visible = true;
				DefaultSettingText.Visible = true;
			}
			else
			{
				checkBoxDefault.Checked = false;
				checkBoxDefault.Visible = true;
				labelPictureDefaultSetting.Visible = false;
				DefaultSettingText.Visible = false;
			}

			// A stored password checks the box and fills both boxes with the mask. When the
			// checkbox state changes, its CheckedChanged handler also enables both boxes. An empty
			// password leaves the checkbox as it was.
			if (!pm.agentBehavior.IsPasswordEmtpy())
			{
				checkBoxUseAdminPassword.Checked = true;
				textBoxAdminPassword.Text = MASQUED_PASSWORD;
				textBoxConfirmAdminPassword.Text = MASQUED_PASSWORD;
			}

			chbxCollectUrl.Checked = pm.agentBehavior.CollectIPUrl;
			chbxCollectCPUMemory.Checked = pm.agentBehavior.CollectCPUMemory;
			// When the value changes, its CheckedChanged handler enables or disables the
			// balloon-tip checkbox to match.
			checkBoxShowNotificationAreaIcon.Checked = pm.agentBehavior.ShowNotificationAreaIcon;
			checkBoxShowBalloonTips.Checked = pm.agentBehavior.ViolationPopups;
			checkBoxShowStartMenuShortcut.Checked = pm.agentBehavior.ShowStartMenuShortcut;
		}

		public bool ValidateInput()
		{
			// Runs first so that after a hash-method change the masked text becomes empty boxes,
			// which the blank-password check below then rejects.
			clearPasswordIfHashAlgoChanged();
			string validationMessage = "";
			if ( !configurationName.ValidateName( out validationMessage ))
			{
				return false;
			}

			if ( checkBoxUseAdminPassword.Checked )
			{
				// Example: the mask in both boxes passes both checks, and SaveSettings then leaves
				// the stored password alone; "abc" against "abd" fails and empties both boxes.
				if ( textBoxAdminPassword.Text == "" )
				{
					StyledMessageBox.Show( PatchResources.GetString("Hips.BlankPassword"), PatchResources.GetString( "EndpointSecurity.SettingsNodeName" ), MessageBoxButtons.OK, MessageBoxIcon.Error);
					textBoxAdminPassword.Focus();
					return false;
				}
				else if ( textBoxAdminPassword.Text != textBoxConfirmAdminPassword.Text )
				{
					StyledMessageBox.Show( PatchResources.GetString("Hips.Passnomatch"), PatchResources.GetString( "EndpointSecurity.SettingsNodeName" ), MessageBoxButtons.OK, MessageBoxIcon.Error);
					textBoxConfirmAdminPassword.Text = "";
					textBoxAdminPassword.Text = "";
					textBoxAdminPassword.Focus();
					return false;
				}
			}
			return true;
		}

		public void SaveSettings()
		{
			if ( this.checkBoxUseAdminPassword.Checked )
			{
				// Empty text or the unchanged mask keeps the existing stored password; only newly
				// typed text is set, using the behavior's current passwordHashMethod.
				if( this.textBoxAdminPassword.Text.Length > 0 && this.textBoxAdminPassword.Text != MASQUED_PASSWORD )
				{
					pm.agentBehavior.SetAdminPassword(this.textBoxAdminPassword.Text, pm.agentBehavior.passwordHashMethod);
				}
			}
			else
			{
				// Unchecking the option removes the stored password.
				pm.agentBehavior.ClearAdminPassword();
			}

			pm.agentBehavior.CollectIPUrl = this.chbxCollectUrl.Checked;
			pm.agentBehavior.CollectCPUMemory = this.chbxCollectCPUMemory.Checked;
			pm.agentBehavior.ShowNotificationAreaIcon = this.checkBoxShowNotificationAreaIcon.Checked;
			pm.agentBehavior.ViolationPopups = this.checkBoxShowBalloonTips.Checked;
			pm.agentBehavior.ShowStartMenuShortcut = this.checkBoxShowStartMenuShortcut.Checked;
		}

		public override HelpIDs HelpID
		{
			get { return HelpIDs.EndpointReferencePage; }
		}

		/// <summary>
		/// If the behavior was default at load, this stays true regardless of the checkbox.
		/// </summary>
		internal bool MakeDefault
		{
			get { return _originalMakeDefault || checkBoxDefault.Checked; }
		}

		/// <summary>
		/// Runs as soon as focus leaves the confirm box, so a mismatch is caught before OK; both
		/// boxes are cleared and focus returns to the first box.
		/// </summary>
		private void textBoxConfirmAdminPassword_Leave(object sender, System.EventArgs e)
		{
			if (textBoxAdminPassword.Text != textBoxConfirmAdminPassword.Text)
			{
				StyledMessageBox.Show( PatchResources.GetString("Hips.Passnomatch"), PatchResources.GetString( "EndpointSecurity.SettingsNodeName" ), MessageBoxButtons.OK, MessageBoxIcon.Error);
				textBoxConfirmAdminPassword.Text = "";
				textBoxAdminPassword.Text = "";
				textBoxAdminPassword.Focus();
			}
		}

		/// <summary>
		/// Removes the mask from either box so that typing starts from empty instead of appending
		/// to the placeholder.
		/// </summary>
		private void clearPasswordIfUnchanged()
		{
			if (textBoxAdminPassword.Text == MASQUED_PASSWORD)
			{
				textBoxAdminPassword.Text = "";
			}
			if (textBoxConfirmAdminPassword.Text == MASQUED_PASSWORD)
			{
				textBoxConfirmAdminPassword.Text = "";
			}
		}

		private void textBoxAdminPassword_Click(object sender, System.EventArgs e)
		{
			clearPasswordIfUnchanged();
		}

		private void checkBoxUseAdminPassword_CheckedChanged(object sender, System.EventArgs e)
		{
			// Writes straight to the behavior, so the flag changes even before SaveSettings runs.
			pm.agentBehavior.useAdminPassword = checkBoxUseAdminPassword.Checked;
			textBoxAdminPassword.Enabled = checkBoxUseAdminPassword.Checked;
			textBoxConfirmAdminPassword.Enabled = checkBoxUseAdminPassword.Checked;
		}

		private void checkBoxShowNotificationAreaIcon_CheckedChanged(object sender, System.EventArgs e)
		{
			// Balloon tips can only be toggled while the notification-area icon option is on.
			checkBoxShowBalloonTips.Enabled = checkBoxShowNotificationAreaIcon.Checked;
		}

		/// <summary>
		/// The flag is reset after one clear, so the mask is wiped once per hash-method change
		/// rather than on every call.
		/// </summary>
		private void clearPasswordIfHashAlgoChanged()
		{
			if (pm.agentBehavior.passwordHashMethodChanged)
			{
				clearPasswordIfUnchanged();
				pm.agentBehavior.passwordHashMethodChanged = false;
			}
		}

		private void onPaint(object sender, PaintEventArgs e)
		{
			// Hooking paint means a hash-method change takes effect as soon as this page redraws.
			clearPasswordIfHashAlgoChanged();
		}
	}
}
