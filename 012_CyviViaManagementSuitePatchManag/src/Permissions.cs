/*
 * A dialog that shows the current user's effective patch-management rights as check or cross icons
 * and edits two global options about definitions. The constructor builds the controls and, when
 * the rights check on default(DALSALORRights) fails, switches the form to read-only mode. Each
 * Load reads both options into the check boxes, then ShowEffectivePermissions refills the image
 * list from embedded resources and CheckIt sets every status label's icon. OK writes the check
 * boxes back to GlobalBiz; the Help button and F1 open the same help topic.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Forms;

using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.WinConsole.Tools;
using CyviVia.ManagementSuite.UserManagement.Business;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// Summary description for Permissions.
	/// </summary>
	public class Permissions : StyledForm.StyledForm
	{
		private System.Windows.Forms.Button cancelButton;
		public System.Windows.Forms.Button okButton;
		private System.ComponentModel.IContainer components;
		private Button buttonHelp;
		private GroupBox groupBox3;
		/// <summary>
		/// Public, so callers can read them; filled on every Load and saved only in okButton_Click.
		/// </summary>
		public CheckBox checkBoxRequireEditPublic;
		public CheckBox checkBoxRequirePublicToImport;
		private GroupBox groupBoxEffectivePermissions;
		private Label label7;
		private Label label6;
		private Label label10;
		private Label label9;
		private Label label8;
		/// <summary>
		/// Shared by all status labels; its contents are rebuilt on each Load, and their order must
		/// match ImageIndex.
		/// </summary>
		private ImageList imageList;
		private Label patchEdit;
		private Label patchDeploy;
		private Label patchEditPublic;
		private Label patchView;
		private Label canEditCustomDefsLabel;
		private Label canImportDefinitionsLabel;
		private Label canModifyGlobalAutofixLabel;
		private Label canEditCustomDefs;
		private Label canImportDefinitions;
		private Label canModifyGlobalAutofix;
		private Label labelUsername;
		private Label administrator;
		private Label changeScopedScanStatus;
		private Label label3;
		private Label changeScanStatus;
		private Label label5;
		private Label administratorLabel;

		/// <summary>
		/// The index of the images in our imagelist for state
		/// </summary>
		private enum ImageIndex
		{
			/// <summary>
			/// Positions in imageList as filled by ShowEffectivePermissions: check_black.png at 0,
			/// disable.png at 1, no_black.png at 2.
			/// </summary>
			Allowed = 0,
			NA = 1,
			NotAllowed = 2,
		};

		/// <summary>
		/// Initializes the class
		/// </summary>
		public Permissions()
		{
			// Must run first, since ApplyReadOnlyMode below is handed this form and its controls.
			InitializeComponent();

			this.FixedSized = true;
			// Read-only mode is on exactly when CheckRights returns false for the default rights
			// value.
			WinConsole.Tools.CoreSync.MakeReadOnly.ApplyReadOnlyMode(this, null, !ResolutionFactory.CheckRights(default(DALSALORRights)));
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Holds the image list, which was created with this container.
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Permissions));
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.checkBoxRequirePublicToImport = new System.Windows.Forms.CheckBox();
            this.checkBoxRequireEditPublic = new System.Windows.Forms.CheckBox();
            this.groupBoxEffectivePermissions = new System.Windows.Forms.GroupBox();
            this.changeScopedScanStatus = new System.Windows.Forms.Label();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.label3 = new System.Windows.Forms.Label();
            this.changeScanStatus = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.administrator = new System.Windows.Forms.Label();
            this.administratorLabel = new System.Windows.Forms.Label();
            this.canEditCustomDefs = new System.Windows.Forms.Label();
            this.canImportDefinitions = new System.Windows.Forms.Label();
            this.canModifyGlobalAutofix = new System.Windows.Forms.Label();
            this.labelUsername = new System.Windows.Forms.Label();
            this.canEditCustomDefsLabel = new System.Windows.Forms.Label();
            this.canImportDefinitionsLabel = new System.Windows.Forms.Label();
            this.canModifyGlobalAutofixLabel = new System.Windows.Forms.Label();
            this.patchEdit = new System.Windows.Forms.Label();
            this.patchDeploy = new System.Windows.Forms.Label();
            this.patchEditPublic = new System.Windows.Forms.Label();
            this.patchView = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox3.SuspendLayout();
            this.groupBoxEffectivePermissions.SuspendLayout();
            this.SuspendLayout();
            // 
            // maximizeButton
            // 
            resources.ApplyResources(this.maximizeButton, "maximizeButton");
            this.maximizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2010STRAWBERRY;
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2010STRAWBERRY;
            // 
            // minimizeButton
            // 
            resources.ApplyResources(this.minimizeButton, "minimizeButton");
            this.minimizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2010STRAWBERRY;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.checkBoxRequirePublicToImport);
            this.groupBox3.Controls.Add(this.checkBoxRequireEditPublic);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // checkBoxRequirePublicToImport
            // 
            resources.ApplyResources(this.checkBoxRequirePublicToImport, "checkBoxRequirePublicToImport");
            this.checkBoxRequirePublicToImport.Name = "checkBoxRequirePublicToImport";
            // 
            // checkBoxRequireEditPublic
            // 
            resources.ApplyResources(this.checkBoxRequireEditPublic, "checkBoxRequireEditPublic");
            this.checkBoxRequireEditPublic.Name = "checkBoxRequireEditPublic";
            // 
            // groupBoxEffectivePermissions
            // 
            this.groupBoxEffectivePermissions.Controls.Add(this.changeScopedScanStatus);
            this.groupBoxEffectivePermissions.Controls.Add(this.label3);
            this.groupBoxEffectivePermissions.Controls.Add(this.changeScanStatus);
            this.groupBoxEffectivePermissions.Controls.Add(this.label5);
            this.groupBoxEffectivePermissions.Controls.Add(this.administrator);
            this.groupBoxEffectivePermissions.Controls.Add(this.administratorLabel);
            this.groupBoxEffectivePermissions.Controls.Add(this.canEditCustomDefs);
            this.groupBoxEffectivePermissions.Controls.Add(this.canImportDefinitions);
            this.groupBoxEffectivePermissions.Controls.Add(this.canModifyGlobalAutofix);
            this.groupBoxEffectivePermissions.Controls.Add(this.labelUsername);
            this.groupBoxEffectivePermissions.Controls.Add(this.canEditCustomDefsLabel);
            this.groupBoxEffectivePermissions.Controls.Add(this.canImportDefinitionsLabel);
            this.groupBoxEffectivePermissions.Controls.Add(this.canModifyGlobalAutofixLabel);
            this.groupBoxEffectivePermissions.Controls.Add(this.patchEdit);
            this.groupBoxEffectivePermissions.Controls.Add(this.patchDeploy);
            this.groupBoxEffectivePermissions.Controls.Add(this.patchEditPublic);
            this.groupBoxEffectivePermissions.Controls.Add(this.patchView);
            this.groupBoxEffectivePermissions.Controls.Add(this.label10);
            this.groupBoxEffectivePermissions.Controls.Add(this.label9);
            this.groupBoxEffectivePermissions.Controls.Add(this.label8);
            this.groupBoxEffectivePermissions.Controls.Add(this.label7);
            this.groupBoxEffectivePermissions.Controls.Add(this.label6);
            resources.ApplyResources(this.groupBoxEffectivePermissions, "groupBoxEffectivePermissions");
            this.groupBoxEffectivePermissions.Name = "groupBoxEffectivePermissions";
            this.groupBoxEffectivePermissions.TabStop = false;
            // 
            // changeScopedScanStatus
            // 
            this.changeScopedScanStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.changeScopedScanStatus.ImageList = this.imageList;
            resources.ApplyResources(this.changeScopedScanStatus, "changeScopedScanStatus");
            this.changeScopedScanStatus.Name = "changeScopedScanStatus";
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageList, "imageList");
            this.imageList.TransparentColor = System.Drawing.Color.Fuchsia;
            // 
            // label3
            // 
            this.label3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // changeScanStatus
            // 
            this.changeScanStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.changeScanStatus.ImageList = this.imageList;
            resources.ApplyResources(this.changeScanStatus, "changeScanStatus");
            this.changeScanStatus.Name = "changeScanStatus";
            // 
            // label5
            // 
            this.label5.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // administrator
            // 
            this.administrator.ImageList = this.imageList;
            resources.ApplyResources(this.administrator, "administrator");
            this.administrator.Name = "administrator";
            // 
            // administratorLabel
            // 
            resources.ApplyResources(this.administratorLabel, "administratorLabel");
            this.administratorLabel.ImageList = this.imageList;
            this.administratorLabel.Name = "administratorLabel";
            // 
            // canEditCustomDefs
            // 
            this.canEditCustomDefs.ImageList = this.imageList;
            resources.ApplyResources(this.canEditCustomDefs, "canEditCustomDefs");
            this.canEditCustomDefs.Name = "canEditCustomDefs";
            // 
            // canImportDefinitions
            // 
            this.canImportDefinitions.ImageList = this.imageList;
            resources.ApplyResources(this.canImportDefinitions, "canImportDefinitions");
            this.canImportDefinitions.Name = "canImportDefinitions";
            // 
            // canModifyGlobalAutofix
            // 
            this.canModifyGlobalAutofix.ImageList = this.imageList;
            resources.ApplyResources(this.canModifyGlobalAutofix, "canModifyGlobalAutofix");
            this.canModifyGlobalAutofix.Name = "canModifyGlobalAutofix";
            // 
            // labelUsername
            // 
            resources.ApplyResources(this.labelUsername, "labelUsername");
            this.labelUsername.Name = "labelUsername";
            // 
            // canEditCustomDefsLabel
            // 
            resources.ApplyResources(this.canEditCustomDefsLabel, "canEditCustomDefsLabel");
            this.canEditCustomDefsLabel.ImageList = this.imageList;
            this.canEditCustomDefsLabel.Name = "canEditCustomDefsLabel";
            // 
            // canImportDefinitionsLabel
            // 
            resources.ApplyResources(this.canImportDefinitionsLabel, "canImportDefinitionsLabel");
            this.canImportDefinitionsLabel.ImageList = this.imageList;
            this.canImportDefinitionsLabel.Name = "canImportDefinitionsLabel";
            // 
            // canModifyGlobalAutofixLabel
            // 
            resources.ApplyResources(this.canModifyGlobalAutofixLabel, "canModifyGlobalAutofixLabel");
            this.canModifyGlobalAutofixLabel.ImageList = this.imageList;
            this.canModifyGlobalAutofixLabel.Name = "canModifyGlobalAutofixLabel";
            // 
            // patchEdit
            // 
            this.patchEdit.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.patchEdit.ImageList = this.imageList;
            resources.ApplyResources(this.patchEdit, "patchEdit");
            this.patchEdit.Name = "patchEdit";
            // 
            // patchDeploy
            // 
            this.patchDeploy.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.patchDeploy.ImageList = this.imageList;
            resources.ApplyResources(this.patchDeploy, "patchDeploy");
            this.patchDeploy.Name = "patchDeploy";
            // 
            // patchEditPublic
            // 
            this.patchEditPublic.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.patchEditPublic.ImageList = this.imageList;
            resources.ApplyResources(this.patchEditPublic, "patchEditPublic");
            this.patchEditPublic.Name = "patchEditPublic";
            // 
            // patchView
            // 
            this.patchView.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.patchView.ImageList = this.imageList;
            resources.ApplyResources(this.patchView, "patchView");
            this.patchView.Name = "patchView";
            // 
            // label10
            // 
            this.label10.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label9
            // 
            this.label9.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label8
            // 
            this.label8.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label7
            // 
            this.label7.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label6
            // 
            this.label6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // Permissions
            // 
            this.AcceptButton = this.okButton;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.groupBoxEffectivePermissions);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.ForeColor = System.Drawing.Color.White;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Permissions";
            this.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.OFFICE2010STRAWBERRY;
            this.Load += new System.EventHandler(this.Permissions_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Permissions_HelpRequested);
            this.Controls.SetChildIndex(this.okButton, 0);
            this.Controls.SetChildIndex(this.cancelButton, 0);
            this.Controls.SetChildIndex(this.buttonHelp, 0);
            this.Controls.SetChildIndex(this.groupBox3, 0);
            this.Controls.SetChildIndex(this.groupBoxEffectivePermissions, 0);
            this.Controls.SetChildIndex(this.maximizeButton, 0);
            this.Controls.SetChildIndex(this.closeButton, 0);
            this.Controls.SetChildIndex(this.minimizeButton, 0);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBoxEffectivePermissions.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Loads the form and sets the current settings
		/// Gets called everytime the form
		/// is loaded so we can let them
		/// do others things (like import defs)
		/// and still have the dialog box remembered
		/// </summary>
		private void Permissions_Load(object sender, System.EventArgs e)
		{
			// get the current options
			checkBoxRequireEditPublic.Checked = GlobalBiz.RequireEditPublicToEditDefinitions_forceReload;
			// Both options are read through the _forceReload getters, while okButton_Click writes
			// the plain properties.
			checkBoxRequirePublicToImport.Checked = GlobalBiz.RequireEditPublicToImportDefinitions_forceReload;
			// Runs on every Load, so the icons reflect rights at the time the dialog is shown.
			ShowEffectivePermissions();
		}

		private System.Drawing.Bitmap GetEmbeddedImage(string name)
		{
			System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
			// The resource name is the namespace prefix plus the file name;
			// GetManifestResourceStream returns null for an unknown name and the Bitmap
			// constructor then throws.
			Stream imageStream = assembly.GetManifestResourceStream("CyviVia.ManagementSuite.PatchManagement.Resources." + name);
			return new System.Drawing.Bitmap(imageStream);
		}

		private void ShowEffectivePermissions()
		{
			// Clearing first keeps the three icons at indexes 0 to 2 on repeated loads instead of
			// appending after earlier copies.
			imageList.Images.Clear();
			imageList.Images.Add(GetEmbeddedImage("check_black.png"));
			imageList.Images.Add(GetEmbeddedImage("disable.png"));
			imageList.Images.Add(GetEmbeddedImage("no_black.png"));

			labelUsername.Text = DBConsoleUser.CurrentUser.UserName;
			CheckIt(patchView, DALSALORRights.Patch_ViewPatchManagement);
			CheckIt(patchEdit, DALSALORRights.Patch_EditPatch);
			CheckIt(patchDeploy, DALSALORRights.Patch_DeployPatch);
			CheckIt(patchEditPublic, DALSALORRights.Patch_SetPublic);
			CheckIt(changeScanStatus, DALSALORRights.Patch_ChangePatchScanStatus);
			CheckIt(changeScopedScanStatus, DALSALORRights.Patch_ChangeScopedPatchScanStatus);
			// These rows use combined flags from PatchForm rather than a single right.
			CheckIt(administrator, PatchForm.HasAdminRight);
			// Allowed only with deploy rights and an unscoped user; a scoped user with deploy
			// rights still gets the cross.
			CheckIt(canModifyGlobalAutofix, PatchForm.HasPatchDeployRight && !Scope2.IsCurrentUserScoped());
			CheckIt(canEditCustomDefs, PatchForm.HasCustomDefinitionRights);
			CheckIt(canImportDefinitions, PatchForm.HasImportRights);
		}

		private void CheckIt(Label checkLabel, DALSALORRights rights)
		{
			// Turns one right into a bool and reuses the bool overload.
			CheckIt(checkLabel, ResolutionFactory.CheckRights(rights));
		}

		private void CheckIt(Label checkLabel, bool checkIt)
		{
			// True shows index 0 (the check icon); false shows index 2 (the cross).
			if (checkIt)
				checkLabel.ImageIndex = (int) ImageIndex.Allowed;
			else
				checkLabel.ImageIndex = (int) ImageIndex.NotAllowed;
		}

		/// <summary>
		/// Fires when the okButton is clicked.  It sets the values
		/// </summary>
		public void okButton_Click(object sender, System.EventArgs e)
		{
			// Saved only here, so Cancel leaves both global options unchanged.
			GlobalBiz.RequireEditPublicToEditDefinitions = checkBoxRequireEditPublic.Checked;
			GlobalBiz.RequireEditPublicToImportDefinitions = checkBoxRequirePublicToImport.Checked;
			// Setting DialogResult closes the modal dialog with OK.
			this.DialogResult = DialogResult.OK;
		}

		private void buttonHelp_Click(object sender, System.EventArgs e)
		{
			PatchForm.Help("Permissions");
		}

		private void Permissions_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			// F1 opens the same topic as the Help button.
			PatchForm.Help("Permissions");
		}
	}
}
