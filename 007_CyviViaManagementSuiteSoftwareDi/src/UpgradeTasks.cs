/*
 * Go upgrades task group records through the data layer. UpgradeCustomScripts rewrites each .ini
 * script in the setup Scripts folder so that its REMEXEC lines name the client folder through a
 * %...% variable instead of a hardcoded path. Each script is rebuilt in memory first; then the
 * original is renamed with .original appended and the new text is written under the old name. A
 * static progress callback, shared by all instances, is told of each file before it is handled.
 */
using System;
using System.Data.SqlTypes;
using System.Diagnostics;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using CyviVia.ManagementSuite.Diagnostics;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	/// <summary>
	/// Business implementation of Data-layer UpgradeTasks.
	/// </summary>
	public class UpgradeTasks
	{
		public UpgradeTasks()
		{
			_upgradeTasks = new CyviVia.ManagementSuite.SoftwareDistribution.Data.UpgradeTasks();
		}

        /// <summary>
        /// Obsolete. Ctor variant accepting connection string.
        /// </summary>
		[Obsolete("Connection string not required")]
		public UpgradeTasks(string connectionString)
		{
			_upgradeTasks = new CyviVia.ManagementSuite.SoftwareDistribution.Data.UpgradeTasks();
		}


		private CyviVia.ManagementSuite.SoftwareDistribution.Data.UpgradeTasks _upgradeTasks;
		/// <summary>
		/// Static, so one callback set through ProgressCallback serves every run in the process;
		/// when it is null, ReportProgress does nothing.
		/// </summary>
		private static IUpgradeTasksProgress _progress;

		public static IUpgradeTasksProgress ProgressCallback
		{
			set
            {
                _progress = value;
            }
		}

		private static void ReportProgress(string filename, int fileIndex, int totalFiles)
		{
			if(_progress != null)
			{
				_progress.ProcessingFile(filename, fileIndex, totalFiles);
			}
		}

		public void Go()
		{
			UpgradeTaskGroupsInDb();
		}

		/// <summary>
		/// Upgrades task group entries in the database
		/// </summary>
		protected void UpgradeTaskGroupsInDb()
		{
            RollingLog.Log("Upgrading task groups");
            _upgradeTasks.UpgradeTaskGroups();
		}

		protected void UpgradeTasksInDb()
		{
			// An id of 0 or less is logged and the method returns without touching any task;
			// otherwise the id is passed to UpdateUnownedTasksWithUser.
			int iUserIdn = _upgradeTasks.GetAdminUser();
			if(iUserIdn <= 0)
			{
                RollingLog.Log("Failed to find an admin user to give tasks to - this should be impossible");
				return;
			}

			_upgradeTasks.UpdateUnownedTasksWithUser(iUserIdn);
		}

		/// <summary>
		/// Upgrades all the .ini files in the \LDMISDM\Scripts directory.
		/// </summary>
		public static void UpgradeCustomScripts()
		{
			string scriptsDir = GetCustomScriptsDir();
			UpgradeCustomScriptsFromDir(scriptsDir);
		}

		protected static string GetCustomScriptsDir()
		{
            return Path.Combine(DB.SetupPath, "Scripts");
		}

		protected static void UpgradeCustomScriptsFromDir(string scriptsDir)
		{
			string[] filenames = Directory.GetFiles(scriptsDir, "*.ini");
			if(filenames == null)
			{
				RollingLog.Log("No *.ini files to upgrade @ {0}", scriptsDir);
				return;
			}

			int iFile = 0;
			// A failing file is logged and the loop moves on; iFile is the zero-based index
			// reported before each file.
			foreach(string filename in filenames)
			{
				ReportProgress(filename, iFile, filenames.Length);

				try 
				{
					RollingLog.Log("Upgrading {0}", filename);
					UpgradeScriptFile(filename);
				}
				catch(Exception e)
				{
					RollingLog.Log(e.ToString());
				}

				iFile++;
			}
		}

		/// <summary>
		/// Splits on unquoted spaces, which are dropped, and keeps a quoted run with its quotes as
		/// one token. An unquoted comma ends a non-empty token and starts the next one. Example:
		/// A=1 "b c",d gives A=1, "b c" and ,d.
		/// </summary>
		protected static string[] GetTokens(string cmdLine)
		{
			bool InQuote = false;
			ArrayList tokens = new ArrayList();
			StringBuilder sb = new StringBuilder();
			foreach(char c in cmdLine.ToCharArray())
			{
				if(c == '\"')
				{
					sb.Append(c);
					if(InQuote)
					{
						InQuote = false;
						tokens.Add(sb.ToString());
						sb.Remove(0, sb.Length);
					}
					else
					{
						InQuote = true;
					}
				}
				else if((!InQuote) && (c == ',') && (sb.Length > 0))
				{
					tokens.Add(sb.ToString());
					sb.Remove(0, sb.Length);
					sb.Append(c);
				}
				else if((InQuote) || (c != ' '))
				{
					sb.Append(c);
				}
				else if((!InQuote) && (c == ' ') && (sb.Length > 0))
				{
					tokens.Add(sb.ToString());
					sb.Remove(0, sb.Length);
				}
			}

			if(sb.Length > 0)
			{
				tokens.Add(sb.ToString());
			}

			return (string[])tokens.ToArray(typeof(string));
		}

		public static string ReplaceQtTags(string commandLine)
		{
			return commandLine.Replace("<qt/>", "\"");
		}

		/// <summary>
		/// Rewrites one command line token by token, wrapping client folder paths in &lt;qt/&gt;
		/// markers that stand for quotes. doReplace turns off after the quoted bootfile.exe token,
		/// so later tokens lose their outer markers.
		/// </summary>
		public static string FixHardcodedLdclientDir(string hardcodedString)
		{
			StringBuilder sb = new StringBuilder();

			bool doReplace = true;
			foreach(string token in GetTokens(hardcodedString))
			{
				string tmpToken = token;

				// Order matters: the path form with a trailing part is replaced first, then the
				// bare folder, then a folder without a drive letter. Example: C:\ldclient\x.exe
				// becomes <qt/>%DALSALOR_CLIENT_DIR%\x.exe<qt/>.
				tmpToken = Regex.Replace(tmpToken, @"C:\\ldclient\\(.+)$", "<qt/>%DALSALOR_CLIENT_DIR%\\$1<qt/>", RegexOptions.IgnoreCase);
				tmpToken = Regex.Replace(tmpToken, @"C:\\ldclient", "<qt/>%DALSALOR_CLIENT_DIR%<qt/>", RegexOptions.IgnoreCase);
				tmpToken = Regex.Replace(tmpToken, @"\\ldclient\\(.+)$", "<qt/>%DALSALOR_CLIENT_DIR%\\$1<qt/>", RegexOptions.IgnoreCase);
				
				// Quote handling
				if((Regex.IsMatch(tmpToken, @"%DALSALOR_CLIENT_DIR%", RegexOptions.IgnoreCase)) &&
					(!Regex.IsMatch(tmpToken, @"<qt/>$", RegexOptions.IgnoreCase)) && 
					(!Regex.IsMatch(tmpToken, @"<qt/>%DALSALOR_CLIENT_DIR%", RegexOptions.IgnoreCase)) &&
					(doReplace))
				{
                    // Reached only when a token already holds the variable with no marker before
                    // it and none at its end; the variable and the rest of the token are then
                    // wrapped in markers.
                    tmpToken = Regex.Replace(tmpToken, @"%DALSALOR_CLIENT_DIR%\\(.+)$", "<qt/>%DALSALOR_CLIENT_DIR%\\$1<qt/>", RegexOptions.IgnoreCase);
				}

				// Strip extraneous boundary quotes
				if(!doReplace)
				{
					tmpToken = Regex.Replace(tmpToken, "^<qt/>", "");
					tmpToken = Regex.Replace(tmpToken, "<qt/>$", "");
				}

				// The switch happens after this token is built, so the bootfile.exe token itself
				// keeps its markers.
				if(Regex.IsMatch(tmpToken, @"<qt/>%DALSALOR_CLIENT_DIR%\\bootfile.exe<qt/>", RegexOptions.IgnoreCase))
				{
					doReplace = false;
				}

				// Build output command line
				sb.AppendFormat("{0} ", tmpToken);
			}

			// Tokens are rejoined with one space each, so runs of spaces in the input collapse.
			return sb.ToString().TrimEnd(' ');
		}

		protected static string GetUpgradedFileName(string origPath)
		{
			return origPath + ".original";
		}

		/// <summary>
		/// The file is read before the rename, so a read error leaves the script untouched.
		/// File.Move throws when the .original file already exists, so a script upgraded once
		/// before fails here and the caller logs it.
		/// </summary>
		public static void UpgradeScriptFile(string scriptPath)
		{
			// Read old .ini file & build upgraded .ini file in memory.
			string upgradedScriptContent = UpgradeScriptFileToString(scriptPath);

			// Keep the original .ini file as a backup.
			File.Move(scriptPath, GetUpgradedFileName(scriptPath));

			// Write the new .ini file.
			StreamWriter sw = File.CreateText(scriptPath);
			sw.Write(upgradedScriptContent);
			sw.Close();
		}	

		protected static bool IsRemExecLine(string line)
		{
			// Case is ignored; matches REMEXEC followed by a digit at the start of the line or
			// after a bracketed prefix, as in REMEXEC0=... or (x)REMEXEC1=....
			return (Regex.IsMatch(line, @"^REMEXEC[\d]", RegexOptions.IgnoreCase) || Regex.IsMatch(line, @"^\(.+\)REMEXEC[\d]", RegexOptions.IgnoreCase));
		}

		protected static string UpgradeScriptFileToString(string scriptPath)
		{
			using (StreamReader sr = File.OpenText(scriptPath))
			{
				string line = null;
				StringBuilder sb = new StringBuilder();

				// ReadLine drops each line ending and every line is written back with \r\n, so the
				// output always uses CRLF, including a last line that had no ending.
				while((line = sr.ReadLine()) != null)
				{
					Debug.Write(line + "\r\n", "Upgrade");

					if(IsRemExecLine(line))
					{
						Debug.Write(string.Format("Line: {0}", 	FixHardcodedLdclientDir(line)) + "\r\n", "Upgrade");
						sb.AppendFormat("{0}\r\n", FixHardcodedLdclientDir(line));
					}
					else
					{
						sb.AppendFormat("{0}\r\n", line);
					}
				}

				return sb.ToString();
			}
		}
	}
}
