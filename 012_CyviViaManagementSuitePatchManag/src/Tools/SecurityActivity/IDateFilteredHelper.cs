namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityActivity
{
	/// <summary>
	/// What a date-filtered security activity node asks of its helper: the search bar's date
	/// filter and whether free-text and date-range search are offered.
	/// </summary>
	public interface IDateFilteredHelper
	{
		SearchBarDateFilter DateFilter { get; }
		bool CanSearch { get; }
		bool CanSearchWithDateRange { get; }
	}
}
