/*
 * Panel for choosing which program a firewall rule covers: all programs, or one program given by a
 * full path. The path can be typed or built with environment macros from a context menu. When a
 * specific program is chosen, OnOk validates the path and shows any error next to the macro
 * button. The designer checks "all programs" by default, which keeps the text box and macro button
 * disabled until the other option is picked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.FirewallConfiguration
{
	/// <summary>
	/// Summary description for FwRuleAddProgramPanel.
	/// </summary>
	public class FwRuleAddProgramPanel : FwRulePanelObject
	{
        /// <summary>
        /// Characters rejected anywhere in the program path. The error text shows this string to
        /// the user.
        /// </summary>
        private string InvalidChars = "/'*?\"<>|";

		public FwRuleAddProgramPanel()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public override string TreeNodeName
		{
			get { return PatchResources.GetString("FirewallConfiguration.TreenodeProgram"); }
		}

		/// <summary>
		/// The setter checks both radio buttons explicitly, then re-enables or disables the path
		/// controls to match.
		/// </summary>
		public bool AllApplications
		{
			get { return radioButtonAllPrograms.Checked; }
			set
			{
				radioButtonAllPrograms.Checked = value;
				radioButtonProgram.Checked = !value;
				SetControlState();
			}
		}
		public string ApplicationPath
		{
			get { return textBoxProgram.Text.Trim (); }
			// Assigning null throws, because Trim is called on the value.
			set { textBoxProgram.Text = value.Trim(); }
		}

		public override bool OnLoad()
		{
			// Add menu items for the macro
			macroContextMenu.MenuItems.Add(new MenuItem("%PROGRAMFILES%", new EventHandler(ClickEventHandler)));
			// Each menu item shares ClickEventHandler, which appends the item's own text to the
			// path.
			macroContextMenu.MenuItems.Add(new MenuItem("%WINSYS%", new EventHandler(ClickEventHandler)));
			macroContextMenu.MenuItems.Add(new MenuItem("%WINDOWS%", new EventHandler(ClickEventHandler)));

			// Applies the default "all programs" state, so the path controls start disabled.
			SetControlState();

			return true;
		}

		public override bool OnOk()
		{
			errorProvider1.Clear();

			// With all programs selected no path is needed, so no validation runs.
			if (!AllApplications)
			{
				string errorText = ValidatePath();
				if (errorText.Length > 0)
				{
					// The error icon is placed beside the macro button, not the text box.
					errorProvider1.SetError(buttonMacro, errorText);
					return false;
				}
			}
			return true;
		}

		private void buttonMacro_Click(object sender, System.EventArgs e)
		{
			// Popup the context menu containing the options for a macro
			macroContextMenu.Show(this, new System.Drawing.Point(buttonMacro.Right, buttonMacro.Top));
		}

		private void ClickEventHandler(object sender, EventArgs e)
		{
			textBoxProgram.AppendText((sender as MenuItem).Text);
			textBoxProgram.Focus();
		}

		private string ValidatePath()
		{
			// Writes the trimmed text back into the text box, so validation also normalizes what
			// the user sees.
			textBoxProgram.Text = textBoxProgram.Text.Trim();

			if (textBoxProgram.Text.Length == 0)
			{
                return PatchResources.GetString("Error.MustEnterAPath");
			}

			// Checked before the slash rules, so "C:\a?b.exe" reports the invalid-character error.
			int indexToIllegalChar = textBoxProgram.Text.IndexOfAny(InvalidChars.ToCharArray());
			if (-1 != indexToIllegalChar)
			{
                return String.Format(PatchResources.GetString("Error.NameCannotContainTheseCharsExceptSpace"), InvalidChars);
			}
			// A path with no backslash, such as "notepad.exe", is rejected as not being a full
			// path.
			if (0 > textBoxProgram.Text.IndexOf("\\"))
			{
                return PatchResources.GetString("Error.SpecifyFullPath");
			}

			// check for trailing slash
			if (textBoxProgram.Text.EndsWith("\\"))
			{
                // A trailing backslash names a folder, for example "C:\Tools\".
                return PatchResources.GetString("Error.SpecifyFullPath");
			}

			// Check for double slashes.  This doesn't check the beginning because we
			// support network paths
			if (textBoxProgram.Text.IndexOf(@"\\", 1, StringComparison.Ordinal) >= 0)
			{
                // The search starts at index 1, so a leading "\\" for a network path such as
                // "\\server\share\app.exe" passes, while "C:\Tools\\app.exe" is rejected.
                return PatchResources.GetString("Error.SpecifyFullPath");
			}

			return "";
		}

		/// <summary>
		/// Selecting the other radio button unchecks this one, which also raises this event, so
		/// this single handler covers both options.
		/// </summary>
		private void radioButtonAllPrograms_CheckedChanged(object sender, System.EventArgs e)
		{
			SetControlState();
		}

		private void SetControlState()
		{
			if (radioButtonAllPrograms.Checked)
			{
				textBoxProgram.Enabled = false;
				buttonMacro.Enabled = false;
			}
			else
			{
				textBoxProgram.Enabled = true;
				buttonMacro.Enabled = true;
			}
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FwRuleAddProgramPanel));
            this.radioButtonAllPrograms = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.radioButtonProgram = new System.Windows.Forms.RadioButton();
            this.textBoxProgram = new System.Windows.Forms.TextBox();
            this.buttonMacro = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.macroContextMenu = new System.Windows.Forms.ContextMenu();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // radioButtonAllPrograms
            // 
            resources.ApplyResources(this.radioButtonAllPrograms, "radioButtonAllPrograms");
            this.radioButtonAllPrograms.Checked = true;
            this.radioButtonAllPrograms.Name = "radioButtonAllPrograms";
            this.radioButtonAllPrograms.TabStop = true;
            this.radioButtonAllPrograms.UseVisualStyleBackColor = true;
            this.radioButtonAllPrograms.CheckedChanged += new System.EventHandler(this.radioButtonAllPrograms_CheckedChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // radioButtonProgram
            // 
            resources.ApplyResources(this.radioButtonProgram, "radioButtonProgram");
            this.radioButtonProgram.Name = "radioButtonProgram";
            this.radioButtonProgram.UseVisualStyleBackColor = true;
            // 
            // textBoxProgram
            // 
            resources.ApplyResources(this.textBoxProgram, "textBoxProgram");
            this.textBoxProgram.Name = "textBoxProgram";
            // 
            // buttonMacro
            // 
            resources.ApplyResources(this.buttonMacro, "buttonMacro");
            this.buttonMacro.Name = "buttonMacro";
            this.buttonMacro.UseVisualStyleBackColor = true;
            this.buttonMacro.Click += new System.EventHandler(this.buttonMacro_Click);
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
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // FwRuleAddProgramPanel
            // 
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.buttonMacro);
            this.Controls.Add(this.textBoxProgram);
            this.Controls.Add(this.radioButtonProgram);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.radioButtonAllPrograms);
            this.Name = "FwRuleAddProgramPanel";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
		}
        /// <summary>
        /// Public, unlike the other designer fields, so code outside the panel can reach this
        /// button directly.
        /// </summary>
        public System.Windows.Forms.RadioButton radioButtonAllPrograms;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton radioButtonProgram;
        private System.Windows.Forms.TextBox textBoxProgram;
        private System.Windows.Forms.Button buttonMacro;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ContextMenu macroContextMenu;
        private System.Windows.Forms.ContextMenu contextMenu1;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.ComponentModel.IContainer components;
		#endregion
	}
}
