/*
 * Exposes the MBSDK routes of a Web API service that list vulnerability definitions, maintain
 * custom vulnerability groups, toggle autofix, and create scan, repair, software distribution and
 * agent-push tasks for managed devices. Script-based actions write an .ini script into the Scripts
 * folder under DB.SetupPath and then call ScheduleScript. ScheduleScript creates the task,
 * classifies the target text through GetTargetType as a saved query, a filter clause or an XML
 * device list, adds the matching machines and sets start time and recurrence. Listing actions turn
 * comma-separated type, status and severity text into codes with the private parsers, query the
 * library or the database, and copy each row into the nested structs returned to the caller.
 * Actions that touch the database directly use the shared connection in DBCache.db, and most of
 * them catch exceptions, log them through RollingLog and report failure through return codes or
 * strings rather than throwing.
 */
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.SoftwareDistribution.Business;
using CyviVia.SWD.Package.Data;
using Microsoft.Owin;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Http;
using System.Xml;
using System.Xml.Serialization;
using Task = CyviVia.ManagementSuite.Data.Task;
using Package = CyviVia.ManagementSuite.SoftwareDistribution.Business.Package;

namespace PatchApi.Controllers
{
    /// <summary>
    /// The Authorize attribute makes Web API turn away unauthenticated requests for every action
    /// below before any of this code runs; DBCache.db.IDal.UserID is then used throughout as the
    /// console user who owns the tasks and packages created here.
    /// </summary>
    [Authorize]
    public class MBSDKController : ApiController
    {
        public const string TASK_GROUP_NAME = "MBSDK";

        /// <summary>
        /// Column list for queries that give the vulnerability table the alias v;
        /// GetMachineVulnerabilities places it before cv.* and the patch columns, and the row
        /// reading there finds these values by column name, so renaming or dropping a column here
        /// leaves the matching struct field null or at its default.
        /// </summary>
        public static string ColumnsToGet =>
            "v.Vulnerability_Idn, v.CVE_ID, v.Vul_ID, v.Revision, v.PublishDate, v.Title, v.Description, v.Lang, v.MoreInfoURL, v.FAQURL, v.Severity, v.Vendor, v.Status, v.Type, v.AutoFix, v.LastSerialized, v.CanRunSilent, v.Fixable";

        #region Helpers
        #region SQL Query Helpers
        /// <summary>
        /// Gives null when the result has no column of that name, so a query that leaves a column
        /// out yields a null field instead of an ArgumentException; otherwise it gives the value's
        /// text, trimmed.
        /// </summary>
        private string GetOptionalRowValue(DataRow row, string name)
        {
            if (!row.Table.Columns.Contains(name)) return null;

            // A database NULL arrives as DBNull.Value, not null, so it passes this test and comes
            // back as an empty string from DBNull's ToString.
            if (row[name] == null) return null;

            return row[name].ToString().Trim();
        } // private string GetOptionalRowValue(DataRow row, string name)
        #endregion
        /// <summary>
        /// Turns the numeric Fixable column into the label sent to callers: 0 to 3 have names, e.g.
        /// 2 gives SomeFixable, and any other value, negative or above 3, gives Unknown.
        /// </summary>
        private string GetFixable(int val)
        {
            switch(val)
            {
                case 0: return "NoPatches";
                case 1: return "NotFixable";
                case 2: return "SomeFixable";
                case 3: return "AllFixable";
                default: return "Unknown";
            }
        } // private string GetFixable(int val)

        /// <summary>
        /// Turns the CanRunSilent code into text; 1 and 2 both give No, and 3 as well as anything
        /// outside 0 to 4 gives Unknown, so callers cannot tell those codes apart from the result.
        /// </summary>
        private string GetRunSilent(int canRunSilent)
        {
            switch(canRunSilent)
            {
                case 0: return "NoPatches";
                case 1: return "No";
                case 2: return "No";
                case 3: return "Unknown";
                case 4: return "Yes";
                default: return "Unknown";
            }
        } // private string GetRunSilent(int canRunSilent)

        /// <summary>
        /// Inverse of GetSeverity for codes 0 to 6, except that 5 is spelled Not Applicable here
        /// while GetSeverity accepts NA; codes above 6 yield PARSEERROR. The parameter is unsigned,
        /// so callers convert with Convert.ToUInt32, which throws for a negative stored value.
        /// </summary>
        private string GetSeverityStringFromInt(uint severity)
        {
            switch (severity)
            {
                case 0: return "ServicePack";
                case 1: return "Critical";
                case 2: return "High";
                case 3: return "Medium";
                case 4: return "Low";
                case 5: return "Not Applicable";
                case 6: return "Unknown";
                default: return "PARSEERROR";
            } // switch
        } // private string GetSeverityStringFromInt(uint severity)

        /// <summary>
        /// Turns one severity word into its code. Numeric text is returned as written, so "9" gives
        /// 9 even though no name maps there; otherwise the word is matched case-insensitively, e.g.
        /// "High" fails the conversion and returns 2. Text containing ALL anywhere, and any word
        /// not listed, gives 100, which GetSeverities reads as every severity.
        /// </summary>
        private int GetSeverity(string severity)
        {
            try
            {
                // Convert.ToInt32 throws FormatException for words and for an empty string, and
                // OverflowException for numbers outside int; both land in the catch below.
                return Convert.ToInt32(severity);
            }
            catch
            {
                // Contains rather than Equals, so "All", "ALL_TYPES" or "allow" all count as every
                // severity.
                if (severity.ToUpper().Contains("ALL"))
                    return 100;
                if (severity.ToUpper().Equals("UNKNOWN"))
                    return 6;
                if (severity.ToUpper().Equals("NA"))
                    return 5;
                if (severity.ToUpper().Equals("LOW"))
                    return 4;
                if (severity.ToUpper().Equals("MEDIUM"))
                    return 3;
                if (severity.ToUpper().Equals("HIGH"))
                    return 2;
                if (severity.ToUpper().Equals("CRITICAL"))
                    return 1;
                if (severity.ToUpper().Equals("SERVICEPACK"))
                    return 0;
            }
            // Reached when the text is neither a number nor a known name, e.g. "Severe" or "" give
            // 100, so an unrecognised word widens the filter to every severity instead of
            // excluding items.
            return 100;
        } // private int GetSeverity(string severity)

        /// <summary>
        /// Splits a comma-separated list into severity codes held as boxed ints, which callers test
        /// with Contains(SeverityCode) by value. "High, critical" gives [2, 1]; "Low,All" gives 4
        /// followed by 0 through 6, duplicates kept and harmless for Contains. Empty or blank text
        /// gives an empty list, which would make the callers' severity test reject every item, so
        /// both callers substitute ALL first.
        /// </summary>
        private ArrayList GetSeverities(string severities)
        {
            ArrayList retVal = new ArrayList();
            RollingLog.Log("GetSeverities", new object[] { });

            try
            {
                // Null input throws here, inside the try, so it is logged and an empty list comes
                // back rather than an exception.
                if(severities.Trim().Length > 0)
                {
                    string[] split = severities.Split(new char[] {
                        ','
                    });

                    foreach(string severity in split)
                    {
                        int val = GetSeverity(severity.Trim());
                        // 100 is GetSeverity's marker for every severity, expanded into the seven
                        // codes 0 through 6 that GetSeverityStringFromInt names.
                        if(val == 100)
                        {
                            retVal.Add(0);
                            retVal.Add(1);
                            retVal.Add(2);
                            retVal.Add(3);
                            retVal.Add(4);
                            retVal.Add(5);
                            retVal.Add(6);
                        }
                        else
                            retVal.Add(val);
                    }
                } // if
            }
            catch(Exception exc)
            {
                RollingLog.Log("Exception in GetSeverities: " + exc.Message, new object[] { });
            }
            RollingLog.Log("GetSeverities found " + retVal.Count + "severities", new object[] { });
            return retVal;
        } // private ArrayList GetSeverities(string severities)

        /// <summary>
        /// Splits a comma-separated status list and maps each trimmed piece through GetVulStatus,
        /// so unknown names become Statuses.All. Unlike GetSeverities there is no try, so null
        /// input throws to the caller; blank input gives an empty list, which GetVulnerabilities
        /// replaces with All.
        /// </summary>
        private ArrayList GetStatuses(string status)
        {
            ArrayList retVal = new ArrayList();

            if(status.Trim().Length > 0)
            {
                string[] split = status.Split(new char[] {
                    ','
                });

                foreach(string stat in split)
                {
                    retVal.Add(GetVulStatus(stat.Trim()));
                } // foreach
            } // if
            return retVal;
        } // private ArrayList GetStatuses(string status)

        /// <summary>
        /// Describes how a task repeats. The four flags are tested in a fixed order and later ones
        /// overwrite earlier ones, so a task flagged both Monthly and Hourly reports Hour. A
        /// recurring task with none of the flags reports an empty string, and a non-recurring task
        /// reports No.
        /// </summary>
        protected string GetRecurring(Task t)
        {
            string retRecurring = "";
            if(t.Recurring)
            {
                if(t.Monthly)
                {
                    retRecurring = "Month";
                }
                if(t.Daily)
                {
                    retRecurring = "Day";
                }
                if(t.Weekly)
                {
                    retRecurring = "Week";
                }
                if(t.Hourly)
                {
                    retRecurring = "Hour";
                }
            } // if
            else
            {
                retRecurring = "No";
            } // else
            return retRecurring;
        } // protected string GetRecurring(Task t)

        /// <summary>
        /// Parses one vulnerability type. Numeric text is cast straight to the enum without
        /// checking that a member has that value, so "42" yields (VulnerabilityType)42; other text
        /// is trimmed and matched case-insensitively, and null, empty or unknown words give ALL.
        /// </summary>
        private VulnerabilityType GetVulType(string type)
        {
            VulnerabilityType retVal = VulnerabilityType.ALL;

            if(type != null && type.Length > 0)
            {
                int trunk;

                try
                {
                    // Conversion is tried first and its exception decides between the numeric and
                    // the named path, so a number too large for int also falls to the name switch
                    // and ends as ALL.
                    trunk = Convert.ToInt32(type);
                    RollingLog.Log("GetVulType: Getting vuln from int " + trunk, new object[] { });
                    retVal = (VulnerabilityType) trunk;
                    return retVal;
                }
                catch
                {
                    RollingLog.Log("GetVulType: Getting vuln from string '" + type.Trim().ToUpper() + "'", new object[] { });
                    switch(type.Trim().ToUpper())
                    {
                        case "AV":
                            return VulnerabilityType.AV;
                        case "ALL":
                            return VulnerabilityType.ALL;
                        case "BLOCKER":
                            return VulnerabilityType.BLOCKER;
                        case "CONFIGURATION":
                            return VulnerabilityType.CONFIGURATION;
                        case "CUSTOM":
                            return VulnerabilityType.CUSTOM;
                        case "DRIVERS":
                            return VulnerabilityType.DRIVERS;
                        case "SOFTWARE":
                            return VulnerabilityType.SOFTWARE;
                        case "SPYWARE":
                            return VulnerabilityType.SPYWARE;
                        case "UPDATE":
                            return VulnerabilityType.UPDATE;
                        case "VULNERABILITY":
                            return VulnerabilityType.VULNERABILITY;
                        default:
                            return VulnerabilityType.ALL;
                    } // switch
                } // catch
            } // if
            return retVal;
        } // private VulnerabilityType GetVulType(string type)

        /// <summary>
        /// Comma-separated form of GetVulType; each trimmed piece becomes an enum value, e.g.
        /// "Spyware, 3" gives SPYWARE and (VulnerabilityType)3. Null input throws, and blank input
        /// gives an empty list, which GetVulnerabilities turns into ALL.
        /// </summary>
        private ArrayList GetTypes(string type)
        {
            ArrayList retVal = new ArrayList();

            if(type.Trim().Length > 0)
            {
                string[] split = type.Split(new char[] {
                    ','
                });

                foreach(string _type in split)
                {
                    retVal.Add(GetVulType(_type.Trim()));
                } // foreach
            } // if
            return retVal;
        } // private ArrayList GetTypes(string type)

        /// <summary>
        /// Turns a comma-separated type list into the integer list used in the SQL IN clause of
        /// ListDownloadedVulnerabilities, e.g. "1, 3" gives "1,3". Every piece goes through
        /// GetVulType and is printed as an int, so the result holds only integer text and commas;
        /// an empty input still produces one piece, the code of ALL, so the result is never empty.
        /// </summary>
        private string GetTypesAsInt(string type)
        {
            string retVal = string.Empty;
            string[] split = type.Split(new char[] {
                ','
            });

            foreach(string _type in split)
            {
                retVal += "," + ((int) GetVulType(_type)).ToString();
            } // foreach
            // The loop puts a comma before every piece, so the first one is removed; ",1,3"
            // becomes "1,3".
            if(retVal.StartsWith(","))
            {
                retVal = retVal.Remove(0, 1);
            }
            return retVal;
        } // private string GetTypesAsInt(string type)

        /// <summary>
        /// Maps one status word, compared case-insensitively but without trimming, to the library's
        /// Statuses; null, empty and unknown words, including ones with surrounding spaces, give
        /// Statuses.All.
        /// </summary>
        private CyviVia.ManagementSuite.PatchBiz.Vulnerability.Statuses GetVulStatus(string status)
        {
            if(status != null && status.Length > 0)
            {
                switch(status.ToUpper())
                {
                    case "ENABLED":
                        return CyviVia.ManagementSuite.PatchBiz.Vulnerability.Statuses.Enabled;
                    case "DISABLED":
                        return CyviVia.ManagementSuite.PatchBiz.Vulnerability.Statuses.Disabled;
                    case "UNASSIGNED":
                        return CyviVia.ManagementSuite.PatchBiz.Vulnerability.Statuses.Unassigned;
                    case "ALL":
                        return CyviVia.ManagementSuite.PatchBiz.Vulnerability.Statuses.All;
                    case "DETECTED":
                        return CyviVia.ManagementSuite.PatchBiz.Vulnerability.Statuses.Detected;
                    case "UNCHANGED":
                        return CyviVia.ManagementSuite.PatchBiz.Vulnerability.Statuses.Unchanged;
                    case "COMPLIANCE":
                        return CyviVia.ManagementSuite.PatchBiz.Vulnerability.Statuses.Compliance;
                    case "ALERT":
                        return CyviVia.ManagementSuite.PatchBiz.Vulnerability.Statuses.Alert;
                    case "NOTCOMPLIANCE":
                        return CyviVia.ManagementSuite.PatchBiz.Vulnerability.Statuses.NotCompliance;
                    default:
                        return CyviVia.ManagementSuite.PatchBiz.Vulnerability.Statuses.All;
                } // switch
            } // if
            return CyviVia.ManagementSuite.PatchBiz.Vulnerability.Statuses.All;
        } // private Vulnerability.Statuses GetVulStatus(string status)

        /// <summary>
        /// Integer form of a status list for the SQL IN clause of ListDownloadedVulnerabilities.
        /// Pieces go to GetVulStatus untrimmed, so the list has to be written without spaces: in
        /// "Enabled, Disabled" the second piece is " Disabled", which maps to All.
        /// </summary>
        private string GetStatusesAsInt(string status)
        {
            string retVal = string.Empty;
            string[] split = status.Split(new char[] {
                ','
            });

            // Each piece adds ",n"; the leading comma is dropped below, as in GetTypesAsInt.
            foreach(string _status in split)
            {
                retVal += "," + ((int) GetVulStatus(_status)).ToString();
            } // foreach
            if(retVal.StartsWith(","))
            {
                retVal = retVal.Remove(0, 1);
            }
            return retVal;
        }
        #endregion

