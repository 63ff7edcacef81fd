using System;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// The name box at the top of every settings page: shows the edited behavior's name, gives it
	/// the name as typed and, on ValidateName, checks the entered name (not empty, no path
	/// characters, at most 50 characters, unique among behaviors of the same type).
	/// </summary>
	public class ConfigurationName : UserControl
	{
		private Label labelName;
		private TextBox textBoxName;
		private ErrorProvider errorProvider;
		private AgentBehavior _agentBehavior;

		public ConfigurationName()
		{
			labelName = new Label();
			textBoxName = new TextBox();
			errorProvider = new ErrorProvider();
			SuspendLayout();
			labelName.AutoSize = true;
			labelName.Location = new Point(0, 4);
			labelName.Name = "labelName";
			labelName.Text = PatchResources.GetString("ColumnHeader.Name");
			textBoxName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			// The box follows its label, whose text is as long as the string table makes it; its right edge stays at 340.
			textBoxName.Location = new Point(labelName.PreferredWidth + 4, 0);
			textBoxName.MaxLength = 50;
			textBoxName.Name = "textBoxName";
			textBoxName.Size = new Size(340 - textBoxName.Left, 20);
			textBoxName.TextChanged += (s, e) =>
			{
				errorProvider.SetError(textBoxName, "");
				if (_agentBehavior != null)
					_agentBehavior.Name = textBoxName.Text.Trim();
			};
			errorProvider.ContainerControl = this;
			Controls.Add(labelName);
			Controls.Add(textBoxName);
			Name = "ConfigurationName";
			Size = new Size(360, 24);
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// The behavior whose name is edited; setting it shows its name.
		/// </summary>
		public AgentBehavior AgentBehavior
		{
			get { return _agentBehavior; }
			set
			{
				_agentBehavior = value;
				if (value != null)
					textBoxName.Text = value.Name;
			}
		}

		public string BehaviorName
		{
			get { return textBoxName.Text; }
			set { textBoxName.Text = value; }
		}

		public override Color ForeColor
		{
			get { return textBoxName.ForeColor; }
			set { textBoxName.ForeColor = value; }
		}

		/// <summary>
		/// Checks the entered name and, when it is acceptable, gives it to the behavior. The
		/// reason of a refusal shows beside the box and is returned in message.
		/// </summary>
		public bool ValidateName(out string message)
		{
			char[] disallowed = { '*', '?', '\\', '/', ':' };
			string name = textBoxName.Text.Trim();
			textBoxName.Text = name;
			message = "";
			if (name.Length == 0)
				message = PatchResources.GetString("Antivirus.ErrorBlankName");
			else if (name.IndexOfAny(System.IO.Path.GetInvalidPathChars()) >= 0 || name.IndexOfAny(disallowed) >= 0)
				message = PatchResources.GetString("MessageText.InvalidBehaviorName");
			else if (name.Length > 50)
				message = PatchResources.GetString("MessageText.BehaviorNameTooLong");
			else if (_agentBehavior != null)
			{
				string oldName = _agentBehavior.Name;
				_agentBehavior.Name = name;
				if (!_agentBehavior.IsTitleUnique())
				{
					_agentBehavior.Name = oldName;
					message = PatchResources.GetString("EditAgentBehavior.TitleNotUnique");
				}
			}
			errorProvider.SetError(textBoxName, message);
			if (message.Length > 0)
			{
				textBoxName.Focus();
				return false;
			}
			return true;
		}
	}
}
