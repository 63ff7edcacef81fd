/*
 * Shows a definition group's name and member count, and saves a rename. The constructor makes the
 * name read-only for negative ids and gets the count from MemberCount. The OK handler writes a
 * changed name through ECustomGroup and copies it onto the tree's selected node, so the tree shows
 * it without a reload.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// Properties of a definition group: its name (a custom group can be renamed; the built-in
	/// alert -1 and compliance -2 groups cannot) and how many definitions it holds.
	/// </summary>
	public class CustomGroupPropertyForm : StyledForm.StyledForm
	{
		private readonly int _groupId;
		/// <summary>
		/// May be null; used only to set the selected node's text after a rename.
		/// </summary>
		private readonly TreeView _treeView;
		private TextBox textBoxName;
		private Button buttonOK;
		private Button buttonCancel;

		public CustomGroupPropertyForm(int groupId, string name, TreeView treeView)
		{
			_groupId = groupId;
			_treeView = treeView;
			textBoxName = new TextBox();
			buttonOK = new Button();
			buttonCancel = new Button();
			SuspendLayout();
			Controls.Add(new Label { AutoSize = true, Location = new Point(12, 43), Text = PatchResources.GetString("ColumnHeader.Name") });
			textBoxName.Location = new Point(110, 40);
			textBoxName.Size = new Size(260, 20);
			textBoxName.Text = name;
			// Negative ids are the built-in groups, whose names cannot change.
			textBoxName.ReadOnly = groupId < 0;
			Controls.Add(new Label { AutoSize = true, Location = new Point(12, 71), Text = PatchResources.GetString("ColumnHeader.Definitions") });
			// The count is read once, when the form is built, and is not refreshed.
			Controls.Add(new Label { AutoSize = true, Location = new Point(110, 71), Text = MemberCount(groupId).ToString() });
			buttonOK.Location = new Point(214, 104);
			buttonOK.Text = PatchResources.GetString("ButtonText.OK");
			buttonOK.Click += buttonOK_Click;
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new Point(295, 104);
			buttonCancel.Text = PatchResources.GetString("ButtonText.Cancel");
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			ClientSize = new Size(382, 138);
			Controls.AddRange(new Control[] { textBoxName, buttonOK, buttonCancel });
			Name = "CustomGroupPropertyForm";
			Text = name;
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// The two built-in groups are counted by status across all types. Any other id counts the
		/// definition ids stored for that custom group.
		/// </summary>
		private static int MemberCount(int groupId)
		{
			if (groupId == -1)
				return Vulnerability.GetVulnerabilities(Vulnerability.Statuses.Alert, VulnerabilityType.ALL, "", 0).Count;
			if (groupId == -2)
				return Vulnerability.GetVulnerabilities(Vulnerability.Statuses.Compliance, VulnerabilityType.ALL, "", 0).Count;
			return CustomVulnerabilityGroup.GetVulIdnsInGroup(groupId).Count;
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			string name = textBoxName.Text.Trim();
			// Saves only for a positive id with a name that is not blank after trimming. A blank
			// name, id 0 or a built-in group still closes with OK and changes nothing.
			if (_groupId > 0 && name.Length > 0)
			{
				ECustomGroup group = ECustomGroup.Find(_groupId);
				// A group that isn't found, or a name that didn't change, skips the write, so
				// pressing OK without an edit writes nothing.
				if (group != null && group.Name != name)
				{
					group.Name = name;
					group.SaveToDB();
					// Writes to whichever node is selected, so the caller must open the form while
					// the group's node is selected.
					if (_treeView != null && _treeView.SelectedNode != null)
						_treeView.SelectedNode.Text = name;
				}
			}
			DialogResult = DialogResult.OK;
		}
	}
}
