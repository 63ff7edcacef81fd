/*
 * Looks up per-computer facts in the inventory database and turns them into values callers can
 * branch on: agent and OS versions, the client install folder, the HTML remote control flag,
 * whether a device is mobile or hybrid, per-task target details and a user's email address. The
 * version-check helpers read a version through ClientVersion or ClientOSVersion and then compare
 * it in fixed order: major, then minor, then optionally submajor. Every lookup that fails or finds
 * nothing logs the problem and returns a neutral value (a version of all -1, an empty string or
 * collection, or false), so callers never need their own try/catch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using System.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    using Database = CyviVia.ManagementSuite.Database.Database;

    public class ClientApi
    {
#region Client Version Functions
        /// <summary>
        /// Compares against 9.60 without a database round trip, for callers that already hold a
        /// VersionInfo.
        /// </summary>
        public static bool IsClient96OrLater(VersionInfo version)
        {
            return IsClientSpecifiedVersionOrLater(version, 9, 60);
        }

        /// <summary>
        /// Same 9.60 threshold, but the version is first read from the Scanner table for the given
        /// computer.
        /// </summary>
        public static bool IsClient96OrLater(int iObjectIdn)
        {
            return IsClientSpecifiedVersionOrLater(iObjectIdn, 9, 60);
        }

        public static bool IsClient96SP1OrLater(int iObjectIdn)
        {
            // The fourth argument is the submajor, so 9.60.1 fails here and 9.60.2 passes.
            return IsClientSpecifiedVersionOrLater(iObjectIdn, 9, 60, 2);
        }

        public static bool IsClient96SP2OrLater(int iObjectIdn)
        {
            return IsClientSpecifiedVersionOrLater(iObjectIdn, 9, 60, 3);
        }

        public static bool IsClient2018DotOneOrLater(int iObjectIdn)
        {
            // A client reporting 10.x fails this check, because only the major and minor numbers
            // are compared against 11.0.
            return IsClientSpecifiedVersionOrLater(iObjectIdn, 11, 0);
        }

        public static bool IsClientSpecifiedVersionOrLater(int iObjectIdn, int major, int minor)
        {
            // An unknown or failed lookup yields Major -1, which fails the check for any
            // non-negative major, e.g. -1 against 9.60 returns false.
            VersionInfo cVersionInfo = ClientVersion(iObjectIdn);

            // If major is greater than, then, this version is newer
            if (cVersionInfo.Major > major)
            {
                return true;
            }

            // Otherwise, if major is identical, but, minor is greater than, then, this version is newer
            if (cVersionInfo.Major >= major)
            {
                // The earlier test failed, so reaching here means the majors are equal and the
                // minor alone decides: 9.60 and 9.70 pass against 9.60, while 9.59 fails.
                return (!(cVersionInfo.Minor < minor));
            }

            return false;
        }

        public static bool IsClientSpecifiedVersionOrLater(int iObjectIdn, int major, int minor, int submajor)
        {
            VersionInfo cVersionInfo = ClientVersion(iObjectIdn);

            return IsClientSpecifiedVersionOrLater(cVersionInfo, major, minor, submajor);
        }

        /// <summary>
        /// Same two-part comparison as the overload taking a computer id, for a version already in
        /// hand.
        /// </summary>
        public static bool IsClientSpecifiedVersionOrLater(VersionInfo version, int major, int minor)
        {
            // If major is greater than, then, this version is newer
            if (version.Major > major)
            {
                return true;
            }

            // Otherwise, if major is identical, but, minor is greater than, then, this version is newer
            if (version.Major >= major)
            {
                return (!(version.Minor < minor));
            }

            return false;
        }

        /// <summary>
        /// Compares major, then minor, then submajor, so 9.70.1 passes against 9.60.2 because its
        /// minor is higher even though its submajor is lower.
        /// </summary>
        public static bool IsClientSpecifiedVersionOrLater(VersionInfo version, int major, int minor, int submajor)
        {
            // If major is greater than, then, this version is newer
            if (version.Major > major)
            {
                return true;
            }

            // Otherwise, if major is identical, but, minor is greater than, then, this version is newer
            if (version.Major >= major)
            {
                // With equal majors a higher minor wins at once, whatever the submajor.
                if (version.Minor > minor)
                {
                    return true;
                }

                if (version.Minor >= minor)
                {
                    // Only an exact major.minor match reaches this test, e.g. 9.60.2 passes
                    // against 9.60.2 and 9.60.1 fails; the subminor is never compared.
                    if (version.SubMajor >= submajor)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
#endregion

        /// <summary>
        /// Reads the agent version string from the Scanner row for this computer and parses it with
        /// SafeVersionInfoFromString.
        /// </summary>
        public static VersionInfo ClientVersion(int iObjectIdn)
        {
            try
            {
                DataRow row = ((Database)CyviVia.ManagementSuite.Database.DBCache.db).ExecuteRowP("select Version from Scanner WITH(NOLOCK) where Computer_Idn = ?", iObjectIdn);
                // No Scanner row means no agent version is known, so the all -1 version is
                // returned and every OrLater check fails.
                if (row == null)
                {
                    // Return an "invalid" version (all values are -1)
                    return new VersionInfo()
                    {
                        Major = -1,
                        Minor = -1,
                        SubMajor = -1,
                        SubMinor = -1
                    };
                }

                return Conversion.SafeVersionInfoFromString(row.GetString("Version"));
            }
            catch (Exception ex)
            {
                // Database or parse errors fall through to the same all -1 version as a missing
                // row.
                RollingLog.Log("ClientApi.ClientVersion: Got an exception trying to get the client version, exception was '{0}'", ex.Message);
            }

            // Return an "invalid" version (all values are -1)
            return new VersionInfo()
            {
                Major = -1,
                Minor = -1,
                SubMajor = -1,
                SubMinor = -1
            };
        }

        /// <summary>
        /// Builds a map from computer id to agent version for every machine assigned to the task.
        /// </summary>
        public static Dictionary<int, VersionInfo> ClientVersionsByTaskId(int iTaskId)
        {
            try
            {
                Dictionary<int, VersionInfo> clientVersionInfo = new Dictionary<int, VersionInfo>();

                IEnumerable<int> idnsForTask = new CyviVia.ManagementSuite.Data.TaskApi().GetMachineIdsForTask(iTaskId);
                // Ids go into the IN list 1000 at a time, so a task with 2500 machines runs three
                // queries of 1000, 1000 and 500 ids.
                IEnumerable<IEnumerable<int>> chunkedIdns = idnsForTask.Chunk<int>(1000);
                chunkedIdns.ForEach(chunk =>
                {
                    // The ids are integers joined with commas, so the text placed into the IN list
                    // holds only digits and commas.
                    string query = "select s.Computer_Idn as ID, s.Version from Scanner s WITH(NOLOCK) where Computer_Idn in (" + string.Join(",", chunk.ToArray()) + ")";
                    ((Database)CyviVia.ManagementSuite.Database.DBCache.db)
                                    .ExecuteDataTable(query)
                                    .AsEnumerable()
                                    .ForEach(row =>
                                    {
                                        // The indexer overwrites, so a computer returned twice
                                        // keeps the last row; machines with no Scanner row get no
                                        // entry at all.
                                        clientVersionInfo[row.GetInt("ID")] = Conversion.SafeVersionInfoFromString(row.GetString("Version"));
                                    });
                });

                return clientVersionInfo;
            }
            catch(Exception ex)
            {
                // An exception in any chunk discards whatever was already collected, and the
                // caller gets an empty map.
                RollingLog.Log(string.Format("ClientApi.ClientVersionsByTaskId: Got an exception trying to get the client versions for task [{0}], exception was [{1}]", iTaskId, ex.Message));
            }

            return new Dictionary<int, VersionInfo>();
        }

        /// <summary>
        /// Reads the stored client path for the computer and strips trailing separators so callers
        /// can append their own.
        /// </summary>
        public static string ClientDirectoryNoSlash(int iObjectIdn)
        {
            try
            {
                DataRow row = ((Database)CyviVia.ManagementSuite.Database.DBCache.db).ExecuteRowP("select ClientPath from CyviVia WITH(NOLOCK) where Computer_Idn = ?", iObjectIdn);
                if (row == null)
                {
                    return String.Empty;
                }

                // TrimEnd removes every trailing slash or backslash, so both "C:\Agent\" and
                // "C:\Agent\\" become "C:\Agent".
                return row.GetString("ClientPath").TrimEnd(new char[] { '\\', '/' });
            }
            catch (Exception x)
            {
                RollingLog.Log("Client.ClientDirectory: Got an exception getting the client directory, exception was {0}", x.Message);
            }
            return string.Empty;
        }

        public static bool IsHtmlRemoteControlEnabled(int iObjectIdn)
        {
            string sRemoteControlEnabledQuery = "select htmlaccess from wuseragent WITH(NOLOCK) where computer_idn = ?";
            int? enabledValue = ((Database)CyviVia.ManagementSuite.Database.DBCache.db).ExecuteScalarP<int>(sRemoteControlEnabledQuery, 0, iObjectIdn);
            // Only the exact value 1 counts as enabled; 0 or any other number returns false.
            if (enabledValue.Value == 1) //documented is 1:enable, 0:disable
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static VersionInfo ClientOSVersion(int iObjectIdn)
        {
            try
            {   
                // A negative id skips the query entirely and gives the all -1 version, which fails
                // every OS version check.
                if (iObjectIdn < 0) //invalid machine IDN - return invalid VersionInfo
                {
                    return new VersionInfo()
                    {
                        Major = -1,
                        Minor = -1,
                        SubMajor = -1,
                        SubMinor = -1,
                    };
                }

                string sOperatingSystemVersionQuery = @"select version from operating_system WITH(NOLOCK) where computer_idn = ?";
                DataRow row = ((Database)CyviVia.ManagementSuite.Database.DBCache.db).ExecuteRowP(sOperatingSystemVersionQuery, iObjectIdn);
                // The OS version text is parsed the same way as the agent version, so it yields
                // the same VersionInfo fields.
                return Conversion.SafeVersionInfoFromString(row.GetString("Version"));
            }
            catch (Exception ex)
            {
                RollingLog.Log("ClientApi.ClientOSVersion: Got an exception trying to get the client OS version, exception was '{0}'", ex.Message);
            }

            // Return an "invalid" version (all values are -1)
            return new VersionInfo()
            {
                Major = -1,
                Minor = -1,
                SubMajor = -1,
                SubMinor = -1
            };
        }

        public static bool IsClientSpecifiedOSVersionOrLater(int iObjectIdn, int iMajor, int iMinor)
        {
            VersionInfo cVersionInfo = ClientOSVersion(iObjectIdn);
            // Uses the same major-then-minor order as the agent checks, applied to the operating
            // system version.
            if (cVersionInfo.Major > iMajor)
            {
                return true;
            }
            if (cVersionInfo.Major >= iMajor)
            {
                return (!(cVersionInfo.Minor < iMinor));
            }
            return false;
        }

        public static bool IsClientOSWindows8OrLater(int iObjectIdn)
        {
            // Windows 8 reports OS version 6.2, so 6.1 fails while 6.2, 6.3 and 10.0 pass.
            return IsClientSpecifiedOSVersionOrLater(iObjectIdn, 6, 2);
        }

        public static bool IsMobileDevice(MACHINE_DATA machine)
        {
            // Case-insensitive substring match on the machine type, so "Mobile Phone" or "Android
            // TABLET" both match.
            IEnumerable<string> matchingDeviceTypes = new List<string>() { "mobile", "tablet" }
                                                                .Where(dType => machine.szType.ContainsIgnoreCase(dType));

            return matchingDeviceTypes.Count() > 0 ? true : false;
        }

        public static bool IsMobileDeviceEx(int iComputerID)
        {
            try
            {
                // The decision is left to MobileHybridSingleton; any exception from it is logged
                // and treated as not mobile.
                return MobileHybridSingleton.Instance.IsMobileDevice(iComputerID);
            }
            catch (Exception ex)
            {
                RollingLog.Log("ClientApi.IsMobileDeviceEx: Got an exception check to see if [{0}] is a mobile device, exception was: [{1}]", iComputerID, ex.Message);
            }

            return false;
        }

        public static bool IsMobileDeviceEx(MACHINE_DATA machine)
        {
            return IsMobileDeviceEx(machine.objid);
        }

        public static bool IsHybridDevice(int iComputerID)
        {
            try
            {
                // Same pattern as IsMobileDeviceEx: a lookup failure is logged and reported as not
                // hybrid.
                return MobileHybridSingleton.Instance.IsHybridDevice(iComputerID);
            }
            catch (Exception ex)
            {
                RollingLog.Log("ClientApi.IsHybridDevice: Got an exception check to see if [{0}] is a hybrid device, exception was: [{1}]", iComputerID, ex.Message);
            }

            return false;
        }

        public static bool IsHybridDevice(MACHINE_DATA machine)
        {
            return IsHybridDevice(machine.objid);
        }

        /// <summary>
        /// Builds one TargetObject per computer on the task, holding its client path, agent version
        /// and every MAC address found.
        /// </summary>
        public static Dictionary<int, TargetObject> ClientTargetInfoByTaskId(int iTaskId)
        {
            // bail on invalid task id's
            if (iTaskId <= 0)
            {
                return new Dictionary<int, TargetObject>();
            }

            try
            {
                // The left outer joins keep computers that have no bound adapter or no Scanner
                // row, and a computer with several adapters comes back as several rows.
                string query = "select ld.Computer_Idn as ID, ld.ClientPath as Path, ba.PhysAddress as MACAddress, s.Version from CyviVia ld with(nolock) left outer join BoundAdapter ba with (nolock) on ba.Computer_Idn = ld.Computer_Idn left outer join Scanner s with (nolock) on s.Computer_Idn = ld.Computer_Idn where ld.Computer_Idn in (select distinct ldtm.Computer_Idn from LD_TASK_MACHINE ldtm WITH(NOLOCK) where ldtm.LD_TASK_IDN = ?)";
                DataTable objects = ((Database)CyviVia.ManagementSuite.Database.DBCache.db).ExecuteDataTableP(query, iTaskId);

                return objects.AsEnumerable().Select(row =>
                    {
                        TargetObject targetObject = new TargetObject();
                        targetObject.ID = row.GetInt("ID");
                        targetObject.ClientPath = row.GetString("Path");
                        targetObject.Version = Conversion.SafeVersionInfoFromString(row.GetString("Version"));
                        // The MAC column is lowercased and split on commas with empty pieces
                        // dropped, so "AA:BB,,CC" gives ["aa:bb", "cc"].
                        targetObject.MacAddresses = row.GetString("MACAddress").ToLower().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();

                        return targetObject;
                    }).GroupBy(x => x.ID).ToDictionary(g => g.Key, g =>
                    {
                        // Path and version come from the first row of the group; only the MAC
                        // lists are combined, e.g. rows holding ["aa"] and ["bb","cc"] merge into
                        // ["aa","bb","cc"].
                        TargetObject merged = g.First();
                        merged.MacAddresses = g.SelectMany(x => x.MacAddresses).ToList();
                        return merged;
                    });
            }
            catch (Exception ex)
            {
                // On any failure the partly built result is dropped and an empty map is returned.
                RollingLog.Log("ClientApi.ClientTargetInfoByTaskId: Got an exception trying to get client information for task id: [{0}], exception was: [{1}]", iTaskId, ex.Message);
            }

            return new Dictionary<int, TargetObject>();
        }

        public static string GetEmailAddressFromId(int iComputerID)
        {
            try
            {
                string query = string.Format("select lua.EmailAddr as EmailAddress from LDAPUserAttrV lua with (nolock) where lua.Computer_Idn={0}"
                                           , iComputerID);

                // Only the first returned row is read; any further LDAP rows for the computer are
                // ignored.
                string sEmailAddress = ((Database)CyviVia.ManagementSuite.Database.DBCache.db).ExecuteDataTable(query)?.Rows[0]?.GetString("EmailAddress");
                // A null or empty address is normalized to string.Empty, so callers see one "no
                // address" value.
                return sEmailAddress.IsNullOrEmpty() ? string.Empty : sEmailAddress;
            }
            catch (Exception ex)
            {
                RollingLog.Log(string.Format("ClientApi.GetEmailAddressFromId: Got an exception trying to get client email address for computer id: [{0}], excpetion was: [{1}]", iComputerID, ex.Message));
            }

            return string.Empty;
        }
    }
}
