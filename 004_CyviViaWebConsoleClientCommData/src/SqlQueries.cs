/*
 * Static builders of SQL text for per-computer inventory, alert and monitor data, with each value
 * left as a positional "?" placeholder for the caller to bind in order. Most inventory properties
 * share one template and differ only in the table name put into it. ComputerInfo also fills the
 * caller's parameter list in placeholder order. The ruleset and computer config queries return
 * text that still holds a "{0}" slot at the end of the WHERE clause, which the caller must replace
 * before the text is valid SQL. The class keeps no state beyond the template string.
 */
using System;

namespace CyviVia.WebConsole.ClientComm.Data
{
	public class SqlQueries
	{
		/// <summary>
		/// The "{0}" slot takes a table name as literal SQL text, while "?" stays a bound parameter
		/// for the computer id; distinct drops rows that are identical in every column.
		/// </summary>
		private static string _FullRecordByServerId = @"select distinct a.* from {0} a where a.Computer_idn = ?";

		/// <summary>
		/// Fills the template by plain substitution, so "Processor" gives "select distinct a.* from
		/// Processor a where a.Computer_idn = ?"; the name is inserted as written, with no quoting
		/// or escaping.
		/// </summary>
		public static string FullRecordByServerId(string tblName)
		{
			return string.Format(_FullRecordByServerId, tblName);
		}
		#region Underlying queries for Server Manager

		/// <summary>
		/// Each property below builds a new string on every get; nothing is cached, and each result
		/// needs exactly one bound value, the computer id.
		/// </summary>
		public static string ProcessorInfo
		{
			get
			{
				// CPUInfo returns this same text, so both read the Processor table.
				return FullRecordByServerId("Processor");
			}
			
		}
		public static string FRUInfo
		{
			get
			{
				return FullRecordByServerId("FRU");
			}
			
		}
		public static string BiosInfo
		{
			get
			{
				return FullRecordByServerId("BIOS");
			}
			
		}
		public static string MotherboardInfo
		{
			get
			{
				return FullRecordByServerId("Motherboard");
			}
			
		}
		public static string SystemInfo
		{
			get
			{
				return FullRecordByServerId("CompSystem");
			}
			
		}
		
		public static string OSInfo
		{
			get
			{
				return FullRecordByServerId("Operating_System");
			}
			
		}

		public static string OSLinuxInfo
		{
			get
			{
				// UptimeInfoLinux reads this same OSLinux table and returns identical text.
				return FullRecordByServerId("OSLinux");
			}
		}

		public static string MemoryInfo
		{
			get
			{
				return FullRecordByServerId("Memory");
			}
			
		}
		
		public static string HealthInfo
		{
			get
			{
				return FullRecordByServerId("AlertHealth");
			}
			
		}
	
		public static string ServerAttributeInfo
		{
			get
			{
				return FullRecordByServerId("ServerAttribute");
			}
			
		}
	
		public static string ServerAssetInfo
		{
			get
			{
				// Reads SMAssetInfo, a different table from the AssetInfo table that LSMAssetInfo
				// reads.
				return FullRecordByServerId("SMAssetInfo");
			}
			
		}

		public static string LSMAssetInfo
		{
			get
			{
				return FullRecordByServerId("AssetInfo");
			}
			
		}

		public static string MBCacheInfo
		{
			get
			{
				return FullRecordByServerId("MBCache");
			}
			
		}
	
		public static string NetworkConfig
		{
			get
			{
				return FullRecordByServerId("BoundAdapter");
			}
			
		}
	
		public static string NetworkDevices
		{
			get
			{
				return FullRecordByServerId("NetworkAdapter");
			}
			
		}
	
		public static string HardDrives
		{
			get
			{
				return FullRecordByServerId("FixedDrives");
			}
			
		}
	
		public static string TapeDrives
		{
			get
			{
				return FullRecordByServerId("TapeDrives");
			}
			
		}
	
		public static string StorageCards
		{
			get
			{
				return FullRecordByServerId("StorageCard");
			}
			
		}
	
		public static string UptimeInfoLinux
		{
			get
			{
				return FullRecordByServerId("OSLinux");
			}
			
		}
	
		public static string UptimeInfoWinNT
		{
			get
			{
				// Reads OSNT rather than Operating_System, which OSInfo uses.
				return FullRecordByServerId("OSNT");
			}
			
		}
	
