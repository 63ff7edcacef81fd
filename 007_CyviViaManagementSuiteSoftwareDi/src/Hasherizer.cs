#pragma warning disable CA2013
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using CyviVia.ManagementSuite.Diagnostics;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	public class Hasherizer : IDisposable, IAuthProvider
	{
		/// <summary>
		/// redirects the file or path if needed
		/// </summary>
		/// <param name="original"></param>
		/// <param name="redirected"></param>
		/// <param name="length"></param>
		/// <param name="callback"></param>
		/// <returns></returns>
		[DllImport("./ldredirect_x64.dll", EntryPoint = "RedirectFilePathW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		internal static extern int RedirectFilePath([MarshalAs(UnmanagedType.LPWStr)] String original, StringBuilder redirected, ref int length, IntPtr callback);

		/// <summary>
		/// set the dll directory
		/// </summary>
		/// <param name="lpPathName"></param>
		/// <returns></returns>
		[DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern bool SetDllDirectory(string lpPathName);

		private bool _bSetDllPath;

		/// <summary>
		/// number of bytes read to calculate a hash (essentially the size the file or stream was)
		/// </summary>
		private long _bytesReaded = 0;
		/// <summary>
		/// number of bytes read to calculate a hash (essentially the size the file or stream was)
		/// </summary>
		/// <value>the number of bytes</value>
		public long BytesReaded
		{
			get { return _bytesReaded; }
			set { _bytesReaded = value; }
		}

		/// <summary>
		/// in cloud path case, we could get the file time along with calculating hash
		/// </summary>
		private DateTime? _fileTime = null;
		/// <summary>
		/// Only the cloud branch of GetStreamByFilePath writes this, and it is never cleared
		/// between calls, so a local file leaves the previous value in place.
		/// </summary>
		public DateTime? FileTime
		{
			get { return _fileTime; }
			set { _fileTime = value; }
		}

		private UNCAuthentication _authenticator;
		private UNCAuthentication Authenticator
		{
			// Created and initialized on first use, so instances that never touch a network share
			// never build one.
			get
			{
				if (_authenticator == null)
				{
					_authenticator = new UNCAuthentication();
					_authenticator.Initialize();
				}
				return _authenticator;
			}
			set => _authenticator = value;
		}

		/// <summary>
		/// returns the readable stream, handling http if needs be
		/// </summary>
		/// <param name="fullPath"></param>
		/// <returns></returns>
		protected System.IO.Stream GetReader(string fullPath)
		{
			if (PathHelper.IsHTTPPath(fullPath) || PathHelper.IsHTTPSPath(fullPath))
			{
				try
				{
					// The url path is going to be a variation of https://IP:PORT/servicename/FilenamePartialDirectoryPath
					// we need to urlEncode the partial path, but not the service name
					int urlAddressEndIDX = fullPath.IndexOf('/', 8) + 1;
					string urlMinusFilePath = fullPath.Substring(0, urlAddressEndIDX);
					string filePart = fullPath.Substring(urlAddressEndIDX);
					fullPath = urlMinusFilePath + System.Web.HttpUtility.UrlPathEncode(filePart);

					ICredentials credentials = null;
					HttpWebResponse response = HttpAuthWebRequest.Request("GET", fullPath, ref credentials, this);
					BytesReaded = response.ContentLength;
					Stream stream = response.GetResponseStream();
					return stream;
				}
				catch (WebException e)
				{
					throw;
				}
			}

			FileStream fileStream = null;
			try
			{
				fileStream = File.OpenRead(fullPath);
			}
			catch (Exception ex)
			{
				if (AuthenticateToNetResource(fullPath))
				{
					fileStream = File.OpenRead(fullPath);
				}
				else
				{
					throw;
				}
			}
			BytesReaded = fileStream.Length;
			return fileStream;
		}


		protected string GetTempFilePath(string path)
		{			
			// Get source stream
			Stream sourceStream = GetReader(path); ;			

			// temp file
			string tempFile = Path.GetTempFileName();

			try
			{
				using (FileStream tempFileSteam = new FileStream(tempFile, FileMode.Create, FileAccess.Write))
				{				
					sourceStream.CopyTo(tempFileSteam);
					tempFileSteam.Flush();
					tempFileSteam.Close();
				}
			}
			catch
			{
				// A failed or interrupted download leaves no temp file behind.
				File.Delete(tempFile);
				throw;
			}
			finally
			{
				sourceStream.Close();
			}

			return tempFile;
		}

		protected virtual bool GetHttpAuthCredentials(string url, out string username, out string password)
		{
			string server = FileList.ServerFromDirectory(url);

			if (Authenticator.GetCredentials(server, out username, out password))
			{
				return true;
			}

			// Outputs are always assigned, empty when no stored credentials match.
			username = "";
			password = "";
			return false;
		}

		bool AuthenticateToNetResource(string fullPath)
		{
			string username, password;

			ILDCore Core = CyviViaDatabase.Get();
			string hostname = ((Database.Database)Core).CoreName;

			// Expects a UNC path. For "\\srv\share\pkg\a.msi" this yields "srv" for the credential
			// lookup, and credentials are applied to "\\srv\share\pkg".
			string serverShare = fullPath.Substring(2);
			serverShare = serverShare.Substring(0, serverShare.IndexOf("\\"));
			if (Authenticator.GetCredentials(serverShare, out username, out password))
			{
				string path = fullPath.Substring(0, fullPath.LastIndexOf("\\"));
				return Authenticator.Authenticate(path, username, password);
			}
			return false;
		}

		protected static String RedirectPathIfNeeded(String fullPath)
		{
			try
			{
				int length = 2048;
				StringBuilder redirected = new StringBuilder(length);
				// Passes a 2048-character buffer. Any non-zero result or empty output falls
				// through and keeps the original path.
				int result = RedirectFilePath(fullPath, redirected, ref length, IntPtr.Zero);

				if ((result == 0) && (redirected.Length > 0)) // 0 indicates no error
				{
					String realPath = redirected.ToString();

					if (fullPath != realPath) // If redirection took place, log it
					{
						RollingLog.Log("Redirected {0} to {1}", fullPath, realPath);
					}
					return realPath;
				}

				return fullPath;
			}
			catch (Exception e)
			{
				RollingLog.Log("File could not be redirected for hashing, the following exception occurred : " + e.ToString());
				return fullPath;
			}
		}

		/// <summary>
		/// Hasherizes the specified full path, if the file is redirecting and hash fails then it will try hash without redirection
		/// </summary>
		/// <param name="fullPath">The full path.</param>
		/// <returns></returns>
		public virtual string Hasherize(string fullPath)
		{
			string hash = "";
			try
			{
				// DoHasherize throws on failure instead of returning empty, so a failure with
				// redirection is caught here and leaves the retry below to run.
				hash = Hasherize(fullPath, true);
			}
			catch (Exception)
			{
			}
			if (hash.IsNullOrEmpty())
			{
				RollingLog.Log("Hasherize: Failed to calculate the hash for file: " +
												"[{0}] that may have been redirected, " +
												"attempting to calculate the hash without redirection...", fullPath);
				hash = Hasherize(fullPath, false);
			}
			return hash;
		}

		/// <summary>
		/// Hasherizes the specified full path using the SHA256 algorithm, if the file is redirecting and hash fails then it will try hash without redirection
		/// </summary>
		/// <param name="fullPath">The full path.</param>
		/// <returns>Base64 encoded string of the SHA256 of the file</returns>
		public virtual string HasherizeSha256(string fullPath)
		{
			string hash = "";
			try
			{
				hash = HasherizeSha256(fullPath, true);
			}
			catch (Exception)
			{
			}
			if (hash.IsNullOrEmpty())
			{
				RollingLog.Log("HasherizeSha256: Failed to calculate the hash for file: " +
												"[{0}] that may have been redirected, " +
												"attempting to calculate the hash without redirection...", fullPath);
				hash = HasherizeSha256(fullPath, false);
			}
			return hash;
		}

		/// <summary>
		/// get both sha and md5 hashes at once, this protects against weird issues from a file being hashed twice simultaneously
		/// </summary>
		/// <param name="fullPath"></param>
		/// <returns></returns>
		public (string Item1, string Item2) HasherizeSha256AndMD5Types(string fullPath)
		{
			(string Item1, string Item2) hash = ("", "");
			try
			{
				// Only the first attempt's exceptions are caught. A failure in the retry without
				// redirection propagates to the caller.
				hash = DoHasherizeSha256AndMD5(fullPath, true);
			}
			catch (Exception ex) {
				RollingLog.Log("HasherizeSha256AndMD5Types() threw exception: {0} -- catch this an retry without redirect", ex);
			}	

			if (hash.Item1.IsNullOrEmpty() || hash.Item2.IsNullOrEmpty())
			{
				RollingLog.Log("HasherizeSha256AndMD5Types: Failed to calculate the hash for file: " +
												"[{0}] that may have been redirected, " +
												"attempting to calculate the hash without redirection...", fullPath);
				hash = DoHasherizeSha256AndMD5(fullPath, false);
			}

			return (hash.Item1, hash.Item2);
		}

		private Tuple<Stream, string> GetStreamByFilePath(string path, ref long fileSize, ref DateTime? fileTime)
		{
			if (PathHelper.IsCloudPath(path))
			{
				string cloudPath = string.Empty;

				// get the same in-used ICloudPackageApi by using cloud path
				var cloudApiInst = Package.GetCloudApiInstance(path, ref cloudPath);

				// The cloud API fills in the size and time. The temp file name returned alongside
				// it is deleted by the caller in its finally block.
				var fileStream = cloudApiInst.GetFileReadStream(cloudPath, ref fileSize, ref fileTime);

				// calculate hash requires temp file to download as most blockblob api requires something similar
				return Tuple.Create<Stream, string>(fileStream, cloudApiInst.GetTempFileName());

			}

			try
			{
				var fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
				return Tuple.Create<Stream, string>(fileStream, String.Empty);
			}
			catch (Exception ex)
			{
				RollingLog.Log("GetStreamByFilePath: exception - {0}", ex.Message);
			}

			return Tuple.Create<Stream, string>(null, String.Empty);
		}

		private string DoHasherize(string fullPath, bool bRedirect, bool bSha256)
		{
			string originalPath = fullPath;
			string tempFile = null;
			try
			{
				BytesReaded = 0;

				if (String.IsNullOrEmpty(fullPath)) return String.Empty;

				if (bRedirect)
					fullPath = originalPath = RedirectPathIfNeeded(fullPath);

				if (PathHelper.IsHTTPPath(fullPath) || PathHelper.IsHTTPSPath(fullPath))
					fullPath = GetTempFilePath(fullPath);

				// Sets the DLL search directory once per instance, before the hashing calls that
				// follow.
				if (!_bSetDllPath)
				{
					SetDllDirectory(DB.SetupPath);
					_bSetDllPath = true;
				}

				// Reset to -1 so the check below can tell whether the cloud API reported a size.
				// Local streams leave it at -1, so their size comes from FileInfo. For HTTP
				// sources this also discards the ContentLength that GetReader set, and the size is
				// taken from the downloaded temp file instead.
				_bytesReaded = -1;

				string hash;
				if (bSha256)
				{
					byte[] hashBytes = null;
					var streamTuple = GetStreamByFilePath(fullPath, ref _bytesReaded, ref _fileTime);
					tempFile = streamTuple.Item2;
					using (Stream fileStream = streamTuple.Item1)
					{
						if (fileStream != null)
							hashBytes = CYVIVIA.LDCrypto.Facade.LDSHA256.GetHash(fileStream);
					}
					hash = Convert.ToBase64String(hashBytes);
				}
				else
				{
					byte[] hashBytes = null;
					var streamTuple = GetStreamByFilePath(fullPath, ref _bytesReaded, ref _fileTime);
					tempFile = streamTuple.Item2;
					using (Stream fileStream = streamTuple.Item1)
					{
						if (fileStream != null)
							hashBytes = CYVIVIA.LDCrypto.Facade.LDMD5.GetHash(fileStream);
					}
					hash = Convert.ToBase64String(hashBytes);
				}

				if (BytesReaded <= 0)
					BytesReaded = new FileInfo(fullPath).Length;

				if (hash == null || hash.Length == 0)
					throw new InvalidHashException(fullPath);

				return hash;
			}
			catch (Exception e)
			{
				RollingLog.Log("ERROR: failed to get the hash for {0}", fullPath);
				throw new HashFailedForFileException(fullPath, e);
			}
			finally
			{
				// For HTTP sources (as redirected, so a share or local path the redirector gives is
				// kept), fullPath names the temp download once GetTempFilePath has made it, so this
				// deletes the copy; a failed download leaves fullPath the URL, which is not deleted.
				if ((PathHelper.IsHTTPPath(originalPath) || PathHelper.IsHTTPSPath(originalPath)) && fullPath != originalPath)
					File.Delete(fullPath);

				if (!string.IsNullOrEmpty(tempFile))
					File.Delete(tempFile);
			}

		}


		private (string Item1, string Item2) DoHasherizeSha256AndMD5(string fullPath, bool bRedirect)
		{
			string hashtypeMd5 = string.Empty;
			string hashtypeSha256 = string.Empty;
			string originalPath = fullPath;
			string tempFile = null;

			try
			{
				BytesReaded = 0;

				if (string.IsNullOrEmpty(fullPath))
				{
					return (string.Empty, string.Empty);
				}

				if (bRedirect)
				{
					fullPath = originalPath = RedirectPathIfNeeded(fullPath);
				}

				if (PathHelper.IsHTTPPath(fullPath) || PathHelper.IsHTTPSPath(fullPath))
				{
					fullPath = GetTempFilePath(fullPath);
				}

				if (!_bSetDllPath)
				{
					SetDllDirectory(DB.SetupPath);
					_bSetDllPath = true;
				}

				_bytesReaded = -1;

				byte[] hashBytes = null;
				var streamTuple = GetStreamByFilePath(fullPath, ref _bytesReaded, ref _fileTime);
				using (Stream fileStreamSha256 = streamTuple.Item1)
				{

					// A null stream means the local open failed. Both hashes then stay empty, and
					// the check below turns that into InvalidHashException.
					if (fileStreamSha256 != null)
					{
						tempFile = streamTuple.Item2;
						if (fileStreamSha256 != null)
							hashBytes = CYVIVIA.LDCrypto.Facade.LDSHA256.GetHash(fileStreamSha256);

						hashtypeSha256 = Convert.ToBase64String(hashBytes);

						// Both hashes read the same stream, so it must be seekable. Rewinding here
						// lets MD5 cover the whole content rather than nothing.
						fileStreamSha256.Seek(0, SeekOrigin.Begin);
						hashBytes = null;
						hashBytes = CYVIVIA.LDCrypto.Facade.LDMD5.GetHash(fileStreamSha256);
						hashtypeMd5 = Convert.ToBase64String(hashBytes);

						fileStreamSha256.Close();
					}
				}
				if (BytesReaded <= 0)
					BytesReaded = new FileInfo(fullPath).Length;

				if (string.IsNullOrEmpty(hashtypeSha256) || string.IsNullOrEmpty(hashtypeMd5))
					throw new InvalidHashException(fullPath);

				return (hashtypeSha256, hashtypeMd5);
			}
			catch (Exception e)
			{
				RollingLog.Log("ERROR: failed to get the hash for {0}", fullPath);
				throw new HashFailedForFileException(fullPath, e);
			}
			finally
			{
				if ((PathHelper.IsHTTPPath(originalPath) || PathHelper.IsHTTPSPath(originalPath)) && fullPath != originalPath)
					File.Delete(fullPath);

				if (!string.IsNullOrEmpty(tempFile))
					File.Delete(tempFile);
			}
		}

		/// <summary>
		/// Hasherizes the specified full path. May or may not use redirection, but will try again based on the setting
		/// </summary>
		/// <param name="fullPath">The full path.</param>
		/// <param name="bRedirect">bool to indicate if we want to redirect the path before hasherizing it</param>
		/// <returns></returns>
		public virtual string Hasherize(string fullPath, bool bRedirect)
		{
			return DoHasherize(fullPath, bRedirect, false);
		}

		/// <summary>
		/// Hasherizes the specified full path using the SHA256 algorithm. May or may not use redirection, but will try again based on the setting
		/// </summary>
		/// <param name="fullPath">The full path.</param>
		/// <param name="bRedirect">bool to indicate if we want to redirect the path before hasherizing it</param>
		/// <returns></returns>
		public virtual string HasherizeSha256(string fullPath, bool bRedirect)
		{
			return DoHasherize(fullPath, bRedirect, true);
		}

		protected void Dispose()
		{
			// Cleanup errors are swallowed because this also runs from the finalizer.
			if (_authenticator != null)
			{
				try
				{
					_authenticator.Cleanup();
					_authenticator = null;
				}
				catch { }
			}
		}

		#region IDisposable Members

		void IDisposable.Dispose()
		{
			GC.SuppressFinalize(this);
			Dispose();
		}

		~Hasherizer()
		{
			Dispose();
		}

		/// <summary>
		/// Public route into the overridable GetHttpAuthCredentials, so overrides take effect here
		/// too.
		/// </summary>
		public bool GetHttpAuthCredentils(string url, out string username, out string password)
		{
			return GetHttpAuthCredentials(url, out username, out password);
		}

		#endregion
	}

}
