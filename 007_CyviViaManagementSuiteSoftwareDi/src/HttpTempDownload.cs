using System;
using System.Net;
using System.IO;

using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Diagnostics;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	/// <summary>
	/// Downloads a temp file from an http url and returns the name of that temporary file.  The caller, at the
	/// very least, can delete the file after use.  This class contains code to authenticate non-anonymous urls
	/// as well as determine proper authentication for NTLM and basic credentials.
	/// </summary>
	public class HttpTempDownload : HttpAuthWebRequest, IDisposable
	{
		public static HttpTempDownload GetInstance()
		{
			return new HttpTempDownload();
		}

		private string _tempPathname = "";	// the path to the temp file containing the downloaded file

		/// <summary>
		/// So that it can only be constructed
		/// </summary>
		protected HttpTempDownload() { }

		public string TempPathName
		{
			get 
			{
				return _tempPathname;
			}
		}

		/// <summary>
		/// Download the file.  This function will try to parse the domain from the url or from a managed password set.
        /// It will download the file to a temporary location which should be deleted by the caller, at the very least.
		/// </summary>
		/// <param name="sourceUrl">url to a source file for download</param>
		/// <param name="destFileName">desired file name for the download</param>
		/// <param name="destDirectory">desired directory for the downloaded file</param>
		public void Download(string sourceUrl, string destFileName, string destDirectory)
		{
			try
			{
				// Joined with a backslash; an empty destDirectory gives a path starting with a
				// backslash.
				var destPathName = destDirectory + "\\" + destFileName;
				Download(sourceUrl, destPathName);
				// Cloud downloads write straight to destPathName. Only web downloads go through a
				// temp file and need moving.
				if (!PathHelper.IsCloudPath(sourceUrl))
				{
					// move it to the final destination
					if (!File.Exists(_tempPathname))
					{
						RollingLog.Log("HttpTempDownload.Download: Failed to download file [" + sourceUrl + "].");
						return;
					}
					if (!Directory.Exists(destDirectory) && !destDirectory.IsNullOrEmpty())
						Directory.CreateDirectory(destDirectory);
					// An existing file at destPathName is replaced by the new download.
					if (File.Exists(destPathName))
						File.Delete(destPathName);
					File.Move(_tempPathname, destPathName);
				}
			}
			catch (Exception ex)
			{
				// Failures are logged and not rethrown, so callers learn of a failure only by
				// checking whether the file exists.
				ex.LogExceptionWithStackAndPrefix("HttpTempDownload.Download: Failed to download file, error was:");
			}
		}

        public void Download(string sourceUrl)
        {
            // A cloud URL with no destination only logs and returns. A web URL leaves the file at
            // TempPathName.
            Download(sourceUrl, string.Empty);
        }

		/// <summary>
		/// Download the file.  This function will try to parse the domain from the url or from a managed password set.
        /// It will download the file to a temporary location which should be deleted by the caller, at the very least.
		/// </summary>
		/// <param name="sourceUrl">url to a source file for download</param>
		/// <param name="destPath">desired path for the downloaded file (optional)</param>
		private void Download(string sourceUrl, string destPath)
		{
			if (PathHelper.IsCloudPath(sourceUrl))
			{
				if (!string.IsNullOrEmpty(destPath))
				{
					if (!Package.GetCloudPkgDownloadFileToLocal(sourceUrl, destPath))
					{
						RollingLog.Log("HttpTempDownload.Download: cloud download failed.");
						return;
					}
				}
				else
				{
					RollingLog.Log("HttpTempDownload.Download: empty destPath");
					return;
				}

			}
			else
			{
				// GetTempFileName creates the empty file. It stays behind even if the download
				// fails, until Dispose.
				_tempPathname = Path.GetTempFileName();
				using (WebClient client = new WebClient())
				{
					try
					{
						client.UseDefaultCredentials = true;
						client.DownloadFile(sourceUrl, _tempPathname);
					}
					catch (WebException ex)
					{
						// Only an unauthorized response leads to a retry with stored credentials.
						// Other errors propagate.
						if (!IsUnauthorized(ex))
							throw ex;

						// attempt to use the managed password store
						string username = "";
						string password = "";
						string server = FileList.ServerFromDirectory(sourceUrl);
						UNCAuthentication auth = new UNCAuthentication();
						auth.Initialize();
						if (!auth.GetCredentials(server, out username, out password))
							throw ex;

						client.Credentials = new System.Net.NetworkCredential(username, password);
						try
						{
							client.DownloadFile(sourceUrl, _tempPathname);
						}
						catch (WebException ex2)
						{
							// The original exception is rethrown so the caller sees the first
							// failure. Dropping the domain from the username is tried only when it
							// had one and the failure was again unauthorized.
							if (!DoesUsernameContainDomain(username) || !IsUnauthorized(ex2))
								throw ex;
							username = GetUsernameOnly(username);
							client.Credentials = new System.Net.NetworkCredential(username, password);
							client.DownloadFile(sourceUrl, _tempPathname);
						}
					}
				}
			}
		}

		/// <summary>
		/// Dispose and cleanup resources (delete temporary file)
		/// </summary>
		public void Dispose()
		{
			// After a successful Download(url, dir) the temp file has been moved, so nothing is
			// deleted here.
			if (string.IsNullOrEmpty(_tempPathname))
				return;
			if (File.Exists(_tempPathname))
				File.Delete(_tempPathname);
		}
	}
}