        #region Vulscanner helper methods
        /// <summary>
        /// Summary of one task returned by GetTaskMachineStatus; PackageName and DeliveryMethodName
        /// are filled only for software distribution tasks, ScriptName only for custom jobs, and a
        /// task that cannot be found leaves every field at its default.
        /// </summary>
        public struct ScheduledTask
        {
            public int TaskID;
            public string TaskName;
            public string PackageName;
            public string DeliveryMethodName;
            public string ScriptName;
            public string StartTime;
            public string Status;
            public string Recurring;
            public int AllTargetCount;
            public int CompletedTargetCount;
            public int FailedTargetCount;
        }
        /// <summary>
        /// One target device of a task: its device GUID, its display name, and the status text read
        /// through TargetMachine.
        /// </summary>
        public struct TaskMachineData
        {
            public string GUID;
            public string Name;
            public string Status;
        }
        /// <summary>
        /// GetTaskMachineStatus sets DeviceCount to the length of DeviceData, so callers may use
        /// either.
        /// </summary>
        public struct TaskMachineDataList
        {
            public ScheduledTask TaskInfo;
            public int DeviceCount;
            public TaskMachineData[] DeviceData;
        }
        /// <summary>
        /// Flattened vulnerability returned by the listing actions. Inside this controller the name
        /// hides the library class of the same name, which is why every use of the library type
        /// below is written with its full namespace.
        /// </summary>
        public struct Vulnerability
        {
            public string Name;
            public string ID;
            public string Severity;
            public string Language;
            public string DatePublished;
            public string Repairable;
            public string SilentInstall;
            public string Reboot;
            public bool AutoFix;
            public int SeverityCode;
            public string VulId;
        }
        /// <summary>
        /// Count is set to the array's length by each action that builds it;
        /// ListVulnerabilitiesByCustomFilterAndSeverity may instead return the default value, with
        /// a null array and Count 0.
        /// </summary>
        public struct VulnerabilityList
        {
            public int Count;
            public Vulnerability[] Vulnerability;
        }
        /// <summary>
        /// Chooses the parameter layout in AddTaskConfiguration; LDSM adds the BMC flag from
        /// IsBMCEnabled, any other value uses the update flag.
        /// </summary>
        private enum ProductType
        {
            Unknown = 0,
            DALSALOR = 1,
            LDSM = 2
        } // ProductType

        /// <summary>
        /// Values for ClientConfig.OsType as read in IsBMCEnabled, where only Windows is compared.
        /// </summary>
        private enum OSType
        {
            Unknown = 0,
            Windows = 1,
            Macintosh = 2,
            Linux = 3,
            AIX = 4,
            HPUX = 5
        } // OSType

        /// <summary>
        /// Reports whether a client configuration asks for BMC handling. The row's Settings column
        /// is decoded as UTF-8 XML; the result is true when the first commonsettings element has
        /// specialoptions exactly "bmc only", or when the first component named monitoring has
        /// selected="yes" and the configuration's OsType is Windows. A missing row, a NULL column,
        /// malformed XML or any other exception yields false, with the message written to Trace.
        /// </summary>
        private bool IsBMCEnabled(CyviViaDatabase dataBase, int ClientConfig_Idn)
        {
            bool retVal = false;
            try
            {
                DataRow dr = dataBase.ExecuteRowP("Select Settings, OsType from ClientConfig where ClientConfig_Idn = ?", new object[]
                    {
                        ClientConfig_Idn
                    });

                // Both columns must be present before the casts below, since casting DBNull.Value
                // to byte[] or to the enum would throw.
                if (dr != null && dr["Settings"] != DBNull.Value && dr["OsType"] != DBNull.Value)
                {
                    OSType os = (OSType)dr["OsType"];

                    string data = Encoding.UTF8.GetString((byte[])dr["Settings"]).Trim();
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(data);

                    XmlNode item;
                    bool fBMCOnly = false;
                    // Only the first commonsettings element counts; a specialoptions value
                    // differing in case or spacing from "bmc only" leaves fBMCOnly false.
                    XmlNodeList list = doc.GetElementsByTagName("commonsettings");

                    if (list != null && list.Count > 0)
                    {
                        item = list.Item(0).Attributes.GetNamedItem("specialoptions");

                        if (item != null)
                            fBMCOnly = (item.Value == "bmc only");
                    }

                    bool fMon = false;

                    list = doc.GetElementsByTagName("component");

                    // The loop stops at the first component named monitoring, selected or not, so
                    // later components of that name are never read.
                    foreach (XmlNode node in list)
                    {
                        item = node.Attributes.GetNamedItem("name");

                        if (item != null && item.Value == "monitoring")
                        {
                            // A monitoring component without a selected attribute leaves item null
                            // here, and the exception on item.Value is caught below, returning
                            // false.
                            item = node.Attributes.GetNamedItem("selected");

                            if (item.Value == "yes")
                            {
                                fMon = true;
                                break;
                            }
                            break;
                        }
                    }

                    // Example: specialoptions "bmc only" on a non-Windows configuration gives
                    // true; monitoring selected on a configuration whose OsType is 2 (Macintosh)
                    // gives false.
                    retVal = fBMCOnly || (fMon && OSType.Windows == os);
                }
            }
            catch(Exception exc) 
            {
                Trace.WriteLine("IsBMCEnabled: " + exc.Message);
            } // catch
            return retVal;
        } // bool IsBMCEnabled(CyviViaDatabase dataBase, int ClientConfig_Idn)

        /// <summary>
        /// Stores a task configuration for the snap-in registered under taskType: the configuration
        /// is named name, its parameters are the UTF-8 bytes of the parameters text, and the new id
        /// from TaskApi is returned, or -1 when the snap-in data carries exeid -1.
        /// </summary>
        private int AddTaskConfiguration(string taskType, string name, string guid, string parameters)
        {
            int newTaskConfigurationIdn = -1;
            SNAPIN_DATA snapInData;
            TaskApi cTaskAPI = new TaskApi();
            TASK_CFG_DATA cfgDataPatch;
            cfgDataPatch = new TASK_CFG_DATA();

            // The lookup is tried a second time when the first call reports failure; the outcome
            // is then judged only by snapInData.exeid, not by the return value.
            if (!cTaskAPI.FindSnapin(taskType, out snapInData))
                cTaskAPI.FindSnapin(taskType, out snapInData);

            if (-1 != snapInData.exeid)
            {
                cfgDataPatch.exeid = snapInData.exeid;
                cfgDataPatch.szCfgName = name;
                cfgDataPatch.sParams = Encoding.UTF8.GetBytes(parameters);
                newTaskConfigurationIdn = cTaskAPI.AddTaskConfiguration(cfgDataPatch);
            }
            return newTaskConfigurationIdn;
        }

        /// <summary>
        /// Builds the tab-separated parameter text for the Agent Configuration snap-in and stores
        /// it under the name "AgentConfig n". For LDSM the fields are the id, False and the BMC
        /// flag, e.g. id 12 with BMC on gives "12\tFalse\tTrue"; for other products they are the id
        /// and the update flag, e.g. "12\tFalse" when update is false, with bool.ToString spelling
        /// True and False.
        /// </summary>
        private int AddTaskConfiguration(CyviViaDatabase database, int clientConfigIdn, int productType, bool update)
        {
            string name = string.Format("AgentConfig {0}", clientConfigIdn);
            string parameters;

            if (productType == (int)ProductType.LDSM)
            {
                bool fBMC = this.IsBMCEnabled(database, clientConfigIdn);
                parameters = string.Format("{0}\t{1}\t{2}", clientConfigIdn.ToString(), false.ToString(), fBMC.ToString());
            }
            else
            {
                parameters = string.Format("{0}\t{1}", clientConfigIdn, update.ToString());
            }
            return AddTaskConfiguration("Agent Configuration", name, "{1993BFA8-538E-47df-9791-6DF74241EEE8}", parameters);
        }

        /// <summary>
        /// Despite its name, returns the id of a task configuration added for the named client
        /// configuration, not the ClientConfig_Idn itself: the first row with that Name supplies
        /// the ClientConfig_Idn, which AddTaskConfiguration turns into an "AgentConfig n"
        /// configuration with the DALSALOR layout and update false. Returns -1 when no row matches
        /// or the snap-in is not found; each successful call asks TaskApi for a new configuration.
        /// </summary>
        private int GetClientConfigurationID(CyviViaDatabase database, string clientConfigName)
        {
            DataTable dt = database.ExecuteDataTableP("select ClientConfig_Idn from ClientConfig where Name= ? ", new object[]
                {
                    clientConfigName
                });

            if(dt != null && dt.Rows.Count > 0)
                return 
                    AddTaskConfiguration(
                        database,
                        Convert.ToInt32(dt.Rows[0]["ClientConfig_Idn"]),
                        (int) ProductType.DALSALOR,
                        false);
            return -1;
        }

        /// <summary>
        /// Tokenizer for GetFilterCondition. At each position the value alternatives are tried
        /// first: single-quoted text with '' as an escaped quote, integers and decimals, the
        /// two-character comparisons before the one-character signs, brackets and commas; then an
        /// identifier with at most one dotted part; then \S catches any other single character,
        /// which matches neither named group and is rejected. Whitespace matches nothing and is
        /// skipped, so "v.Severity&lt;=2" yields v.Severity, &lt;= and 2.
        /// </summary>
        private static readonly Regex FilterToken = new Regex(
            @"(?<value>'(?:[^']|'')*'|[0-9]+(?:\.[0-9]+)?|<>|<=|>=|!=|[=<>(),])|(?<name>[A-Za-z_][A-Za-z0-9_]*(?:\.[A-Za-z_][A-Za-z0-9_]*)?)|\S");
        /// <summary>
        /// Keywords allowed bare in a filter; tokens are upper-cased before the lookup, so "and" or
        /// "Like" pass too.
        /// </summary>
        private static readonly string[] FilterWords = { "AND", "OR", "NOT", "LIKE", "IN", "IS", "NULL", "BETWEEN" };

        /// <summary>
        /// The list filter as a condition over the definitions' columns (v.Column): quoted text, numbers,
        /// comparisons, brackets, commas, the columns and the words AND, OR, NOT, LIKE, IN, IS, NULL and BETWEEN,
        /// each token as written; any other name or sign (another table, a function, a comment) throws.
        /// </summary>
        private string GetFilterCondition(string filter)
        {
            List<string> tokens = new List<string>();
            // A null filter is treated as empty, which yields an empty condition.
            foreach (Match token in FilterToken.Matches(filter ?? ""))
            {
                string name = token.Groups["name"].Value;
                // A token is kept only when its value group matched, or it is a name beginning
                // with "v." in any case, or a listed keyword. A minus sign, an unclosed quote, a
                // table other than v or a function name such as LEN therefore throws;
                // GetVulnerabilities catches that before any query runs and returns an empty list.
                if (!token.Groups["value"].Success && !name.StartsWith("v.", StringComparison.OrdinalIgnoreCase) && !FilterWords.Contains(name.ToUpperInvariant()))
                    throw new ArgumentException("The filter may not hold " + token.Value);
                tokens.Add(token.Value);
            } // foreach
            // Tokens are rejoined with single spaces, so "v.Lang='EN'" becomes "v.Lang = 'EN'"
            // while text inside quotes keeps its own spacing.
            return string.Join(" ", tokens);
        } // private string GetFilterCondition(string filter)

        /// <summary>
        /// Collects library Vulnerability objects for every pairing of type and status. Empty lists
        /// are given ALL and All, which adds those values to the caller's own lists. One library
        /// query runs per pair, so 2 types and 3 statuses run 6 queries with the same checked
        /// filter, and results are merged by vul.ID, keeping the first object seen for an ID.
        /// Hashtable.Values has no defined order, so the result is not in query order. Any
        /// exception ends the loops and returns what was merged so far.
        /// </summary>
        private ArrayList GetVulnerabilities(ArrayList types, ArrayList statuses, string currentFilterSQL)
        {
            Hashtable vulMap = new Hashtable();
            try
            {
                CyviVia.ManagementSuite.PatchBiz.Vulnerability vul;
                if (types.Count <= 0)
                {
                    VulnerabilityType val = VulnerabilityType.ALL;
                    types.Add(val);
                } // if
                if (statuses.Count <= 0)
                {
                    CyviVia.ManagementSuite.PatchBiz.Vulnerability.Statuses val = CyviVia.ManagementSuite.PatchBiz.Vulnerability.Statuses.All;
                    statuses.Add(val);
                } // if
                foreach (VulnerabilityType type in types)
                {
                    foreach (CyviVia.ManagementSuite.PatchBiz.Vulnerability.Statuses status in statuses)
                    {
                        // The filter is checked again for every pair; a rejected filter throws on
                        // the first pair before any query is made.
                        List<CyviVia.ManagementSuite.PatchBiz.Vulnerability> _vuls = CyviVia.ManagementSuite.PatchBiz.Vulnerability.GetVulnerabilities(status, type, GetFilterCondition(currentFilterSQL));
                        RollingLog.Log("GetVulnerabilities: type = " + type + ", status = " + status + ", alv.Count = " + _vuls.Count, new object[] { });
                        for (int i = 0; i < _vuls.Count; i++)
                        {
                            vul = _vuls[i];
                            // Duplicate IDs from later pairs are dropped, so a definition matching
                            // both Enabled and Detected appears once.
                            if (!vulMap.Contains(vul.ID))
                                vulMap.Add(vul.ID, _vuls[i]);
                        } // for each
                    } // foreach
                } // foreach
            }
            catch(Exception exc) 
            {
                RollingLog.Log("Exception in GetVulnerabilities: " + exc.Message, new object[] { });
            } // catch
            return new ArrayList(vulMap.Values);
        } // private ArrayList GetVulnerabilities(ArrayList types, ArrayList statuses, string currentFilterSQL)

        /// <summary>
        /// Result of the scheduling actions. TaskID holds the new task id, or -1 (-2 in
        /// ApplyPatchToMachines) on failure, and some failure paths leave it at 0; ReturnVal holds
        /// the script name or VulId on success and an error text on failure. ExitCode is 0 for a
        /// scheduled task and 1 for a task created without a schedule or a rejected request; an
        /// exception gives -1 in DoScheduleScriptWithWakeupOption and CreateNewTask but 1 in
        /// CreateRepairTaskForVulnerability.
        /// </summary>
        public struct ScheduledData
        {
            public int TaskID;
            public string ReturnVal;
            public int ExitCode;
            public string Msg;
        } // ScheduledData

