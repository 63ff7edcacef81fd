/*
 * Lists every known tag by name with a checkbox and checks those the node already holds. On save,
 * it turns the checked names back into tag objects.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
	/// <summary>
	/// Part of a tag chart's properties dialog: the definition tags the chart counts.
	/// </summary>
	public class ChartVulTagControl : UserControl
	{
		private CheckedListBox listTags;

		public ChartVulTagControl()
		{
			listTags = new CheckedListBox();
			SuspendLayout();
			listTags.CheckOnClick = true;
			listTags.Dock = DockStyle.Fill;
			listTags.Name = "listTags";
			Controls.Add(listTags);
			Name = "ChartVulTagControl";
			Size = new Size(300, 150);
			ResumeLayout(false);
		}

		public void LoadSettings(ChartNode node)
		{
			// Tags are matched by name, so a node tag is checked when any known tag has the same
			// name.
			List<string> selected = new List<string>();
			foreach (VulTag tag in node.VulTags)
				selected.Add(tag.Name);
			listTags.Items.Clear();
			foreach (VulTag tag in VulTag.GetAllTags())
				listTags.Items.Add(tag.Name, selected.Contains(tag.Name));
		}

		public void SaveSettings(ChartNode node)
		{
			List<VulTag> tags = new List<VulTag>();
			foreach (string name in listTags.CheckedItems)
			{
				// Each checked name is looked up again, and a name that Find no longer returns is
				// dropped from the saved list.
				VulTag tag = VulTag.Find(name);
				if (tag != null)
					tags.Add(tag);
			}
			node.VulTags = tags;
		}
	}
}
