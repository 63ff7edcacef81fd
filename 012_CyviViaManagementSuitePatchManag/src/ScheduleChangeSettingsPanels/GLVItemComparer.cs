using System;
using System.Collections;
using GlacialComponents.Controls.GlacialListView;

namespace CyviVia.ManagementSuite.PatchManagement.ScheduleChangeSettingsPanels
{
	/// <summary>
	/// Orders the rows of a settings-type list by their first column's text, ignoring case.
	/// </summary>
	public class GLVItemComparer : IComparer
	{
		public int Compare(object x, object y)
		{
			return string.Compare(((GLVItem)x).SubItems[0].Text, ((GLVItem)y).SubItems[0].Text, StringComparison.CurrentCultureIgnoreCase);
		}
	}
}