		public static string CPUInfo
		{
			get
			{
				return FullRecordByServerId("Processor");
			}
			
		}

		public static string ProdInfo
		{
			get
			{
				// Written out by hand rather than through the template, so there is no distinct
				// and duplicate rows are kept.
				return @"select * from LDSystemManager where Computer_Idn = ?";
			}
			
		}

		public static string LDServerManagerInfo
		{
			get
			{
				// Two placeholders, so the caller binds the computer id twice in order; the comma
				// join pairs every matching LDServerManager row with every matching
				// LDSystemManager row, so one row in each gives one result row and none in either
				// gives no rows.
				return @"select a.*, b.Installed LSMInstalled from LDServerManager a, LDSystemManager b where a.Computer_idn = ? and b.Computer_idn = ?";
			}
			
		}
	
		/// <summary>
		/// Appends seven values to the caller's list in the exact order of the seven "?" marks in
		/// the text and returns the SQL; the list is not cleared, so anything already in it is
		/// bound before these values and would shift them.
		/// </summary>
		public static string ComputerInfo(bool IsOracle, string computer_idn, ref System.Collections.ArrayList parameters)
		{
			// Every join is LEFT, so the Computer row comes back even when a joined table has no
			// match, with that table's columns null; a table with several matching rows repeats
			// the Computer row once per combination.
			string sql = @"
					select a.*, 
                        CyviVia.RTInventory as MonitoringInstalled,
						TCP.HostName,
						TCP.Address,
						Operating_System.OSType,
						Operating_System.Version as OSVersion, 
						AlertHealth.State as HealthState,
						ServerAttribute.ServerType as ServerUseType,
						VULSCAN_Files.Version as VulScanVer,
						RC_Files.Version as RCVer,
						CBA8_Files.Version as CBA8Ver,
						ESD_Files.Version as ESDVer,
						CDF_Files.Version as CDFVer,
						BANDWIDTH_Files.Version as BANDWIDTHVer,
						Scanner.Version as LDISCANVer
					from Computer a
						LEFT JOIN CyviVia on a.Computer_Idn = CyviVia.Computer_Idn
						LEFT JOIN TCP on a.Computer_Idn = TCP.Computer_Idn
						LEFT JOIN CompSystem on a.Computer_Idn = CompSystem.Computer_Idn
						LEFT JOIN Operating_System on a.Computer_Idn = Operating_System.Computer_Idn
						LEFT JOIN AlertHealth on a.Computer_Idn = AlertHealth.Computer_Idn
						LEFT JOIN ServerAttribute on a.Computer_Idn = ServerAttribute.Computer_Idn
						LEFT JOIN CBA8_Files on a.Computer_Idn = CBA8_Files.Computer_Idn and LOWER( CBA8_Files.FileName ) like ?
						LEFT JOIN VULSCAN_Files on a.Computer_Idn = VULSCAN_Files.Computer_Idn and LOWER( VULSCAN_Files.FileName ) like ?
						LEFT JOIN RC_Files on a.Computer_Idn = RC_Files.Computer_Idn and LOWER( RC_Files.FileName ) like ?
						LEFT JOIN ESD_Files on a.Computer_Idn = ESD_Files.Computer_Idn and LOWER( ESD_Files.FileName ) like ?
						LEFT JOIN CDF_Files on a.Computer_Idn = CDF_Files.Computer_Idn and LOWER( CDF_Files.FileName ) like ?
						LEFT JOIN BANDWIDTH_Files on a.Computer_Idn = BANDWIDTH_Files.Computer_Idn and LOWER( BANDWIDTH_Files.FileName ) like ?
						LEFT JOIN Scanner on a.Computer_Idn = Scanner.Computer_Idn 
					where a.Computer_idn=? ";

			// Binding follows join order, not SELECT order: this first pattern goes to CBA8_Files,
			// then VULSCAN, RC, ESD, CDF and BANDWIDTH; since the file name is lowered and the %
			// wildcards match any text, a path ending in "ServiceHost.exe" matches the first
			// pattern.
			parameters.Add("%servicehost.exe%");
			parameters.Add("%vulscan.exe%");
			parameters.Add("%issuser.exe%");
			parameters.Add("%sdclient.exe%");
			parameters.Add("%ldcstm32.exe%");
			parameters.Add("%ltapi.dll%");

			// The computer id goes last because the WHERE clause holds the last placeholder in the
			// text.
			parameters.Add(computer_idn);

			return sql;
		}

