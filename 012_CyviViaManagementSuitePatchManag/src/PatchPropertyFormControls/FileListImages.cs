namespace CyviVia.ManagementSuite.PatchManagement.PatchPropertyFormControls
{
	/// <summary>
	/// Image indices used by file lists.
	/// </summary>
	public class FileListImages
	{
		/// <summary>
		/// Each value is a position in the image list a file list shows, so any reordering there
		/// needs a change here too.
		/// </summary>
		public const int	Directory	= 0;
		public const int	File		= 1;
		
		public FileListImages() {}
	}
}