        /// <summary>
        /// Statements for AddTaskToAsync; the insert lists no columns, so its three parameters fill
        /// LD_ASYNC_REPLY's columns in table order: task id, then the first and second parts of the
        /// reserved text.
        /// </summary>
        private static string _DeleteAsyncEntries = "DELETE FROM LD_ASYNC_REPLY WHERE LD_TASK_IDN = ?";
        private static string _InsertAsyncEntries = "INSERT INTO LD_ASYNC_REPLY VALUES(?,?,?)";
        /// <summary>
        /// Stores the first two comma-separated parts of reserved against the task, e.g. "a,b,c"
        /// stores (TaskId, "a", "b") and drops "c". The delete and insert share one transaction, so
        /// the task's earlier rows are replaced, not added to. With fewer than two parts split[1]
        /// throws after the delete, the catch rolls both back and nothing is reported to the
        /// caller; a null reserved throws before the transaction, to the caller.
        /// </summary>
        private void AddTaskToAsync(string reserved, int TaskId, CyviViaDatabase _database)
        {
            string[] split = reserved.Split(new char[] {
                    ','
                });

            try
            {
                _database.BeginTransaction();
                _database.ExecuteNonQueryP(_DeleteAsyncEntries, new object[]
                    {
                        TaskId
                    });
                _database.ExecuteNonQueryP(_InsertAsyncEntries, new object[] 
                    { 
                        TaskId, 
                        split[0], 
                        split[1] 
                    });
                _database.CommitTransaction();
            }
            catch
            {
                // Any failure, including the index error on split[1], undoes the delete as well,
                // so the task keeps its previous rows.
                _database.RollbackTransaction();
            }
        } // private void AddTaskToAsync(string reserved, int TaskId, CyviViaDatabase _database)

        /// <summary>
        /// Finds a saved query of QueryType 0 whose Name equals targets exactly and whose
        /// ConsoleUser_Idn is the current user's id or 1, returning the Query_Idn of the first row.
        /// Empty or null text, no match, or an exception gives 0, which callers read as not a saved
        /// query. The SQL has no ORDER BY, so which of two same-named queries wins is up to the
        /// database.
        /// </summary>
        protected int GetQueryIdn(string targets, CyviViaDatabase _database)
        {
            int queryId = 0;
            try
            {
                if(string.IsNullOrEmpty(targets))
                    return queryId;
                DataTable dt = _database.ExecuteDataTableP("select Query_Idn, Name from Query where QueryType = ? AND ConsoleUser_Idn in (?,?) AND Name = ?", new object[]
                    {
                        0,
                        _database.IDal.UserID,
                        1,
                        targets
                    });
                if (dt != null && dt.Rows.Count > 0)
                    queryId = Convert.ToInt32(dt.Rows[0][0].ToString().Trim());
            }
            catch(Exception exc) 
            {
                RollingLog.Log("Exception on GetQueryIdn " + exc.Message, new object[] { });
            } // catch
            return queryId;
        } // protected int GetQueryIdn(string targets, CyviViaDatabase _database)

        /// <summary>
        /// Classifies target text: 0 with query_Id set for a saved query name, 2 for an XML device
        /// list, 1 for a filter clause, and 0 with query_Id 0 when nothing fits, which callers
        /// treat as no target. The order of checks matters: device lists contain &lt; and &gt;, so
        /// the XML test has to run before the operator test or every list would be classed as a
        /// filter. Examples: "&lt;DEVICES&gt;&lt;D&gt;a&lt;/D&gt;&lt;/DEVICES&gt;" gives 2;
        /// "Computer.Name = 'pc1'" gives 1; "Computer.Name LIKE 'pc%'" gives 1 through the last
        /// test.
        /// </summary>
        protected int GetTargetType(string targets, CyviViaDatabase _database, out int query_Id)
        {
            int retVal = 0;
            query_Id = 0;
            query_Id = GetQueryIdn(targets, _database);
            // A matching saved query wins even when the text would also pass as XML or a clause.
            if (query_Id > 0)
            {
                RollingLog.LogDebug("GetTargetType returned Query with ID = {0} from {1}", new object[] { query_Id, targets });
                return retVal;
            }
            if(-1 != targets.IndexOf("<MACHINES>") || -1 != targets.IndexOf("<DEVICES>"))
            {
                RollingLog.LogDebug("GetTargetType reuturned type as XML", new object[] { });
                return 2; // xml
            }
            if(-1 != targets.IndexOfAny(new char[] 
            { 
                '=', 
                '>', 
                '<' 
            }))
            {
                RollingLog.LogDebug("GetTargetType reuturned type BNF clause", new object[] { });
                return 1; // BNF clause
            }
            // Upper-casing makes like and exists match too; the leading space means the word has
            // to follow other text, so a clause starting with LIKE is not caught by this test.
            string bnf = targets.ToUpper();
            if (-1 != bnf.IndexOf(" LIKE") || -1 != bnf.IndexOf(" EXISTS"))
            {
                RollingLog.LogDebug("GetTargetType reuturned type BNF clause with LIKE or EXISTS statement", new object[] { });
                retVal = 1;
            }
            return retVal;
        } // GetTargetType

        /// <summary>
        /// Asks IDal.GetSQL to turn the filter clause into SQL that selects Computer.ID as an extra
        /// column, runs it, and converts the first column of every row to a computer id. Returns
        /// null, not an empty array, when GetSQL gives null or no rows come back; duplicate ids are
        /// kept.
        /// </summary>
        private int[] GetMachinesFromBNF(string targets, CyviViaDatabase _database)
        {
            int[] retVal = null;
            ArrayList machines = new ArrayList();
            object unusedIds = new string[] { "" };
            object extraCols = new string[] { "Computer.ID" };
            object unused = new string[]{ "" };
            string sql = _database.IDal.GetSQL(_database.ConnectionString, targets, ref unusedIds, ref unused, ref extraCols, 0);
        
            if(null != sql)
            {
                DataTable dt = _database.ExecuteDataTable(sql);
                foreach(DataRow row in dt.Rows)
                {
                    int temp = Convert.ToInt32(row[0]);
                    machines.Add(temp);
                }
                if (machines.Count > 0)
                {
                    retVal = (int[]) machines.ToArray(typeof(int));
                }
            }
            return retVal;
        } // private int[] GetMachinesFromBNF(string targets, CyviViaDatabase _database)

        /// <summary>
        /// Reads device GUIDs from an XML list: each child of the document's first node is looked
        /// up by its inner text against Computer.DeviceId, and every matching Computer_Idn is
        /// collected, so "&lt;DEVICES&gt;&lt;D&gt;a&lt;/D&gt;&lt;D&gt;b&lt;/D&gt;&lt;/DEVICES&gt;"
        /// makes two lookups whatever the child element names. Returns null when nothing matched;
        /// malformed XML throws to the caller.
        /// </summary>
        private int[] GetMachinesFromXML(string targets, CyviViaDatabase _database)
        {
            int[] retVal = null;
            ArrayList machines = new ArrayList();
            
            XmlDocument doc = new XmlDocument();
            // With PreserveWhitespace on, whitespace between the child elements becomes nodes of
            // its own, and each of those is looked up too, with its whitespace text as the
            // DeviceId.
            doc.PreserveWhitespace = true;
            doc.LoadXml(targets);

            // FirstChild is the first top-level node, so the device list has to open the text;
            // with a leading XML declaration or comment, that node is the one whose children are
            // walked.
            foreach(XmlNode n in doc.FirstChild.ChildNodes)
            {
                DataTable dt = _database.ExecuteDataTableP("select Computer_Idn from Computer where DeviceId = ? ", new object[]
                    {
                        n.InnerText
                    });

                foreach (DataRow row in dt.Rows)
                {
                    machines.Add(Convert.ToInt32(row[0]));
                }
            }
            if(machines.Count > 0)
                retVal = (int[]) machines.ToArray(typeof(int));
            return retVal;
        } // private int[] GetMachinesFromXML(string targets, CyviViaDatabase _database)

        /// <summary>
        /// Adds the devices found by GetMachinesFromXML; when none match, the task is left without
        /// machines and no error is raised.
        /// </summary>
        private void AddMachinesFromXML(Task task, string targets, CyviViaDatabase _database)
        {
            int[] targetMachineIds = GetMachinesFromXML(targets, _database);
            if(null != targetMachineIds)
                task.AddMachines(targetMachineIds);
        } // private void AddMachinesFromXML(Task task, string targets, CyviViaDatabase _database)

        /// <summary>
        /// Filter-clause counterpart of AddMachinesFromXML; an empty result leaves the task
        /// unchanged.
        /// </summary>
        protected void AddMachinesFromBNF(Task task, string targets, CyviViaDatabase _database)
        {
            int[] ids = GetMachinesFromBNF(targets, _database);
            if(null != ids)
            {
                task.AddMachines(ids);
            }
        } // protected void AddMachinesFromBNF(Task task, string targets, CyviViaDatabase _database)

        /// <summary>
        /// Creates and schedules a custom-script task. ScheduleCustomScript supplies the task id;
        /// name, owner and wakeup are set, and once the target text is classified as a known type
        /// the task is committed and marked for deletion should a later step throw. Machines, saved
        /// query and async row are added for a positive id, then the start time is set: "START NOW"
        /// in any case means now, other text goes through DateTimeConverter, and unparsable text
        /// leaves the task unscheduled with ExitCode 1. An empty ScriptName skips the rest and
        /// returns the default result, TaskID 0.
        /// </summary>
        public MBSDKController.ScheduledData DoScheduleScriptWithWakeupOption(string TaskName, string ScriptName, string StartTime, string Recurring, string Targets, string reserved, bool wakeupMachines, ETask.TaskTypeEnum? TaskType = null)
        {
            MBSDKController.ScheduledData retVal;
            retVal = new MBSDKController.ScheduledData();
            int taskId = -1;
            bool taskAdded = false;
            try
            {
                CyviViaDatabase _database = DBCache.db;
                // The id returned here stays in taskId even when the target is not recognised
                // below.
                taskId = new TaskTable(_database.IDal.UserID).ScheduleCustomScript(ScriptName);
                Task t = new Task(taskId, _database.IDal.UserID);
                t.WakeupMachines = wakeupMachines ? WakeupType.Enabled : WakeupType.Disabled;
                t.Name = TaskName;
                t.OwnerId = _database.IDal.UserID;
                bool isQuery = false;
                bool isBNF = false;
                bool isXML = false;
                if (ScriptName.Length > 0)
                {
                    int query_id = 0;
                    // query_id only decides isQuery here; the id is looked up again before
                    // TargetDbQuery.
                    switch (GetTargetType(Targets, _database, out query_id))
                    {
                        case 0:
                            if (query_id > 0)
                            {
                                isQuery = true;
                            }
                            break;
                        case 1:
                            isBNF = true;
                            break;
                        case 2:
                            isXML = true;
                            break;
                    }

                    // The early commit happens only for a recognised target; taskAdded then tells
                    // the catch block to delete the task, so a task whose target was never
                    // recognised is not deleted on failure.
                    if (isQuery || isBNF || isXML)
                    {
                        t.Commit();
                        taskId = t.Id;
                        if (taskId != -1)
                            taskAdded = true;
                    }
                    // taskId still holds the id from ScheduleCustomScript when the target was not
                    // recognised, so this block, including the commit below, runs then as well,
                    // with no machines added.
                    if (taskId > 0)
                    {
                        if (isBNF)
                        {
                            AddMachinesFromBNF(t, Targets, _database);
                        }
                        if (isXML)
                        {
                            AddMachinesFromXML(t, Targets, _database);
                        }
                        DateTimeConverter converter;
                        DateTime _starttime;
                        if (isQuery)
                        {
                            int _query_id = GetQueryIdn(Targets, _database);
                            if (_query_id > 0)
                            {
                                t.TargetDbQuery(_query_id);
                            }
                        }
                        // reserved is expected as "first,second"; see AddTaskToAsync for what
                        // happens to other shapes.
                        if (!string.IsNullOrEmpty(reserved))
                            AddTaskToAsync(reserved, taskId, _database);

                        // TypeConverter.ConvertFromString uses the current culture, the same one
                        // DateTime.ToString used when callers such as ScanForVulnerabilities
                        // produced the text, so those values round-trip to the second.
                        converter = (DateTimeConverter) TypeDescriptor.GetConverter(default(DateTime));
                        try
                        {
                            if (StartTime.Length > 0)
                            {
                                // The text is trimmed and upper-cased first, so " start now " also
                                // means now.
                                if (StartTime.Trim().ToUpper().CompareTo("START NOW") != 0)
                                    _starttime = (DateTime)converter.ConvertFromString(StartTime);
                                else
                                    _starttime = DateTime.Now;
                                // Uses the first entry of Task.RescheduleTypes, as StartTaskNow
                                // does when no reschedule type is recognised.
                                t.SetStartTime(_starttime, Task.RescheduleTypes[0]);
                            }
                            if (Recurring == null)
                                Recurring = "";

                            // Recurring null has been turned into empty text before
                            // StringIntervalToEnum; the script actions in this class all pass "".
                            t.SetOptions(Task.StringIntervalToEnum(Recurring), 0);
                            t.ScopeUser_Idn = _database.IDal.UserID;
                            // A supplied TaskType overrides the type of the task; null keeps the
                            // type the task came with.
                            if (TaskType != null)
                                t._eTask.TaskType = (ETask.TaskTypeEnum) TaskType;
                            t.Commit();

                            retVal.ExitCode = 0;
                            retVal.Msg = "Task Created successfully";
                        }
                        catch (FormatException)
                        {
                            // A FormatException, such as one from unparsable start text, keeps the
                            // task and commits it without a schedule; other exceptions go to the
                            // outer catch.
                            t.SetUnscheduled();
                            t.ScopeUser_Idn = _database.IDal.UserID;
                            t.Commit();
                            retVal.ExitCode = 1;
                            retVal.Msg = "Task Created but not scheduled";
                        } // catch
                    } // if
                    retVal.TaskID = taskId;
                    retVal.ReturnVal = ScriptName;
                } // if
            }
            catch (Exception exc)
            {
                RollingLog.Log("Exception in DoScheduleScriptWithWakeupOption() TaskName = {0}, ScriptName = {1} StartTime = {2}, Recurring = {3},"+
                    " Message = " + exc.Message, 
                    new object[] { TaskName, ScriptName, StartTime, Recurring});
                // Only a task committed by the early commit is deleted; it is reloaded through
                // TaskTable and deleted with a commit of its own.
                if (taskAdded)
                {
                    Task t = new TaskTable(DBCache.db.IDal.UserID).GetTask(taskId);
                    t.Delete();
                    t.Commit();
                    RollingLog.Log("Exception in DoScheduleScriptWithWakeupOption() after task was added. Deleting task = {0}", new object[] { taskId });
                }
                // Every exception yields the same shape: TaskID -1, ReturnVal "Error", ExitCode -1
                // and the message in Msg.
                retVal.TaskID = -1;
                retVal.ReturnVal = "Error";
                retVal.ExitCode = -1;
                retVal.Msg = exc.Message;
            } // catch
            GC.Collect();
            return retVal;
        } // public MBSDKController.ScheduledData DoScheduleScriptWithWakeupOption(string TaskName, string ScriptName, string StartTime, string Recurring, string Targets, string reserved, bool wakeupMachines)
        
        /// <summary>
        /// Same as DoScheduleScriptWithWakeupOption with machine wakeup always enabled; the script
        /// and group actions in this class all schedule through this method.
        /// </summary>
        public MBSDKController.ScheduledData ScheduleScript(string TaskName, string ScriptName, string StartTime, string Recurring, string Targets, string reserved, ETask.TaskTypeEnum? TaskType = null)
        {
            return DoScheduleScriptWithWakeupOption(TaskName, ScriptName, StartTime, Recurring, Targets, reserved, true, TaskType);
        }


