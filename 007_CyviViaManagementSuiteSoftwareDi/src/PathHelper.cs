using System;
using System.IO;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	/// <summary>
	/// Tells the kinds of package paths apart: web (http, https), cloud storage ("S3:bucket:\dir\file",
	/// "AZ:account:/dir/file") and file system (local or UNC) paths.
	/// </summary>
	public static class PathHelper
	{
		public static bool IsHTTPPath(string path)
		{
			return path != null && path.StartsWith("http://", StringComparison.OrdinalIgnoreCase);
		}

		public static bool IsHTTPSPath(string path)
		{
			return path != null && path.StartsWith("https://", StringComparison.OrdinalIgnoreCase);
		}

		public static bool IsS3Path(string path)
		{
			return path != null && path.StartsWith("S3:", StringComparison.OrdinalIgnoreCase);
		}

		public static bool IsAZPath(string path)
		{
			return path != null && path.StartsWith("AZ:", StringComparison.OrdinalIgnoreCase);
		}

		public static bool IsCloudPath(string path)
		{
			return IsS3Path(path) || IsAZPath(path);
		}

		/// <summary>
		/// Gives a cloud folder the separators of its storage, '\' for S3 and '/' for Azure, and a
		/// trailing one; other paths are returned as they are.
		/// </summary>
		public static string FixCloudDirectory(string directory)
		{
			if (!IsCloudPath(directory))
				return directory;
			char separator = IsAZPath(directory) ? '/' : '\\';
			string fixedDirectory = directory.Replace(separator == '/' ? '\\' : '/', separator);
			return fixedDirectory.EndsWith(separator.ToString()) ? fixedDirectory : fixedDirectory + separator;
		}

		/// <summary>
		/// The folder part of a path, without the trailing separator: "\\srv\pkg\a.msi" gives "\\srv\pkg".
		/// </summary>
		public static string GetParentPath(string path)
		{
			int index = path.TrimEnd('\\', '/').LastIndexOfAny(new char[] { '\\', '/' });
			return index < 0 ? string.Empty : path.Substring(0, index);
		}

		public static bool IsValidFilename(string fileName)
		{
			return !string.IsNullOrEmpty(fileName) && fileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
				&& fileName.IndexOfAny(new char[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }) < 0;
		}

		public static bool IsValidPath(string path)
		{
			return path != null && path.IndexOfAny(Path.GetInvalidPathChars()) < 0
				&& path.IndexOfAny(new char[] { '*', '?', '"', '<', '>', '|' }) < 0;
		}
	}
}
