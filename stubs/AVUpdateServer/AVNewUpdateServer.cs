// Stand-in for the antivirus update (relay) server's management library: no vendor's update server runs here; its
// settings (proxy, mirror folder, update frequency, validation) are kept in ldlogon/avclientbd/updateserver/settings.json;
// its last update is the newest file in the mirror folder.
using System;
using System.IO;
using System.Linq;
using CyviVia.ManagementSuite.Data;
using Newtonsoft.Json;

namespace CyviVia.ManagementSuite.PatchBiz.Antivirus
{
	/// <summary>
	/// The proxy the update server downloads through.
	/// </summary>
	public class ProxyServerSettings
	{
		public bool Enabled;
		public string Address;
		public int Port;
		public string UserName;
		public string Password;
	}

	public static class AVNewUpdateServer
	{
		private class Settings
		{
			public bool Validated;
			public int UpdateFrequency = 60;
			public string MirrorFolder;
			public ProxyServerSettings Proxy = new ProxyServerSettings();
		}

		private static readonly object sync = new object();
		private static Settings settings;

		private static string Folder
		{
			get { return Path.Combine(DB.LDLogonPath, "avclientbd", "updateserver"); }
		}

		private static string SettingsFile
		{
			get { return Path.Combine(Folder, "settings.json"); }
		}

		/// <summary>
		/// Opens the update server's settings, made with their defaults the first time.
		/// </summary>
		public static bool Init()
		{
			lock (sync)
			{
				try
				{
					settings = File.Exists(SettingsFile)
						? JsonConvert.DeserializeObject<Settings>(File.ReadAllText(SettingsFile))
						: new Settings { MirrorFolder = Path.Combine(Folder, "mirror") };
					Save();
					return true;
				}
				catch (Exception ex)
				{
					RollingLog.Log("AVNewUpdateServer.Init: {0}", ex.Message);
					settings = null;
					return false;
				}
			}
		}

		/// <summary>
		/// Has the update server read its settings file again (after the console changed it).
		/// </summary>
		public static bool RefreshSettingsRemotely(ref string errorMessage)
		{
			if (Init())
				return true;
			errorMessage = "The update server's settings could not be read.";
			return false;
		}

		/// <summary>
		/// When the mirror was last updated: the newest file in the mirror folder, as DateTime ticks.
		/// </summary>
		public static bool GetLastUpdateTime(ref long ticks, ref string errorMessage)
		{
			lock (sync)
			{
				if (settings == null && !Init())
				{
					errorMessage = "The update server is not initialized.";
					return false;
				}
				DirectoryInfo mirror = new DirectoryInfo(settings.MirrorFolder);
				FileInfo[] files = mirror.Exists ? mirror.GetFiles("*", SearchOption.AllDirectories) : new FileInfo[0];
				if (files.Length == 0)
					return false;
				ticks = files.Max(f => f.LastWriteTime).Ticks;
				return true;
			}
		}

		public static void Uninit()
		{
			lock (sync)
				settings = null;
		}

		/// <summary>
		/// Checks that the mirror folder can be written and that an enabled proxy has an address and a port.
		/// </summary>
		public static bool Validate(ref string errorMessage)
		{
			lock (sync)
			{
				if (!IsOpen(ref errorMessage))
					return false;
				if (settings.Proxy.Enabled && (string.IsNullOrEmpty(settings.Proxy.Address) || settings.Proxy.Port <= 0 || settings.Proxy.Port > 65535))
				{
					errorMessage = "The proxy server needs an address and a port.";
					return false;
				}
				try
				{
					Directory.CreateDirectory(settings.MirrorFolder);
				}
				catch (Exception ex)
				{
					errorMessage = string.Format("The mirror folder {0} cannot be made: {1}", settings.MirrorFolder, ex.Message);
					return false;
				}
				settings.Validated = true;
				return Save(ref errorMessage);
			}
		}

		public static bool Invalidate(ref string errorMessage)
		{
			lock (sync)
			{
				if (!IsOpen(ref errorMessage))
					return false;
				settings.Validated = false;
				return Save(ref errorMessage);
			}
		}

		public static bool IsValidated(ref string errorMessage)
		{
			lock (sync)
				return IsOpen(ref errorMessage) && settings.Validated;
		}

		/// <summary>
		/// The proxy settings as JSON.
		/// </summary>
		public static bool GetProxySettings(ref string result, ref string errorMessage)
		{
			lock (sync)
			{
				if (!IsOpen(ref errorMessage))
					return false;
				result = JsonConvert.SerializeObject(settings.Proxy);
				return true;
			}
		}

		/// <summary>
		/// The mirror folder and the update frequency (minutes) as JSON.
		/// </summary>
		public static bool GetMirroringSettings(ref string result, ref string errorMessage)
		{
			lock (sync)
			{
				if (!IsOpen(ref errorMessage))
					return false;
				result = JsonConvert.SerializeObject(new { settings.MirrorFolder, settings.UpdateFrequency });
				return true;
			}
		}

		/// <summary>
		/// The folders the mirror publishes to, as a JSON array.
		/// </summary>
		public static bool GetMirroringLocations(ref string result, ref string errorMessage)
		{
			lock (sync)
			{
				if (!IsOpen(ref errorMessage))
					return false;
				result = JsonConvert.SerializeObject(new[] { settings.MirrorFolder });
				return true;
			}
		}

		public static bool SetProxyServer(ProxyServerSettings server, ref string errorMessage)
		{
			lock (sync)
			{
				if (!IsOpen(ref errorMessage))
					return false;
				settings.Proxy = server ?? new ProxyServerSettings();
				return Save(ref errorMessage);
			}
		}

		/// <summary>
		/// How often (minutes) the mirror is updated.
		/// </summary>
		public static bool SetUpdateFrequency(int frequency, ref string errorMessage)
		{
			lock (sync)
			{
				if (!IsOpen(ref errorMessage))
					return false;
				settings.UpdateFrequency = frequency;
				return Save(ref errorMessage);
			}
		}

		private static bool IsOpen(ref string errorMessage)
		{
			if (settings == null)
				errorMessage = "The update server is not initialized.";
			return settings != null;
		}

		private static void Save()
		{
			Directory.CreateDirectory(Folder);
			File.WriteAllText(SettingsFile, JsonConvert.SerializeObject(settings, Formatting.Indented));
		}

		private static bool Save(ref string errorMessage)
		{
			try
			{
				Save();
				return true;
			}
			catch (Exception ex)
			{
				errorMessage = ex.Message;
				return false;
			}
		}
	}
}
