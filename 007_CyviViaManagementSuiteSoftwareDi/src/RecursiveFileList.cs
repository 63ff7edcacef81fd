using System;
using System.Collections;
using System.Net;
using CyviVia.ManagementSuite.Diagnostics;

using CyviVia.ManagementSuite.SoftwareDistribution.Business.DistApi;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	/// <summary>
	/// Generates a list of files given a base directory, filter,
	/// and core parameter.  The core paremeter can remove inaccurate
	/// filepaths and enumerate Web paths correctly.
	/// </summary>
	public class RecursiveFileList
	{
		protected string _primaryFile;
		DistributionApiClient _distributionApiClient = null;
		
		protected void RecursiveFileSearch(string directory, string filter, string core, System.Net.ICredentials consoleUserCredentials, ref ArrayList files, bool hasDistributionPackageViewRights)
		{
			// Visited directories are tracked to stop cycles and repeat visits; the key is the
			// exact path string.
			if(_visitedDirs.Contains(directory))
				return;
			_visitedDirs.Add(directory, true);
			
			using (FileList list = new FileList(directory, filter, core, consoleUserCredentials, hasDistributionPackageViewRights, _distributionApiClient))
			{
				foreach (string childDir in list.Directories)
				{
					// Child names are relative, so they are joined onto the listing's base
					// directory.
					string childName = PathHelper.FixCloudDirectory(list.BaseDirectory + childDir);
					RecursiveFileSearch(childName, filter, core, consoleUserCredentials, ref files, hasDistributionPackageViewRights);
				}
				
				foreach (string file in list.Files)
				{
					string filePath = list.BaseDirectory + file;
					// Matching is case-insensitive, since _primaryFile was lowercased in
					// CommonConstructor; the primary file is left out of the result.
					if (filePath.ToLower() != this._primaryFile)
						files.Add(filePath);
				}
			}
		}
		
		protected string [] _files = new string[0];
		protected Hashtable _visitedDirs = new Hashtable();
		
		/// <summary>
		/// Constructs a new RecursiveFileList
		/// </summary>
		/// <param name="directory">The base directory to search</param>
		/// <param name="filter">The filter to use</param>
		/// <param name="core">The core parameter used for removing inaccurate
		/// filepaths</param>
		/// <param name="primaryFile">The package primary, this will be ignored in the file list.</param>
		public RecursiveFileList(string directory, string filter, string core, string primaryFile = "")
		{
			CommonConstructor(directory, filter, core, null,  primaryFile, false, null);
		}
		
		public RecursiveFileList(string directory, string filter, string core, System.Net.ICredentials consoleUserCredentials, bool hasDistributionPackageViewRights, DistributionApiClient distributionApiClient, string primaryFile = "")
		{
			CommonConstructor(directory, filter, core, consoleUserCredentials, primaryFile, hasDistributionPackageViewRights, distributionApiClient);
		}
		
		/// <summary>
		/// Runs the whole search eagerly at construction time. The visited set is cleared first so
		/// that each search starts fresh.
		/// </summary>
		protected void CommonConstructor(string directory, string filter, string core, System.Net.ICredentials consoleUserCredentials, string primaryFile, bool hasDistributionPackageViewRights, DistributionApiClient distributionApiClient)
		{
			_distributionApiClient = distributionApiClient;
			ArrayList list = new ArrayList();
			_visitedDirs.Clear();
			
			// An empty primary file matches no real path, so nothing gets excluded.
			_primaryFile = (string.IsNullOrEmpty(primaryFile) ? "" : primaryFile.ToLower());
			RecursiveFileSearch(directory, filter, core, consoleUserCredentials, ref list, hasDistributionPackageViewRights);

			_files = (string[])list.ToArray(typeof(string));
			if (_files == null)
				_files = new string[]{};
			// Ordinal-culture sort, so FilePaths always comes back sorted.
			Array.Sort(_files);
		}
		
		/// <summary>
		/// FilePaths is a sorted array of fully qualified paths
		/// </summary>
		public string [] FilePaths
		{
			get { return _files; }
		}
	}
}
