/*
 * Reads security-report thresholds and name lists from SecurityReport.ini in the running
 * executable's folder and exposes them as read-only properties. The constructor does the work in
 * order: readFile keeps the key=value lines and parseContents fills the fields from them. A
 * missing file leaves every value at its default: zero, false or null. log appends debug lines to
 * a file beside the executable only while loggingEnabled is true.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Collections;
using System.Text;


namespace CyviVia.ManagementSuite.PatchManagement.Reporting
{
	/// <summary>
	/// Settings for the security report, read from SecurityReport.ini.
	/// </summary>
	public class SecurityReportSettings
	{
		/// <summary>
		/// Both file names start with a backslash because they are appended to getExePath, which
		/// returns the folder without a trailing one.
		/// </summary>
		private string iniName = @"\SecurityReport.ini";

		private string logFile = @"\SecurityReportSettings.log";

		private bool loggingEnabled = false;

		private StreamReader reader;

		/// <summary>
		/// Keeps the whole file text, including skipped lines; it is set by readFile and not read
		/// anywhere else in this class.
		/// </summary>
		private string fileContents = "";

		private string[]		entriesArr;

		private double _allowedPercent;
		public double AllowedPercent{
			get{ return _allowedPercent; }
		}

		private string[]	_avClients;
		/// <summary>
		/// These arrays stay null when no matching key appears, so callers must handle null as well
		/// as empty.
		/// </summary>
		public string[] AvClients
		{
			get{ return _avClients; }
		}

		private string[]	_avServers;
		public string[] AvServers
		{
			get{ return _avServers; }
		}

		private string[]	_avVersions;
		public string[] AvVersions
		{
			get{ return _avVersions; }
		}

		int				_maxDefFileAge;
		public int MaxDefFileAge{
			get{ return _maxDefFileAge; }
		}

		private bool _passWinFW;
		public bool PassWindowsFirewall{
			get{ return _passWinFW; }
		}

		private string[]	_fwClients;
		public string[] FwClients
		{
			get{ return _fwClients; }
		}

		private string[]	_fwVersions;
		public string[] FwVersions
		{
			get{ return _fwVersions; }
		}

		string				_dalsalorClientVer;
		public string DalsalorClientVer{
			get{ return _dalsalorClientVer; }
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public SecurityReportSettings()
		{
			// readFile returns null for a missing file, and parseContents treats null as nothing
			// to parse.
			entriesArr = readFile(getExePath() + iniName);
			
			parseContents(entriesArr);

		}

		private string getExePath()
		{
			Process p = Process.GetCurrentProcess();
			string fname = p.MainModule.FileName;
			// Cuts the module path at its last backslash, e.g. "C:\App\Tool.exe" gives "C:\App".
			int slashloc = fname.LastIndexOf(@"\");

			return fname.Substring(0, slashloc);
		}

		private string[] readFile(String filePath)
		{
			StringBuilder sb = new StringBuilder();
			string line = null;
			ArrayList arr = new ArrayList();

			try
			{
				reader = new StreamReader(File.OpenRead(filePath));
			}
			catch(FileNotFoundException)
			{
				// Only FileNotFoundException is caught; other failures to open the file, such as a
				// missing folder, propagate out of the constructor.
				return null;
			}
			while((line = reader.ReadLine()) != null)
			{
				sb.AppendLine(line);
				// Skips blank lines, section headers starting with "[" and comment lines starting
				// with "#" or ";"; a line indented before such a character is kept.
				if(line.Length>0 && !line.StartsWith("[") && !line.StartsWith("#") && !line.StartsWith(";"))
				{
					log("Added " + line);
					arr.Add(line);
				}
			}
			reader.Close();
			fileContents = sb.ToString();

			return (string[])arr.ToArray(typeof(string));
		}

		/// <summary>
		/// Keys are matched case-insensitively by prefix. Single values such as AllowedPercent keep
		/// the last occurrence, while AvClient, AvServer and FirewallClient lines accumulate into
		/// lists.
		/// </summary>
		private void parseContents(string[] parseMe)
		{
			char[] delims = new char[] {'='};

			ArrayList clients = new ArrayList();
			ArrayList servers = new ArrayList();
			ArrayList fwclients = new ArrayList();
			if(parseMe == null || parseMe.Length == 0)
				return;


			for(int i=0; i<parseMe.Length; i++)
			{
				string s = parseMe[i];
				if(s.ToUpper().StartsWith("ALLOWEDPERCENT"))
				{
					string[] t = s.Split(delims);
					_allowedPercent = Convert.ToDouble(t[1]);
					log("Found AllowedPercent = |" + _allowedPercent.ToString() + "|");
				}
				else if(s.ToUpper().StartsWith("AVCLIENT"))
				{
					string[] t = s.Split(delims);
					// Quotes are stripped and the value upper-cased, e.g. AvClient="Foo" is stored
					// as FOO.
					clients.Add(t[1].Replace("\"", "").ToUpper());
					
					log("Found Avclient = |" + t[1].Replace("\"", "").ToUpper() + "|");
				}
				else if(s.ToUpper().StartsWith("AVSERVER"))
				{
					string[] t = s.Split(delims);
					servers.Add(t[1].Replace("\"", "").ToUpper());

					log("Found Avserver = |" + t[1].Replace("\"", "").ToUpper() + "|");
				}
				else if(s.ToUpper().StartsWith("AVVERSION"))
				{
					string[] t = s.Split(delims);
					// A trailing comma is trimmed before splitting, e.g. "8.0,8.1," gives
					// {"8.0","8.1"}; a later line replaces the whole array.
					string u = t[1].Trim().TrimEnd(new char[] {','});
					string[] v = u.Split(new char[] {','});
					_avVersions = v;
					log("Found " + _avVersions.Length.ToString() + " Avversions = |" + u + "|");
				}
				else if(s.ToUpper().StartsWith("MAXDEFFILEAGE"))
				{
					string[] t = s.Split(delims);
					_maxDefFileAge = Convert.ToInt32(t[1]);

					log("Found MaxDefFileAge = |" + _maxDefFileAge.ToString() + "|");
				}
				else if(s.ToUpper().StartsWith("PASSWINDOWSFIREWALL"))
				{
					string[] t = s.Split(delims);
					_passWinFW = Convert.ToBoolean(t[1].Replace("\"", ""));
					
					log("Found PassWinFW = |" + _passWinFW.ToString() + "|");
				}
				else if(s.ToUpper().StartsWith("FIREWALLCLIENT"))
				{
					string[] t = s.Split(delims);
					fwclients.Add(t[1].Replace("\"", "").ToUpper());
					
					log("Found FWclient = |" + t[1].Replace("\"", "").ToUpper() + "|");
				}
				else if(s.ToUpper().StartsWith("FIREWALLVERSION"))
				{
					string[] t = s.Split(delims);
					string u = t[1].Trim().TrimEnd(new char[] {','});
					string[] v = u.Split(new char[] {','});
					_fwVersions = v;
					log("Found " + _fwVersions.Length.ToString() + " FWversions = |" + u + "|");
				}

				else if(s.ToUpper().StartsWith("LDMSCLIENTVERSION"))
				{
					string[] t = s.Split(delims);
					_dalsalorClientVer = t[1].Replace("\"", "");
					
					log("Found DalsalorClientVer = |" + _dalsalorClientVer + "|");
				}

				
				// The arrays are rebuilt from the growing lists after every line, so after the
				// loop they hold every matching entry.
				if(clients.Count>0)
				{
					_avClients = (string[])clients.ToArray(typeof(string));
				}
				if(servers.Count>0)
				{
					_avServers = (string[])servers.ToArray(typeof(string));
				}
				if(fwclients.Count>0)
				{
					_fwClients = (string[])fwclients.ToArray(typeof(string));
				}
			}
					
		}

		public void log(string logMe)
		{
			// With loggingEnabled false no file is created or opened.
			if(loggingEnabled)
			{
			// append file
				TextWriter tw = File.AppendText(getExePath() + logFile);

				tw.WriteLine(DateTime.Now.ToString() + " :: " + logMe);
			
				tw.Close();
			}
		}
	}
}
