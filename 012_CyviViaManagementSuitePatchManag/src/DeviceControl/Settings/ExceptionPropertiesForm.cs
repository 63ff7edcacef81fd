using System;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;

using DC = CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.DeviceControl;

namespace CyviVia.ManagementSuite.PatchManagement.DeviceControl.Settings
{
	/// <summary>
	/// Edits one device control exception: its description, what it matches devices (or copied
	/// files) by and the value to match, and the access they get. The choices are the identifier
	/// and access names of the list the exception belongs to; the node is read when the form opens
	/// and written only on OK.
	/// </summary>
	public class ExceptionPropertiesForm : StyledForm.StyledForm
	{
		private readonly DeviceExceptionNode _exception;
		private readonly string[] _parameters;
		private readonly string[] _accesses;
		private TextBox textBoxName;
		private ComboBox comboBoxParameter;
		private TextBox textBoxValue;
		private ComboBox comboBoxAccess;
		private Button buttonOK;
		private Button buttonCancel;

		public ExceptionPropertiesForm(DeviceExceptionNode exception, string[] parameters, string[] accesses)
		{
			_exception = exception;
			_parameters = parameters;
			_accesses = accesses;
			textBoxName = new TextBox();
			comboBoxParameter = new ComboBox();
			textBoxValue = new TextBox();
			comboBoxAccess = new ComboBox();
			buttonOK = new Button();
			buttonCancel = new Button();
			SuspendLayout();
			Controls.Add(new Label { AutoSize = true, Location = new Point(12, 43), Text = PatchResources.GetString("ColumnHeader.Description") });
			textBoxName.Location = new Point(110, 40);
			textBoxName.Size = new Size(260, 20);
			Controls.Add(new Label { AutoSize = true, Location = new Point(12, 71), Text = PatchResources.GetString("ColumnHeader.Parameter") });
			comboBoxParameter.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBoxParameter.Location = new Point(110, 68);
			comboBoxParameter.Size = new Size(260, 21);
			foreach (string parameter in parameters)
				comboBoxParameter.Items.Add(PatchResources.GetString("DeviceControl.Parameter." + parameter));
			Controls.Add(new Label { AutoSize = true, Location = new Point(12, 99), Text = PatchResources.GetString("ColumnHeader.Value") });
			textBoxValue.Location = new Point(110, 96);
			textBoxValue.Size = new Size(260, 20);
			Controls.Add(new Label { AutoSize = true, Location = new Point(12, 127), Text = PatchResources.GetString("ColumnHeader.Access") });
			comboBoxAccess.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBoxAccess.Location = new Point(110, 124);
			comboBoxAccess.Size = new Size(260, 21);
			foreach (string access in accesses)
				comboBoxAccess.Items.Add(PatchResources.GetString("DeviceControl.Access." + access));
			buttonOK.Location = new Point(214, 162);
			buttonOK.Text = PatchResources.GetString("ButtonText.OK");
			buttonOK.Click += buttonOK_Click;
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new Point(295, 162);
			buttonCancel.Text = PatchResources.GetString("ButtonText.Cancel");
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			ClientSize = new Size(382, 196);
			Controls.AddRange(new Control[] { textBoxName, comboBoxParameter, textBoxValue, comboBoxAccess, buttonOK, buttonCancel });
			Name = "ExceptionPropertiesForm";
			Text = PatchResources.GetString("ColumnHeader.Exception");
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// A shadow copy exception for the file a device copied: matched by the copied file, with
		/// the copied file's name as its value unless the node already has one.
		/// </summary>
		public static ExceptionPropertiesForm GetNewShadowCopyExceptionForm(DeviceExceptionNode exception, Tools.SecurityActivity.DeviceControl.ShadowCopyAction action)
		{
			if (string.IsNullOrEmpty(exception.Value) && action != null)
				exception.Value = action.FileName;
			return new ExceptionPropertiesForm(exception, Enum.GetNames(typeof(DC.VolumeIdentifier)), Enum.GetNames(typeof(DC.ShadowCopyMode)));
		}

		protected override void OnLoad(EventArgs e)
		{
			textBoxName.Text = _exception.Name;
			comboBoxParameter.SelectedIndex = Math.Max(0, Array.IndexOf(_parameters, _exception.Parameter));
			textBoxValue.Text = _exception.Value;
			comboBoxAccess.SelectedIndex = Math.Max(0, Array.IndexOf(_accesses, _exception.Access));
			base.OnLoad(e);
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			if (textBoxValue.Text.Trim().Length == 0)
			{
				StyledMessageBox.Show(PatchResources.GetString("DeviceControl.ErrorBlankValue"), PatchResources.GetString("Message.MessageBoxCaption"),
					MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
				return;
			}
			_exception.Name = textBoxName.Text.Trim();
			_exception.Parameter = _parameters[comboBoxParameter.SelectedIndex];
			_exception.Value = textBoxValue.Text.Trim();
			_exception.Access = _accesses[comboBoxAccess.SelectedIndex];
			DialogResult = DialogResult.OK;
		}
	}

	/// <summary>
	/// Edits an exception of the other-devices list: devices matched by instance or hardware ID,
	/// allowed or denied.
	/// </summary>
	public class DeviceExceptionForm : ExceptionPropertiesForm
	{
		public DeviceExceptionForm(DeviceExceptionNode exception)
			: base(exception, new[] { DC.DeviceIdentifier.DeviceInstanceID.ToString(), DC.DeviceIdentifier.HardwareID.ToString() }, Enum.GetNames(typeof(DC.AllowDenyType)))
		{
		}
	}
}
