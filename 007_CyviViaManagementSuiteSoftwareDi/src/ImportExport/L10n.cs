namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.ImportExport
{
	/// <summary>
	/// The import and export strings ("ImportExport.*" keys), read from the business layer's string table.
	/// </summary>
	public class L10n : Business.L10n
	{
	}
}