		public static string IsEBAAgentByCidn
		{
			get
			{
				// A row comes back only when the computer's ClientPath contains the quoted text,
				// so an empty result means no match.
				return "select ClientPath from cyvivia where Computer_Idn = ? and clientpath like '%EPM Agent%'";
			}
		}

		public static string IsEBAAgentByIP
		{
			get
			{
				// Looks up by address through the tcp table instead of by id; several computers
				// sharing one address can give several rows.
				return " select ClientPath from cyvivia l, tcp t where l.computer_idn = t.computer_idn and t.address = ? and clientpath like '%EPM Agent%'";
			}
		}

		/// <summary>
		/// The C# comparison is exact, so "unix", "Unix" or null all fall through to the suite
		/// query; either branch needs only the computer id bound.
		/// </summary>
		public static string SoftwarePackages (string ServerType)
		{
			if (ServerType == "UNIX")
			{
				return "select * from SWPkgManager where Computer_Idn = ? ";
			}

			// Only matched software suites (no extra data we dont care about)
			return "select distinct a.* from AppSoftwareSuites a where a.Computer_idn = ? ";
		}

	
		/// <summary>
		/// The "is not NULL" test on AlertRules.AlertId makes that LEFT JOIN act as an inner join,
		/// so a ruleset with no rules returns no rows; a rule with several email distributions
		/// returns one row per distribution.
		/// </summary>
		public static string RulesetAlertConfig()
		{
			//  Grab base config settings (NO case-specific stuff)
			//	From AlertRules 
			//		Alert ID, State, Instance
			//	From AlertHealthContrib
			//		Contribute to health flag
			//	From AlertHandlers
			//		Handler
			//		Exe load path
			//		Config URL
			//		Core Handler flag
			//		ENU,DEU,FRA,JPN,CHS,PTB,ESP,CHT,RUS,KOR
			//	From AlertHandlerConfigs
			//		Configuration
			//		WeekDays
			//		StartTime
			//		EndTime
			//		DisplayName (internal handler one, not Alert__)
			//	From AlertNames
			//		ENU,DEU,FRA,JPN,CHS,PTB,ESP,CHT,RUS,KOR
			//	From AlertEmail
			//		Distribution (email address)
			return @"select a.*,
						AlertRules.AlertId,
						AlertRules.State,
						AlertRules.Instance as inst,
						AlertHealthContrib.ContributeToHealth,
						AlertHandlers.Handler,
						AlertHandlers.ExecutablePath,
						AlertHandlers.ConfigURL,
						AlertHandlers.CoreHandler,
						AlertHandlers.ENU,
						AlertHandlers.DEU,
						AlertHandlers.FRA,
						AlertHandlers.JPN,
						AlertHandlers.CHS,
						AlertHandlers.PTB,
						AlertHandlers.ESP,
						AlertHandlers.CHT,
						AlertHandlers.RUS,
						AlertHandlers.KOR,
						AlertHandlerConfigs.Configuration,
						AlertHandlerConfigs.WeekDays,
						AlertHandlerConfigs.StartTime,
						AlertHandlerConfigs.EndTime,
						AlertHandlerConfigs.DisplayName as HandlerDisplayName,
						AlertNames.ENU as nameENU,
						AlertNames.DEU as nameDEU,
						AlertNames.FRA as nameFRA,
						AlertNames.JPN as nameJPN,
						AlertNames.CHS as nameCHS,
						AlertNames.PTB as namePTB,
						AlertNames.ESP as nameESP,
						AlertNames.CHT as nameCHT,
						AlertNames.RUS as nameRUS,
						AlertNames.KOR as nameKOR,
						AlertEmail.Distribution
					from AlertRulesets a
						LEFT JOIN AlertRules on a.AlertRulesets_Idn = AlertRules.AlertRulesets_Idn
						LEFT JOIN AlertHealthContrib on AlertRules.AlertId = AlertHealthContrib.AlertId and AlertHealthContrib.AlertRulesets_Idn = a.AlertRulesets_Idn
						LEFT JOIN AlertHandlers on AlertHandlers.AlertHandlers_Idn = AlertRules.AlertHandlers_Idn
						LEFT JOIN AlertHandlerConfigs on AlertHandlerConfigs.AlertHandlerConfigs_Idn = AlertRules.AlertHandlerConfigs_Idn
						LEFT JOIN AlertNames on AlertNames.AlertId = AlertRules.AlertId
						LEFT JOIN AlertEmail on AlertEmail.AlertHandlerConfigs_Idn = AlertHandlerConfigs.AlertHandlerConfigs_Idn
					where a.AlertRulesets_idn = ? and AlertRules.AlertId is not NULL {0} ";
		}

