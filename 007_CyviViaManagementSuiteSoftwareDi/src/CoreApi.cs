/*
 * Gathers facts about the core server and its files for the software distribution layer: its time
 * zone (worked out locally when running on the core, otherwise fetched from the core's web
 * service), time zone strings adjusted for daylight saving, log and client policy files, the core
 * address from the default connectivity behavior, version checks, team membership, the install
 * path from the registry, and computer summaries. The shared database handle from DBCache.db
 * provides IsCore, CoreName, CoreFQDN and CoreVersion, and most members read it at call time. The
 * public static delegates build paths and versions from that handle and from one another, so
 * replacing one changes what the others return. Failures are logged and turned into empty strings
 * or lists, not thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.TaskHandler;
using CyviVia.ManagementSuite.SoftwareDistribution.Business.Core;
using System.Xml;
using System.Data;
using System.IO;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    using Database = CyviVia.ManagementSuite.Database.Database;

    public class CoreApi
    {
        /// <summary>
        /// Returns the core's GMT offset string, asking the core over its anonymous web service
        /// only when this process is not the core itself.
        /// </summary>
        public static string CoreGMTTimeZone()
        {
            // ie we are the core, we should not be hitting the core ...
            if (((Database)CyviVia.ManagementSuite.Database.DBCache.db).IsCore)
            {
                return TaskUtils.GetGMTTimeZone();
            }

            try
            {
                // hit the core for it
                Core.SoftwareDistribution core = new Core.SoftwareDistribution();
                // The service address uses plain http and the core's short name, not the FQDN.
                core.Url = string.Format("http://{0}/cyvivia/managementsuite/core/core.anonymous/softwaredistribution.asmx", ((Database)CyviVia.ManagementSuite.Database.DBCache.db).CoreName);

                return core.CoreGMTTimeZone();
            }
            catch(Exception ex)
            {
                RollingLog.Log("CoreApi.CoreGMTTimeZone: Failed to get the core timezone, error was: [{0}]", ex.Message);
            }

            // worst case ... just return an empty string
            return string.Empty;
        }

        /// <summary>
        /// Shifts the hour part of a "GMTh:mm" string by delta, e.g. "GMT-7:00" with delta 1 splits
        /// into ["-7","00"] and becomes "GMT-6:00".
        /// </summary>
        public static string GetAdjustedTimeZone(string timeZone, int delta)
        {
            string sTimeZone = string.Empty;
            string[] tokens = { "GMT", ":" };
            string[] tzStrings = timeZone.Split(tokens, StringSplitOptions.RemoveEmptyEntries);
            // An empty or bare "GMT" string has no hour token: with delta 0 it is returned
            // unchanged, otherwise delta alone is used, e.g. delta 1 gives "GMT+1:00".
            if (tzStrings.Count() == 0)
            {
                if (delta == 0)
                {
                    return timeZone;
                }

                // The "+0;-0" format always writes a sign, and zero takes the positive section, so
                // 0 prints as "+0" and -1 as "-1".
                sTimeZone = delta.ToString("+0;-0");
                return string.Format("GMT{0}:00", sTimeZone);
            }

            sTimeZone = (Convert.ToInt32(tzStrings[0]) + delta).ToString("+0;-0");
            return string.Format("GMT{0}:{1}", sTimeZone, tzStrings[1]);
        }

        /// <summary>
        /// Returns either the plain core zone or a pair written "standard+daylight-" when daylight
        /// saving may apply.
        /// </summary>
        public static string CoreTimeZoneAjustedForTargeting()
        {
            string sTimeZone = CoreGMTTimeZone();

            // Check if DST is on for Agent's local time zone
            if (TimeZoneInfo.Local.SupportsDaylightSavingTime)
            {
                // When the local zone is in daylight saving now, a core zone of "GMT-7:00" gives
                // "GMT-7:00+GMT-6:00-".
                if (TimeZoneInfo.Local.IsDaylightSavingTime(DateTime.Now))
                {
                    string sAdjusted = GetAdjustedTimeZone(sTimeZone, 1);
                    return sTimeZone + "+" + sAdjusted + "-";
                }

                // Local daylight saving is supported but not active, so no adjustment is added.
                return sTimeZone;
            }

            // If agent isn't local time zone MST/MDT check if Core is in that time zone and not local time zone
            // This way the Core's time zone is respected even though it might not observe daylight saving time
            TimeZoneInfo mst = TimeZoneInfo.FindSystemTimeZoneById("Mountain Standard Time");
            string[] coreTokens = sTimeZone.Split(new string[] { "GMT", ":" }, StringSplitOptions.RemoveEmptyEntries);
            int coreHours;
            // The local zone has no daylight saving, so the check uses Mountain time: only when
            // Mountain is in daylight saving now and its current offset hours match the core hours
            // is the pair built.
            if (mst.IsDaylightSavingTime(DateTime.Now) && coreTokens.Length > 0 && int.TryParse(coreTokens[0], out coreHours) && coreHours == mst.GetUtcOffset(DateTime.Now).Hours)
            {
                // The core is taken to already show the daylight offset, so the standard offset is
                // one hour lower, e.g. "GMT-6:00" gives "GMT-7:00+GMT-6:00-".
                string sAdjusted = GetAdjustedTimeZone(sTimeZone, -1);
                return sAdjusted + "+" + sTimeZone + "-";
            }

            // Worst case fall back to not using any adjusted time zone
            return sTimeZone;
        }

        // target log file is the name of the log file, for example scriptinglibrary.log
        public static string GetCoreLog(string targetLogFile, bool bGoToCore)
        {
            if (string.IsNullOrEmpty(targetLogFile))
            {
                return string.Empty;
            }

            try
            {
                string sLogFile = string.Empty;
                if (bGoToCore)
                {
                    // The match is case-sensitive; names containing "provisioning" are read from
                    // the provisioning subfolder.
                    if (targetLogFile.Contains("provisioning"))
                    {
                        sLogFile = string.Format(@"\\{0}\ldmain\log\provisioning\{1}", ((CyviVia.ManagementSuite.Database.Database)CyviVia.ManagementSuite.Database.DBCache.db).CoreName, targetLogFile);
                    }
                    else
                    {
                        sLogFile = string.Format(@"\\{0}\ldmain\log\{1}", ((CyviVia.ManagementSuite.Database.Database)CyviVia.ManagementSuite.Database.DBCache.db).CoreName, targetLogFile);
                    }
                }
                else
                {
                    if (targetLogFile.Contains("provisioning"))
                    {
                        sLogFile = Path.Combine(AssemblyTools.AssemblyDirectory + @"\log\provisioning", targetLogFile);
                    }
                    else
                    {
                        sLogFile = Path.Combine(AssemblyTools.AssemblyDirectory + @"\log", targetLogFile);
                    }
                }

                string sAgentLog = string.Empty;
                // A missing file returns an empty string rather than an error, the same result as
                // a read failure.
                if (!File.Exists(sLogFile))
                {
                    return string.Empty;
                }

                using (StreamReader sr = new StreamReader(sLogFile))
                {
                    sAgentLog = sr.ReadToEnd();
                    sr.Close();
                }

                return sAgentLog;
            }
            catch (Exception ex)
            {
                RollingLog.Log("CoreApi.GetCoreLog: Got an exception getting core log, exception was: [{0}]", ex.Message);
            }

            return string.Empty;
        }
    
        /// <summary>
        /// Finds the client policy XML for a task in the core's ClientPolicies share and returns
        /// its text.
        /// </summary>
        public static string GetClientPolicy(int iTaskId)
        {
            string clientPolicy = string.Empty;

            try
            {
                // bail on invalid task id's
                if (iTaskId <= 0)
                {
                    return string.Empty;
                }

                string policyFolder = string.Format(@"\\{0}\ldmain\cyvivia\files\ClientPolicies", ((Database)DBCache.db).CoreName);

                // Only the top folder is searched; the "CP.{id}.*" pattern keeps other tasks out,
                // e.g. task 12 does not match CP.123.xml.
                IEnumerable<string> policyFiles = Directory.EnumerateFiles(policyFolder, String.Format("CP.{0}.*", iTaskId), SearchOption.TopDirectoryOnly);
                if (policyFiles.Count() > 0)
                {
                    // The first file that ends in ".xml" (case-sensitive) is taken, so with
                    // several policy files for one task the enumeration order decides.
                    string filePath = policyFiles.FirstOrDefault(pf => pf.Contains(string.Format("CP.{0}.", iTaskId)) && pf.EndsWith(".xml"));
                    // Matching files exist but none ends in ".xml", so no policy is returned.
                    if (filePath == null)
                    {
                        // file not found
                        return string.Empty;
                    }

                    clientPolicy = System.IO.File.ReadAllText(filePath);
                }
            }
            catch (System.Exception ex)
            {
                RollingLog.Log("CoreApi.GetClientPolicy: Got an exception getting client policy, exception was: [{0}]", ex.Message);
            }

            return clientPolicy;
        }

        /// <summary>
        /// Gives the CoreServer value from the default client connectivity behavior, or the core
        /// FQDN when none can be read.
        /// </summary>
        public static string CoreAddressFromDefaultClientConnectivity
        {
            get
            {
                string retVal = ((Database)DBCache.db).CoreFQDN;
                try
                {
                    // Reads BehaviorXML from the default AgentBehavior row of the type filtered
                    // here; a missing row throws when indexed and falls back to the FQDN.
                    string sbehavior = "select BehaviorXML from AgentBehavior WITH(NOLOCK) where IsDefault=1 and BehaviorType=24";
                    DataRow row = ((Database)CyviVia.ManagementSuite.Database.DBCache.db).ExecuteRow(sbehavior);
                    XmlDocument xmldoc = new XmlDocument();
                    String behaviorxml = row[0].ToString();

                    xmldoc.LoadXml(behaviorxml);
                    XmlNodeList pairs = xmldoc.SelectNodes("ClientConnectivityBehavior/pairs/p");
                    // Each p element holds a key node followed by a value node; the first key
                    // equal to "CoreServer" wins and ends the loop.
                    foreach (XmlNode pair in pairs)
                    {
                        if (pair.ChildNodes[0].InnerText == "CoreServer")
                        {
                            retVal = pair.ChildNodes[1].InnerText;
                            break;
                        }
                    }
                }
                catch (Exception x)
                {
                    // A failed query, parse or node lookup keeps the FQDN set before the try, and
                    // both the error and that fallback are logged.
                    CyviVia.ManagementSuite.Database.RollingLog.Log("CoreAddressFromDefaultClientConnectivity: exception - {0}", x);
                    CyviVia.ManagementSuite.Database.RollingLog.Log("CoreAddressFromDefaultClientConnectivity: return FQDN - {0}", ((Database)CyviVia.ManagementSuite.Database.DBCache.db).CoreFQDN);
                }
                return retVal;
            }
        }

        /// <summary>
        /// Public static delegate fields, run again on each call, so they read the current
        /// DBCache.db values; a caller can assign replacements, and delegates such as
        /// CoreVersionMajor or GetCoreCyviViaFilesUNCPath then call the replacement.
        /// </summary>
        public static System.Func<VersionInfo> CoreVersion = () => Conversion.SafeVersionInfoFromString(((Database)DBCache.db).CoreVersion);
        public static System.Func<int> CoreVersionMajor = () => CoreVersion().Major;
        public static System.Func<int> CoreVersionMinor = () => CoreVersion().Minor;
        public static System.Func<int> CoreVersionSubMajor = () => CoreVersion().SubMajor;
        public static System.Func<int> CoreVersionSubMinor = () => CoreVersion().SubMinor;
        public static System.Func<string> GetCoreLDMainUNCPath = () => string.Format("\\\\{0}\\ldmain", ((Database)CyviVia.ManagementSuite.Database.DBCache.db).CoreName);
        public static System.Func<string> GetCoreCyviViaFilesUNCPath = () => Path.Combine(GetCoreLDMainUNCPath(), "cyvivia\\files");
        public static System.Func<string> GetCoreCyviViaFilesHTTPSPath = () => string.Format("https://{0}/cyvivia/files", ((Database)CyviVia.ManagementSuite.Database.DBCache.db).CoreName);
        public static System.Func<string> GetCoreSWDWinUIResourcesPath = () => string.Format("{0}\\resources\\softwaredistribution", CyviVia.ManagementSuite.SoftwareDistribution.Business.AssemblyTools.AssemblyDirectory);
        public static System.Func<string> GetCoreCyviViaFilesHTTPSFQDNPath = () => string.Format("https://{0}/cyvivia/files", ((Database)CyviVia.ManagementSuite.Database.DBCache.db).CoreFQDN);
        /// <summary>
        /// Reads the connectivity behavior from the database every time it is invoked, because it
        /// goes through the CoreAddressFromDefaultClientConnectivity property.
        /// </summary>
        public static System.Func<string> GetCoreAddressPath = () => string.Format("https://{0}/cyvivia/files", CoreAddressFromDefaultClientConnectivity);

        public static bool IsCoreSpecifiedVersionOrLater(int major, int minor, int subMajor, int subMinor)
        {
            VersionInfo versionInfo = CoreVersion();

            // If major is greater than, then, this version is newer
            if (versionInfo.Major > major)
            {
                return true;
            }

            // Otherwise, if major is identical, but, minor is greater than, then, this version is newer
            if (versionInfo.Major == major && versionInfo.Minor > minor)
            {
                return true;
            }

            // Finally, if the majors and minors are identical, compare the submajor and then the subminor
            if (versionInfo.Major == major && versionInfo.Minor == minor &&
                (versionInfo.SubMajor > subMajor || (versionInfo.SubMajor == subMajor && versionInfo.SubMinor >= subMinor)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Lists the teams the console user belongs to, optionally with the public scope entry,
        /// sorted by team id.
        /// </summary>
        public static List<RESTfulTeamInformation> GetConsoleUserTeamInformation(int iConsoleUser, bool bIncludePublic = true)
        {
            // Bail if invalid console user
            if (iConsoleUser <= 0)
            {
                return new List<RESTfulTeamInformation>();
            }

            try
            {
                IEnumerable<RESTfulTeamInformation> theTeams;

                {
                    // Get all the teams of which the console user is a member
                    IEnumerable<IEnumerable<RESTfulTeamInformation>> teams = new List<IEnumerable<RESTfulTeamInformation>>()
                    {
                        DBConsoleUser.GetMyTeams(iConsoleUser).Select(user => new RESTfulTeamInformation()
                        {
                            TeamName = user.UserName,
                            TeamId = (int)user.ID
                        })
                    };

                    // The sequence stays lazy; GetMyTeams results are only enumerated by the
                    // ToList at the end, which is still inside the try.
                    theTeams = teams.SelectMany(team => team);
                }

                // If we are to include console user ID 1, which is anonymous public scope
                if (bIncludePublic == true)
                {
                    // Also, add the VERY FIRST "team", which is the public scope (console user id 1)
                    string sSql = "select UserName as Name, ConsoleUser_idn as ID from ConsoleUser WITH(NOLOCK) where ConsoleUser_Idn = ?";
                    // Console user 1 stands for the public scope, so its name and id are appended
                    // as one more team.
                    DataRow row = ((Database)CyviVia.ManagementSuite.Database.DBCache.db).ExecuteRowP(sSql, 1);

                    theTeams = theTeams.Concat(new RESTfulTeamInformation[]
                    {
                        new RESTfulTeamInformation()
                        {
                            TeamName = row.GetString("Name"),
                            TeamId = row.GetInt("ID")
                        }
                    });
                }

                // Sorting by TeamId puts the public entry, id 1, ahead of any team with a larger
                // id.
                return theTeams.OrderBy(team => team.TeamId).ToList();
            }
            catch (Exception ex)
            {
                RollingLog.Log("CoreApi.GetConsoleUserTeamInformation: Got an exception trying to get team information for console user: [{0}], exception was: [{1}]", iConsoleUser, ex.Message);
            }

            return new List<RESTfulTeamInformation>();
        }

        public static string GetCoreLDMainPathFromRegistry()
        {
            try
            {
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\CyviVia\ManagementSuite\Setup"))
                {
                    if (key != null)
                    {
                        // The "as" cast gives null when LdmainPath is missing or not a string,
                        // while a missing Setup key gives string.Empty.
                        return key.GetValue("LdmainPath") as string;
                    }
                }

                return string.Empty;
            }
            catch (Exception ex)
            {
                RollingLog.Log("An exception occured getting LDMain path ({0})", ex.ToString());
                return string.Empty;
            }
        }

        /// <summary>
        /// Same query as the email variant, but computers without an email address are kept.
        /// </summary>
        public static List<ComputerSummary> GetComputerSummaries(List<int> excludedIdns = null)
        {
            return GetComputerSummariesMustHaveEmailAddresses(excludedIdns, false);
        }

        public static List<ComputerSummary> GetComputerSummariesMustHaveEmailAddresses(List<int> excludedIdns = null, bool bMustHaveEmail = true)
        {
            try
            {
                // The email filter is added to the LDAPUserAttrV join condition; because the join
                // is inner, computers without a matching row are dropped either way.
                string thatEmailAddressClause = bMustHaveEmail ? " and lua.EmailAddr <> '' and lua.EmailAddr is not NULL" : string.Empty;
                string query =
                    "select c.Computer_Idn as ID, " +
                           "c.DisplayName as Name, " +
                           "c.PrimaryOwner as UserName, " +
                           "c.ComputerLocation as Location, " +
                           "t.Address as IPAddress, " +
                           "t.HostName as HostName, " +
                           "lua.EmailAddr as EmailAddress " +

                    "from Computer c with (nolock) " +
                        "inner join TCP t on c.Computer_Idn = t.Computer_Idn " +
                        "inner join LDAPUserAttrV lua with (nolock) on c.Computer_Idn = lua.Computer_Idn" + thatEmailAddressClause +
                        ChartHelper.GetComputerScopeClause("c");

                var summaries = ((Database)CyviVia.ManagementSuite.Database.DBCache.db).ExecuteDataTable(query)
                                                .AsEnumerable()
                                                .Where(row => excludedIdns == null || !excludedIdns.Contains(row.GetInt("ID")))
                                                .Select(row => new ComputerSummary()
                                                {
                                                    ID = row.GetInt("ID"),
                                                    DisplayName = row.GetString("Name"),
                                                    UserName = row.GetString("UserName"),
                                                    IPAddress = row.GetString("IPAddress"),
                                                    HostName = row.GetString("HostName"),
                                                    Location = row.GetString("Location"),
                                                    EmailAddress = row.GetString("EmailAddress"),
                                                })
                                                .ToList();

                return summaries.OrderBy(sum => sum.ID).ToList();
            }
            catch (Exception ex)
            {
                // Any failure is logged with its stack trace and produces an empty list.
                ex.LogExceptionWithStackAndPrefix("CoreApi.GetComputerSummariesMustHaveEmailAddresses: Failed trying to get computer summaries, failure was:");
                return new List<ComputerSummary>();
            }
        }
    }
}
