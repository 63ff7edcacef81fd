// Stand-in for what the patch business layer takes from the agents besides scan results: task run states, the
// definitions and results of Linux devices, exception request states, the product list, and scan result files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.PatchBiz
{
    /// <summary>Where a device's scan or repair run is, as its agent reports it.</summary>
    public class RunStatus
    {
        public enum RunStatusState
        {
            Unknown = 0,
            Started = 1,
            Scanning = 2,
            Repairing = 3,
            Rebooting = 4,
            Finished = 5,
            Failed = 6,
        }

        public int ID;
        public RunStatusState State;
        public int Code;

        public RunStatus(int id, RunStatusState state, int code)
        {
            ID = id;
            State = state;
            Code = code;
        }

        /// <summary>Keeps the device's latest state (table RunStatus).</summary>
        public void Save()
        {
            if (DBCache.db.ExecuteNonQueryP("UPDATE RunStatus SET State = ?, Code = ?, StatusDate = ? WHERE Computer_Idn = ?", (int)State, Code, DateTime.Now, ID) == 0)
                DBCache.db.ExecuteNonQueryP("INSERT INTO RunStatus (Computer_Idn, State, Code, StatusDate) VALUES (?, ?, ?, ?)", ID, (int)State, Code, DateTime.Now);
        }
    }

    /// <summary>What the agents' service answers for an exception request it has no record of.</summary>
    public enum SecurityExceptionStatus
    {
        NOT_PENDING_NOT_FOUND = -1,
        PENDING = 0,
        APPROVED = 1,
        DENIED = 2,
    }

    /// <summary>A product the core's definitions detect, as the agents get the list.</summary>
    public class ProductDefinition
    {
        public string Prod_ID;
        public string Name;
        public string Vendor;
        public string Version;

        public static ArrayList GetProductDefinitions()
        {
            return new ArrayList(DBCache.db.ExecuteDataTable("SELECT Prod_ID, Name, Vendor, Version FROM Product ORDER BY Name").Rows.Cast<DataRow>()
                .Select(r => new ProductDefinition { Prod_ID = Row.Text(r, "Prod_ID"), Name = Row.Text(r, "Name"), Vendor = Row.Text(r, "Vendor"), Version = Row.Text(r, "Version") })
                .ToList());
        }
    }

    /// <summary>A definition a Linux device found in its own package sources, with what it found.</summary>
    public class LinuxVulnerability
    {
        public string Vul_ID;
        public string Title;
        public string Description;
        public int Severity;
        public string Vendor;
        public bool Detected;
        public string Patch;
        public string Expected;
        public string Found;
        public string Reason;
    }

    /// <summary>
    /// The scanner's result file (a SOAP PutResults call as the agents' service keeps it, .vr; gzip-compressed,
    /// .vrz), read back.
    /// </summary>
    public class PutResultsDeserializer
    {
        public List<VulScanResult> results = new List<VulScanResult>();
        public int type = 100;
        public string types;
        public string DeviceID;
        public string Platform;
        public string Lang;
        public DateTime? LastScanDate;

        /// <summary>
        /// Reads the file; a compressed one is first written out uncompressed (the name then names that file). Null
        /// when it cannot be read.
        /// </summary>
        public static PutResultsDeserializer DeserializeFromFile(ref string fullFileName, bool keepConsolidated)
        {
            try
            {
                if (fullFileName.EndsWith("z", StringComparison.OrdinalIgnoreCase))
                {
                    string plain = fullFileName.Substring(0, fullFileName.Length - 1);
                    File.WriteAllBytes(plain, GlobalBiz.DecompressBytes(File.ReadAllBytes(fullFileName)));
                    if (!keepConsolidated)
                        File.Delete(fullFileName);
                    fullFileName = plain;
                }
                XElement call = XDocument.Load(fullFileName).Descendants().First(e => e.Name.LocalName == "PutResults");
                Func<string, string> value = name => call.Elements().Where(e => e.Name.LocalName == name).Select(e => e.Value).FirstOrDefault();
                PutResultsDeserializer data = new PutResultsDeserializer
                {
                    types = value("types"),
                    DeviceID = value("DeviceID"),
                    Platform = value("Platform"),
                    Lang = value("Lang"),
                };
                int t;
                if (int.TryParse(value("type"), out t))
                    data.type = t;
                DateTime date;
                if (DateTime.TryParse(value("LastScanDate"), out date))
                    data.LastScanDate = date;
                foreach (XElement r in call.Descendants().Where(e => e.Name.LocalName == "VulScanResult"))
                {
                    Func<string, string> field = name => r.Elements().Where(e => e.Name.LocalName == name).Select(e => e.Value).FirstOrDefault();
                    int patchDetected;
                    data.results.Add(new VulScanResult
                    {
                        Vul_ID = field("Vul_ID"), Lang = field("Lang"), Reason = field("Reason"), Expected = field("Expected"), Found = field("Found"),
                        Detected = string.Equals(field("Detected"), "true", StringComparison.OrdinalIgnoreCase) || field("Detected") == "1",
                        PatchDetected = int.TryParse(field("PatchDetected"), out patchDetected) ? patchDetected : 0,
                        Patch = field("Patch"),
                    });
                }
                return data;
            }
            catch (Exception e)
            {
                RollingLog.Log("PutResultsDeserializer: {0} could not be read: {1}", fullFileName, e.Message);
                return null;
            }
        }
    }
}

namespace CyviVia.ManagementSuite.PatchBiz.Patch2zero
{
    /// <summary>Takes a Linux device's scan: the definitions it reports become the core's (when new), then its results.</summary>
    public class Patch2Zero
    {
        public bool ProcessScanResults(int computerIdn, string platform, string lang, DateTime? date, LinuxVulnerability[] vulnerabilities, string types)
        {
            lang = string.IsNullOrEmpty(lang) ? "INTL" : lang;
            List<VulScanResult> results = new List<VulScanResult>();
            foreach (LinuxVulnerability lv in vulnerabilities ?? new LinuxVulnerability[0])
            {
                if (Vulnerability.Find(lv.Vul_ID, lang) == null)
                {
                    VulnerabilityInfo info = new VulnerabilityInfo(lv.Vul_ID, lang)
                    {
                        Title = lv.Title ?? lv.Vul_ID, Description = lv.Description ?? "", Severity = lv.Severity, Vendor = lv.Vendor ?? "",
                        Type = VulnerabilityType.VULNERABILITY, Status = Vulnerability.Statuses.Enabled, Fixable = 1,
                    };
                    info.SaveToDB();
                }
                results.Add(new VulScanResult { Vul_ID = lv.Vul_ID, Lang = lang, Detected = lv.Detected, Patch = lv.Patch, Expected = lv.Expected, Found = lv.Found, Reason = lv.Reason });
            }
            return CVResults.ProcessScanResults(computerIdn, platform, lang, date ?? DateTime.Now, types ?? ((int)VulnerabilityType.VULNERABILITY).ToString(), results.ToArray());
        }
    }
}