		/// <summary>
		/// Binds one value, the ruleset id; as with the alert query, the not-NULL test on MonitorId
		/// drops rulesets without rules, and the "{0}" slot must be replaced before use.
		/// </summary>
		public static string RulesetMonitorConfig()
		{
			//	From MonitorRules
			//		MonitorId, Enabled, PollingInterval, WarningThreshold, CriticalThreshold
			//	From MonitorNames
			//		ENU,DEU,FRA,JPN,CHS,PTB,ESP,CHT,RUS,KOR
			return @"select a.*,
						MonitorRules.MonitorId,
						MonitorRules.Enabled,
						MonitorRules.PollingInterval,
						MonitorRules.WarningThreshold,
						MonitorRules.CriticalThreshold,
						MonitorNames.ENU as nameENU,
						MonitorNames.DEU as nameDEU,
						MonitorNames.FRA as nameFRA,
						MonitorNames.JPN as nameJPN,
						MonitorNames.CHS as nameCHS,
						MonitorNames.PTB as namePTB,
						MonitorNames.ESP as nameESP,
						MonitorNames.CHT as nameCHT,
						MonitorNames.RUS as nameRUS,
						MonitorNames.KOR as nameKOR 
					from MonitorRulesets a 
						LEFT JOIN MonitorRules on a.MonitorRulesets_Idn = MonitorRules.MonitorRulesets_Idn
						LEFT JOIN MonitorNames on MonitorNames.MonitorId = MonitorRules.MonitorId
					where a.MonitorRulesets_idn = ? and MonitorRules.MonitorId is not NULL {0} ";
		}

		// Same as the RulesetAlertConfig above, but joins AlertRulesetInstalled 
		// to select for a specific computer
		public static string ComputerAlertConfig()
		{
			// Rulesets are matched by InstalledRulesetName against RulesetInternalName, a text
			// key, so an installed name with no matching ruleset yields null ruleset columns and
			// then no rows, since AlertId is required; rule Instance comes back as inst and the
			// health contribution instance as AlertInstance.
			return @"
					select a.*,
						AlertRulesets.RulesetName,
						AlertRulesets.RulesetDate,
						AlertRulesets.RulesetDescription,
						AlertRulesets.RulesetStatic,
						AlertRules.AlertId,
						AlertRules.State,
						AlertRules.Instance as inst,
						AlertHandlers.Handler,
						AlertHandlers.ExecutablePath,
						AlertHandlers.ConfigURL,
						AlertHandlers.CoreHandler,
						AlertHandlers.ENU,
						AlertHandlers.DEU,
						AlertHandlers.FRA,
						AlertHandlers.JPN,
						AlertHandlers.CHS,
						AlertHandlers.PTB,
						AlertHandlers.ESP,
						AlertHandlers.CHT,
						AlertHandlers.RUS,
						AlertHandlers.KOR,
						AlertHandlerConfigs.Configuration,
						AlertHandlerConfigs.WeekDays,
						AlertHandlerConfigs.StartTime,
						AlertHandlerConfigs.EndTime,
						AlertHandlerConfigs.DisplayName as HandlerDisplayName,
						AlertHealthContrib.ContributeToHealth,
						AlertHealthContrib.instance as AlertInstance,
						AlertNames.ENU as nameENU,
						AlertNames.DEU as nameDEU,
						AlertNames.FRA as nameFRA,
						AlertNames.JPN as nameJPN,
						AlertNames.CHS as nameCHS,
						AlertNames.PTB as namePTB,
						AlertNames.ESP as nameESP,
						AlertNames.CHT as nameCHT,
						AlertNames.RUS as nameRUS,
						AlertNames.KOR as nameKOR,
						AlertEmail.Distribution
					from AlertRulesetInstalled a
						LEFT JOIN AlertRulesets on a.InstalledRulesetName = AlertRulesets.RulesetInternalName
						LEFT JOIN AlertRules on AlertRulesets.AlertRulesets_Idn = AlertRules.AlertRulesets_Idn
						LEFT JOIN AlertHandlers on AlertHandlers.AlertHandlers_Idn = AlertRules.AlertHandlers_Idn
						LEFT JOIN AlertHandlerConfigs on AlertHandlerConfigs.AlertHandlerConfigs_Idn = AlertRules.AlertHandlerConfigs_Idn
						LEFT JOIN AlertHealthContrib on AlertHealthContrib.AlertId = AlertRules.AlertId and AlertHealthContrib.AlertRulesets_Idn = AlertRulesets.AlertRulesets_Idn
						LEFT JOIN AlertNames on AlertNames.AlertId = AlertRules.AlertId
						LEFT JOIN AlertEmail on AlertEmail.AlertHandlerConfigs_Idn = AlertHandlerConfigs.AlertHandlerConfigs_Idn
					where a.Computer_idn = ? and AlertRules.AlertId is not NULL {0}";
		}

