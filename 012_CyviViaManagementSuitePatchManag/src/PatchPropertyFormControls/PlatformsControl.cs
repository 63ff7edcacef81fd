/*
 * Shows every known platform as a checked list and keeps the definition's platform list, stored as
 * file prefixes, in step with the checks. LoadData checks the platforms whose prefix the
 * definition already lists, and UpdateData, also run whenever the page is hidden, replaces that
 * list with the prefixes now checked.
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
	/// The affected-platforms page: the platforms the rule applies to (none checked: all).
	/// </summary>
	[DesignerCategory("UserControl")]
	public class PlatformsControl : PatchPropertyControl
	{
		private Label labelDescription;
		private CheckedListBox listPlatforms;

		public PlatformsControl()
		{
			labelDescription = new Label();
			listPlatforms = new CheckedListBox();
			SuspendLayout();
			labelDescription.Dock = DockStyle.Top;
			labelDescription.Size = new Size(420, 30);
			labelDescription.Text = PatchResources.GetString("TreeNode.AffectedPlatforms");
			listPlatforms.CheckOnClick = true;
			listPlatforms.DisplayMember = "Name";
			listPlatforms.Dock = DockStyle.Fill;
			Controls.Add(listPlatforms);
			Controls.Add(labelDescription);
			Name = "PlatformsControl";
			Size = new Size(430, 260);
			ResumeLayout(false);
		}

		public override void SetEditable(bool editable)
		{
			base.SetEditable(editable);
			listPlatforms.Enabled = editable;
		}

		public override void LoadData(PatchXML patchXML)
		{
			base.LoadData(patchXML);
			listPlatforms.Items.Clear();
			// A missing list counts as empty, so every platform starts unchecked.
			ArrayList chosen = _patchXML.AssociatedPlatforms ?? new ArrayList();
			foreach (Platform platform in Platform.GetPlatforms())
				listPlatforms.Items.Add(platform, chosen.Contains(platform.FilePrefix));
		}

		// Leaving the page hands the checked platforms to the rule, whose products picker filters by them.
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (!Visible)
				UpdateData(false);
		}

		public override void UpdateData(bool includePendingChanges)
		{
			if (!Editable || _patchXML == null)
				return;
			ArrayList prefixes = new ArrayList();
			foreach (Platform platform in listPlatforms.CheckedItems)
				prefixes.Add(platform.FilePrefix);
			// A new list replaces the old one, so an empty check list stores an empty list, not
			// null.
			_patchXML.AssociatedPlatforms = prefixes;
		}
	}
}
