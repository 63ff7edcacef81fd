using System;

namespace CyviVia.ManagementSuite.PatchManagement.Charts
{
	/// <summary>
	/// One chart class the dashboard can show, and whether a new dashboard includes it by default.
	/// </summary>
	public class ChartEntry
	{
		public Type ChartType;
		public bool Include;

		public ChartEntry()
		{
		}

		public ChartEntry(Type chartType, bool include)
		{
			ChartType = chartType;
			Include = include;
		}
	}
}
