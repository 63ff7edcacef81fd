using System;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;

namespace CyviVia.ManagementSuite.PatchManagement.Tags
{
	/// <summary>
	/// The tag manager: lists every definition tag with how many definitions carry it, and adds,
	/// renames and deletes tags (AvailableTagsControl); the tool's tags tree follows the changes.
	/// </summary>
	public class AvailableTagsForm : StyledForm.StyledForm
	{
		private AvailableTagsControl availableTagsControl;
		private Button buttonClose;

		public AvailableTagsForm()
		{
			availableTagsControl = new AvailableTagsControl();
			buttonClose = new Button();
			SuspendLayout();
			availableTagsControl.Location = new Point(12, 36);
			availableTagsControl.Size = new Size(400, 300);
			buttonClose.DialogResult = DialogResult.OK;
			buttonClose.Location = new Point(337, 346);
			buttonClose.Text = PatchResources.GetString("EditTagForm_CloseButton");
			AcceptButton = buttonClose;
			CancelButton = buttonClose;
			ClientSize = new Size(424, 380);
			Controls.Add(availableTagsControl);
			Controls.Add(buttonClose);
			Name = "AvailableTagsForm";
			Text = PatchResources.GetString("EditTagForm_Title");
			ResumeLayout(false);
			availableTagsControl.LoadAvailableTagsList(null, PatchForm.HasCustomDefinitionRights);
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			base.OnFormClosed(e);
			if (availableTagsControl.MustUpdateMainListView)
				UpdateTagsInListView();
		}

		/// <summary>
		/// Brings the tool's tags tree in line with the tags now stored.
		/// </summary>
		public static void UpdateTagsInListView()
		{
			TagsNode.RefreshTags();
		}
	}
}
