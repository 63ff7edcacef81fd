/*
 * Treats two MACHINE_DATA records as equal when their objid values match, and hashes by objid,
 * using zero when it is null.
 */
using System.Collections.Generic;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
		public class MachineDataComparer : IEqualityComparer<MACHINE_DATA>
	{
		public bool Equals(MACHINE_DATA x, MACHINE_DATA y)
		{
			return x.objid == y.objid;
		}

		public int GetHashCode(MACHINE_DATA obj)
		{
			object id = obj.objid;
			return id == null ? 0 : id.GetHashCode();
		}
	}
}
