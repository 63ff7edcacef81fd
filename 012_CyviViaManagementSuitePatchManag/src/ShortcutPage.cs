/*
 * Edits the shortcut settings of the package rule held by the PackagePanelManager and stores each
 * setting as a string in the rule's additional config. OnLoad localizes the labels and reads the
 * keys into the controls, and OnOk writes them back. ValidateUI lets the host check the Start menu
 * folder. The enable checkbox turns both group boxes on or off, and the Start menu checkbox
 * enables the folder text box. The Start menu option is not stored on its own: it is inferred from
 * whether a folder path was saved.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using CyviVia.ManagementSuite.PanelObjectInterface;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using CyviVia.ManagementSuite.WinConsole.Help;
using CyviVia.ManagementSuite.PatchBiz.XML;
using CyviVia.ManagementSuite.SoftwareDistribution.WinUI.Errors;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// Summary description for ShortcutPage.
	/// </summary>
	[DesignerCategory("UserControl")]
	public class ShortcutPage : PanelObject
	{
		#region Class Members

		private System.Windows.Forms.GroupBox shortcutNameGroupBox;
		private System.Windows.Forms.PictureBox shortcutNamePictureBox;
		private System.Windows.Forms.Label shortcutNameLabel;
		private System.Windows.Forms.TextBox shortcutNameTextBox;
		private System.Windows.Forms.GroupBox shortcutLocationGroupBox;
		private System.Windows.Forms.CheckBox shortcutLocationDesktopCheckBox;
		private System.Windows.Forms.CheckBox shortcutLocationStartMenuCheckBox;
		private System.Windows.Forms.Label shortcutLocationPathLabel;
		private System.Windows.Forms.TextBox shortcutLocationPathTextBox;
		private System.Windows.Forms.Label shortcutLocationFolderNameLabel;
		private System.Windows.Forms.ErrorProvider shortcutPanelErrorProvider;
		/// <summary>
		/// The designer starts this checked, which matches the group boxes being enabled by
		/// default. OnLoad then sets it from the stored value.
		/// </summary>
		private CheckBox _enableShortcuts;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#endregion	// Class Members


		#region Public constructor and initialization

		public ShortcutPage()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

        #endregion	// Public constructor and initialization

        #region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShortcutPage));
            this.shortcutNameGroupBox = new System.Windows.Forms.GroupBox();
            this.shortcutNameTextBox = new System.Windows.Forms.TextBox();
            this.shortcutNameLabel = new System.Windows.Forms.Label();
            this.shortcutNamePictureBox = new System.Windows.Forms.PictureBox();
            this.shortcutLocationGroupBox = new System.Windows.Forms.GroupBox();
            this.shortcutLocationFolderNameLabel = new System.Windows.Forms.Label();
            this.shortcutLocationPathTextBox = new System.Windows.Forms.TextBox();
            this.shortcutLocationPathLabel = new System.Windows.Forms.Label();
            this.shortcutLocationStartMenuCheckBox = new System.Windows.Forms.CheckBox();
            this.shortcutLocationDesktopCheckBox = new System.Windows.Forms.CheckBox();
            this.shortcutPanelErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this._enableShortcuts = new System.Windows.Forms.CheckBox();
            this.shortcutNameGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.shortcutNamePictureBox)).BeginInit();
            this.shortcutLocationGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.shortcutPanelErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // shortcutNameGroupBox
            // 
            this.shortcutNameGroupBox.Controls.Add(this.shortcutNameTextBox);
            this.shortcutNameGroupBox.Controls.Add(this.shortcutNameLabel);
            this.shortcutNameGroupBox.Controls.Add(this.shortcutNamePictureBox);
            resources.ApplyResources(this.shortcutNameGroupBox, "shortcutNameGroupBox");
            this.shortcutNameGroupBox.Name = "shortcutNameGroupBox";
            this.shortcutNameGroupBox.TabStop = false;
            // 
            // shortcutNameTextBox
            // 
            resources.ApplyResources(this.shortcutNameTextBox, "shortcutNameTextBox");
            this.shortcutNameTextBox.Name = "shortcutNameTextBox";
            // 
            // shortcutNameLabel
            // 
            resources.ApplyResources(this.shortcutNameLabel, "shortcutNameLabel");
            this.shortcutNameLabel.Name = "shortcutNameLabel";
            // 
            // shortcutNamePictureBox
            // 
            resources.ApplyResources(this.shortcutNamePictureBox, "shortcutNamePictureBox");
            this.shortcutNamePictureBox.Name = "shortcutNamePictureBox";
            this.shortcutNamePictureBox.TabStop = false;
            // 
            // shortcutLocationGroupBox
            // 
            this.shortcutLocationGroupBox.Controls.Add(this.shortcutLocationFolderNameLabel);
            this.shortcutLocationGroupBox.Controls.Add(this.shortcutLocationPathTextBox);
            this.shortcutLocationGroupBox.Controls.Add(this.shortcutLocationPathLabel);
            this.shortcutLocationGroupBox.Controls.Add(this.shortcutLocationStartMenuCheckBox);
            this.shortcutLocationGroupBox.Controls.Add(this.shortcutLocationDesktopCheckBox);
            resources.ApplyResources(this.shortcutLocationGroupBox, "shortcutLocationGroupBox");
            this.shortcutLocationGroupBox.Name = "shortcutLocationGroupBox";
            this.shortcutLocationGroupBox.TabStop = false;
            // 
            // shortcutLocationFolderNameLabel
            // 
            resources.ApplyResources(this.shortcutLocationFolderNameLabel, "shortcutLocationFolderNameLabel");
            this.shortcutLocationFolderNameLabel.Name = "shortcutLocationFolderNameLabel";
            // 
            // shortcutLocationPathTextBox
            // 
            resources.ApplyResources(this.shortcutLocationPathTextBox, "shortcutLocationPathTextBox");
            this.shortcutLocationPathTextBox.Name = "shortcutLocationPathTextBox";
            // 
            // shortcutLocationPathLabel
            // 
            resources.ApplyResources(this.shortcutLocationPathLabel, "shortcutLocationPathLabel");
            this.shortcutLocationPathLabel.Name = "shortcutLocationPathLabel";
            // 
            // shortcutLocationStartMenuCheckBox
            // 
            resources.ApplyResources(this.shortcutLocationStartMenuCheckBox, "shortcutLocationStartMenuCheckBox");
            this.shortcutLocationStartMenuCheckBox.Name = "shortcutLocationStartMenuCheckBox";
            this.shortcutLocationStartMenuCheckBox.CheckedChanged += new System.EventHandler(this.shortcutLocationStartMenuCheckBox_CheckedChanged);
            // 
            // shortcutLocationDesktopCheckBox
            // 
            resources.ApplyResources(this.shortcutLocationDesktopCheckBox, "shortcutLocationDesktopCheckBox");
            this.shortcutLocationDesktopCheckBox.Name = "shortcutLocationDesktopCheckBox";
            // 
            // shortcutPanelErrorProvider
            // 
            this.shortcutPanelErrorProvider.ContainerControl = this;
            resources.ApplyResources(this.shortcutPanelErrorProvider, "shortcutPanelErrorProvider");
            // 
            // _enableShortcuts
            // 
            resources.ApplyResources(this._enableShortcuts, "_enableShortcuts");
            this._enableShortcuts.Checked = true;
            this._enableShortcuts.CheckState = System.Windows.Forms.CheckState.Checked;
            this._enableShortcuts.Name = "_enableShortcuts";
            this._enableShortcuts.UseVisualStyleBackColor = true;
            this._enableShortcuts.CheckedChanged += new System.EventHandler(this.enableShortcuts_CheckedChanged);
            // 
            // ShortcutPage
            // 
            this.Controls.Add(this._enableShortcuts);
            this.Controls.Add(this.shortcutLocationGroupBox);
            this.Controls.Add(this.shortcutNameGroupBox);
            this.Name = "ShortcutPage";
            resources.ApplyResources(this, "$this");
            this.shortcutNameGroupBox.ResumeLayout(false);
            this.shortcutNameGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.shortcutNamePictureBox)).EndInit();
            this.shortcutLocationGroupBox.ResumeLayout(false);
            this.shortcutLocationGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.shortcutPanelErrorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion Component Designer generated code

        #region Class members

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Localization

		/// <summary>
		/// Runs on each load and replaces the captions that InitializeComponent applied from
		/// resources.
		/// </summary>
		private void LocalizeComponent()
		{
			this.shortcutNameGroupBox.Text = L10n.GetString("Package.Label.ShortcutName.GroupText");
			this.shortcutNameLabel.Text = L10n.GetString("Package.Label.ShortcutName.PromptText");
			this.shortcutLocationGroupBox.Text = L10n.GetString("Package.Label.ShortcutPlacement.GroupText");
			this.shortcutLocationDesktopCheckBox.Text = L10n.GetString("Package.Label.ShortcutPlacement.Desktop");
			this.shortcutLocationStartMenuCheckBox.Text = L10n.GetString("Package.Label.ShortcutPlacement.StartMenu");
			this.shortcutLocationPathLabel.Text = L10n.GetString("Package.Label.ShortcutPlacement.StartMenu.Description");
			this.shortcutLocationFolderNameLabel.Text = L10n.GetString("Package.Label.ShortcutPlacement.StartMenu.PromptText");
		}

		#endregion Localization

		#region UI

		/// <summary>
		/// Reuses the checkbox handler, which ignores its arguments, to resync the enabled state of
		/// the folder box.
		/// </summary>
		private void UpdateUI()
		{
			shortcutLocationStartMenuCheckBox_CheckedChanged(null, null);
		}

		private void shortcutLocationStartMenuCheckBox_CheckedChanged(
			object ignoredSender, EventArgs ignoredEventArgs)
		{
			this.shortcutLocationPathTextBox.Enabled = this.shortcutLocationStartMenuCheckBox.Checked;
		}

		#endregion UI
		#region Validation

		/// <summary>
		/// Sets or clears the control's error icon and reports success when the message is empty.
		/// </summary>
		private bool DoesControlValidate(
			Control control, string error, ErrorIconAlignment iconAlignment)
		{
			this.shortcutPanelErrorProvider.SetIconAlignment(control, iconAlignment);
			this.shortcutPanelErrorProvider.SetError(control, error);
			return (0 == error.Length);
		}

		private bool ValidatePanel()
		{
			bool didValidate = true;
			return didValidate;
		}

		/// <summary>
		/// Returns an error message or an empty string, and checks only when the Start menu option
		/// is on. Backslash is not in the rejected set, so a nested folder such as Tools\Admin
		/// passes.
		/// </summary>
		private string ValidateProgramFolder()
		{
			if (this.shortcutLocationStartMenuCheckBox.Checked)
			{
				char[] invalidChars = { ':', '/', '*', '?', '"', '<', '>', '|' };
				if (this.shortcutLocationPathTextBox.Text.Length == 0)
				{
					return L10n.GetString("Validation.ShortcutFolderMustBeSpecified");
				} 
				else if (0 <= this.shortcutLocationPathTextBox.Text.IndexOfAny(invalidChars))
				{
					return L10n.GetString("Validation.ShortcutFolderInvalidPath");
				}
			}

			return "";
		}

		/// <summary>
		/// An empty result means valid. With shortcuts disabled, nothing is checked.
		/// </summary>
		public string ValidateUI()
		{
			return _enableShortcuts.Checked ? ValidateProgramFolder() : "";
		}

		#endregion Validation

		#endregion	// Class members

		#region Overrides from PanelObject

		public override bool OnOk()
		{
			try
			{
				VulnerabilityXML v = (this.PanelManager as PackagePanelManager).v;
				// Booleans are stored as the text True or False produced by bool.ToString.
				v.FirstRule.SetAdditionalConfig("EnableVirtualAppShortcuts", _enableShortcuts.Checked.ToString());
				v.FirstRule.SetAdditionalConfig("HasDesktopShortcut", shortcutLocationDesktopCheckBox.Checked.ToString());
				v.FirstRule.SetAdditionalConfig("ShortcutName", shortcutNameTextBox.Text);
				// The key is removed when the Start menu option is off or the path is empty. This
				// keeps OnLoad's inference correct, because in this code a saved path exists only
				// when the option was on.
				if (this.shortcutLocationStartMenuCheckBox.Checked && this.shortcutLocationPathTextBox.Text.Length != 0)
				{
					v.FirstRule.SetAdditionalConfig("ShortcutStartMenuPath", shortcutLocationPathTextBox.Text);
				}
				else
				{
					v.FirstRule.DeleteAdditionalConfig("ShortcutStartMenuPath");
				}
				return (_enableShortcuts.Checked) ? ValidatePanel() : true;
			}
			catch( Exception e )
			{
				System.Diagnostics.Trace.WriteLine("Exception saving package " + e.Message);
				return false;
			}
		}

		public override void ShowPanel()
		{
			UpdateUI();
			base.ShowPanel ();
		}

		public override bool OnLoad()
		{
			try
			{
				VulnerabilityXML v = (this.PanelManager as PackagePanelManager).v;

				LocalizeComponent();

				// Setting Checked raises CheckedChanged only when the value changes, so a stored
				// True leaves the group boxes in their default enabled state.
				_enableShortcuts.Checked = v.FirstRule.GetAdditionalConfigBool("EnableVirtualAppShortcuts");
				shortcutNameTextBox.Text = v.FirstRule.GetAdditionalConfig("ShortcutName");
				shortcutLocationDesktopCheckBox.Checked = v.FirstRule.GetAdditionalConfigBool("HasDesktopShortcut");
				shortcutLocationPathTextBox.Text = v.FirstRule.GetAdditionalConfig("ShortcutStartMenuPath");
				// Checked follows whether a path was stored, and a change fires the handler that
				// enables the path box.
				shortcutLocationStartMenuCheckBox.Checked = !string.IsNullOrEmpty(shortcutLocationPathTextBox.Text);

				return true;
			}
			catch( Exception e )
			{
				ErrorForm.ShowError(e, e.Message);
				return false;
			}
		}

		#endregion Overrides from PanelObject

        #region Public Properties

		public override CyviVia.ManagementSuite.WinConsole.Help.HelpIDs HelpID
		{
			get
			{
				return HelpIDs.PatchAndCompliance_PackagePanel_Shortcut;
			}
		}

		public override string TreeNodeName 
		{
			get
			{
				return L10n.GetString("PackagePages.Shortcut");
			}
		}


        #endregion	// Public Properties

        /// <summary>
        /// Disabling a group box also disables every control inside it, so this switches the whole
        /// name and location sections at once.
        /// </summary>
        private void enableShortcuts_CheckedChanged(object sender, EventArgs e)
        {
            shortcutNameGroupBox.Enabled = _enableShortcuts.Checked;
            shortcutLocationGroupBox.Enabled = _enableShortcuts.Checked;
        }
    }	// End Class ShortcutPage
	// =========================================================================
}
