using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.WinConsole;

namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.TrustedFileList
{
	/// <summary>
	/// The files a device has run (the computer's "investigate" command), in the executed-files
	/// control, at most maxFileCount of them per page.
	/// </summary>
	public class ExecutedFileListForm : StyledForm.StyledForm
	{
		private ExecutedFileListControl executedFileListControl;
		private Button buttonClose;

		public ExecutedFileListForm(Computer computer, int maxFileCount)
		{
			executedFileListControl = new ExecutedFileListControl();
			buttonClose = new Button();
			SuspendLayout();
			executedFileListControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			executedFileListControl.Location = new Point(12, 36);
			executedFileListControl.Size = new Size(760, 420);
			buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			buttonClose.DialogResult = DialogResult.Cancel;
			buttonClose.Location = new Point(697, 466);
			buttonClose.Text = PatchResources.GetString("ButtonText.Close");
			CancelButton = buttonClose;
			ClientSize = new Size(784, 500);
			Controls.Add(executedFileListControl);
			Controls.Add(buttonClose);
			Name = "ExecutedFileListForm";
			Text = computer.Name;
			ResumeLayout(false);
			executedFileListControl.LoadControl(computer, maxFileCount);
		}
	}
}
