/*
 * Pairs a title box with a ChartVulTypeAndFilterControl and passes the same ChartNode to both.
 * LoadSettings fills them from the node, and SaveSettings writes them back in the same order.
 */
using System.Drawing;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.PatchManagement.Charts;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// Part of a chart's properties dialog: the chart's own title, and either the dashboard's
	/// definition type and filter or the chart's own.
	/// </summary>
	public class ChartTitleAndFilterControl : UserControl
	{
		private Label labelTitle;
		private TextBox textBoxTitle;
		private ChartVulTypeAndFilterControl typeAndFilter;

		public ChartTitleAndFilterControl()
		{
			labelTitle = new Label();
			textBoxTitle = new TextBox();
			typeAndFilter = new ChartVulTypeAndFilterControl();
			SuspendLayout();
			labelTitle.AutoSize = true;
			labelTitle.Location = new Point(0, 4);
			labelTitle.Text = PatchResources.GetString("ColumnHeader.Title");
			textBoxTitle.Location = new Point(90, 0);
			textBoxTitle.Size = new Size(250, 20);
			typeAndFilter.Location = new Point(0, 30);
			Controls.AddRange(new Control[] { labelTitle, textBoxTitle, typeAndFilter });
			Name = "ChartTitleAndFilterControl";
			Size = new Size(350, 132);
			ResumeLayout(false);
			PerformLayout();
		}

		internal void LoadSettings(ChartNode node)
		{
			// An empty title is stored as it is; the trend charts fall back to their resource
			// title when CustomTitle is empty.
			textBoxTitle.Text = node.CustomTitle;
			typeAndFilter.LoadSettings(node);
		}

		/// <summary>
		/// The node's title, type and filter change only when this is called.
		/// </summary>
		internal void SaveSettings(ChartNode node)
		{
			node.CustomTitle = textBoxTitle.Text;
			typeAndFilter.SaveSettings(node);
		}
	}
}
