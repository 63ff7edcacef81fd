// Stand-in for the patch business layer's application monitor: what the devices reported of their applications
// after a patch (table PatchFeedbackReport: a good or bad report of an application, for a definition), the
// per-definition statistics, and the risk a patch carries for the applications of target devices.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.PatchBiz
{
    public static class AppMonitorShared
    {
        /// <summary>Why an application was reported bad after a patch.</summary>
        public enum IssueReason
        {
            Unknown = 0,
            Crashed = 1,
            Hung = 2,
            FailedToStart = 3,
            UserReported = 4,
        }

        /// <summary>How strongly a patch is held to have broken applications.</summary>
        public enum PatchImpact
        {
            None = 0,
            Low = 1,
            Medium = 2,
            High = 3,
        }
    }

    /// <summary>A definition (by its ID) a report blames, with the patch's impact.</summary>
    public class PatchIssueList
    {
        public string PatchVulId;
        public int? Impact;
    }

    /// <summary>How the devices reported on the applications after a definition's patch.</summary>
    public class ReportedVulnerabilityStats
    {
        public Vulnerability VulDefinition;
        public int NoOfGoodReports;
        public int NoOfBadReports;
        public int NoOfGoodReportingDevices;
        public int NoOfBadReportingDevices;
        public int TotalDevices;
        public DateTime FirstReportDate;
        public DateTime LastReportDate;

        private static List<ReportedVulnerabilityStats> Get(Vulnerability.Statuses status, VulnerabilityType type, string extraWhere, string reportCondition)
        {
            string sql = "SELECT r.Vul_ID, SUM(CASE WHEN r.IsGoodApp = 1 THEN 1 ELSE 0 END) AS Good, SUM(CASE WHEN r.IsGoodApp = 1 THEN 0 ELSE 1 END) AS Bad,"
                + " COUNT(DISTINCT CASE WHEN r.IsGoodApp = 1 THEN r.Computer_Idn END) AS GoodDevices, COUNT(DISTINCT CASE WHEN r.IsGoodApp = 1 THEN NULL ELSE r.Computer_Idn END) AS BadDevices,"
                + " COUNT(DISTINCT r.Computer_Idn) AS Devices, MIN(r.ReportDate) AS FirstDate, MAX(r.ReportDate) AS LastDate FROM PatchFeedbackReport r WHERE " + reportCondition
                + " GROUP BY r.Vul_ID";
            List<ReportedVulnerabilityStats> stats = new List<ReportedVulnerabilityStats>();
            foreach (DataRow row in DBCache.db.ExecuteDataTable(sql).Rows)
            {
                Vulnerability v = Vulnerability.GetScopedVulnerabilities(status, type, " AND v.Vul_ID = ? " + (extraWhere ?? ""), 0, Row.Text(row, "Vul_ID")).FirstOrDefault();
                if (v == null)
                    continue;
                stats.Add(new ReportedVulnerabilityStats
                {
                    VulDefinition = v, NoOfGoodReports = Row.Int(row, "Good"), NoOfBadReports = Row.Int(row, "Bad"),
                    NoOfGoodReportingDevices = Row.Int(row, "GoodDevices"), NoOfBadReportingDevices = Row.Int(row, "BadDevices"),
                    TotalDevices = Row.Int(row, "Devices"), FirstReportDate = Row.Date(row, "FirstDate"), LastReportDate = Row.Date(row, "LastDate"),
                });
            }
            return stats;
        }

        public static List<ReportedVulnerabilityStats> GetAllReportedVulnerabilities(Vulnerability.Statuses status, VulnerabilityType type, string extraWhere)
        {
            return Get(status, type, extraWhere, "1 = 1");
        }

        public static List<ReportedVulnerabilityStats> GetBadReportedVulnerabilities(Vulnerability.Statuses status, VulnerabilityType type, string extraWhere)
        {
            return Get(status, type, extraWhere, "r.Vul_ID IN (SELECT Vul_ID FROM PatchFeedbackReport WHERE COALESCE(IsGoodApp, 0) = 0)");
        }

        public static List<ReportedVulnerabilityStats> GetGoodReportedVulnerabilities(Vulnerability.Statuses status, VulnerabilityType type, string extraWhere)
        {
            return Get(status, type, extraWhere, "r.Vul_ID NOT IN (SELECT Vul_ID FROM PatchFeedbackReport WHERE COALESCE(IsGoodApp, 0) = 0)");
        }
    }

    /// <summary>How a definition's repair went on the devices: how many detect it, how many were repaired.</summary>
    public class PatchTrendInfo
    {
        public int Detected;
        public int Repaired;
        public int Failed;
    }

    public partial class Vulnerability
    {
        /// <summary>The devices that detect the definition, and those whose install of its patch succeeded or failed.</summary>
        public PatchTrendInfo PatchTrendInfo
        {
            get
            {
                string patches = "SELECT UniqueFilename FROM Patch WHERE Vulnerability_Idn = " + ID + " UNION SELECT Name FROM Patch WHERE Vulnerability_Idn = " + ID;
                return new PatchTrendInfo
                {
                    Detected = DetectedCount,
                    Repaired = DBCache.db.ExecuteScalarP("SELECT COUNT(DISTINCT Computer_Idn) FROM PatchHistory WHERE ActionCode = 0 AND Patch IN (" + patches + ")"),
                    Failed = DBCache.db.ExecuteScalarP("SELECT COUNT(DISTINCT Computer_Idn) FROM PatchHistory WHERE ActionCode <> 0 AND Patch IN (" + patches + ")"),
                };
            }
        }

        private const string ReportSelect = "SELECT r.*, c.DeviceName, t.Address AS DeviceIP, c.LoginName AS Owner FROM PatchFeedbackReport r LEFT JOIN Computer c ON c.Computer_Idn = r.Computer_Idn"
            + " LEFT JOIN TCP t ON t.Computer_Idn = r.Computer_Idn WHERE ";

        private static List<PatchReport> Reports(string where, params object[] args)
        {
            return DBCache.db.ExecuteDataTableP(ReportSelect + where + " ORDER BY r.ReportDate DESC", args).Rows.Cast<DataRow>().Select(r => new PatchReport
            {
                ID = Row.Int(r, "PatchFeedbackReport_Idn"),
                AppName = Row.Text(r, "AppName"),
                ProductName = Row.Text(r, "ProductName"),
                CompanyName = Row.Text(r, "CompanyName"),
                Version = Row.Text(r, "Version"),
                Description = Row.Text(r, "Description"),
                UserName = Row.Text(r, "UserName"),
                Md5 = Row.Text(r, "Md5"),
                Notes = Row.Text(r, "Notes"),
                DeviceIP = Row.Text(r, "DeviceIP"),
                Owner = Row.Text(r, "Owner"),
                DeviceName = Row.Text(r, "DeviceName"),
                ImageName = Row.Text(r, "ImageName"),
                FileSize = r["FileSize"] == DBNull.Value ? (int?)null : Convert.ToInt32(r["FileSize"]),
                Crashed = r["Crashed"] == DBNull.Value ? (bool?)null : Convert.ToInt32(r["Crashed"]) != 0,
                IsGoodApp = Row.Int(r, "IsGoodApp") != 0,
                Reason = r["Reason"] == DBNull.Value ? (int?)null : Convert.ToInt32(r["Reason"]),
                PatchAssociated = r["PatchAssociated"] == DBNull.Value ? (bool?)null : Convert.ToInt32(r["PatchAssociated"]) != 0,
                ReportDate = Row.Date(r, "ReportDate"),
            }).ToList();
        }

        /// <summary>The bad reports of the last days (the AppMonitorRecentDays setting, 30).</summary>
        public static List<PatchReport> GetBrokenApplications()
        {
            int days = PatchSettings.GetIntValue("AppMonitorRecentDays", 30);
            return Reports("COALESCE(r.IsGoodApp, 0) = 0 AND r.ReportDate >= ?", DateTime.Now.AddDays(-days));
        }

        public static List<PatchReport> GetAllBrokenApplications()
        {
            return Reports("COALESCE(r.IsGoodApp, 0) = 0");
        }

        public static List<PatchReport> GetAllRelatedReports(string vulId)
        {
            return Reports("r.Vul_ID = ?", vulId);
        }

        public static List<PatchReport> GetRelatedBadReports(string vulId)
        {
            return Reports("r.Vul_ID = ? AND COALESCE(r.IsGoodApp, 0) = 0", vulId);
        }

        public static List<PatchReport> GetRelatedGoodReports(string vulId)
        {
            return Reports("r.Vul_ID = ? AND r.IsGoodApp = 1", vulId);
        }

        /// <summary>The definitions the reports like the given one (same application) blame, with their impact.</summary>
        public static List<PatchIssueList> GetReportedBadPatches(int reportId)
        {
            return DBCache.db.ExecuteDataTableP("SELECT r.Vul_ID, MAX(r.Impact) AS Impact FROM PatchFeedbackReport r, PatchFeedbackReport s WHERE s.PatchFeedbackReport_Idn = ?"
                + " AND r.AppName = s.AppName AND COALESCE(r.IsGoodApp, 0) = 0 GROUP BY r.Vul_ID", reportId).Rows.Cast<DataRow>()
                .Select(r => new PatchIssueList { PatchVulId = Row.Text(r, "Vul_ID"), Impact = r["Impact"] == DBNull.Value ? (int?)null : Convert.ToInt32(r["Impact"]) }).ToList();
        }

        /// <summary>Those definitions themselves (of a status and type, in the scope).</summary>
        public static List<Vulnerability> GetReportedBadPatches(Statuses status, VulnerabilityType type, int scopeIdn, int reportId)
        {
            List<string> ids = GetReportedBadPatches(reportId).Select(p => p.PatchVulId).ToList();
            if (ids.Count == 0)
                return new List<Vulnerability>();
            return GetScopedVulnerabilities(status, type, " AND v.Vul_ID IN (" + string.Join(",", ids.Select(i => "?")) + ")", scopeIdn, ids.Cast<object>().ToArray());
        }

        /// <summary>The blamed definitions as a list's items.</summary>
        public static ArrayList GetPatchIssueList(Statuses status, VulnerabilityType type, int scopeIdn, int reportId)
        {
            return new ArrayList(GetReportedBadPatches(status, type, scopeIdn, reportId));
        }
    }
}

