namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.ImportExport
{
	/// <summary>
	/// Receives the progress messages of an import or export.
	/// </summary>
	public interface IPorterProcessCallback
	{
		void ReportProgress(string message);
	}
}
