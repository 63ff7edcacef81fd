using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// What a purge is removing (a heading for the step, a line for the item) while it runs on
	/// the console's thread, with Cancel; each change lets the window repaint and take the click.
	/// </summary>
	public class RemovingVulnerabilitiesForm : StyledForm.StyledForm
	{
		private Label labelHeading;
		private Label labelDescription;
		private Button buttonCancel;

		public RemovingVulnerabilitiesForm()
		{
			labelHeading = new Label();
			labelDescription = new Label();
			buttonCancel = new Button();
			SuspendLayout();
			labelHeading.AutoEllipsis = true;
			labelHeading.Location = new Point(12, 40);
			labelHeading.Size = new Size(380, 20);
			labelDescription.AutoEllipsis = true;
			labelDescription.Location = new Point(12, 64);
			labelDescription.Size = new Size(380, 20);
			buttonCancel.Location = new Point(317, 94);
			buttonCancel.Text = PatchResources.GetString("ButtonText.Cancel");
			buttonCancel.Click += (s, e) => { NeedToCancel = true; buttonCancel.Enabled = false; };
			ClientSize = new Size(404, 128);
			Controls.AddRange(new Control[] { labelHeading, labelDescription, buttonCancel });
			Name = "RemovingVulnerabilitiesForm";
			Text = PatchResources.GetString("Patch.PatchManager");
			ResumeLayout(false);
		}

		/// <summary>Set when the user asked to stop.</summary>
		public bool NeedToCancel { get; private set; }

		public string Heading
		{
			get { return labelHeading.Text; }
			set { labelHeading.Text = value; Application.DoEvents(); }
		}

		public string Description
		{
			get { return labelDescription.Text; }
			set { labelDescription.Text = value; Application.DoEvents(); }
		}
	}
}