namespace CyviVia.ManagementSuite.PatchBiz.PredictivePatching
{
    /// <summary>An application of a device that the patches to deploy have been reported to break.</summary>
    public class ApplicationAtRisk
    {
        public enum RiskProbabilityFactor
        {
            Unknown = 0,
            Medium = 1,
            High = 2,
            Critical = 3,
        }

        public string ApplicationName;
        public string FileName;
        public string MachineName;
        public int MachineId;
        public RiskProbabilityFactor RiskFactor;
        public int NoOfUnpatchedMachines;
        public List<ApplicationPatch> Patches = new List<ApplicationPatch>();

        public string PatchNames
        {
            get { return string.Join(", ", Patches.Select(p => p.PatchName).Distinct()); }
        }

        public string VulIDs
        {
            get { return string.Join(", ", Patches.Select(p => p.Vul_ID).Distinct()); }
        }

        /// <summary>The risk a number of bad reports means: one is medium, up to four high, more critical.</summary>
        public static RiskProbabilityFactor FromBadReports(int badReports)
        {
            return badReports <= 0 ? RiskProbabilityFactor.Unknown : badReports == 1 ? RiskProbabilityFactor.Medium
                : badReports < 5 ? RiskProbabilityFactor.High : RiskProbabilityFactor.Critical;
        }
    }

