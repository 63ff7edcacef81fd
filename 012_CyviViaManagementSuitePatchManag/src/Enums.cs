namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// The kinds of client notification whose look (branding) and preview the settings pages
	/// handle: the notifier's dialogs and the legacy prompt programs.
	/// </summary>
	public enum BrandingItemTypesEnum
	{
		Unknown,
		NotifierSoftwareDistribution,
		NotifierReboot,
		NotifierRemoteControl,
		LegacyReboot,
		LegacyRepair,
		LegacyStatus,
	}

	/// <summary>
	/// What an antivirus scan exclusion names: a file, a file extension or a folder.
	/// </summary>
	public enum AVExcludeItemType
	{
		File,
		Extension,
		Folder,
	}

	/// <summary>
	/// Where antivirus clients get their definition bases, in the order of the update page's
	/// choices (its combo box index); Undefined is only the page's "not yet read" value.
	/// </summary>
	public enum BasesDownloadOrderEnum
	{
		Undefined = -1,
		CoreOnly,
		CoreThenInternet,
		InternetOnly,
		InternetThenCore,
	}

	/// <summary>
	/// The registry value types of a rule's registry command, in the order of the command page's
	/// type list (its index is the value).
	/// </summary>
	public enum RegDataTypeIndexEnum
	{
		REG_DWORD,
		REG_SZ,
		REG_EXPAND_SZ,
		REG_MULTI_SZ,
		REG_BINARY,
	}

	/// <summary>Refreshes the Patch and Compliance tree (the SCAP import hands it to the tool's thread).</summary>
	public delegate void RefreshTreeHandler();

	/// <summary>Runs a download (the SCAP import starts the scanner's download through it).</summary>
	public delegate void DownloadHandler();

	/// <summary>
	/// Lengths of time in seconds, as the agent settings pages store their timeouts.
	/// </summary>
	internal static class AppConstants
	{
		public const int ONE_MINUTE_IN_SECONDS = 60;
		public const int TEN_MINUTES_IN_SECONDS = 10 * ONE_MINUTE_IN_SECONDS;
		public const int ONE_HOUR_IN_SECONDS = 60 * ONE_MINUTE_IN_SECONDS;
		public const int ONE_DAY_IN_SECONDS = 24 * ONE_HOUR_IN_SECONDS;
	}
}
