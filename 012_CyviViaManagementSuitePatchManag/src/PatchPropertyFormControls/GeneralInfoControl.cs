/*
 * Shows and edits the rule's name, enabled flag and comments, copying them from the definition in
 * LoadData and back in UpdateData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchBiz.XML;
using CyviVia.ManagementSuite.WinConsole.Help;

namespace CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls
{
	/// <summary>
	/// The rule information page: the rule's name, whether it is enabled, and comments.
	/// </summary>
	[DesignerCategory("UserControl")]
	public class GeneralInfoControl : PatchPropertyControl
	{
		private Label labelName;
		private TextBox textBoxName;
		private CheckBox checkBoxEnabled;
		private Label labelComments;
		private TextBox textBoxComments;

		public GeneralInfoControl()
		{
			labelName = new Label();
			textBoxName = new TextBox();
			checkBoxEnabled = new CheckBox();
			labelComments = new Label();
			textBoxComments = new TextBox();
			SuspendLayout();
			labelName.AutoSize = true;
			labelName.Location = new Point(0, 4);
			labelName.Text = PatchResources.GetString("ColumnHeader.Name");
			textBoxName.Location = new Point(90, 0);
			textBoxName.Size = new Size(330, 20);
			checkBoxEnabled.AutoSize = true;
			checkBoxEnabled.Location = new Point(90, 28);
			checkBoxEnabled.Text = PatchResources.GetString("ColumnHeader.Enabled");
			labelComments.AutoSize = true;
			labelComments.Location = new Point(0, 56);
			labelComments.Text = PatchResources.GetString("ColumnHeader.Comments");
			textBoxComments.Location = new Point(90, 54);
			textBoxComments.Multiline = true;
			textBoxComments.ScrollBars = ScrollBars.Vertical;
			textBoxComments.Size = new Size(330, 120);
			Controls.AddRange(new Control[] { labelName, textBoxName, checkBoxEnabled, labelComments, textBoxComments });
			Name = "GeneralInfoControl";
			Size = new Size(430, 260);
			ResumeLayout(false);
			PerformLayout();
		}

		/// <summary>
		/// Text boxes become read-only, and the check box, which has no read-only mode, is
		/// disabled.
		/// </summary>
		public override void SetEditable(bool editable)
		{
			base.SetEditable(editable);
			textBoxName.ReadOnly = !editable;
			checkBoxEnabled.Enabled = editable;
			textBoxComments.ReadOnly = !editable;
		}

		public override void LoadData(PatchXML patchXML)
		{
			base.LoadData(patchXML);
			// Requires a non-null definition, since these lines read it right after the base call
			// stores it.
			textBoxName.Text = _patchXML.Name;
			checkBoxEnabled.Checked = _patchXML.Enabled;
			textBoxComments.Text = _patchXML.Comments;
		}

		public override void UpdateData(bool includePendingChanges)
		{
			// Nothing is written while the page is read-only or before LoadData has given it a
			// definition.
			if (!Editable || _patchXML == null)
				return;
			// The name loses surrounding whitespace, so "  Rule A " is stored as "Rule A";
			// comments are kept exactly as typed, line breaks included.
			_patchXML.Name = textBoxName.Text.Trim();
			// The includePendingChanges flag plays no part here, since every field is copied on
			// each call.
			_patchXML.Enabled = checkBoxEnabled.Checked;
			_patchXML.Comments = textBoxComments.Text;
		}
	}
}