    /// <summary>A patch to deploy and the risk it carries for an application.</summary>
    public class ApplicationPatch
    {
        public ApplicationAtRisk ApplicationAtRisk;
        public string PatchName;
        public string Vul_ID;
        public string Vul_Title;
        public ApplicationAtRisk.RiskProbabilityFactor RiskFactor;
    }

    /// <summary>A target device and its applications at risk.</summary>
    public class MachineAtRisk
    {
        public int MachineId;
        public string MachineName;
        public string Owner;
        public List<ApplicationAtRisk> AppsAtRisk = new List<ApplicationAtRisk>();

        public List<ApplicationPatch> Patches
        {
            get { return AppsAtRisk.SelectMany(a => a.Patches).ToList(); }
        }

        public int AppsWithCriticalRisk { get { return AppsAtRisk.Count(a => a.RiskFactor == ApplicationAtRisk.RiskProbabilityFactor.Critical); } }
        public int AppsWithHighRisk { get { return AppsAtRisk.Count(a => a.RiskFactor == ApplicationAtRisk.RiskProbabilityFactor.High); } }
        public int AppsWithMediumRisk { get { return AppsAtRisk.Count(a => a.RiskFactor == ApplicationAtRisk.RiskProbabilityFactor.Medium); } }
    }

    /// <summary>Works out which applications of target devices the patches to deploy put at risk.</summary>
    public static class RiskEngine
    {
        public static List<int> GetComputerIdnsFromScopes(List<int> scopeIdns)
        {
            if (scopeIdns == null || scopeIdns.Count == 0)
                return new List<int>();
            return DBCache.db.ExecuteDataTable("SELECT DISTINCT Computer_Idn FROM ScopeComputer WHERE Scope_Idn IN (" + string.Join(",", scopeIdns) + ")")
                .Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[0])).ToList();
        }

        /// <summary>
        /// For each target device: the applications it has (its file inventory) that devices reported bad after one of
        /// the definitions' patches, each rated by how many bad reports there are.
        /// </summary>
        public static Task<List<MachineAtRisk>> GetMachinesAtRisk(List<VulnerabilityInfo> vulnerabilities, List<int> machineIdns, CancellationToken token)
        {
            return Task.Factory.StartNew(() =>
            {
                List<MachineAtRisk> machines = new List<MachineAtRisk>();
                foreach (int machineIdn in machineIdns.Distinct())
                {
                    token.ThrowIfCancellationRequested();
                    DataRow computer = DBCache.db.ExecuteRowP("SELECT DeviceName, LoginName FROM Computer WHERE Computer_Idn = ?", machineIdn);
                    MachineAtRisk machine = new MachineAtRisk
                    {
                        MachineId = machineIdn,
                        MachineName = computer == null ? "" : Row.Text(computer, "DeviceName"),
                        Owner = computer == null ? "" : Row.Text(computer, "LoginName"),
                    };
                    foreach (VulnerabilityInfo vulnerability in vulnerabilities)
                    {
                        DataTable reports = DBCache.db.ExecuteDataTableP("SELECT r.AppName, r.FileName, COUNT(*) AS BadReports FROM PatchFeedbackReport r"
                            + " WHERE r.Vul_ID = ? AND COALESCE(r.IsGoodApp, 0) = 0 AND r.FileName IN (SELECT fi.FileName FROM FileInfo fi, FileInfoInstance i"
                            + " WHERE i.FileInfo_Idn = fi.FileInfo_Idn AND i.Computer_Idn = ?) GROUP BY r.AppName, r.FileName", vulnerability.Vul_ID, machineIdn);
                        foreach (DataRow report in reports.Rows)
                        {
                            string name = Row.Text(report, "AppName");
                            ApplicationAtRisk app = machine.AppsAtRisk.FirstOrDefault(a => a.ApplicationName == name);
                            if (app == null)
                            {
                                app = new ApplicationAtRisk { ApplicationName = name, FileName = Row.Text(report, "FileName"), MachineName = machine.MachineName, MachineId = machineIdn };
                                machine.AppsAtRisk.Add(app);
                            }
                            ApplicationAtRisk.RiskProbabilityFactor risk = ApplicationAtRisk.FromBadReports(Row.Int(report, "BadReports"));
                            app.Patches.Add(new ApplicationPatch { ApplicationAtRisk = app, PatchName = vulnerability.Title, Vul_ID = vulnerability.Vul_ID, Vul_Title = vulnerability.Title, RiskFactor = risk });
                            if (risk > app.RiskFactor)
                                app.RiskFactor = risk;
                        }
                    }
                    if (machine.AppsAtRisk.Count > 0)
                        machines.Add(machine);
                }
                return machines;
            }, token);
        }

        /// <summary>For each application at risk: how many devices have it and still detect one of its patches' definitions.</summary>
        public static Task ComputeNoOfUnpatchedMachines(List<MachineAtRisk> machines, CancellationToken token)
        {
            return Task.Factory.StartNew(() =>
            {
                foreach (ApplicationAtRisk app in machines.SelectMany(m => m.AppsAtRisk))
                {
                    token.ThrowIfCancellationRequested();
                    List<object> args = new List<object> { app.FileName ?? "" };
                    args.AddRange(app.Patches.Select(p => (object)p.Vul_ID));
                    app.NoOfUnpatchedMachines = args.Count == 1 ? 0 : DBCache.db.ExecuteScalarP("SELECT COUNT(DISTINCT i.Computer_Idn) FROM FileInfo fi, FileInfoInstance i, CVDetected cvd, Vulnerability v"
                        + " WHERE i.FileInfo_Idn = fi.FileInfo_Idn AND fi.FileName = ? AND cvd.Computer_Idn = i.Computer_Idn AND v.Vulnerability_Idn = cvd.Vulnerability_Idn AND v.Vul_ID IN ("
                        + string.Join(",", app.Patches.Select(p => "?")) + ")", args.ToArray());
                }
            }, token);
        }
    }
}
