/*
 * Checks credentials against a UNC share through a native library, and reads stored credentials
 * for a server from the database. Initialize must run before Authenticate or GetCredentials, which
 * otherwise throw UNCAuthenticationNotInitialized. Cleanup reverses it and does nothing when not
 * initialized. When the name as given fails, Authenticate retries once with the server part of the
 * path put in front of the user name.
 */
using System;
using System.Runtime.InteropServices;
using CyviVia.Crypto;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using CyviVia.Scheduler.Interfaces;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	/// <summary>
	/// Business implementation of Data-layer interface.
	/// </summary>
	public class UNCAuthentication : IUNCAuthentication
	{
		protected bool _bInitialized;

		/// <summary>
		/// Gets user / core name pair for the given UNC path.
		/// </summary>
		/// <returns>Empty string if uncpath is invalid</returns>
		protected string GetQualifiedUserName(string uncpath, string username)
		{
			// With user bob, \\srv\share gives srv\bob and \\srv alone also gives srv\bob; a path
			// with no double backslash anywhere gives an empty string.
			int pos = uncpath.IndexOf("\\\\");
			if(pos < 0)
			{
				return string.Empty;
			}

			string parsedPath = uncpath.Substring(2);
			pos = parsedPath.IndexOf('\\');
			if(pos < 0)
			{
				return parsedPath + "\\" + username;
			}
			else
			{
				return parsedPath.Substring(0, pos + 1) + username;
			}
		}

		public bool Authenticate(string uncpath, string username, string password)
		{
			if(!_bInitialized)
			{
				throw new UNCAuthenticationNotInitialized();
			}
			
			byte ret = 0x00;
			// A zero byte from the native call means failure; any other value counts as success.
			ret = UNCAuthenticationWin32.AuthenticateWithUser(uncpath, username, password);
			if(ret == 0x00)
			{
				if(username.IndexOf('\\') > 0)
				{
					// If the user name contains a slash, we can't try the "qualified" username algorithm.
					return false;
				}

				string qualifiedUserName = GetQualifiedUserName(uncpath, username);
				// An empty result, from a path with no double backslash, ends with false and no
				// retry.
				if(qualifiedUserName.Length <= 0)
				{
					return false;
				}

				ret = UNCAuthenticationWin32.AuthenticateWithUser(uncpath, qualifiedUserName, password);
				return (ret == 0x00) ? false : true;
			}

			return true;
		}

		public bool GetCredentials(string server, out string username, out string password)
		{
			if(!_bInitialized)
			{
				throw new UNCAuthenticationNotInitialized();
			}
			
			// Only the first PreferredServer row with this server name is used; when there is
			// none, both outputs are null.
			System.Collections.Generic.List<Exportable> preferedServers = Exportable.LoadFromDBByColumn(typeof(PreferredServer), "ServerName", server);
            if (preferedServers.Count > 0)
            {
                username = ((PreferredServer)preferedServers[0]).Username;
                password = ((PreferredServer)preferedServers[0]).Password;
                return true;
            }

            username = null;
            password = null;
            return false;
		}

		public void Initialize()
		{
			UNCAuthenticationWin32.Initialize();
			_bInitialized = true;
		}

		public void Cleanup()
		{
			if(_bInitialized)
			{
				UNCAuthenticationWin32.Cleanup();
				_bInitialized = false;
			}
		}

		/// <summary>
		/// Represent DLL interface as a class here at the Business layer.
		/// </summary>
		internal class UNCAuthenticationWin32
		{
			/// <summary>
			/// The setup and teardown entries take no strings; AuthenticateWithUser marshals its
			/// three strings as UTF-16, and all three use Cdecl.
			/// </summary>
			[DllImport("lddwnld_x64.dll", EntryPoint = "AuthenticateInitialize", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
			internal static extern byte Initialize();

			[DllImport("lddwnld_x64.dll", EntryPoint = "AuthenticateCleanup", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
			internal static extern void Cleanup();

			[DllImport("lddwnld_x64.dll", EntryPoint = "AuthenticateWithUser", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
			internal static extern byte AuthenticateWithUser(string uncpath, string username, string password);
		}
	}
}
