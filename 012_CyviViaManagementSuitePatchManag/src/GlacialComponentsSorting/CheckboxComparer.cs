/*
 * Compares two GlacialListView items by the CheckState of the subitem at ColumnIndex, reverses the
 * result for descending order, and hands itself out through Comparer. ColumnIndex starts at -1, so
 * it has to be set before sorting.
 */
using System.Collections;
using System.Windows.Forms;
using GlacialComponents.Controls.GlacialListView;
using GlacialComponents.Controls.GLVCommon;
using System.Security.Principal;
namespace GlacialComponentsSorting
{
	public class CheckboxComparer : IComparerHelper
	{
		private int m_nColumnIndex = -1;
		private GSortDirectionTypes m_SortDirection;

		public int Compare(object x, object y) 
		{
			int nColumIndex = this.m_nColumnIndex;
			CheckState x1 = ((GLVItem)x).SubItems[nColumIndex].CheckState;
			CheckState y1 = ((GLVItem)y).SubItems[nColumIndex].CheckState;
			// CheckState orders Unchecked, Checked, Indeterminate, so ascending puts unchecked
			// rows first; equal states give 0.
			if (this.m_SortDirection == GlacialComponents.Controls.GLVCommon.GSortDirectionTypes.Ascending) 
			{
				if (x1 > y1)
					return 1;
				if (x1 < y1)
					return -1;
			}
			else
			{
				if (x1 < y1)
					return 1;
				if (x1 > y1)
					return -1;
			}
			return 0;

		}


		public int ColumnIndex
		{
			get {return this.m_nColumnIndex;}
			set {this.m_nColumnIndex = value;}
		}

		public GSortDirectionTypes SortDirection 
		{ 
			get {return this.m_SortDirection;}
			set {this.m_SortDirection = value;}
		}

		public IComparer Comparer 
		{
			get {return this;}
		}		
	}
}
