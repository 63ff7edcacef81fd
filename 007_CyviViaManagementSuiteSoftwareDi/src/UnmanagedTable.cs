using System;
using System.Data.SqlTypes;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	/// <summary>
	/// Business implementation of Data-layer UnmanagedTable.
	/// </summary>
	public class UnmanagedTable
	{
		/// <summary>
		/// Translates unmanaged IDs to managed computer_idn's if the unmanaged ID is for a computer that has matured since the unmanaged id was issued.
		/// </summary>
		/// <param name="unmanagedIds">Array of unmanaged computer ID's</param>
		/// <param name="newComputerIds">Array for output corresponding to unmanagedIds[] where translated computer_idn's are placed.</param>
		public void TranslateUnmanagedIds(int[] unmanagedIds, out int[] newComputerIds)
		{
			// Pure delegation: output array contents and behaviour on empty input are those of the
			// data-layer table.
			_unmanagedTable.TranslateUnmanagedIds(unmanagedIds, out newComputerIds);
		}
		
		/// <summary>
		/// Constructor.
		/// </summary>
		public UnmanagedTable()
		{
		}

		/// <summary>
		/// Field for Data member.
		/// </summary>
		CyviVia.ManagementSuite.SoftwareDistribution.Data.UnmanagedTable _unmanagedTable = new CyviVia.ManagementSuite.SoftwareDistribution.Data.UnmanagedTable();
	}
}
