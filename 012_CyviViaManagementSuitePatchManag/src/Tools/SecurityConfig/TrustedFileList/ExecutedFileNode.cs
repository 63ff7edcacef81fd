namespace CyviVia.ManagementSuite.PatchManagement.Tools.SecurityConfig.TrustedFileList
{
	/// <summary>
	/// A file a device has run, as a row of the executed-files list: a trusted-file row over the
	/// file's details and trust (its columns are the trusted files').
	/// </summary>
	public class ExecutedFileNode : TrustedFile
	{
		public ExecutedFileNode(CyviVia.ManagementSuite.PatchBiz.AgentBehaviors.TrustedFile data) : base(data)
		{
		}
	}
}
