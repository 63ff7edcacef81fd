// Stand-in for the patch business layer's scan results: what a device's scanner reported for each definition
// (VulScanResult), kept as the device's last scan (CVResults, CVResultEntry) and its detections (CVDetected).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.PatchBiz
{
    /// <summary>One definition's result in a device's scan, as the scanner sends it.</summary>
    public class VulScanResult
    {
        public string Vul_ID;
        public string Lang;
        public string Reason;
        public string Expected;
        public string Found;
        public bool Detected;
        public int PatchDetected;
        public string Patch;

        /// <summary>When the device last sent scan results, as text; "" when it never did.</summary>
        public static string GetLastScanDate(int computerIdn)
        {
            DataRow row = DBCache.db.ExecuteRowP("SELECT LastScanDate FROM CVResults WHERE Computer_Idn = ?", computerIdn);
            return row == null || row["LastScanDate"] == DBNull.Value ? "" : Convert.ToDateTime(row["LastScanDate"]).ToString();
        }
    }

    /// <summary>A stored result: one definition in a device's last scan.</summary>
    public class CVResult
    {
        public int Vulnerability_Idn;
        public string Vul_ID;
        public string Lang;
        public bool Detected;
        public Vulnerability.PatchDetectedEnum PatchDetected;
        public string Patch = "";
        public string Reason = "";
        public string Expected = "";
        public string Found = "";
    }

    /// <summary>Which column of CVResults holds the last scan date of a definition type, and its name in column sets.</summary>
    public class DateDictionaryEntry
    {
        public VulnerabilityType Type;
        public string DBColumnName;
        public string DalColumnName;

        public DateDictionaryEntry()
        {
        }

        public DateDictionaryEntry(VulnerabilityType type, string dbColumnName)
        {
            Type = type;
            DBColumnName = dbColumnName;
            DalColumnName = "Computer.CVResults." + dbColumnName;
        }
    }

    public class CVResults
    {
        /// <summary>The scan date columns of CVResults by the definition types a scan covers.</summary>
        public static readonly List<DateDictionaryEntry> dateEntryMappings = new List<DateDictionaryEntry>
        {
            new DateDictionaryEntry(VulnerabilityType.VULNERABILITY, "VulnerabilityScanDate"),
            new DateDictionaryEntry(VulnerabilityType.SPYWARE, "SpywareScanDate"),
            new DateDictionaryEntry(VulnerabilityType.UPDATE, "UpdateScanDate"),
            new DateDictionaryEntry(VulnerabilityType.BLOCKER, "BlockerScanDate"),
            new DateDictionaryEntry(VulnerabilityType.CUSTOM, "CustomScanDate"),
            new DateDictionaryEntry(VulnerabilityType.AV, "AVScanDate"),
            new DateDictionaryEntry(VulnerabilityType.DRIVERS, "DriversScanDate"),
            new DateDictionaryEntry(VulnerabilityType.SOFTWARE, "SoftwareScanDate"),
            new DateDictionaryEntry(VulnerabilityType.CONFIGURATION, "ConfigurationScanDate"),
        };

        public int CVResults_Idn = -1;
        public int Computer_Idn;
        public DateTime LastScanDate;
        public string Lang;
        public string Platform;
        /// <summary>The scanned definition types: a comma list of their numbers (100: all).</summary>
        public string Types = "";

        /// <summary>The results by definition (Vul_ID and language); saved in a file as Entries.</summary>
        [XmlIgnore]
        public Dictionary<string, CVResult> EntriesTable = new Dictionary<string, CVResult>(StringComparer.OrdinalIgnoreCase);

        public CVResult[] Entries;

        private static string Key(string vulId, string lang)
        {
            return vulId + "|" + lang;
        }

        /// <summary>Puts the results in the list a file keeps.</summary>
        public void BeforeSerialize()
        {
            Entries = EntriesTable.Values.ToArray();
        }

        /// <summary>Takes the results back from the list a file kept.</summary>
        public void AfterDeserialize()
        {
            EntriesTable = new Dictionary<string, CVResult>(StringComparer.OrdinalIgnoreCase);
            foreach (CVResult entry in Entries ?? new CVResult[0])
                EntriesTable[Key(entry.Vul_ID, entry.Lang)] = entry;
        }

        /// <summary>The results for a definition (in any language).</summary>
        public List<CVResult> GetEntries(string vulId)
        {
            return EntriesTable.Values.Where(e => string.Equals(e.Vul_ID, vulId, StringComparison.OrdinalIgnoreCase)).ToList();
        }

        /// <summary>Whether the scan holds a result for the definition, or its type was not scanned (nothing is owed).</summary>
        public bool ContainsResultsOrNotRelevant(VulnerabilityCacheEntry entry)
        {
            if (GetEntries(entry.Vul_ID).Count > 0)
                return true;
            List<int> types = ScannedTypes;
            return !types.Contains(100) && !types.Contains((int)VulnerabilityType.ALL) && !types.Contains((int)entry.Type);
        }

        private List<int> ScannedTypes
        {
            get
            {
                return (Types ?? "").Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(t => { int i; return int.TryParse(t.Trim(), out i) ? i : int.MinValue; }).Where(i => i != int.MinValue).ToList();
            }
        }

        /// <summary>The device's last scan, or null when it never sent one.</summary>
        public static CVResults Find(int computerIdn)
        {
            DataRow row = DBCache.db.ExecuteRowP("SELECT * FROM CVResults WHERE Computer_Idn = ?", computerIdn);
            if (row == null)
                return null;
            RowHelper rh = new RowHelper(row);
            CVResults results = new CVResults
            {
                CVResults_Idn = rh.GetInt("CVResults_Idn"),
                Computer_Idn = computerIdn,
                Lang = rh.GetString("Lang"),
                Platform = rh.GetString("Platform"),
                Types = rh.GetString("Types"),
            };
            if (row["LastScanDate"] != DBNull.Value)
                results.LastScanDate = Convert.ToDateTime(row["LastScanDate"]);
            foreach (DataRow e in DBCache.db.ExecuteDataTableP("SELECT * FROM CVResultEntry WHERE Computer_Idn = ?", computerIdn).Rows)
            {
                RowHelper eh = new RowHelper(e);
                CVResult entry = new CVResult
                {
                    Vulnerability_Idn = eh.GetInt("Vulnerability_Idn"),
                    Vul_ID = eh.GetString("Vul_ID"),
                    Lang = eh.GetString("Lang"),
                    Detected = eh.GetInt("Detected") != 0,
                    PatchDetected = (Vulnerability.PatchDetectedEnum)eh.GetInt("PatchDetected"),
                    Patch = eh.GetString("Patch"),
                    Reason = eh.GetString("Reason"),
                    Expected = eh.GetString("Expected"),
                    Found = eh.GetString("Found"),
                };
                results.EntriesTable[Key(entry.Vul_ID, entry.Lang)] = entry;
            }
            return results;
        }

        /// <summary>The device's last scan, or an empty one (no ID) when it never sent one.</summary>
        public static CVResults Get(int computerIdn)
        {
            return Find(computerIdn) ?? new CVResults { Computer_Idn = computerIdn };
        }

        public static CVResults FindAndUpdate(int computerIdn)
        {
            return FindAndUpdate(computerIdn, null);
        }

        /// <summary>
        /// The device's last scan with the repairs it reported since (its install history, for the tasks given or all)
        /// taken in: a definition whose patch installed is no longer owed. Null when the device has no scan.
        /// </summary>
        public static CVResults FindAndUpdate(int computerIdn, List<PatchTask> tasks)
        {
            CVResults results = Find(computerIdn);
            if (results == null)
                return null;
            foreach (DataRow row in DBCache.db.ExecuteDataTableP(
                "SELECT Patch FROM PatchHistory WHERE Computer_Idn = ? AND ActionCode = 0 AND ActionDate >= ?", computerIdn, results.LastScanDate).Rows)
            {
                string patch = Convert.ToString(row["Patch"]);
                foreach (CVResult entry in results.EntriesTable.Values.Where(e => e.Detected && string.Equals(e.Patch, patch, StringComparison.OrdinalIgnoreCase)))
                    entry.PatchDetected = Vulnerability.PatchDetectedEnum.PatchInstalled;
            }
            return results;
        }

        /// <summary>The devices (in the scope clause, "IN (...)" or "" for all) that sent a scan.</summary>
        public static List<int> GetAllComputerIdnsFromCVResults(string computerScopeClause)
        {
            string sql = "SELECT DISTINCT Computer_Idn FROM CVResults";
            if (!string.IsNullOrEmpty(computerScopeClause))
                sql += " WHERE Computer_Idn " + computerScopeClause;
            return DBCache.db.ExecuteDataTable(sql).Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r[0])).ToList();
        }

        /// <summary>
        /// Takes a device's scan: the results replace those of the scanned types, the devices' detections follow
        /// them (a definition first detected keeps its first date) and the scan dates of the types are set. Results of
        /// definitions the core does not know are left out. False when there is no such device.
        /// </summary>
        public static bool ProcessScanResults(int computerIdn, string platform, string lang, DateTime scanTime, string types, VulScanResult[] results)
        {
            if (computerIdn <= 0 || DBCache.db.ExecuteScalarP("SELECT COUNT(*) FROM Computer WHERE Computer_Idn = ?", computerIdn) == 0)
                return false;
            CVResults scan = Find(computerIdn) ?? new CVResults { Computer_Idn = computerIdn };
            scan.Platform = platform;
            scan.Lang = lang;
            scan.LastScanDate = scanTime;
            scan.Types = types;
            List<int> scanned = scan.ScannedTypes;
            bool all = scanned.Contains(100) || scanned.Contains((int)VulnerabilityType.ALL) || scanned.Count == 0;
            foreach (CVResult old in scan.EntriesTable.Values.ToList())
            {
                Vulnerability v = Vulnerability.Find(old.Vulnerability_Idn);
                if (all || v == null || scanned.Contains((int)v.Type))
                    scan.EntriesTable.Remove(Key(old.Vul_ID, old.Lang));
            }
            foreach (VulScanResult result in results ?? new VulScanResult[0])
            {
                string resultLang = string.IsNullOrEmpty(result.Lang) ? lang : result.Lang;
                Vulnerability v = Vulnerability.Find(result.Vul_ID, resultLang) ?? Vulnerability.Find(result.Vul_ID, "INTL") ?? Vulnerability.Find(result.Vul_ID);
                if (v == null)
                    continue;
                scan.EntriesTable[Key(v.Vul_ID, v.Lang)] = new CVResult
                {
                    Vulnerability_Idn = v.ID, Vul_ID = v.Vul_ID, Lang = v.Lang, Detected = result.Detected,
                    PatchDetected = (Vulnerability.PatchDetectedEnum)result.PatchDetected, Patch = result.Patch ?? "",
                    Reason = result.Reason ?? "", Expected = result.Expected ?? "", Found = result.Found ?? "",
                };
            }
            ReferencedVulIdns before = ReferencedVulIdns.Get(Find(computerIdn));
            if (!scan.PostProcessScanResults(all ? null : scanned))
                return false;
            ReferencedVulIdns.Get(scan).SaveScanAndDetectedCounts(computerIdn, before);
            return true;
        }

        /// <summary>
        /// Saves the scan (its row, its results, its detections and the scan date of each type it covers; all types
        /// when scannedTypes is null). False when it could not.
        /// </summary>
        public bool PostProcessScanResults(List<int> scannedTypes)
        {
            CyviViaDatabase db = DBCache.db;
            try
            {
                db.BeginTransaction();
                if (CVResults_Idn <= 0)
                    CVResults_Idn = db.ExecuteScalarP("SELECT CVResults_Idn FROM CVResults WHERE Computer_Idn = ?", -1, new object[] { Computer_Idn });
                if (CVResults_Idn <= 0)
                    CVResults_Idn = db.ExecuteInsert("CVResults", new[] { "Computer_Idn" }, Computer_Idn);
                db.ExecuteNonQueryP("UPDATE CVResults SET Computer_Idn = ?, LastScanDate = ?, Lang = ?, Platform = ?, Types = ? WHERE CVResults_Idn = ?",
                    Computer_Idn, LastScanDate, Lang ?? "", Platform ?? "", Types ?? "", CVResults_Idn);
                foreach (DateDictionaryEntry entry in dateEntryMappings.Where(e => scannedTypes == null || scannedTypes.Contains((int)e.Type)))
                    db.ExecuteNonQueryP("UPDATE CVResults SET " + entry.DBColumnName + " = ? WHERE CVResults_Idn = ?", LastScanDate, CVResults_Idn);

                db.ExecuteNonQueryP("DELETE FROM CVResultEntry WHERE Computer_Idn = ?", Computer_Idn);
                foreach (CVResult e in EntriesTable.Values)
                    db.ExecuteNonQueryP("INSERT INTO CVResultEntry (CVResults_Idn, Computer_Idn, Vulnerability_Idn, Vul_ID, Lang, Detected, PatchDetected, Patch, Reason, Expected, Found)"
                        + " VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)", CVResults_Idn, Computer_Idn, e.Vulnerability_Idn, e.Vul_ID, e.Lang, e.Detected ? 1 : 0,
                        (int)e.PatchDetected, e.Patch, e.Reason, e.Expected, e.Found);

                HashSet<int> detected = new HashSet<int>(EntriesTable.Values.Where(e => e.Detected).Select(e => e.Vulnerability_Idn));
                foreach (DataRow row in db.ExecuteDataTableP("SELECT Vulnerability_Idn FROM CVDetected WHERE Computer_Idn = ?", Computer_Idn).Rows)
                {
                    int idn = Convert.ToInt32(row[0]);
                    if (!detected.Contains(idn))
                        db.ExecuteNonQueryP("DELETE FROM CVDetected WHERE Computer_Idn = ? AND Vulnerability_Idn = ?", Computer_Idn, idn);
                }
                foreach (CVResult e in EntriesTable.Values.Where(e => e.Detected))
                {
                    if (db.ExecuteNonQueryP("UPDATE CVDetected SET Patch = ?, Reason = ?, Expected = ?, Found = ?, PatchDetected = ? WHERE Computer_Idn = ? AND Vulnerability_Idn = ?",
                        e.Patch, e.Reason, e.Expected, e.Found, (int)e.PatchDetected, Computer_Idn, e.Vulnerability_Idn) == 0)
                        db.ExecuteNonQueryP("INSERT INTO CVDetected (Computer_Idn, Vulnerability_Idn, Patch, Reason, Expected, Found, PatchDetected, DateDetected) VALUES (?, ?, ?, ?, ?, ?, ?, ?)",
                            Computer_Idn, e.Vulnerability_Idn, e.Patch, e.Reason, e.Expected, e.Found, (int)e.PatchDetected, LastScanDate);
                }
                db.CommitTransaction();
                return true;
            }
            catch (Exception e)
            {
                db.RollbackTransaction();
                RollingLog.Log("CVResults: saving the scan of device {0} failed: {1}", Computer_Idn, e.Message);
                return false;
            }
        }

        /// <summary>The definitions a scan saw and those it detected, to keep each definition's counts up to date.</summary>
        public class ReferencedVulIdns
        {
            public HashSet<int> Scanned = new HashSet<int>();
            public HashSet<int> Detected = new HashSet<int>();

            public static ReferencedVulIdns Get(CVResults results)
            {
                ReferencedVulIdns idns = new ReferencedVulIdns();
                if (results != null)
                    foreach (CVResult e in results.EntriesTable.Values)
                    {
                        idns.Scanned.Add(e.Vulnerability_Idn);
                        if (e.Detected)
                            idns.Detected.Add(e.Vulnerability_Idn);
                    }
                return idns;
            }

            /// <summary>
            /// Updates the scanned and detected device counts (Vulnerability.ScannedCount, DetectedCount) of every
            /// definition either scan refers to.
            /// </summary>
            public void SaveScanAndDetectedCounts(int computerIdn, ReferencedVulIdns old)
            {
                IEnumerable<int> changed = Scanned.Union(Detected);
                if (old != null)
                    changed = changed.Union(old.Scanned).Union(old.Detected);
                foreach (int idn in changed.Distinct())
                    DBCache.db.ExecuteNonQueryP("UPDATE Vulnerability SET DetectedCount = (SELECT COUNT(*) FROM CVDetected WHERE Vulnerability_Idn = ?),"
                        + " ScannedCount = (SELECT COUNT(*) FROM CVResultEntry WHERE Vulnerability_Idn = ?) WHERE Vulnerability_Idn = ?", idn, idn, idn);
            }
        }
    }
}
