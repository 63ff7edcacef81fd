using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using CyviVia.ManagementSuite.SoftwareDistribution.Business.DistApi;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	/// <summary>
	/// The folders and files of one package source folder, by name: a local or UNC folder, a cloud storage
	/// folder, or a web folder (through the core's distribution API when one is given, else the web server's
	/// folder listing page). The filter is a ';'-separated list of patterns such as "*.msi;*.exe".
	/// </summary>
	public class FileList : HttpAuthWebRequest, IDisposable
	{
		string[] _directories = new string[0];
		string[] _files = new string[0];

		public FileList(string directory, string filter, string core, ICredentials credentials, bool hasDistributionPackageViewRights, DistributionApiClient distributionApiClient)
		{
			string[] patterns = (string.IsNullOrEmpty(filter) ? "*.*" : filter).Split(';');
			if (PathHelper.IsCloudPath(directory))
			{
				BaseDirectory = PathHelper.FixCloudDirectory(directory);
				string objectPath = string.Empty;
				ICloudPackageApi cloudApi = Package.GetCloudApiInstance(BaseDirectory, ref objectPath);
				cloudApi.GetCloudFileList(objectPath, string.Join(";", patterns), ref _directories, ref _files);
			}
			else if (PathHelper.IsHTTPPath(directory) || PathHelper.IsHTTPSPath(directory))
			{
				BaseDirectory = directory.EndsWith("/") ? directory : directory + "/";
				if (distributionApiClient != null)
				{
					FolderContents contents = distributionApiClient.RequestFiles(core, BaseDirectory, filter, hasDistributionPackageViewRights, credentials);
					_directories = contents.Directories ?? _directories;
					_files = contents.Files ?? _files;
				}
				else
				{
					ReadListingPage(credentials, patterns);
				}
			}
			else
			{
				BaseDirectory = directory.EndsWith("\\") || directory.EndsWith("/") ? directory : directory + Path.DirectorySeparatorChar;
				DirectoryInfo folder = new DirectoryInfo(BaseDirectory);
				_directories = folder.GetDirectories().Select(d => d.Name).ToArray();
				_files = patterns.SelectMany(p => folder.GetFiles(p)).Select(f => f.Name).Distinct().ToArray();
			}
		}

		/// <summary>
		/// The listed folder with a trailing separator, so that a name appended to it is a full path.
		/// </summary>
		public string BaseDirectory { get; private set; }

		public string[] Directories
		{
			get { return _directories; }
		}

		public string[] Files
		{
			get { return _files; }
		}

		/// <summary>
		/// Reads the links of the folder's listing page: a link ending in '/' below this folder is a
		/// folder, any other a file.
		/// </summary>
		void ReadListingPage(ICredentials credentials, string[] patterns)
		{
			string page;
			using (HttpWebResponse response = Request("GET", BaseDirectory, ref credentials, null))
			using (StreamReader reader = new StreamReader(response.GetResponseStream()))
				page = reader.ReadToEnd();

			Uri folder = new Uri(BaseDirectory);
			// As on Windows, "*.*" takes names without an extension too.
			Regex[] matchers = patterns.Select(p => new Regex(p == "*.*" ? "^.*$" : "^" + Regex.Escape(p).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase)).ToArray();
			List<string> directories = new List<string>();
			List<string> files = new List<string>();
			foreach (Match link in Regex.Matches(page, "href\\s*=\\s*[\"']([^\"']+)[\"']", RegexOptions.IgnoreCase))
			{
				Uri target = new Uri(folder, WebUtility.HtmlDecode(link.Groups[1].Value));
				if (!target.AbsolutePath.StartsWith(folder.AbsolutePath) || target.AbsolutePath.Length <= folder.AbsolutePath.Length)
					continue;
				string name = Uri.UnescapeDataString(target.AbsolutePath.Substring(folder.AbsolutePath.Length));
				if (name.EndsWith("/") && name.IndexOf('/') == name.Length - 1)
					directories.Add(name.TrimEnd('/'));
				else if (name.IndexOf('/') < 0 && matchers.Any(m => m.IsMatch(name)))
					files.Add(name);
			}
			_directories = directories.Distinct().ToArray();
			_files = files.Distinct().ToArray();
		}

		/// <summary>
		/// The server part of a web or UNC path: "http://srv:80/files/a.msi" gives "srv", "\\srv\share\a.msi" gives "srv".
		/// </summary>
		public static string ServerFromDirectory(string directory)
		{
			Uri uri;
			if (Uri.TryCreate(directory, UriKind.Absolute, out uri) && (uri.IsUnc || uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
				return uri.Host;
			string path = directory.TrimStart('\\', '/');
			int end = path.IndexOfAny(new char[] { '\\', '/' });
			return end < 0 ? path : path.Substring(0, end);
		}

		/// <summary>
		/// Whether the web server answers the file's URL with a page instead of the file, as it does for an
		/// error or a log-in page. A missing file throws. Credentials the provider gives are handed back.
		/// </summary>
		public static bool IsHTMLContent(string url, ref ICredentials credentials, IAuthProvider provider)
		{
			using (HttpWebResponse response = Request("HEAD", url, ref credentials, provider))
				return response.ContentType != null && response.ContentType.StartsWith("text/html", StringComparison.OrdinalIgnoreCase);
		}

		public void Dispose()
		{
		}
	}
}