        /// <summary>
        /// Loads every package and returns the Id of the first whose name equals PkgName ignoring
        /// case, or 0 when none matches; the whole list is loaded on each call.
        /// </summary>
        protected int GetPackageId(string PkgName, CyviViaDatabase _database)
        {
            int PkgID = 0;
            PackageTypes packageType = new PackageTypes();
            Package[] packages = packageType.LoadAllPackagesTurbo();
            foreach (Package p in packages)
            {
                if (string.Compare(p.Name, PkgName, true) == 0)
                {
                    PkgID = p.Id;
                    break;
                } 
            } // foreach
            return PkgID;
        } // protected int GetPackageId(string PkgName, CyviViaDatabase _database)
        /// <summary>
        /// Schedules a vulnerability scan. jobName keeps only word characters, dots, @ and hyphens
        /// for the script's file name, e.g. "Scan 1/a" becomes "Scan1a.ini" under Scripts, while
        /// the task itself keeps the raw jobName. The script is written only when no file of that
        /// name exists, so an existing script is reused unchanged. The task starts now, does not
        /// repeat and targets Filter as read by GetTargetType.
        /// </summary>
        [HttpPost]
        [Route("MBSDK/ScanForVulnerabilities")]
        public MBSDKController.ScheduledData ScanForVulnerabilities(string jobName, string Filter, string reserved)
        {
            bool scriptCreated = false;
            bool error = false;
            int taskId = -1;
            ScheduledData retVal;
            retVal = new ScheduledData();
            string _jobName = Regex.Replace(jobName, @"[^\w\.@\-_]", "");
            try
            {
                CyviViaDatabase _database = DBCache.db;
                string filePath = System.IO.Path.ChangeExtension(System.IO.Path.Combine(System.IO.Path.Combine(DB.SetupPath, "Scripts"), _jobName), ".ini");

                if (!File.Exists(filePath))
                {
                    // One section per platform, each with a REMEXEC0 command; the text, including
                    // the <qt/> markers and %TASKID%, is written exactly as given here.
                    StringBuilder builder = new StringBuilder(";  This file was generated by MBSDK\r\n");
                    builder.Append("[MACHINES_WIN]\r\nREMEXEC0=<qt/>%DALSALOR_CLIENT_DIR%\\VulScan.exe<qt/>");
                    builder.Append(" /agentbehavior=-1 /taskid=%TASKID%, STATUS");
                    builder.Append("\r\n\r\n[MACHINES_MACX]\r\nREMEXEC0=");
                    builder.Append(@"\<qt/>/Library/Application Support/CyviVia/bin/ldpatch\<qt/>");
                    builder.Append(" /agentbehavior=-1 /taskid=%TASKID%, STATUS");
                    builder.Append("\r\n\r\n[MACHINES_LINUX]");
                    builder.Append("\r\nREMEXEC0=/usr/CyviVia/dalsalor/vulscan -v2 -t %TASKID%");
                    try
                    {
                        // Encoding.GetEncoding(0) is the system's default code page on .NET
                        // Framework; false overwrites rather than appends, though this branch only
                        // runs when the file is absent.
                        using (StreamWriter output = new StreamWriter(filePath, false, Encoding.GetEncoding(0)))
                        {
                            output.Write(builder.ToString());
                            output.Write("\r\n\r\n");
                        } // using
                        // scriptCreated lets the catch below remove only a file this call wrote.
                        scriptCreated = true;
                    }
                    catch (Exception exc)
                    {
                        // A write failure returns TaskID -1 with the message in ReturnVal and
                        // schedules nothing.
                        retVal.TaskID = -1;
                        retVal.ReturnVal = exc.Message;
                        error = true;
                    } // catch
                } // if
                if (!error)
                {
                    DateTime _today;
                    _today = default(DateTime);
                    _today = DateTime.Now;
                    // DateTime.Now.ToString in the current culture is parsed back by
                    // DoScheduleScriptWithWakeupOption; a failure there comes back as a result
                    // field rather than as an exception here.
                    return ScheduleScript(jobName, _jobName, _today.ToString(), "", Filter, reserved, null);
                } // if
            }
            catch (Exception exc)
            {
                RollingLog.Log("Exception in ScanForVulnerabilities jobName = {0}, Message = " + exc.Message, 
                    new object[] { jobName });
                Task t = new TaskTable(DBCache.db.IDal.UserID).GetTask(taskId);
                t.Delete();
                t.Commit();
                string filePath = System.IO.Path.ChangeExtension(System.IO.Path.Combine(System.IO.Path.Combine(DB.SetupPath, "scripts"), _jobName), ".ini");
                // The script is deleted only when this call created it, so a script reused from an
                // earlier job survives.
                if (File.Exists(filePath) && scriptCreated)
                {
                    File.Delete(filePath);
                } // if
                retVal.TaskID = -1;
                retVal.ReturnVal = exc.Message;
            } // catch
            GC.Collect();
            return retVal;
        } // public MBSDKController.ScheduledData ScanForVulnerabilities(string jobName, string Filter, string reserved)


        /// <summary>
        /// Lists the vulnerabilities detected on one device. The GUID is matched to
        /// Computer.DeviceId; an unknown GUID makes Rows[0] throw, which is logged and gives an
        /// empty list. Rows of vulnerability and CVDetected for that computer are joined to Patch
        /// rows whose UniqueFilename or Name equals cv.Patch for the same vulnerability, so a
        /// detection without such a patch row is left out, and one with several patches can yield
        /// several distinct rows.
        /// </summary>
        [HttpGet]
        [Route("MBSDK/GetMachineVulnerabilities")]
        public MBSDKController.VulnerabilityList GetMachineVulnerabilities(string GUID)
        {
            ArrayList vuls = new ArrayList();
            VulnerabilityList t;
            try
            {
                CyviViaDatabase _database = DBCache.db;
                int deviceID = 0;
                DataTable deviceTable = _database.ExecuteDataTableP("select Computer_Idn from Computer where DeviceId = ? ", new object[]
                    {
                        GUID
                    });
                // Convert.ToInt32 makes deviceID an int, and only that int is placed into the SQL
                // text by string.Format; the two LIKE patterns go as parameters.
                deviceID = Convert.ToInt32(deviceTable.Rows[0][0]);
                string sql;

                if (deviceID > 0)
                {
                    string where_patch_in_repo = "";

                    // Joins each detection to its patch by file name or name, restricted to
                    // patches of the same vulnerability.
                    string is_cur_and_latest = "AND (p.UniqueFilename = cv.Patch OR p.Name = cv.Patch) AND p.Vulnerability_idn = v.vulnerability_idn";

                    string extraSqlTables = ", Patch p";

                    // Adds the patch's Reboot and UniqueFilename and a count of its platforms
                    // whose FilePrefix matches either of the two parameters, which are supplied
                    // below as WIN% and MAC%.
                    string extraSqlFields = ", p.Reboot, p.UniqueFilename," +
                        // this subquery is equivalent to Patch.platformRepairListCount. 
                        // We can't use the computed property because it would require a ton of joins and compute PLATFORM.FilePrefixes,
                        // which is a comma-separated list.
                        @" (select count(platform.platform_idn) 
								FROM platform, patchtoplatform p2p 
								WHERE p2p.patch_idn = p.patch_idn AND p2p.platform_idn = platform.platform_idn AND 
								(platform.FilePrefix like ? OR platform.FilePrefix like ?)) AS repairablePlatformCount";

                    // Placeholders: {0} the computer id, {1} the patch join, {2} the extra table,
                    // {3} the extra fields and {4} an empty string; both ? marks sit inside the
                    // count subquery.
                    sql = string.Format(@"
								select distinct " + ColumnsToGet + @", cv.*{3} from vulnerability v, CVDetected cv {2} where cv.computer_idn = {0} 
								and v.Vulnerability_Idn = cv.Vulnerability_Idn
								{1}
								{4}
								", deviceID, is_cur_and_latest, extraSqlTables, extraSqlFields, where_patch_in_repo);

                    DataTable dt;
                    // The two LIKE patterns are bound in the order their ? marks appear in the
                    // subquery.
                    dt = _database.ExecuteDataTableP(sql, false, "WIN%", "MAC%");
                    if (dt.Rows.Count > 0)
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            Vulnerability retVal;
                            retVal = new Vulnerability();

                            // Columns are checked before reading because several come only from
                            // the join; a value that fails to convert, such as a NULL AutoFix,
                            // throws out of the loop, and the rows converted so far are still
                            // returned.
                            if (row.Table.Columns.Contains("AutoFix"))
                            {
                                retVal.AutoFix = Convert.ToBoolean(row["AutoFix"]);
                            } // if

                            // Vul_ID and Title go through GetOptionalRowValue, so a NULL becomes
                            // an empty string rather than null.
                            retVal.VulId = GetOptionalRowValue(row, "Vul_ID");

                            if(row.Table.Columns.Contains("PublishDate") && row["PublishDate"] != DBNull.Value)
                                retVal.DatePublished = Convert.ToString(row["PublishDate"]).Trim();

                            if (row.Table.Columns.Contains("Fixable") && row["Fixable"] != DBNull.Value)
                                retVal.Repairable = GetFixable(Convert.ToInt32(row["Fixable"]));

                            if (row.Table.Columns.Contains("CanRunSilent") && row["CanRunSilent"] != DBNull.Value)
                                retVal.SilentInstall = GetRunSilent(Convert.ToInt32(row["CanRunSilent"]));

                            if (row.Table.Columns.Contains("Lang") && row["Lang"] != DBNull.Value)
                                retVal.Language = row["Lang"].ToString().Trim().ToUpper();

                            if (row.Table.Columns.Contains("Severity") && row["Severity"] != DBNull.Value)
                            {
                                // Severity carries the label, e.g. 2 gives High, and SeverityCode
                                // the raw code that the other listing actions filter on.
                                retVal.Severity = GetSeverityStringFromInt(Convert.ToUInt32(row["Severity"]));
                                retVal.SeverityCode = Convert.ToInt32(row["Severity"]);
                            }

                            retVal.Name = GetOptionalRowValue(row, "Title");

                            // Reboot comes from the joined Patch row; NULL or a missing column
                            // reports Unknown.
                            if (row.Table.Columns.Contains("Reboot") && row["Reboot"] != DBNull.Value)
                                retVal.Reboot = Convert.ToString(row["Reboot"]).Trim();
                            else
                                retVal.Reboot = "Unknown";
                            // Column lookups in a DataTable ignore case, so "Vulnerability_idn"
                            // finds the Vulnerability_Idn column.
                            retVal.ID = GetOptionalRowValue(row, "Vulnerability_idn");

                            vuls.Add(retVal);
                        } // foreach
                    } // if
                } // OK
            }
            catch (Exception exc)
            {
                RollingLog.Log("Exception in GetMachineVulnerabilities() for GUID = {0}, Message = " + exc.Message, new object[] { GUID });
            }
            // Runs after success or failure, so the caller always gets an array, empty when the
            // lookup failed.
            vuls.TrimToSize();
            Vulnerability[] v = new Vulnerability[vuls.Count];
            for (int i = 0; i < vuls.Count; i++)
                v[i] = (Vulnerability) vuls[i];

