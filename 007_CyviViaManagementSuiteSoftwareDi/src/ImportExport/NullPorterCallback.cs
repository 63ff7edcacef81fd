/*
 * Supplies a progress callback whose ReportProgress discards every message, for callers needing no
 * progress output.
 */
namespace CyviVia.ManagementSuite.SoftwareDistribution.Business.ImportExport
{
	public class NullPorterCallback : IPorterProcessCallback
	{
		public static IPorterProcessCallback GetInstance() { return new NullPorterCallback(); }

		protected NullPorterCallback() {}

		#region IPorterProcessCallback Members

		public void ReportProgress(string ignoredMessage)
		{
			//ignore 
		}

		#endregion
	}
}
