using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.StyledForm;

namespace CyviVia.ManagementSuite.PatchManagement
{
	/// <summary>
	/// Starts the console's process manager programs that sit beside this assembly (its
	/// configuration and its tutorial); a program that is missing is reported and logged.
	/// </summary>
	public static class ConfigureProcessManagerForm
	{
		/// <summary>
		/// Opens the process manager's configuration.
		/// </summary>
		public static void Go()
		{
			StartExe(Path.Combine(GetAssemblyPath(), "ProcessManager.exe"), "", false, false);
		}

		/// <summary>The folder of this plug-in assembly.</summary>
		public static string GetAssemblyPath()
		{
			return Path.GetDirectoryName(typeof(ConfigureProcessManagerForm).Assembly.Location);
		}

		/// <summary>
		/// Starts a program, optionally hidden and optionally waiting until it ends.
		/// </summary>
		public static bool StartExe(string fileName, string arguments, bool waitForExit, bool hidden)
		{
			try
			{
				ProcessStartInfo info = new ProcessStartInfo(fileName, arguments);
				info.UseShellExecute = false;
				if (hidden)
				{
					info.CreateNoWindow = true;
					info.WindowStyle = ProcessWindowStyle.Hidden;
				}
				using (Process process = Process.Start(info))
				{
					if (waitForExit && process != null)
						process.WaitForExit();
				}
				return true;
			}
			catch (Exception ex)
			{
				CyviVia.ManagementSuite.Database.RollingLog.Log("StartExe {0} failed: {1}", fileName, ex.Message);
				StyledMessageBox.Show(ex.Message, PatchResources.GetString("Patch.PatchManager"), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				return false;
			}
		}
	}
}