            t = default(VulnerabilityList);
            t.Vulnerability = v;
            t.Count = vuls.Count;
            GC.Collect();
            return t;
        } // public MBSDKController.VulnerabilityList GetMachineVulnerabilities(string GUID)

        /// <summary>
        /// Builds the template for repair tasks: the embedded DefaultTaskSettings XML is read as an
        /// OverridesContainer, with ExportableContainer.PossibleExportableTypes passed as extra
        /// known types so derived override types deserialize, and its overrides, client policy, UI
        /// and task type are copied onto a new ETask. Errors in the resource throw to
        /// CreateRepairTaskForVulnerability, which returns them in Msg.
        /// </summary>
        private ETask GetDefaultTaskTemplate()
        {
            XmlSerializer serializer = 
                new XmlSerializer(typeof(OverridesContainer), ExportableContainer.PossibleExportableTypes);
            ETask newTask = new ETask();

            using (StringReader taskConfigReader = new StringReader(PatchApiInfrastructure.Resources.DefaultTaskSettings))
            {
                OverridesContainer container = serializer.Deserialize(taskConfigReader) as OverridesContainer;

                // these changes make the new task display with the same overrides as MBSA/VA/VaMiner
                newTask.Overrides = container.Overrides;
                newTask.ClientPolicy = container.ClientPolicy;
                newTask.UI = container.UI;
                newTask.TaskType = container.TaskType;
            } // using
            return newTask;
        } // private ETask GetDefaultTaskTemplate()

        /// <summary>
        /// Creates and starts a repair task for one vulnerability definition. After the VulId
        /// check, Find and a VULNERABILITY-type query confirm the definition; a task is built from
        /// GetDefaultTaskTemplate with a generic package named DummyPackage, saved, given scan
        /// settings naming VulId, saved again, targeted through GetTargetType as in ScheduleScript,
        /// filed in the " + MBSDK" vulnerability group, and started at once. TaskType -1 keeps the
        /// template's type; other values are cast to the enum unchecked.
        /// </summary>
        [HttpPost]
        [Route("MBSDK/CreateRepairTaskForVulnerability")]
        public MBSDKController.ScheduledData CreateRepairTaskForVulnerability(string VulId, string Filter, int TaskType = -1)
        {
            MBSDKController.ScheduledData retVal;
            retVal = new MBSDKController.ScheduledData();
            CyviViaDatabase _database = DBCache.db;
            // The pattern admits letters, digits, whitespace, hyphen, underscore, dot and comma
            // only, so a VulId holding an apostrophe is refused before it can reach the quoted
            // literal built below. Rejections return ExitCode 1 and TaskID -1 with the id echoed
            // in ReturnVal.
            if (!Regex.IsMatch(VulId, @"^[a-zA-Z0-9\s\-_.,]+$"))
            {
                retVal.ExitCode = 1;
                retVal.Msg = "Invalid VulId";
                retVal.TaskID = -1;
                retVal.ReturnVal = VulId;
                return retVal;
            }
            try
            {
                CyviVia.ManagementSuite.PatchBiz.Vulnerability v = CyviVia.ManagementSuite.PatchBiz.Vulnerability.Find(VulId);
                if (null != v)
                {
                    // The id is placed inside single quotes in the condition text, which the
                    // library query receives alongside the status and type.
                    string vulList = string.Format(" AND v.Vul_ID = '{0}'", VulId);
                    List <CyviVia.ManagementSuite.PatchBiz.Vulnerability> vuls = CyviVia.ManagementSuite.PatchBiz.Vulnerability.GetVulnerabilities(CyviVia.ManagementSuite.PatchBiz.Vulnerability.Statuses.All, VulnerabilityType.VULNERABILITY, vulList);
                    // A null or empty result is reported as "Vul ID doesn't exist" even though
                    // Find already returned a definition.
                    if (null == vuls || 0 == vuls.Count)
                    {
                        retVal.ExitCode = 1;
                        retVal.Msg = "Vul ID doesn't exist";
                        retVal.TaskID = -1;
                        retVal.ReturnVal = VulId;
                        return retVal;
                    }

                    // Owner, console user and scope user all take the current console user.
                    ETask task = GetDefaultTaskTemplate();
                    task.OwnerID = _database.IDal.UserID;
                    task.consoleuserid = _database.IDal.UserID;
                    task.ScopeUser_Idn = _database.IDal.UserID;
                    task.Name = VulId;
                    // -1 is the route's default; any other number replaces the template's task
                    // type.
                    if(-1 != TaskType)
                    {
                        task.TaskType = (ETask.TaskTypeEnum)TaskType;
                    }

                    EPackage pkg = new EPackage();
                    pkg.Name = "DummyPackage";
                    pkg.Type = (int)TYPES.GENERIC_EXE;
                    pkg.EnableVirtualAppShortcuts = false;
                    pkg.IsCyviviaVirtualApp2 = false;
                    pkg.EnableLoggedOffUserInstall = false;
                    pkg.OwnerID = _database.IDal.UserID;
                    pkg.PrimaryFile = "";
                    pkg.SaveToDB(DBLoadSaveLevel.Shallow); // need to save the dummy package to get an ID we can associate to the Task

                    task.packageid = pkg.ID; // set the dummy package ID.  Task needs an associated (no-longer supported) package.
                    task.package = pkg;
                    task.SaveToDB(); // need to save the task to get an ID we can store in the ClientPolicy run info section
                    // Evaluates to "0"; together with scanfilter set to VulId and taskID set to
                    // the saved id, these are the RunInfo settings the client policy carries for
                    // the repair.
                    string scan = string.Format("{0}", 0);
                    task.ClientPolicy.RunInfo.AddSetting("scan", scan);
                    task.ClientPolicy.RunInfo.AddSetting("scanfilter", VulId);
                    task.ClientPolicy.RunInfo.AddSetting("taskID", task.ID.ToString()); // task sometimes gets deleted before sw is finished running!
                    // This second save stores the RunInfo settings, which needed the id from the
                    // first save.
                    task.SaveToDB();

                    // Task wraps the saved ETask so the target steps below work on the same task.
                    Task t = new Task(task);
                    t.Name = VulId;
                    bool isQuery = false;
                    bool isBNF = false;
                    bool isXML = false;
                    int query_id = 0;
                    int _type = GetTargetType(Filter, DBCache.db, out query_id);
                    switch (_type)
                    {
                        case 0: // query
                            if (query_id > 0)
                            {
                                isQuery = true;
                            }
                            break;
                        case 1: // filter
                            isBNF = true;
                            break;
                        case 2: // xml
                            isXML = true;
                            break;
                    }
                    // Only a recognised target commits the wrapper; otherwise no machines are
                    // added, yet the group, save and StartNow below still run.
                    if (isQuery || isBNF || isXML)
                        t.Commit();

                    // Machines need a committed id, so they are added only after the commit above.
                    if(t.Id > 0)
                    {
                        if (isBNF)
                            AddMachinesFromBNF(t, Filter, DBCache.db);

                        if (isXML)
                            AddMachinesFromXML(t, Filter, DBCache.db);

                        if (isQuery)
                        {
                            int query_id_temp = GetQueryIdn(Filter, DBCache.db);

                            if (query_id_temp > 0)
                            {
                                t.TargetDbQuery(query_id_temp);
                            }
                        }
                    }

                    // Files the task under a group named after the user's root vulnerability group
                    // plus " + MBSDK", created on first use; the task is saved again to store the
                    // group id.
                    string deviceGroupPath = ECustomGroup.GetRoot(GroupMemberType.Vulnerability, _database.IDal.UserID).Name;
                    ECustomGroup group = ECustomGroup.FindOrCreateGroup(GroupMemberType.Vulnerability, deviceGroupPath + " + MBSDK", false);
                    task.userGroupId = group.ID;
                    task.SaveToDB();

                    // Started immediately; the result reports task.ID, the ETask's id, as TaskID.
                    t.StartNow(_database.CoreName, _database.IDal.UserID);
                    retVal.ExitCode = 0;
                    retVal.Msg = "Task Created successfully";
                    retVal.TaskID = task.ID;
                    retVal.ReturnVal = VulId;
                    return retVal;
                } // if
                else
                {
                    retVal.ExitCode = 1;
                    retVal.Msg = "Vulnerability Not found";
                    retVal.TaskID = -1;
                    retVal.ReturnVal = VulId;
                    return retVal;
                } // else
            }
            catch (Exception ex)
            {
                // Any exception, including template or save failures, returns ExitCode 1 with the
                // message; a task saved before the failure is left in place.
                retVal.ExitCode = 1;
                retVal.Msg = ex.Message;
                retVal.TaskID = -1;
                retVal.ReturnVal = VulId;
                return retVal;
            } // catch
        } // public MBSDKController.ScheduledData CreateRepairTaskForVulnerability(string VulId, string Filter, int TaskType = -1)

        /// <summary>
        /// Writes a repair script for one vulnerability and schedules it at once. The script, named
        /// after VulId, is deleted and rewritten on every call. Option is compared
        /// case-insensitively: REPAIRFROMPEER adds /l, STAGE adds /stageOnly, STAGEFROMPEER adds
        /// both, other values add neither, e.g. "StageFromPeer" appends " /l /stageOnly" to the
        /// Windows and Mac lines alike. TaskType 1, 2 and 3 become WakeUp, Shutdown and Custom; any
        /// other value leaves the type unchanged.
        /// </summary>
        [HttpPost]
        [Route("MBSDK/ApplyPatchToMachines")]
        public MBSDKController.ScheduledData ApplyPatchToMachines(string VulId, string Option, string Filter, string reserved, int TaskType)
        {
            bool scriptCreated = false;
            bool error = false;
            string filePath = "";
            ScheduledData retVal;
            retVal = new ScheduledData();
            try
            {
                // Unlike CreateRepairTaskForVulnerability, this pattern allows a plain space but
                // no other whitespace; a rejected id returns TaskID -1 and "Invalid VulId" in
                // ReturnVal, with ExitCode left at 0.
                if (!Regex.IsMatch(VulId, @"^[a-zA-Z0-9 \-_.,]+$"))
                {
                    retVal.TaskID = -1;
                    retVal.ReturnVal = "Invalid VulId";
                    return retVal;
                }
                CyviViaDatabase _database = DBCache.db;
                filePath = System.IO.Path.ChangeExtension(System.IO.Path.Combine(System.IO.Path.Combine(DB.SetupPath, "Scripts"), VulId), ".ini");
                // An existing script of this name is replaced, so repeated calls for one id always
                // run with the current Option.
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
                StringBuilder builder = new StringBuilder(";  This file was generated by MBSDK\r\n");
                builder.Append("[MACHINES_WIN]\r\nREMEXEC0=<qt/>%DALSALOR_CLIENT_DIR%\\VulScan.exe<qt/>");
                builder.Append(" /repair <qt/>vulnerability=");
                builder.Append(VulId);
                builder.Append("<qt/>");
                if (Option.ToUpper() == "REPAIRFROMPEER" || Option.ToUpper() == "STAGEFROMPEER")
                {
                    builder.Append(" /l");
                }
                if (Option.ToUpper() == "STAGE" || Option.ToUpper() == "STAGEFROMPEER")
                {
                    builder.Append(" /stageOnly");
                }
                builder.Append(" /agentbehavior=-1 /taskid=%TASKID%, STATUS");

                // The Mac section repeats the Windows arguments with its own executable path,
                // markers written as given.
                builder.Append("\r\n\r\n[MACHINES_MACX]\r\nREMEXEC0=");
                builder.Append(@"\<qt/>/Library/Application Support/CyviVia/bin/ldpatch\<qt/> /repair \<qt/>vulnerability=");
                builder.Append(VulId);
                builder.Append(@"\<qt/>");
                if (Option.ToUpper() == "REPAIRFROMPEER" || Option.ToUpper() == "STAGEFROMPEER")
                {
                    builder.Append(" /l");
                }
                if (Option.ToUpper() == "STAGE" || Option.ToUpper() == "STAGEFROMPEER")
                {
                    builder.Append(" /stageOnly");
                }
                builder.Append(" /agentbehavior=-1 /taskid=%TASKID%, STATUS");

                try
                {
                    // Encoding.GetEncoding(0) is the system's default code page on .NET Framework;
                    // false overwrites any file of that name.
                    using (StreamWriter output = new StreamWriter(filePath, false, Encoding.GetEncoding(0)))
                    {
                        output.Write(builder.ToString());
                        output.Write("\r\n\r\n");
                    }
                    scriptCreated = true;
                }
                catch (Exception exc)
                {
                    RollingLog.Log("Error in ApplyPatchToMachines() writing INI file, VulID = {0}, Option = {1}, Filter = {2}, IniScript = {3}, Message = " + exc.Message, new object[] { VulId, Option, Filter, filePath});
                    retVal.TaskID = -1;
                    retVal.ReturnVal = exc.Message;
                    error = true;
                } // catch
                if (!error)
                {
                    DateTime _today;
                    _today = default(DateTime);
                    _today = DateTime.Now;
                    ETask.TaskTypeEnum? _type = null;
                    // Values other than 1, 2 and 3 leave _type null, so ScheduleScript keeps the
                    // task's own type.
                    switch (TaskType)
                    {
                        case 2:
                            _type = ETask.TaskTypeEnum.Shutdown;
                            break;
                        case 1:
                            _type = ETask.TaskTypeEnum.WakeUp;
                            break;
                        case 3:
                            _type = ETask.TaskTypeEnum.Custom;
                            break;
                    }
                    // VulId names both the task and the script passed to ScheduleScript, with
                    // start time now and no recurrence.
                    return ScheduleScript(VulId, VulId, _today.ToString(), "", Filter, reserved, _type);
                }
            }
            catch (Exception exc)
            {
                RollingLog.Log("Exception in ApplyPatchToMachines(), VulID = {0}, Option = {1}, Filter = {2}, Message = " + exc.Message,
                    new object[] { VulId, Option, Filter});
                // Failures outside the script write return TaskID -2, which separates them from
                // the -1 of a write failure; the script is removed if this call wrote it.
                retVal.TaskID = -2;
                retVal.ReturnVal = exc.Message;
                if (scriptCreated)
                {
                    RollingLog.Log("Exception in ApplyPatchToMachines() deleting {0}", new object[] { filePath });
                    File.Delete(filePath);
                }
            } // catch
            GC.Collect();
            return retVal;
        } // public MBSDKController.ScheduledData ApplyPatchToMachines(string VulId, string Option, string Filter, string reserved)

        /// <summary>
        /// Shared body of the two group scan-and-repair routes. The script name is JobName plus the
        /// group id with characters other than word characters, dots, @ and hyphens removed, e.g.
        /// "Nightly run" and id 7 give "Nightlyrun7", and the script is rewritten on every call.
        /// Each platform section runs two commands in order: REMEXEC0 scans the group and REMEXEC1
        /// repairs it with the peer and staging switches as in ApplyPatchToMachines. The task
        /// starts at startTime, which DoScheduleScriptWithWakeupOption parses.
        /// </summary>
        private MBSDKController.ScheduledData ScanAndApplyGroupPatchToMachines(string JobName, string groupName, string Option, string Filter, string reserved, int agentBehavior, 
            string startTime)
        {
            bool scriptCreated = false;
            bool error = false;
            string filePath = "";
            string iniScript = "";
            ScheduledData retVal;
            retVal = new ScheduledData();
            try
            {
                CyviViaDatabase _database = DBCache.db;
                CustomVulnerabilityGroup cg = null;
                try
                {
                    // A lookup exception returns at once with TaskID -1 and the message in Msg; a
                    // null result is handled below without a message.
                    cg = CustomVulnerabilityGroup.Find(groupName);

                }
                catch(Exception exc)
                {
                    retVal.TaskID = -1;
                    retVal.ReturnVal = "Could not find CustomVulnerabilityGroup " + groupName;
                    retVal.Msg = string.Format("Exception in ScanAndApplyGroupPatchToMachines(), JobName = {0}, groupName = {1}, option = {2}, Filter = {3}, Message = "+ exc.Message,
                    JobName, groupName, Option, Filter);
                    return retVal;
                }
                if (null != cg)
                {
                    iniScript = Regex.Replace(JobName + cg.ID, @"[^\w\.@\-_]", "");
                    filePath = System.IO.Path.ChangeExtension(System.IO.Path.Combine(System.IO.Path.Combine(DB.SetupPath, "Scripts"), iniScript), ".ini");
                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                    }
                    StringBuilder builder = new StringBuilder(";  This file was generated by MBSDK\r\n");
                    builder.Append("[MACHINES_WIN]\r\nREMEXEC0=<qt/>%DALSALOR_CLIENT_DIR%\\VulScan.exe<qt/>");
                    builder.Append(" <qt/>/group=");
                    builder.Append(cg.ID);
                    builder.Append("<qt/>");
                    builder.Append(" /taskid=%TASKID%, STATUS");
                    builder.Append("\r\nREMEXEC1=<qt/>%DALSALOR_CLIENT_DIR%\\VulScan.exe<qt/>");
                    builder.Append(" /repair <qt/>group=");
                    builder.Append(cg.ID);
                    builder.Append("<qt/>");
                    if (Option.ToUpper() == "REPAIRFROMPEER" || Option.ToUpper() == "STAGEFROMPEER")
                    {
                        builder.Append(" /l");
                    }
                    if (Option.ToUpper() == "STAGE" || Option.ToUpper() == "STAGEFROMPEER")
                    {
                        builder.Append(" /stageOnly");
                    }
                    // A nonzero agentBehavior that matches a stored behaviour adds its
                    // command-line form to the repair command; an unknown id adds nothing.
                    if(agentBehavior != 0)
                    {
                        CyviVia.ManagementSuite.Data.AgentBehavior agent = CyviVia.ManagementSuite.Data.AgentBehavior.Find(agentBehavior);
                        if(null != agent)
                            builder.Append(" " + agent.FormatAgentBehaviorForCommandline());
                    }
                    builder.Append(" /taskid=%TASKID%, STATUS");

                    builder.Append("\r\n\r\n[MACHINES_MACX]\r\nREMEXEC0=");
                    builder.Append(@"\<qt/>/Library/Application Support/CyviVia/bin/ldpatch\<qt/> \<qt/>/group=");
                    builder.Append(cg.ID);
                    builder.Append(@"\<qt/>");
                    builder.Append(" /taskid=%TASKID%, STATUS");
                    builder.Append("\r\n\r\nREMEXEC1=");
                    builder.Append(@"\<qt/>/Library/Application Support/CyviVia/bin/ldpatch\<qt/> /repair \<qt/>group=");
                    builder.Append(cg.ID);
                    builder.Append(@"\<qt/>");
                    if (Option.ToUpper() == "REPAIRFROMPEER" || Option.ToUpper() == "STAGEFROMPEER")
                    {
                        builder.Append(" /l");
                    }
                    if (Option.ToUpper() == "STAGE" || Option.ToUpper() == "STAGEFROMPEER")
                    {
                        builder.Append(" /stageOnly");
                    }
                    if(agentBehavior != 0)
                    {
                        CyviVia.ManagementSuite.Data.AgentBehavior agent = CyviVia.ManagementSuite.Data.AgentBehavior.Find(agentBehavior);
                        if (null != agent)
                            builder.Append(" " + agent.FormatAgentBehaviorForCommandline());
                    }
                    builder.Append(" /taskid=%TASKID%, STATUS");
                    try
                    {
                        using (StreamWriter output = new StreamWriter(filePath, false, Encoding.GetEncoding(0)))
                        {
                            output.Write(builder.ToString());
                            output.Write("\r\n\r\n");
                        } // using
                        scriptCreated = true;
                    }
                    catch (Exception exc)
                    {
                        retVal.TaskID = -1;
                        retVal.Msg = string.Format("Exception in ScanAndApplyGroupPatchToMachines() writing {0} file", filePath);
                        retVal.ReturnVal = exc.Message;
                        RollingLog.Log("Exception in ScanAndApplyGroupPatchToMachines() writing {0} file", new object[] { filePath });
                        error = true;
                    } // catch
                } // if
                else
                {
                    // An unknown group leaves the result at its defaults, TaskID 0 and no message,
                    // and is only logged.
                    error = true;
                    RollingLog.Log("Error in ScanAndApplyGroupPatchToMachines() could not find ID for group {0} file", new object[] { groupName });
                }
                if (!error)
                {
                    RollingLog.Log("Running ScheduleScript", new object[] { });
                    // The start time passes through unchanged, so "START NOW" or the caller's text
                    // reaches DoScheduleScriptWithWakeupOption's parser.
                    return ScheduleScript(JobName, iniScript, startTime, "", Filter, reserved);
                } // if
            }
            catch (Exception exc)
            {
                RollingLog.Log("Exception in ScanAndApplyGroupPatchToMachines(), JobName = {0}, groupName = {1}, option = {2}, Filter = {3}, Message = " + exc.Message,
                    new object[] { JobName, groupName, Option, Filter});
                retVal.TaskID = -1;
                retVal.ReturnVal = exc.Message;
                retVal.Msg = string.Format("Exception in ScanAndApplyGroupPatchToMachines(), JobName = {0}, groupName = {1}, option = {2}, Filter = {3}, Message = " + exc.Message,
                    JobName, groupName, Option, Filter );
                if (scriptCreated)
                {
                    RollingLog.Log("Exception in ApplyGroupPatchToMachines() deleting {0}", new object[] { filePath });
                    File.Delete(filePath);
                } // if
            } // catch
            GC.Collect();
            return retVal;
        } // private MBSDKController.ScheduledData ScanAndApplyGroupPatchToMachines(string JobName, string groupName, string Option, string Filter, string reserved, int agentBehavior, string startTime)

        /// <summary>
        /// Starts immediately: "START NOW" is the text DoScheduleScriptWithWakeupOption maps to
        /// DateTime.Now.
        /// </summary>
        [HttpPost]
        [Route("MBSDK/ScanAndApplyGroupPatchToMachines")]
        public MBSDKController.ScheduledData ScanAndApplyGroupPatchToMachines(string JobName, string groupName, string Option, string Filter, string reserved)
        {
            return ScanAndApplyGroupPatchToMachines(JobName, groupName, Option, Filter, reserved, 0, "START NOW");
        } // MBSDKController.ScheduledData ScanAndApplyGroupPatchToMachines(string JobName, string groupName, string Option, string Filter, string reserved)

        /// <summary>
        /// startTime is parsed in the server's current culture; text that does not parse gives a
        /// task that exists but has no schedule, with ExitCode 1.
        /// </summary>
        [HttpPost]
        [Route("MBSDK/ScanAndApplyGroupPatchToMachinesWithStartTime")]
        public MBSDKController.ScheduledData ScanAndApplyGroupPatchToMachinesWithStartTime(string JobName, string groupName, string Option, string Filter, string reserved, string startTime)
        {
            return ScanAndApplyGroupPatchToMachines(JobName, groupName, Option, Filter, reserved, 0, startTime);
        } // MBSDKController.ScheduledData ScanAndApplyGroupPatchToMachinesWithStartTime(string JobName, string groupName, string Option, string Filter, string reserved, string startTime)

        /// <summary>
        /// Scan-only counterpart of the group repair route: each platform section has one REMEXEC0
        /// line scanning the group. Unlike the repair route, an existing script of the same name is
        /// reused rather than rewritten, and an exception from the group lookup goes to the outer
        /// catch. An unknown group returns the default result with TaskID 0.
        /// </summary>
        [HttpPost]
        [Route("MBSDK/ScanForGroupPatches")]
        public MBSDKController.ScheduledData ScanForGroupPatches(string JobName, string groupName, string Filter, string reserved)
        {
            bool scriptCreated = false;
            bool error = false;
            string filePath = "";
            string iniScript = "";
            ScheduledData retVal;
            retVal = new ScheduledData();
            try
            {
                CyviViaDatabase _database = DBCache.db;
                CustomVulnerabilityGroup cg = CustomVulnerabilityGroup.Find(groupName);
                if (null != cg)
                {
                    iniScript = Regex.Replace(JobName + cg.ID, @"[^\w\.@\-_]", "");
                    filePath = System.IO.Path.ChangeExtension(System.IO.Path.Combine(System.IO.Path.Combine(DB.SetupPath, "Scripts"), iniScript), ".ini");
                    if (!File.Exists(filePath))
                    {
                        StringBuilder builder = new StringBuilder(";  This file was generated by MBSDK\r\n");
                        builder.Append("[MACHINES_WIN]\r\nREMEXEC0=<qt/>%DALSALOR_CLIENT_DIR%\\VulScan.exe<qt/>");
                        builder.Append(" <qt/>/group=");
                        builder.Append(cg.ID);
                        builder.Append("<qt/>");
                        builder.Append(" /taskid=%TASKID%, STATUS");
                        builder.Append("\r\n\r\n[MACHINES_MACX]\r\nREMEXEC0=");
                        builder.Append(@"\<qt/>/Library/Application Support/CyviVia/bin/ldpatch\<qt/> \<qt/>/group=");
                        builder.Append(cg.ID);
                        builder.Append(@"\<qt/>");
                        builder.Append(" /taskid=%TASKID%, STATUS");
                        try
                        {
                            using (StreamWriter output = new StreamWriter(filePath, false, Encoding.GetEncoding(0)))
                            {
                                output.Write(builder.ToString());
                                output.Write("\r\n\r\n");
                            }
                            scriptCreated = true;
                        }
                        catch (Exception exc)
                        {
                            retVal.TaskID = -1;
                            retVal.ReturnVal = exc.Message;
                            error = true;
                        }
                    }
                }
                else
                {
                    error = true;
                }
                if (!error)
                {
                    DateTime _today;
                    _today = default(DateTime);
                    _today = DateTime.Now;
                    return ScheduleScript(JobName, iniScript, _today.ToString(), "", Filter, reserved);
                }
            }
            catch (Exception exc)
            {
                RollingLog.Log("Exception in ScanForGroupPatches(), JobName = {0}, groupName = {1}, option = {2}, Filter = {3}, Message = " + exc.Message,
                    new object[] { JobName, groupName, Filter});
                retVal.TaskID = -1;
                retVal.ReturnVal = exc.Message;
                if (scriptCreated)
                {
                    RollingLog.Log("Exception in ApplyGroupPatchToMachines() deleting {0}", new object[] { filePath });
                    File.Delete(filePath);
                }
            }
            GC.Collect();
            return retVal;
        } // public MBSDKController.ScheduledData ScanForGroupPatches(string JobName, string groupName, string Filter, string reserved)

        /// <summary>
        /// Returns the Vulnerability_Idn for a Vul_ID name: a positive id when found, -2 when not
        /// found, and -3 when the lookup throws.
        /// </summary>
        [HttpGet]
        [Route("MBSDK/GetVulIdFromName")]
        public int GetVulIdFromName(string Name)
        {
            int retVal = -1;
            try
            {
                retVal = InternalGetVulIdFromName(Name);
            }
            catch(Exception exc) 
            {
                retVal = -3;
                RollingLog.Log("Exception in GetVulIdFromName() Name = {0}, Message = " + exc.Message, 
                    new object[] { Name});
            } // catch
            GC.Collect();
            return retVal;
        } // public int GetVulIdFromName(string Name)

        /// <summary>
        /// ExecuteScalarP receives -1 along with the query; any result of 0 or below, including -1,
        /// is reported as -2.
        /// </summary>
        private int InternalGetVulIdFromName(string Name)
        {
            string sSQL = "SELECT DISTINCT Vulnerability_Idn FROM Vulnerability v WHERE v.Vul_ID = ?";
            int nVulnerability_Idn = DBCache.db.ExecuteScalarP(sSQL, -1, new object[]
            {
                Name
            });
            if (0 >= nVulnerability_Idn)
            {
                RollingLog.Log("GetVulIdFromName() did not find {0}. Returned -2", new object[]{ Name} );
                nVulnerability_Idn = -2;
            }
            return nVulnerability_Idn;
        } // private int InternalGetVulIdFromName(string Name)

        /// <summary>
        /// Returns the names of the read/write custom groups as an array; there is no try, so an
        /// exception from the library reaches Web API's error handling instead of a status string.
        /// </summary>
        [HttpGet]
        [Route("MBSDK/ListCustomPatchGroups")]
        public string[] ListCustomPatchGroups()
        {
            List<String> retVal = CustomVulnerabilityGroup.ListAllReadWriteGroups();
            RollingLog.Log("the log works!", new object[] { });
            return retVal.ToArray();
        } // public string[] ListCustomPatchGroups()

        /// <summary>
        /// Returns GroupName when a group was created under the root, "EXISTS" when Find already
        /// sees it or the library throws with its duplicate-name message, and "FAIL" otherwise.
        /// </summary>
        [HttpPost]
        [Route("MBSDK/CreateCustomPatchGroup")]
        public string CreateCustomPatchGroup(string GroupName)
        {
            string retVal = "FAIL";
            try
            {
                CyviViaDatabase _database = DBCache.db;
                CustomVulnerabilityGroup cg = CustomVulnerabilityGroup.Find(GroupName);
                if (null == cg)
                {
                    CustomVulnerabilityGroup root = (CustomVulnerabilityGroup) CustomVulnerabilityGroup.GetRoot();
                    root.NewGroup(GroupName);
                    retVal = GroupName;
                }
                else
                {
                    retVal = "EXISTS";
                }
            }
            catch(Exception exc) 
            {
                // Matches the exception text, so a change in that message turns a duplicate into
                // FAIL.
                if(exc.Message.IndexOf("duplicate name exception for member id") != -1)
                    retVal = "EXISTS";
                RollingLog.Log("Exception in CreateCustomPatchGroup(), GroupName = {0}, Message = " + exc.Message, 
                    new object[] { GroupName});
            } // catch
            GC.Collect();
            return retVal;
        } // public string CreateCustomPatchGroup(string GroupName)

        /// <summary>
        /// PatchId is passed to Vulnerability.Find as a vulnerability id. SUCCEEDED needs the
        /// group, the vulnerability and NewMember all to succeed; any other outcome, including an
        /// exception, is FAIL.
        /// </summary>
        [HttpPut]
        [Route("MBSDK/AddPatchToCustomGroup")]
        public string AddPatchToCustomGroup(string GroupName, int PatchId)
        {
            string retVal = "FAIL";
            try
            {
                CyviViaDatabase _database = DBCache.db;
                CustomVulnerabilityGroup cg = CustomVulnerabilityGroup.Find(GroupName);
                CyviVia.ManagementSuite.PatchBiz.Vulnerability v = CyviVia.ManagementSuite.PatchBiz.Vulnerability.Find(PatchId);
                if (null != cg && null != v && cg.NewMember(v))
                {
                    retVal = "SUCCEEDED";
                }
            }
            catch (Exception exc)
            {
                retVal = "FAIL";
                RollingLog.Log("Exception in AddPacthToCustomGroup(), GroupName = {0}, PatchID = {1}, Message = " + exc.Message, 
                    new object[] { GroupName, PatchId});
            } // catch
            GC.Collect();
            return retVal;
        } // public string AddPatchToCustomGroup(string GroupName, int PatchId)

        /// <summary>
        /// Adds several vulnerabilities by id. vulIds is comma-separated; int.Parse allows
        /// surrounding spaces, and pieces that fail to parse or are 0 or below are skipped, so "12,
        /// x, -3, 40" tries 12 and 40. Returns SUCCEEDED when at least one NewMember call
        /// succeeded, the "No valid vulnerabilities were added." text when none did, and FAIL when
        /// the group is missing or an exception stops the loop.
        /// </summary>
        [HttpPut]
        [Route("MBSDK/AddVulnerabilitiesToCustomGroup")]
        public string AddVulnerabilitiesToCustomGroup(string GroupName, string vulIds)
        {
            string retVal = "FAIL";
            try
            {
                CyviViaDatabase _database = DBCache.db;
                CustomVulnerabilityGroup cg = CustomVulnerabilityGroup.Find(GroupName);
                
                if (null != cg)
                {
                    string[] array = vulIds.Split(new char[] { ',' });
                    bool hasValidVuls = false;
                    foreach (string vulID in array)
                    {
                        int id = -1;
                        try
                        {
                            id = int.Parse(vulID);
                        }
                        catch (Exception) { }
                        if (id > 0)
                        {
                            CyviVia.ManagementSuite.PatchBiz.Vulnerability vul = CyviVia.ManagementSuite.PatchBiz.Vulnerability.Find(id);
                            if (cg.NewMember(vul))
                            {
                                hasValidVuls = true;
                            }
                        }
                    }
                    if (hasValidVuls)
                        retVal = "SUCCEEDED";
                    else
                        retVal = "No valid vulnerabilities were added.";
                }
            }
            catch (Exception exc)
            {
                retVal = "FAIL";
                RollingLog.Log("Exception in AddPacthToCustomGroup(), GroupName = {0}, PatchID = {1}, Message = " + exc.Message, 
                    new object[] { GroupName, vulIds});
            } // catch
            GC.Collect();
            return retVal;
        } // public string AddVulnerabilitiesToCustomGroup(string GroupName, string vulIds)

        /// <summary>
        /// SUCCEEDED only when the group exists and Delete reports success; everything else is
        /// FAIL.
        /// </summary>
        [HttpDelete]
        [Route("MBSDK/DeleteCustomPatchGroup")]
        public string DeleteCustomPatchGroup(string GroupName)
        {
            string retVal = "FAIL";
            try
            {
                CyviViaDatabase _database = DBCache.db;
                CustomVulnerabilityGroup cg = CustomVulnerabilityGroup.Find(GroupName);
                if (null != cg && cg.Delete())
                {
                    retVal = "SUCCEEDED";
                }
            }
            catch (Exception exc)
            {
                retVal = "FAIL";
                RollingLog.Log("Exception in DeletePatchCustomGroup(), GroupName = {0}, Message = " + exc.Message, 
                    new object[] { GroupName});
            } // catch
            GC.Collect();
            return retVal;
        } // public string DeleteCustomPatchGroup(string GroupName)

        /// <summary>
        /// Lists definitions changed since the previous download, or all definitions when fewer
        /// than two EventType 1 audit rows exist. The window runs from an EventType 0 audit date to
        /// now, compared with LastSerialized through an ODBC {ts} literal, or to_date on Oracle.
        /// Type and Status add IN clauses of integer codes unless they contain ALL or are empty,
        /// and severities are applied in memory after each row is filled. Severity is read before
        /// the try, so a null Severity throws to the caller.
        /// </summary>
        [HttpGet]
        [Route("MBSDK/ListDownloadedVulnerabilities")]
        public MBSDKController.VulnerabilityList ListDownloadedVulnerabilities(string Type, string Status, string Severity)
        {
            RollingLog.Log("ListDownloadedVulnerabilities(" + Type + ", " + Status + ", " + Severity + ")", new object[] { });
            // Blank severity means every severity; without this the empty list from GetSeverities
            // would reject every row.
            if (Severity.Trim().Length <= 0)
                Severity = "ALL";
            ArrayList severities = GetSeverities(Severity);
            ArrayList al = new ArrayList();
            VulnerabilityList t;
            Vulnerability[] v;
            try
            {
                CyviViaDatabase _database = DBCache.db;
                string sql;
                sql = "SELECT count(PatchAuditTrail_Idn) from PatchAuditTrail where EventType=?";
                int lastScan = _database.ExecuteScalarP(sql, -1, new object[] { 1 });
                // if lastScan > 1 we've scanned
                if (lastScan > 1)
                {
                    // Picks the EventDate of the newest EventType 0 row by id, excluding the row
                    // id of the newest EventType 1 row by date; that date starts the window.
                    sql = @"select top 1 EventDate
					from PatchAuditTrail
					where PatchAuditTrail_Idn != (select top 1 PatchAuditTrail_Idn from PatchAuditTrail where EventType=1 order by EventDate desc)
					and EventType = 0
					order by PatchAuditTrail_Idn desc";
                    // Formatted as yyyy-MM-dd HH:mm:ss so the same text fits both the ODBC
                    // timestamp literal and Oracle's to_date mask below; fractions of a second are
                    // dropped.
                    string previousTimestamp = Convert.ToDateTime(_database.ExecuteRow(sql)["EventDate"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                    if (!_database.IsOracle)
                    {
                        string currentTimestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        sql = "SELECT DISTINCT " + CyviVia.ManagementSuite.PatchBiz.Vulnerability.ColumnsToGet + " , 0, 0 FROM Vulnerability v WHERE LastSerialized between {ts '"
                            + previousTimestamp + "'} and {ts '" + currentTimestamp + "'}";
                    }
                    else
                    {
                        sql =
                                string.Format(@"SELECT DISTINCT " + CyviVia.ManagementSuite.PatchBiz.Vulnerability.ColumnsToGet + @", 0, 0
							FROM Vulnerability v
							WHERE LastSerialized between to_date('{0}','YYYY-MM-DD HH24:MI:SS') and to_date('{1}','YYYY-MM-DD HH24:MI:SS')",
                                previousTimestamp, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    }
                }
                else if (lastScan <= 1) // if there are no scans, return all vuls
                {
                    sql = "SELECT DISTINCT " + CyviVia.ManagementSuite.PatchBiz.Vulnerability.ColumnsToGet  + ", 0, 0 FROM Vulnerability v";
                }
                // Type text containing ALL anywhere, e.g. "Spyware,All", skips the type filter
                // entirely; otherwise GetTypesAsInt supplies the codes, e.g. "1,3" adds " Type in
                // (1,3)".
                if(!Type.ToUpper().Contains("ALL") && Type.Length > 0)
                {
                    string types = GetTypesAsInt(Type);
                    if(types != string.Empty)
                    {
                        // The windowed queries already hold WHERE and the all-definitions query
                        // does not, so that one gains its first WHERE here and later conditions
                        // join with AND.
                        if(sql.Contains("WHERE"))
                            sql += " AND ";
                        else
                            sql += " WHERE ";
                        sql += " Type in (" + types + ")";
                    }
                }
                // Same rules as the type filter; a status list containing ALL anywhere adds no
                // status condition.
                if(!Status.ToUpper().Contains("ALL") && Status.Length > 0)
                {
                    string stati = GetStatusesAsInt(Status);
                    if(stati != string.Empty)
                    {
                        if(sql.Contains("WHERE"))
                            sql += " AND ";
                        else
                            sql += " WHERE ";
                        sql += " Status in (" + stati + ")";
                    }
                }
                // Only the logged copy has its braces replaced with |; the executed SQL keeps the
                // {ts ...} escapes, while RollingLog.Log is used elsewhere in this class with
                // {0}-style placeholders.
                RollingLog.Log("SQL statement: " + sql.Replace('{', '|').Replace('}', '|'), new object[] { });
                DataTable dt = _database.ExecuteDataTable(sql);

                if(dt.Rows != null)
                {
                    foreach(DataRow row in dt.Rows)
                    {
                        // Each row has its own try, so a row that fails Fill or conversion is
                        // logged and skipped while the rest are still returned.
                        try
                        {
                            CyviVia.ManagementSuite.PatchBiz.Vulnerability vul;
                            vul = new CyviVia.ManagementSuite.PatchBiz.Vulnerability();
                            vul.Fill(row);
                            Vulnerability viVul;
                            viVul = default(Vulnerability);

                            viVul.ID = vul.ID.ToString();
                            viVul.Name = vul.Name;
                            viVul.VulId = vul.Vul_ID;
                            viVul.DatePublished = vul.PublishDate.ToString();
                            viVul.AutoFix = vul.AutoFix;
                            viVul.Language = vul.Lang;
                            viVul.Reboot = vul.Reboot.ToString();
                            viVul.Repairable = vul.bFixable.ToString();
                            viVul.Severity = vul.Severity;
                            viVul.SeverityCode = vul.SeverityCode;
                            viVul.SilentInstall = vul.CanRunSilent.ToString();
                            // Filtered after the row is built; e.g. Severity "Critical,High" keeps
                            // SeverityCode 1 and 2 only.
                            if (severities.Contains(viVul.SeverityCode))
                                al.Add(viVul);
                        }
                        catch (Exception exc)
                        {
                            RollingLog.Log(exc.ToString(), new object[] { });
                        } // catch
                    }
                } // if
                else
                {
                    RollingLog.Log("No vulnerabilities to return", new object[] { });
                }
            }
            catch(Exception exc) 
            {
                RollingLog.Log(exc.ToString(), new object[] { });
                RollingLog.Log("Exception in ListDownloadedVulnerabilities, Type = {0}, Status = {1}, Severity = {2}, Message = " + exc.Message, 
                    new object[] { Type, Status, Severity});
            } // catch
            // Built after the catch, so even a failed query returns an empty array rather than
            // null.
            al.TrimToSize();
            v = new Vulnerability[al.Count];
            for(int i = 0; i < al.Count; i++)
                v[i] = (Vulnerability) al[i];

            t = default(VulnerabilityList);
            t.Vulnerability = v;
            t.Count = al.Count;
            GC.Collect();
            return t;
        } // public MBSDKController.VulnerabilityList ListDownloadedVulnerabilities(string Type, string Status, string Severity)

        /// <summary>
        /// Lists every severity with no custom filter.
        /// </summary>
        [HttpGet]
        [Route("MBSDK/ListVulnerabilities")]
        public MBSDKController.VulnerabilityList ListVulnerabilities(string Type, string Status)
        {
            return ListVulnerabilitiesByCustomFilterAndSeverity(Type, Status, string.Empty, "ALL");
        } // public MBSDKController.VulnerabilityList ListVulnerabilities(string Type, string Status)

        /// <summary>
        /// Same as ListVulnerabilities with a caller-supplied filter, checked token by token by
        /// GetFilterCondition.
        /// </summary>
        [HttpGet]
        [Route("MBSDK/ListVulnerabilitiesByCustomFilter")]
        public MBSDKController.VulnerabilityList ListVulnerabilitiesByCustomFilter(string Type, string Status, string currentFilterSQL)
        {
            return ListVulnerabilitiesByCustomFilterAndSeverity(Type, Status, currentFilterSQL, "ALL");
        } // public MBSDKController.VulnerabilityList ListVulnerabilitiesByCustomFilter(string Type, string Status, string currentFilterSQL)

        /// <summary>
        /// Lists definitions by type, status, custom filter and severity. Despite its name,
        /// lowestSeverity is parsed by GetSeverities as a list of exact severities, so "High" keeps
        /// code 2 only, not High and above; blank or null means every severity. Definitions come
        /// from GetVulnerabilities, merged across type and status pairs, and each is copied into
        /// the API struct with Reboot left empty. An exception outside the per-item conversion
        /// returns default(VulnerabilityList), whose array is null, unlike the empty array of other
        /// failures.
        /// </summary>
        [HttpGet]
        [Route("MBSDK/ListVulnerabilitiesByCustomFilterAndSeverity")]
        public MBSDKController.VulnerabilityList ListVulnerabilitiesByCustomFilterAndSeverity(string Type, string Status, string currentFilterSQL, string lowestSeverity)
        {
            string severity = lowestSeverity;

            RollingLog.Log("ListVulnerabilitiesByCustomFilterAndSeverity, Type = {0}, Status = {1}, currentFilterSQL = {2}, lowestSeverity = {3}", 
                new object[] { Type, Status, currentFilterSQL, severity });
            ArrayList al = new ArrayList();
            VulnerabilityList t;
            Vulnerability[] v;
            try
            {
                CyviViaDatabase _database = DBCache.db;
                // The list named types holds the merged library Vulnerability objects; a filter
                // rejected by GetFilterCondition yields an empty list here rather than an
                // exception.
                ArrayList types = GetVulnerabilities(GetTypes(Type), GetStatuses(Status), currentFilterSQL);

                // when we switch VA for a vulnerability query target type (BNF, XML, ect...) we're not guaranteed a valid severity
                if (severity == null || severity.Trim().Length <= 0)
                    severity = "ALL";

                ArrayList severities = GetSeverities(severity);

                for (int j = 0; j < types.Count; j++)
                {
                    CyviVia.ManagementSuite.PatchBiz.Vulnerability vul = (CyviVia.ManagementSuite.PatchBiz.Vulnerability)types[j];

                    if (vul != null)
                    {
                        Vulnerability viVul;
                        viVul = default(Vulnerability);
                        try
                        {
                            viVul.ID = vul.ID.ToString();
                            viVul.Name = vul.Name;
                            viVul.VulId = vul.Vul_ID;
                            viVul.DatePublished = vul.PublishDate.ToString();
                            viVul.AutoFix = vul.AutoFix;
                            viVul.Language = vul.Lang;
                            viVul.Reboot = "";
                            viVul.Repairable = vul.bFixable.ToString();
                            viVul.Severity = vul.Severity;
                            viVul.SeverityCode = vul.SeverityCode;
                            viVul.SilentInstall = vul.CanRunSilent.ToString();

                            if (severities != null)
                            {
                                // filter by severity
                                if (severities.Contains(viVul.SeverityCode))
                                    al.Add(viVul);
                            }
                        }
                        catch (Exception exc)
                        {
                            RollingLog.Log("Exception creating Vulnerability " + viVul.Name + "\n\n" + exc.Message, new object[] { });
                        } // catch
                    } // if
                } // for
            }
            catch(Exception exc) 
            {
                RollingLog.Log("Exception in ListVulnerabilities, Type = {0}, Status = {1}, Message = " + exc.Message, 
                    new object[] { Type, Status});
                return default(VulnerabilityList);
            } // catch
            al.TrimToSize();
            v = new Vulnerability[al.Count];
            for(int j = 0; j < al.Count; j++)
                v[j] = (Vulnerability) al[j];

            t = default(VulnerabilityList);
            t.Vulnerability = v;
            t.Count = al.Count;
            GC.Collect();
            return t;
        } // public MBSDKController.VulnerabilityList ListVulnerabilitiesByCustomFilterAndSeverity(string Type, string Status, string currentFilterSQL, string lowestSeverity)

        /// <summary>
        /// Returns SUCCEEDED when UpdateAutoFix reports success, NOT_FOUND when no definition has
        /// that id, and FAIL when the update reports failure or throws.
        /// </summary>
        [HttpPut]
        [Route("MBSDK/SetVulAutoFix")]
        public string SetVulAutoFix(int VulId, bool flag)
        {
            string retVal = "FAIL";
            try
            {
                CyviViaDatabase _database = DBCache.db;
                CyviVia.ManagementSuite.PatchBiz.Vulnerability v = CyviVia.ManagementSuite.PatchBiz.Vulnerability.Find(VulId);
                if (null != v)
                {
                    if(v.UpdateAutoFix(flag))
                    {
                        retVal = "SUCCEEDED";
                    }
                }
                else
                  retVal = "NOT_FOUND";
            }
            catch(Exception exc) 
            {
                retVal = "FAIL";
                RollingLog.Log("Exception in SetVulAutoFix() VulId = {0}, flag = {1}, Message = " + exc.Message, 
                    new object[] { VulId, flag.ToString()});
            } // catch
            GC.Collect();
            return retVal;
        } // public string SetVulAutoFix(int VulId, bool flag)

        /// <summary>
        /// Sets autofix on every definition of the named group, of all types; SUCCEEDED is returned
        /// once the loop finishes, whatever each UpdateAutoFix reports. An exception stops the loop
        /// and gives FAIL, with earlier updates kept; an unknown group is FAIL too.
        /// </summary>
        [HttpPut]
        [Route("MBSDK/SetSecurityGroupAutoFix")]
        public string SetSecurityGroupAutoFix(string groupName, bool flag)
        {
            string retVal = "FAIL";
            try
            {
                CyviViaDatabase _database = DBCache.db;
                CustomVulnerabilityGroup cg = CustomVulnerabilityGroup.Find(groupName);

                if(null != cg)
                {
                    foreach(CyviVia.ManagementSuite.PatchBiz.Vulnerability vul in CyviVia.ManagementSuite.PatchBiz.Vulnerability.GetCustomGroupVulnerabilities(cg.ID, VulnerabilityType.ALL) )
                    {
                        vul.UpdateAutoFix(flag);
                    }
                    retVal = "SUCCEEDED";
                }
            }
            catch(Exception exc) 
            {
                retVal = "FAIL";
                RollingLog.Log("Exception in SetSecurityGroupAutoFix(), GroupName = {0}, Message = " + exc.Message, 
                    new object[] { groupName});
            } // catch
            GC.Collect();
            return retVal;
        } // public string SetSecurityGroupAutoFix(string groupName, bool flag)

        /// <summary>
        /// Runs vaminer.exe from the setup folder with "/patches /group=n /noui" for the group's id
        /// and blocks until it exits, so the request lasts as long as the download. SUCCEEDED means
        /// the process started and exited; its exit code is not read. An unknown group gives
        /// NOT_FOUND, a start failure FAIL.
        /// </summary>
        [HttpGet]
        [Route("MBSDK/DownloadPatches")]
        public string DownloadPatches(string groupName)
        {
            string retVal = "FAIL";
            try
            {
                CyviViaDatabase _database = DBCache.db;
                CustomVulnerabilityGroup cg = CustomVulnerabilityGroup.Find(groupName);

                if(null == cg)
                {
                    RollingLog.Log("Custom Group " + groupName + " was not found", new object[] { });
                    return "NOT_FOUND";
                } // if

                RollingLog.Log("cg.ID = " + cg.ID, new object[] { });
                string cmdLineArgs = string.Format(@"/patches /group={0} /noui", cg.ID);
                RollingLog.Log(System.IO.Path.Combine(DB.SetupPath, "vaminer.exe") + cmdLineArgs, new object[] { });
                Process.Start(System.IO.Path.Combine(DB.SetupPath, "vaminer.exe"), @cmdLineArgs).WaitForExit();
                retVal = "SUCCEEDED";
            }
            catch(Exception exc) 
            {
                retVal = "FAIL";
                RollingLog.Log("Exception in DownloadPatches(), GroupName = {0}, Message = " + exc.Message, 
                    new object[] { groupName});
            } // catch
            GC.Collect();
            return retVal;
        } // public string DownloadPatches(string groupName)


        /// <summary>
        /// Id and name of one agent behaviour; inside this controller the name hides the library
        /// AgentBehavior, so the library type is written with its full namespace.
        /// </summary>
        public struct AgentBehavior
        {
            public string Name;
            public int Id;
        } // AgentBehavior

        /// <summary>
        /// count equals the array's length when filled; it stays 0 with a null array when the
        /// library returns null or throws.
        /// </summary>
        public struct AgentBehaviorsList
        {
            public int count;
            public AgentBehavior[] AgentBehaviors;
        } // AgentBehaviorsList


        /// <summary>
        /// Lists the agent behaviours of the given behaviorType; every exception is swallowed,
        /// returning count 0 and no array.
        /// </summary>
        [HttpGet]
        [Route("MBSDK/GetAgentBehaviors")]
        public AgentBehaviorsList GetAgentBehaviors(int behaviorType)
        {
            AgentBehaviorsList retVal = new AgentBehaviorsList();
            retVal.count = 0;
            try
            {
                ArrayList appx = CyviVia.ManagementSuite.Data.AgentBehavior.GetBehaviors(behaviorType);
                if (null != appx)
                {
                    AgentBehavior[] appxResult = new AgentBehavior[appx.Count];
                    for (int i = 0; i < appx.Count; i++)
                    {
                        CyviVia.ManagementSuite.Data.AgentBehavior app = (CyviVia.ManagementSuite.Data.AgentBehavior)appx[i];
                        AgentBehavior newItem;
                        newItem = default(AgentBehavior);
                        newItem.Name = app.Name;
                        newItem.Id = app.ID;
                        appxResult[i] = newItem;
                    }
                    retVal.count = appx.Count;
                    retVal.AgentBehaviors = appxResult;
                }
            }
            catch { }
            return retVal;
        } // public AgentBehaviorsList GetAgentBehaviors(int behaviorType)

        /// <summary>
        /// Creates an unscheduled software distribution task for a package found by name. The owner
        /// falls back to 1 when no ConsoleUser row has that id. The task comes from the default
        /// software distribution template when one exists, otherwise from a fresh task with new
        /// client policy info. taskType 1, 2 and 3 override the type, and the delivery method is
        /// chosen afterwards; agent and reboot behaviour ids become RunInfo GUID settings,
        /// runSetting 1 to 3 sets the policy mode, and async, when given, is stored through
        /// AddTaskToAsync.
        /// </summary>
        [HttpPost]
        [Route("MBSDK/CreateNewTask")]
        public MBSDKController.ScheduledData CreateNewTask(int taskType, string taskName, string packageName, int agentSetting, int rebootSetting, int runSetting, int owner, bool wakeupMachines, bool alwaysRun, string async)
        {
            CyviViaDatabase _database = DBCache.db;
            ScheduledData retVal;
            retVal = new ScheduledData();
            retVal.TaskID = 0;
            retVal.ReturnVal = string.Empty;

            // Returns the Guid of the AgentBehavior row with that id and BehaviorType, or empty
            // for ids below 1 or no match; an empty result adds no setting.
            Func<int, int, string> getSettingGuid = delegate (int settingIdn, int settingType)
            {
                if (settingIdn < 1)
                    return string.Empty;
                DataRow row = _database.ExecuteRowP("select Guid from AgentBehavior where AgentBehavior_Idn = ? and BehaviorType = ?",
                    new object[] {settingIdn, settingType});
                if (null != row)
                    return row.GetString("Guid");
                return string.Empty;
            };
            // Maps each supported task type to a delivery method kind and returns the first method
            // of that kind; a type outside the five listed makes the dictionary lookup throw
            // KeyNotFoundException, which the outer catch reports as TaskID -1.
            Func<ETask.TaskTypeEnum, DeliveryMethod> getDeliveryMethod = delegate (ETask.TaskTypeEnum type)
            {
                var map =
                new[]
                {
                    new { TaskType = ETask.TaskTypeEnum.Shutdown,
                        DMType = DELIVERY_METHODS.DM_REMOTE },
                    new { TaskType = ETask.TaskTypeEnum.WakeUp,
                        DMType = DELIVERY_METHODS.DM_CIRA },
                    new { TaskType = ETask.TaskTypeEnum.Custom,
                        DMType = DELIVERY_METHODS.DM_HTTP },
                    new { TaskType = ETask.TaskTypeEnum.Snapin,
                        DMType = DELIVERY_METHODS.DM_HTTP },
                    new { TaskType = ETask.TaskTypeEnum.Standard,
                        DMType = DELIVERY_METHODS.DM_HTTP }
                }.ToDictionary(t => t.TaskType);
                IDeliveryMethod[] methods = 
                DeliveryMethod.GetAllDeliveryMethodsByName(string.Empty, map[type].DMType, 1);
                if (null == methods)
                    return null;
                return methods[0] as DeliveryMethod;
            };
            // Queries ConsoleUser each time it is called, and it is called up to three times
            // below; an unknown owner resolves to user 1 at each call.
            Func<bool> ownerExists = delegate ()
            {
                return 0 < _database.ExecuteScalarP("select count(ConsoleUser_Idn) from ConsoleUser where ConsoleUser_Idn = ?", new object[] { owner });
            };

            try
            {
                SoftwareDistributionTask swdTask = null;
                int taskOwner = ownerExists() ? owner : 1;
                // The template path copies owner and settings from the stored template and, after
                // the commit, creates the task target from it.
                ETaskTemplate defaultTemplate = ETaskTemplate.GetDefaultTemplateByType(ETaskTemplate.TaskTemplateType.SoftwareDistribution);

                if (null == defaultTemplate)
                {
                    swdTask = new SoftwareDistributionTask(taskOwner);
                    swdTask.AddNewClientPolicyInfo();
                } // if
                else
                {
                    // The template's owner is set to the resolved owner before the new ETask is
                    // created from it.
                    defaultTemplate.Owner = null;
                    defaultTemplate.OwnerID = taskOwner;
                    ETask task = defaultTemplate.NewETaskFromTemplate();
                    task.OwnerID = ownerExists() ? owner : 1;
                    task.Owner = null;
                    swdTask = new SoftwareDistributionTask(task);
                }
                // A package name that matches nothing gives id 0, which is passed to the Package
                // constructor unchanged.
                swdTask.Package = new Package(_database.ConnectionString, GetPackageId(packageName, _database));
                swdTask.Name = taskName;
                swdTask.AlwaysRun = alwaysRun;
                swdTask.UpdateClientPolicyInfo();
                // The task is committed without a schedule; StartTaskNow can start it later.
                swdTask.SetUnscheduled();
                // Only 1, 2 and 3 are applied; other values keep the type from the template or the
                // new task.
                if (2 == taskType || 3 == taskType || 1 == taskType)
                {
                    swdTask._eTask.TaskType = (ETask.TaskTypeEnum)taskType;
                } // if
                // Has to follow the type override, since the delivery method is looked up from the
                // final type.
                swdTask.DeliveryMethod = getDeliveryMethod(swdTask._eTask.TaskType);

                string guid = getSettingGuid(agentSetting, 0);
                if (!string.IsNullOrEmpty(guid))
                    swdTask._eTask.ClientPolicy.RunInfo.AddSetting("AgentBehavior", guid);

                // 29 is the BehaviorType passed for the reboot setting, as 0 is for the agent
                // setting above.
                guid = getSettingGuid(rebootSetting, 29);
                if (!string.IsNullOrEmpty(guid))
                    swdTask._eTask.ClientPolicy.RunInfo.AddSetting("ob:RebootBehavior", guid);

                // Values outside 1 to 3 leave the policy mode from the template or the default.
                if (1 == runSetting || 2 == runSetting || 3 == runSetting)
                    swdTask._eTask.ClientPolicy.PolicyInfo.Mode = (PolicyOperationMode)runSetting;
                swdTask.WakeupMachines = wakeupMachines ? WakeupType.Enabled : WakeupType.Disabled;
                swdTask.OwnerId = ownerExists() ? owner : 1;
                swdTask.Commit();
                if (null != defaultTemplate)
                {
                    // CreateTaskTarget takes the task's id, so it can only run after the commit
                    // has assigned one.
                    defaultTemplate.CreateTaskTarget(swdTask.Id);
                } // if
                // Stored only for non-empty text; with fewer than two comma parts AddTaskToAsync
                // stores nothing.
                if(null != async && async.Length > 0)
                    AddTaskToAsync(async, swdTask.Id, _database);
                retVal.TaskID = swdTask.Id;
            } // try
            catch (Exception exc)
            {
                // Any failure returns TaskID -1 and ExitCode -1 with a message naming the task; a
                // task committed before the failure is left in place.
                string msg = string.Format("CreateTask: Got an exception trying to create task: [{0}], exception was: [{1}]", 
                    taskName, exc.Message);
                RollingLog.Log(msg, new object[] { });
                retVal.Msg = msg;
                retVal.TaskID = -1;
                retVal.ExitCode = -1;
                return retVal;
            } //catch
            return retVal;
        } // public ScheduledData CreateNewTask(int taskType, string taskName, string packageName, int agentSetting, int rebootSetting, int runSetting, int owner, bool wakeupMachines, bool alwaysRun)

        /// <summary>
        /// Starts a task immediately. rescheduleType is compared case-insensitively with ALL,
        /// FAILED and BUSY; anything else uses the first entry of Task.RescheduleTypes. Returns
        /// true once StartNow returns and false on any exception, including a null rescheduleType.
        /// </summary>
        [HttpPost]
        [Route("MBSDK/StartTaskNow")]
        public bool StartTaskNow(int taskId, string rescheduleType)
        {
            try
            {
                CyviViaDatabase _database = DBCache.db;
                Task t = new Task(taskId, _database.IDal.UserID);
                if (null != t)
                {
                    DateTime start = DateTime.Now;
                    if (rescheduleType.ToUpper() == "ALL")
                        t.SetStartTime(start, Task.RescheduleType.All);
                    else if (rescheduleType.ToUpper() == "FAILED")
                        t.SetStartTime(start, Task.RescheduleType.Failed);
                    else if (rescheduleType.ToUpper() == "BUSY")
                        t.SetStartTime(start, Task.RescheduleType.Busy);
                    else
                        t.SetStartTime(start, Task.RescheduleTypes[0]);
                    t._eTask.ScopeUser_Idn = _database.IDal.UserID;
                    t.StartNow(DBCache.db.CoreName);
                    return true;
                }
            }
            catch (Exception exc)
            {
                RollingLog.Log(exc.Message, new object[] { });
            }
            return false;
        } // public bool StartTaskNow(int taskId, string rescheduleType)

        /// <summary>
        /// Reports a task's summary and per-device status. Summary fields come from the task;
        /// custom jobs add the script name, software distribution tasks the package name and a
        /// fixed "Deprecated" delivery method text, and both add recurrence and start time. Each
        /// target device is wrapped in a TargetMachine to read its status. Any exception is logged
        /// and what was gathered so far is returned, so a failure among the devices still returns
        /// the earlier ones with the summary.
        /// </summary>
        [HttpGet]
        [Route("MBSDK/GetTaskMachineStatus")]
        public TaskMachineDataList GetTaskMachineStatus(int TaskID)
        {
            ArrayList al = new ArrayList();
            ScheduledTask taskData;
            taskData = default(ScheduledTask);
            TaskMachineDataList t;
            TaskMachineData[] v;
            try
            {
                CyviViaDatabase _database = DBCache.db;
                TaskTable taskTable = new TaskTable(_database.IDal.UserID);
                Task task = taskTable.GetTask(TaskID);
                if (null != task)
                {
                    taskData.TaskID = task.Id;
                    taskData.TaskName = task.Name;
                    taskData.Status = task.Status;
                    taskData.AllTargetCount = task.AllTargetsCount;
                    taskData.CompletedTargetCount = task.CompletedTargetsCount;
                    taskData.FailedTargetCount = task.FailedTargetsCount;
                }
                if (task.IsSoftwareDistribution || task.IsCustjob)
                {
                    if (task.IsCustjob)
                    {
                        taskData.ScriptName = taskTable.GetTaskScriptName(task.Id);
                    }
                    else
                    {
                        SoftwareDistributionTask swdTask =
                            (SoftwareDistributionTask)taskTable.GetSoftwareDistributionTask(task.Id);

                        taskData.PackageName = swdTask.Package.Name;
                        // The text is a constant; no delivery method is read from the task.
                        taskData.DeliveryMethodName = "Deprecated";
                    } // else
                    taskData.Recurring = GetRecurring(task);
                    taskData.StartTime = task.StartTime.ToString();
                } // if
                MACHINE_DATA[] machines = taskTable.GetMachines(TaskID);
                foreach (MACHINE_DATA machine in machines)
                {
                    TargetMachine target = new TargetMachine(_database.ConnectionString, machine, false, 0, "");
                    TaskMachineData data;
                    data = default(TaskMachineData);
                    data.GUID = machine.szDeviceID;
                    data.Name = machine.szDisplayName;
                    data.Status = target.Status;
                    al.Add(data);
                } // foreach
            }
            catch (Exception exc)
            {
                RollingLog.Log("Exception in GetTaskMachineStatus() TaskID = {0}, Message = " + exc.Message, new object[] { TaskID });
            }
            // The array is built after the catch, so callers get an empty array and a default
            // summary when the task lookup fails.
            al.TrimToSize();
            v = new TaskMachineData[al.Count];
            for (int i = 0; i < al.Count; i++)
                v[i] = (TaskMachineData)al[i];

            t = default(TaskMachineDataList);
            t.DeviceData = v;
            t.DeviceCount = al.Count;
            t.TaskInfo = taskData;
            GC.Collect();
            return t;
        } // public TaskMachineDataList GetTaskMachineStatus(int TaskID)

        /// <summary>
        /// Creates an agent configuration task for the named client configuration, targets one
        /// unmanaged device and starts it. Returns the new task id on success, 2 when no
        /// configuration of that name exists or its snap-in is missing, 1 when Task.Add gives 0 or
        /// less, and -1 when an exception occurs before the task is added. An exception after that,
        /// such as a null reserved, is logged but the task id already in nRetVal is still returned.
        /// </summary>
        [HttpPost]
        [Route("MBSDK/PushClientToUnmanaged")]
        public int PushClientToUnmanaged(int unmanagedDeviceId, string clientConfigName, string taskName, string reserved)
        {
            int nRetVal = -1;
            try
            {
                CyviViaDatabase database = DBCache.db;
                TASK_DATA taskData;
                taskData = default(TASK_DATA);
                // The value is the id of a new task configuration from GetClientConfigurationID,
                // stored as the task's cfgid.
                int clientConfigIdn = GetClientConfigurationID(database, clientConfigName);
                if (-1 != clientConfigIdn)
                {
                    taskData.cfgid = clientConfigIdn;
                    taskData.consoleuserid = database.IDal.UserID;
                    taskData.taskName = taskName;
                    nRetVal = CyviVia.ManagementSuite.Data.Task.Add(database, taskData);
                    if (0 < nRetVal)
                    {
                        int[] deviceId = null;
                        // The unmanaged device id is translated to a managed device id list before
                        // it is added to the task.
                        UnManagedApi.TranslateUnManagedIds(database, new int[] { unmanagedDeviceId }, out deviceId);
                        TaskMachine.AddComputersToTask(database, nRetVal, deviceId, 4, 0);
                        Task task = new Task(nRetVal, database.IDal.UserID);
                        task.StartNow(database.CoreName);
                        // reserved is stored after the task has started; see AddTaskToAsync for
                        // its format.
                        if(reserved.Length > 0)
                            AddTaskToAsync(reserved, nRetVal, database);
                    } // if
                    else
                    {
                        nRetVal = 1;
                    } // else
                } // if
                else
                    nRetVal = 2;
            } // try
            catch (Exception exc)
            {
                RollingLog.Log(DateTime.Now.ToString() + " - Exception in  push client to unmanaged, Message = " + exc.Message, new object[] { });
            } // catch
            GC.Collect();
            return nRetVal;
        } // public int PushClientToUnmanaged(int unmanagedDeviceId, string clientConfigName, string taskName, string reserved)
        #endregion
    }
} // end of PatchApi.Controllers
