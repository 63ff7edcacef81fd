/*
 * Dialog offering two radio options, a numeric timeout (1 to 60, default 15) or reboot, with OK
 * and Cancel setting the dialog result; callers read Timeout afterwards.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.EPS.Client
{
	public class ModeSwitchForm : Form
	{
		public ModeSwitchForm()
		{
			InitializeComponent();
		}

		public uint Timeout
		{
			get
			{
				// uint.MaxValue marks the non-timeout choice; the spinner's limits keep the other
				// result within 1 to 60.
				return this.rbTimeout.Checked ? (uint)this.numTimeout.Value : uint.MaxValue;
			}
		}

		private void ModeSwitchForm_KeyDown(object sender, KeyEventArgs e)
		{
			// Works because KeyPreview lets the form see keys before its controls.
			if (e.KeyCode == Keys.Escape) { this.Close(); }
		}

		#region Windows Form Designer generated code

		private IContainer components;
		private RadioButton rbTimeout;
		private NumericUpDown numTimeout;
		private RadioButton rbReboot;
		private Button btnOK;
		private Button btnCancel;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ModeSwitchForm));
			this.rbTimeout = new RadioButton();
			this.numTimeout = new NumericUpDown();
			this.rbReboot = new RadioButton();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			((ISupportInitialize)(this.numTimeout)).BeginInit();
			this.SuspendLayout();
			// 
			// rbTimeout
			// 
			resources.ApplyResources(this.rbTimeout, "rbTimeout");
			this.rbTimeout.Checked = true;
			this.rbTimeout.Name = "rbTimeout";
			this.rbTimeout.TabStop = true;
			this.rbTimeout.UseVisualStyleBackColor = true;
			// 
			// numTimeout
			// 
			resources.ApplyResources(this.numTimeout, "numTimeout");
			this.numTimeout.Maximum = 60;
			this.numTimeout.Minimum = 1;
			this.numTimeout.Name = "numTimeout";
			this.numTimeout.Value = 15;
			// 
			// rbReboot
			// 
			resources.ApplyResources(this.rbReboot, "rbReboot");
			this.rbReboot.Name = "rbReboot";
			this.rbReboot.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = DialogResult.OK;
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = DialogResult.Cancel;
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// ModeSwitchForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.rbReboot);
			this.Controls.Add(this.numTimeout);
			this.Controls.Add(this.rbTimeout);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ModeSwitchForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.KeyDown += new KeyEventHandler(this.ModeSwitchForm_KeyDown);
			((ISupportInitialize)(this.numTimeout)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
