namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// Summary description for FileListImages.
	/// </summary>
	public class FileListImages
	{
		/// <summary>
		/// Image indexes for file list entries, 0 for a directory and 1 for a file.
		/// </summary>
		public const int Directory = 0;
		public const int File = 1;
		public FileListImages() 
		{
		}
	}
}