		public static string ComputerMonitorConfig()
		{
			// Needs the computer id bound and the "{0}" slot filled; one row per rule in each
			// installed ruleset, with the localized names joined by MonitorId.
			return @"
					select a.*,
						MonitorRulesets.RulesetName,
						MonitorRulesets.RulesetDate,
						MonitorRulesets.RulesetDescription,
						MonitorRulesets.RulesetStatic,
						MonitorRules.MonitorId,
						MonitorRules.Enabled,
						MonitorRules.PollingInterval,
						MonitorRules.WarningThreshold,
						MonitorRules.CriticalThreshold,
						MonitorNames.ENU as nameENU,
						MonitorNames.DEU as nameDEU,
						MonitorNames.FRA as nameFRA,
						MonitorNames.JPN as nameJPN,
						MonitorNames.CHS as nameCHS,
						MonitorNames.PTB as namePTB,
						MonitorNames.ESP as nameESP,
						MonitorNames.CHT as nameCHT,
						MonitorNames.RUS as nameRUS,
						MonitorNames.KOR as nameKOR 
					from MonitorRulesetInstalled a
						LEFT JOIN MonitorRulesets on a.InstalledRulesetName = MonitorRulesets.RulesetInternalName
						LEFT JOIN MonitorRules on MonitorRulesets.MonitorRulesets_Idn = MonitorRules.MonitorRulesets_Idn
						LEFT JOIN MonitorNames on MonitorNames.MonitorId = MonitorRules.MonitorId
					where a.Computer_idn = ? and MonitorRules.MonitorId is not NULL {0}";
		}

		/// <summary>
		/// Each log row of the computer is kept only when its time is the latest for the same
		/// computer, alert id and instance. The second placeholder is a threshold, and only states
		/// strictly above it are kept.
		/// </summary>
		public static string HealthAlerts()
		{
			// Returns a row of the latest alert for each unique alert id + instance pair
			return @"
					SELECT AlertLog.AlertId, AlertLog_Idn, Instance, LocalTime, Ruleset, EffectiveState, ENU, DEU, FRA, JPN, CHS, PTB, ESP, CHT, RUS, KOR, RulesetName
					FROM AlertLog 
						left outer join AlertNames on AlertLog.AlertId=AlertNames.AlertId
						left outer join AlertRulesets on AlertLog.RuleSet=AlertRulesets.RulesetInternalName
					WHERE AlertLog.Computer_Idn = ? and AlertLog.alerttime =
					(
						SELECT max(l2.alerttime) FROM alertlog l2
						WHERE l2.computer_idn = AlertLog.Computer_Idn
							and l2.AlertId = AlertLog.AlertId and l2.Instance = AlertLog.Instance
					)
					and EffectiveState > ?
					";
		}

		public static string HealthAlertParams()
		{
			// The single value to bind is an AlertLog_Idn, such as one from a HealthAlerts row.
			return "select * from alertParameters where alertLog_Idn = ?";
		}

		public static string ServicesInfo()
		{
			// Binds name, status and computer id in that order; the selected Status always equals
			// the bound status, so only whether a row comes back carries information.
			return "select Status from Services where Name = ? and Status = ? and Computer_Idn = ?";
		}
		public static string SensorDataRecords()
		{
			// Returns all sensor rows of the computer, with no distinct or ordering.
			return "select * from SensorDataRecord where Computer_Idn = ?";
		}

        public static string ScannerInstalled()
		{
			// Reads only FileName, while ComputerInfo reads Version from the same Scanner table.
			return "select FileName from Scanner where Computer_Idn = ?";
		}

		#endregion
	}
}
