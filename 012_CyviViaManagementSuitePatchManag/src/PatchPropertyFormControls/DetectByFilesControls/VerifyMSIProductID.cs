/*
 * Holds a label and a public text box for an MSI product code; the owner reads textBoxGuid
 * directly, and ReadOnly, which can only be set, locks the text box.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls.DetectByFilesControls
{
	/// <summary>
	/// File rule that detects an installed MSI product by its product code.
	/// </summary>
	public class VerifyMSIProductID : UserControl
	{
		private Label labelGuid;
		public TextBox textBoxGuid;

		public VerifyMSIProductID()
		{
			labelGuid = new Label();
			textBoxGuid = new TextBox();
			SuspendLayout();
			labelGuid.AutoSize = true;
			labelGuid.Location = new Point(0, 4);
			labelGuid.Name = "labelGuid";
			labelGuid.Text = "MSI product code:";
			textBoxGuid.Location = new Point(0, 24);
			textBoxGuid.Name = "textBoxGuid";
			textBoxGuid.Size = new Size(300, 20);
			Controls.Add(labelGuid);
			Controls.Add(textBoxGuid);
			Name = "VerifyMSIProductID";
			Size = new Size(410, 110);
			ResumeLayout(false);
			PerformLayout();
		}

		public bool ReadOnly
		{
			set { textBoxGuid.ReadOnly = value; }
		}
	}
}
