/*
 * Edits and saves the settings for forwarding scan results to a rollup core, keeping scan result
 * files, the autofix retry limit and the autofix switch. Load reads the stored values from
 * PatchSettings and GlobalBiz and maps them onto the controls. The CheckedChanged and TextChanged
 * handlers keep the core name box, the URL box and the checkboxes consistent with each other.
 * okButton_Click checks the input, turns the controls back into stored values and only then sets
 * DialogResult. The rights flags worked out at construction decide which controls may ever be
 * enabled.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using CyviVia.ManagementSuite.StyledForm;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.WinConsole.Help;
using CyviVia.ManagementSuite.UserManagement.Business;
using MagicLibrary;

namespace CyviVia.ManagementSuite.PatchManagement
{
	public class RollupCoreSettings : StyledForm.StyledForm
	{
		private const string PostCgiUrlTemplate = "https://{0}/incomingdata/postcgi.exe?prefix=vulscanresults\\";

		/// <summary>
		/// The stored RollupURL, lowercased with trailing '/' removed on Load, then rebuilt from
		/// the controls on OK.
		/// </summary>
		private string _DefaultURL = "";
		/// <summary>
		/// The host part of _DefaultURL when it has the template shape; otherwise it stays empty.
		/// </summary>
		private string _DefaultCoreName = "";

		#region Form Design
		private System.Windows.Forms.Button cancelButton;
		public System.Windows.Forms.Button okButton;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBoxRollupCoreName;
		private System.Windows.Forms.CheckBox checkBoxAllowHttpPut;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxRollupURL;
		private System.Windows.Forms.CheckBox checkBoxSendToRollup;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.CheckBox checkBoxDecompressResults;
		private System.Windows.Forms.CheckBox checkBoxKeepScanResults;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.RadioButton rbIndefinite;
		private System.Windows.Forms.RadioButton rbRetryCount;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown numTries;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.RadioButton rbAutofixDisabled;
		private System.Windows.Forms.RadioButton rbAutofixEnabled;

        /// <summary>
        /// When false, the constructor puts the whole form into read-only mode and the handlers
        /// never enable the rollup fields.
        /// </summary>
        bool _editable = ResolutionFactory.CheckRights(new DALSALORRights[1]);
        /// <summary>
        /// Lets the retry limit be edited even when the rest of the form is read-only.
        /// </summary>
        bool numTriesEditable = PatchForm.HasPatchDeployRight && !Scope2.IsCurrentUserScoped();

		public RollupCoreSettings()
		{
			InitializeComponent();

			FixedSized = true;

            // This must run before the block below, so that the controls re-enabled there stay
            // enabled.
            CyviVia.ManagementSuite.WinConsole.Tools.CoreSync.MakeReadOnly.ApplyReadOnlyMode(this, null, !_editable);

            // OK stays usable here, but okButton_Click still writes every setting from the current
            // control values.
            if(!_editable && numTriesEditable)
            {
                rbRetryCount.Enabled = true;
                rbIndefinite.Enabled = true;
                numTries.Enabled = true;
                okButton.Enabled = true;
            }
		}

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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RollupCoreSettings));
			this.cancelButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.checkBoxSendToRollup = new System.Windows.Forms.CheckBox();
			this.textBoxRollupURL = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.textBoxRollupCoreName = new System.Windows.Forms.TextBox();
			this.checkBoxAllowHttpPut = new System.Windows.Forms.CheckBox();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.checkBoxDecompressResults = new System.Windows.Forms.CheckBox();
			this.checkBoxKeepScanResults = new System.Windows.Forms.CheckBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.numTries = new System.Windows.Forms.NumericUpDown();
			this.rbIndefinite = new System.Windows.Forms.RadioButton();
			this.rbRetryCount = new System.Windows.Forms.RadioButton();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.rbAutofixEnabled = new System.Windows.Forms.RadioButton();
			this.rbAutofixDisabled = new System.Windows.Forms.RadioButton();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numTries)).BeginInit();
			this.groupBox4.SuspendLayout();
			this.SuspendLayout();
			// 
			// maximizeButton
			// 
			resources.ApplyResources(this.maximizeButton, "maximizeButton");
			this.maximizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.DESERT;
			// 
			// closeButton
			// 
			resources.ApplyResources(this.closeButton, "closeButton");
			this.closeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.DESERT;
			// 
			// minimizeButton
			// 
			resources.ApplyResources(this.minimizeButton, "minimizeButton");
			this.minimizeButton.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.DESERT;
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
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.checkBoxSendToRollup);
			this.groupBox1.Controls.Add(this.textBoxRollupURL);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.textBoxRollupCoreName);
			this.groupBox1.Controls.Add(this.checkBoxAllowHttpPut);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// checkBoxSendToRollup
			// 
			resources.ApplyResources(this.checkBoxSendToRollup, "checkBoxSendToRollup");
			this.checkBoxSendToRollup.Name = "checkBoxSendToRollup";
			this.checkBoxSendToRollup.CheckedChanged += new System.EventHandler(this.checkBoxSendToRollup_CheckedChanged);
			// 
			// textBoxRollupURL
			// 
			resources.ApplyResources(this.textBoxRollupURL, "textBoxRollupURL");
			this.textBoxRollupURL.Name = "textBoxRollupURL";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// textBoxRollupCoreName
			// 
			resources.ApplyResources(this.textBoxRollupCoreName, "textBoxRollupCoreName");
			this.textBoxRollupCoreName.Name = "textBoxRollupCoreName";
			this.textBoxRollupCoreName.TextChanged += new System.EventHandler(this.textBoxRollupCoreName_TextChanged);
			// 
			// checkBoxAllowHttpPut
			// 
			resources.ApplyResources(this.checkBoxAllowHttpPut, "checkBoxAllowHttpPut");
			this.checkBoxAllowHttpPut.Name = "checkBoxAllowHttpPut";
			this.checkBoxAllowHttpPut.CheckedChanged += new System.EventHandler(this.checkBoxAllowHttpPut_CheckedChanged);
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.checkBoxDecompressResults);
			this.groupBox2.Controls.Add(this.checkBoxKeepScanResults);
			resources.ApplyResources(this.groupBox2, "groupBox2");
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.TabStop = false;
			// 
			// checkBoxDecompressResults
			// 
			resources.ApplyResources(this.checkBoxDecompressResults, "checkBoxDecompressResults");
			this.checkBoxDecompressResults.Name = "checkBoxDecompressResults";
			// 
			// checkBoxKeepScanResults
			// 
			resources.ApplyResources(this.checkBoxKeepScanResults, "checkBoxKeepScanResults");
			this.checkBoxKeepScanResults.Name = "checkBoxKeepScanResults";
			this.checkBoxKeepScanResults.CheckedChanged += new System.EventHandler(this.checkBoxKeepScanResults_CheckedChanged);
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.label3);
			this.groupBox3.Controls.Add(this.numTries);
			this.groupBox3.Controls.Add(this.rbIndefinite);
			this.groupBox3.Controls.Add(this.rbRetryCount);
			resources.ApplyResources(this.groupBox3, "groupBox3");
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.TabStop = false;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// numTries
			// 
			resources.ApplyResources(this.numTries, "numTries");
			this.numTries.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.numTries.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numTries.Name = "numTries";
			this.numTries.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// rbIndefinite
			// 
			resources.ApplyResources(this.rbIndefinite, "rbIndefinite");
			this.rbIndefinite.Name = "rbIndefinite";
			this.rbIndefinite.TabStop = true;
			this.rbIndefinite.UseVisualStyleBackColor = true;
			// 
			// rbRetryCount
			// 
			resources.ApplyResources(this.rbRetryCount, "rbRetryCount");
			this.rbRetryCount.Checked = true;
			this.rbRetryCount.Name = "rbRetryCount";
			this.rbRetryCount.TabStop = true;
			this.rbRetryCount.UseVisualStyleBackColor = true;
			this.rbRetryCount.CheckedChanged += new System.EventHandler(this.rbRetryCount_CheckedChanged);
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.rbAutofixDisabled);
			this.groupBox4.Controls.Add(this.rbAutofixEnabled);
			resources.ApplyResources(this.groupBox4, "groupBox4");
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.TabStop = false;
			// 
			// rbAutofixEnabled
			// 
			resources.ApplyResources(this.rbAutofixEnabled, "rbAutofixEnabled");
			this.rbAutofixEnabled.Checked = true;
			this.rbAutofixEnabled.Name = "rbAutofixEnabled";
			this.rbAutofixEnabled.TabStop = true;
			this.rbAutofixEnabled.UseVisualStyleBackColor = true;
			this.rbAutofixEnabled.CheckedChanged += new System.EventHandler(this.rbAutofixEnabled_CheckedChanged);
			// 
			// rbAutofixDisabled
			// 
			resources.ApplyResources(this.rbAutofixDisabled, "rbAutofixDisabled");
			this.rbAutofixDisabled.Name = "rbAutofixDisabled";
			this.rbAutofixDisabled.TabStop = true;
			this.rbAutofixDisabled.UseVisualStyleBackColor = true;
			this.rbAutofixDisabled.CheckedChanged += new System.EventHandler(this.rbAutofixDisabled_CheckedChanged);
			// 
			// RollupCoreSettings
			// 
			this.AcceptButton = this.okButton;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.cancelButton;
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.ForeColor = System.Drawing.Color.White;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RollupCoreSettings";
			this.VIBlendTheme = VIBlend.Utilities.VIBLEND_THEME.DESERT;
			this.Load += new System.EventHandler(this.RollupCoreSettings_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.RollupCoreSettings_HelpRequested);
			this.Controls.SetChildIndex(this.okButton, 0);
			this.Controls.SetChildIndex(this.cancelButton, 0);
			this.Controls.SetChildIndex(this.groupBox1, 0);
			this.Controls.SetChildIndex(this.buttonHelp, 0);
			this.Controls.SetChildIndex(this.groupBox2, 0);
			this.Controls.SetChildIndex(this.groupBox3, 0);
			this.Controls.SetChildIndex(this.maximizeButton, 0);
			this.Controls.SetChildIndex(this.closeButton, 0);
			this.Controls.SetChildIndex(this.minimizeButton, 0);
			this.Controls.SetChildIndex(this.groupBox4, 0);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numTries)).EndInit();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion

		private void RollupCoreSettings_Load(object sender, System.EventArgs e)
		{
			_DefaultURL = PatchSettings.GetStringValue("RollupURL");

			// A missing value is read as Delete; the switch then turns the stored enum into the
			// two checkbox states.
			int keepVulscanResults = PatchSettings.GetIntValue( "KeepVulscanResultsFile", (int)VulnerabilityPostProcessSetting.Delete );
			switch( keepVulscanResults )
			{
				case (int)VulnerabilityPostProcessSetting.Delete:
				{
					this.checkBoxKeepScanResults.Checked = false;
					this.checkBoxDecompressResults.Checked = false;
					break;
				}

				case (int)VulnerabilityPostProcessSetting.KeepZip:
				{
					this.checkBoxKeepScanResults.Checked = true;
					this.checkBoxDecompressResults.Checked = false;
					break;
				}

				case (int)VulnerabilityPostProcessSetting.KeepUnzipped:
				{
					this.checkBoxKeepScanResults.Checked = true;
					this.checkBoxDecompressResults.Checked = true;
					break;
				}

				// An unknown value shows both boxes unchecked, so pressing OK saves it back as
				// Delete.
				default:
				{
					this.checkBoxKeepScanResults.Checked = false;
					this.checkBoxDecompressResults.Checked = false;
					break;
				}
			}

            // A value of -1 means retry without limit; any other value must fall within numTries'
            // range of 1 to 1000, because NumericUpDown.Value throws for values outside
            // Minimum..Maximum.
            int timeout = GlobalBiz.GetMaxAutofixTries();
            if (timeout == -1)
            {
                rbIndefinite.Checked = true;
            }
            else
            {
                rbRetryCount.Checked = true;
                numTries.Value = timeout;
            }

            // 0 is enabled, 1 is disabled. Check disable first, then explicitly check enabled for code safety.
            rbAutofixDisabled.Checked = GlobalBiz.GetAutofixSettings() == 1;
            // Through the paired CheckedChanged handlers exactly one option ends up checked; for
            // example, a stored 2 unchecks Enabled, and its handler then checks Disabled.
            rbAutofixEnabled.Checked = GlobalBiz.GetAutofixSettings() == 0;


			// With no stored URL, the rollup fields stay disabled and checkBoxSendToRollup keeps
			// its unchecked default.
			if ((_DefaultURL == null) || (_DefaultURL.Length <= 0))
			{
				this.checkBoxAllowHttpPut.Enabled = false;
				this.textBoxRollupCoreName.Enabled = false;
				this.textBoxRollupURL.Enabled = false;
			}
			else
			{
				_DefaultURL = _DefaultURL.TrimEnd(new char[] {'/'}).ToLower();

				// trim https and postcgi.exe, we want the core name
				int i = _DefaultURL.IndexOf("/incomingdata/postcgi.exe");
				if ( _DefaultURL.StartsWith("https://") && i > 0 )
					_DefaultCoreName = _DefaultURL.Substring("https://".Length, i - "https://".Length);

				this.textBoxRollupCoreName.Enabled = this.checkBoxAllowHttpPut.Checked && _editable;
				this.textBoxRollupURL.Enabled = (this.checkBoxAllowHttpPut.Checked == false) && _editable;
				// Each assignment here fires the handler for that control, which changes enabled
				// states and focus.
				this.checkBoxSendToRollup.Checked = (_DefaultURL.Length > 0);
				this.checkBoxAllowHttpPut.Checked = (_DefaultCoreName.Length > 0);
				// This TextChanged rebuilds the URL box from the uppercased name, so the next line
				// must come after it to restore the stored URL text.
				this.textBoxRollupCoreName.Text = _DefaultCoreName.ToUpper();
				this.textBoxRollupURL.Text = _DefaultURL;

				// Recomputed last, after the handler side effects, so that at most one of the name
				// box and the URL box is editable.
				this.checkBoxAllowHttpPut.Enabled = (this.checkBoxSendToRollup.Checked) && _editable;
				this.textBoxRollupCoreName.Enabled = this.checkBoxAllowHttpPut.Enabled && this.checkBoxAllowHttpPut.Checked && _editable;
				this.textBoxRollupURL.Enabled = (this.checkBoxSendToRollup.Checked) && this.textBoxRollupCoreName.Enabled == false && _editable;
			}
		}

		private System.Drawing.Bitmap GetEmbeddedImage(string name)
		{
			System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
			// The name is appended to the namespace prefix; for example, "x.bmp" looks up
			// "CyviVia.ManagementSuite.PatchManagement.Resources.x.bmp".
			System.IO.Stream s = asm.GetManifestResourceStream("CyviVia.ManagementSuite.PatchManagement.Resources." + name );
			return new System.Drawing.Bitmap( s );
		}

		/// <summary>
		/// Retention is written first, so a failed rollup check returns with that value saved while
		/// the dialog stays open.
		/// </summary>
		public void okButton_Click(object sender, System.EventArgs e)
		{
			int keepVulscanResults = (int)VulnerabilityPostProcessSetting.Delete;
			// The else pairs with the inner if, so Decompress matters only when Keep is checked.
			if( this.checkBoxKeepScanResults.Checked == true )
				if( this.checkBoxDecompressResults.Checked == true )
					keepVulscanResults = (int)VulnerabilityPostProcessSetting.KeepUnzipped;
				else
					keepVulscanResults = (int)VulnerabilityPostProcessSetting.KeepZip;

			PatchSettings.SetIntValue( "KeepVulscanResultsFile", keepVulscanResults );



			if( this.checkBoxSendToRollup.Checked )
			{
				if ( this.checkBoxAllowHttpPut.Checked )
				{
					if (this.textBoxRollupCoreName.Text.Length == 0)
					{
						StyledMessageBox.Show( PatchResources.GetString("RollupCoreSettings.RollupNameNotSpecified"),
							PatchResources.GetString("Patch.PatchManager"),
							System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
						this.textBoxRollupCoreName.Focus();
						return;
					}
					_DefaultURL = string.Format(PostCgiUrlTemplate, this.textBoxRollupCoreName.Text);
				}
				else
				{
					// A free-form URL is saved as typed; only an empty value is rejected.
					_DefaultURL = this.textBoxRollupURL.Text;
					if(_DefaultURL.Length == 0) 
					{
						StyledMessageBox.Show( PatchResources.GetString("RollupCoreSettings.RollupURLNotSpecified"), 
							PatchResources.GetString("Patch.PatchManager"),
							System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1);
						this.textBoxRollupURL.Focus();
						return;
					}
				}
			}
			else
			{
				// An empty URL is what Load reads as "not sending to a rollup core".
				_DefaultURL = string.Empty;
			}

			PatchSettings.SetStringValue("RollupURL", _DefaultURL);
            // -1 is the same value for no limit that Load checks for.
            GlobalBiz.SetMaxAutofixTries(this.rbIndefinite.Checked ? -1 : (int)this.numTries.Value);

            // Load reads a stored 1 as disabled and 0 as enabled.
            GlobalBiz.SetAutofixSettings(rbAutofixDisabled.Checked);

            // Setting DialogResult closes the modal dialog with OK.
            this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Keeps exactly one way of giving the target editable: the core name box when checked,
		/// otherwise the URL box.
		/// </summary>
		private void checkBoxAllowHttpPut_CheckedChanged(object sender, System.EventArgs e)
		{
			if (this.checkBoxAllowHttpPut.Checked)
			{
				this.textBoxRollupCoreName.Enabled = _editable;
				this.textBoxRollupCoreName.Focus();
				this.textBoxRollupURL.Enabled = false;
			}
			else
			{
				this.textBoxRollupCoreName.Enabled = false;
				this.textBoxRollupURL.Enabled = _editable;
				if (this.textBoxRollupURL.Enabled)
					this.textBoxRollupURL.Focus();
			}

		}

		/// <summary>
		/// Keeps the URL box showing the template URL while a name is typed; an empty name clears
		/// it.
		/// </summary>
		private void textBoxRollupCoreName_TextChanged(object sender, System.EventArgs e)
		{
			if (this.checkBoxAllowHttpPut.Checked)
				this.textBoxRollupURL.Text = ((this.textBoxRollupCoreName.Text.Length > 0) 
					? string.Format(PostCgiUrlTemplate, this.textBoxRollupCoreName.Text) : "");
		}

		/// <summary>
		/// Unchecking clears the name and the URL, so OK then saves an empty RollupURL.
		/// </summary>
		private void checkBoxSendToRollup_CheckedChanged(object sender, System.EventArgs e)
		{
			this.checkBoxAllowHttpPut.Enabled = (this.checkBoxSendToRollup.Checked) && _editable;
			this.textBoxRollupCoreName.Enabled = (this.checkBoxSendToRollup.Checked) && (this.checkBoxAllowHttpPut.Checked) && _editable;
			this.textBoxRollupURL.Enabled = (this.checkBoxSendToRollup.Checked) && (this.checkBoxAllowHttpPut.Checked == false) && _editable;
			if (this.checkBoxSendToRollup.Checked == false)
			{
				// http put not allowed if not sending to rollup core
				this.checkBoxAllowHttpPut.Checked = false;
				// clear out core name & url
				_DefaultCoreName = string.Empty;
				_DefaultURL = string.Empty;
				this.textBoxRollupCoreName.Text = _DefaultCoreName;
				this.textBoxRollupURL.Text = _DefaultURL;
			}
		}

		private void buttonHelp_Click(object sender, System.EventArgs e)
		{
			HelpApi.Help.ShowHelp( HelpIDs.PATCH_ROLLUPCORESETTINGS);
		}

		private void RollupCoreSettings_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			HelpApi.Help.ShowHelp( HelpIDs.PATCH_ROLLUPCORESETTINGS);	
		}

		private void checkBoxKeepScanResults_CheckedChanged(object sender, System.EventArgs e)
		{
			// Decompressing only matters when results are kept.
			this.checkBoxDecompressResults.Enabled = this.checkBoxKeepScanResults.Checked && _editable;
		}

        private void rbRetryCount_CheckedChanged(object sender, EventArgs e)
        {
            // A count can be entered only with the fixed-count option selected and the deploy
            // rights.
            numTries.Enabled = rbRetryCount.Checked && numTriesEditable;
        }

        private void rbAutofixEnabled_CheckedChanged(object sender, EventArgs e)
        {
            // The two handlers mirror each other; the second assignment sets a value that has not
            // changed, so no further event fires and the cycle ends.
            rbAutofixDisabled.Checked = !rbAutofixEnabled.Checked;
        }

        private void rbAutofixDisabled_CheckedChanged(object sender, EventArgs e)
        {
            rbAutofixEnabled.Checked = !rbAutofixDisabled.Checked;
        }

    }
}
