/*
 * Looks up localized strings from the assembly's embedded L10n resources. The culture is chosen
 * from a three-letter language code in the local machine registry. The culture is read once, when
 * the type is first used, and kept in a static field for the life of the process. Missing strings
 * come back as a marker text or the key itself, never null.
 */
using System;
using System.Text;
using System.Resources;
using System.Reflection;
using System.Globalization;
using CyviVia.ManagementSuite;
using Microsoft.Win32;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	public class L10n
	{
		private static ResourceManager resourceManager;
		private static CultureInfo ci;

		static L10n ()
		{
			resourceManager = new ResourceManager("CyviVia.ManagementSuite.SoftwareDistribution.Business.L10n", 
				Assembly.GetExecutingAssembly());
			// Registry changes made after this point have no effect until the process restarts.
			ci = GetCurrentCulture();
		}

		/// <summary>
		/// Retrieve a string from resource.
		/// </summary>
		public static string GetString (string key) 
		{
			resourceManager.IgnoreCase = true;
			string val = resourceManager.GetString(key, ci);
			if (null == val)
			{
				// Returning visible marker text instead of null lets a missing resource show up in
				// the UI instead of causing a null reference.
				val = "String not found (" + key + ")";
			}
			return val;
		}

		/// <summary>
		/// Retrieve a string from resource.
		/// </summary>
		public static string GetString(bool stripHotKey, string key)
		{
			resourceManager.IgnoreCase = true;
			string val;
			// Removes every '&', not only the one that marks a hot key; the ?. keeps a missing key
			// null so the fallback below applies.
			if (stripHotKey)
				val = resourceManager.GetString(key, ci)?.Replace("&", "");
			else
				val = resourceManager.GetString(key, ci);

			if (null == val)
			{
				val = "String not found (" + key + ")";
			}
			return val;
		}

		public static string GetStringNoMessage (string key) {
			resourceManager.IgnoreCase = true;
			// This overload passes no culture, so the thread's UI culture is used instead of ci; a
			// missing key falls back to the key text.
			string val = resourceManager.GetString(key);
			if (null == val) {
				val = key;
			}
			return val;
		}

		public static string GetLocalizedFileName( string fileName )
		{
			// Prefixes the raw language code, so "JPN" and "readme.txt" give "JPNreadme.txt"; with
			// no setting, the name comes back unchanged.
			return GetCurrentLanguageSetting() + fileName ;
		}

		public static string GetCurrentLanguageSetting()
		{
			RegistryKey key = Registry.LocalMachine.OpenSubKey("Software\\Cyvivia\\ManagementSuite");
			
			if (null == key)
			{
				return "";
			}            

			object currentLanguage = key.GetValue("CurrentLanguage");
			// The key is closed before the value is converted; an absent key or value yields an
			// empty string.
			key.Close();
            
			if (null == currentLanguage)
			{
				return "";	
			}
			else
			{
				return currentLanguage.ToString();
			}
		}

		public static CultureInfo GetCurrentCulture()
		{
			string currentLanguageSetting = GetCurrentLanguageSetting();

			// ToUpper makes the code case-insensitive. An empty or unrecognized code falls to the
			// default case and gets en-us.
			switch (currentLanguageSetting.ToUpper())
			{
				case "ENU":
					return new CultureInfo("en-us");
				case "CHS":
					return new CultureInfo("zh-CN");
				case "CHT":
					return new CultureInfo("zh-TW");
				case "FRA":
					return new CultureInfo("fr-FR");
				case "DEU":
					return new CultureInfo("de-DE");
				case "ITA":
					return new CultureInfo("it-IT");
				case "JPN":
					return new CultureInfo("ja-JP");
				case "PTB":
					return new CultureInfo("pt-BR");
				case "ESP":
					return new CultureInfo("es-ES");
				case "RUS":
					return new CultureInfo("ru-RU");
                case "KOR":
                    return new CultureInfo("ko-KR");
				default:                    
					return new CultureInfo("en-us");
			}			
		}
	}
}
