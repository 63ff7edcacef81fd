// Stand-in for the patch business layer's device side: finding (or registering) the device an agent reports as,
// and the repairs (patches) a device needs, as the agents' vulnerability service hands them out.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Microsoft.Win32;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.PatchBiz.AgentBehaviors;

namespace CyviVia.ManagementSuite.PatchBiz
{
    /// <summary>What an agent tells of itself when it asks for its device's ID.</summary>
    public struct DeviceIDDataEx
    {
        public string deviceID;
        public string deviceName;
        public string hostname;
        public string ipAddress;
        public string macAddress;
        public ArrayList behaviorInstances;
    }

    /// <summary>A repair the agent runs: a patch (rule) of a definition the device needs, or a dummy for one it has no rule for.</summary>
    public class WebPatch
    {
        public string Vul_ID;
        public string Lang;
        public int Type;
        public string Guid;
        public string Name;
        public string UniqueFilename;
        public string URL;
        public string Hash;
        public string Sha256;
        public long Size;
        public int Reboot;
        public int CanRunSilent;
        public bool AutoFix;
        public bool IsDummy;
        /// <summary>The rule's definition content (its XML), for the agent to run its commands.</summary>
        public string PatchData;

        public WebPatch()
        {
        }

        internal WebPatch(Patch patch, bool autoFix)
        {
            Vul_ID = patch.Vul_ID;
            Lang = patch.Lang;
            Type = (int)patch.Type;
            Guid = string.Format("{0}_{1}", patch.Lang, patch.Vul_ID);
            Name = patch.Name;
            UniqueFilename = patch.UniqueFilename;
            URL = patch.URL;
            Hash = patch.Hash;
            Sha256 = patch.Sha256;
            Size = patch.Size;
            Reboot = (int)patch.Reboot;
            CanRunSilent = (int)patch.CanRunSilent;
            AutoFix = autoFix;
            PatchData = Encoding.UTF8.GetString(patch.GetBlobDataAsBytes());
        }

        /// <summary>A patch that fixes nothing, telling the agent the definition has no rule here (null: no results at all).</summary>
        public static WebPatch CreateDummy(VulnerabilityCacheEntry entry)
        {
            return new WebPatch
            {
                IsDummy = true,
                Vul_ID = entry == null ? "" : entry.Vul_ID,
                Lang = entry == null ? "" : entry.Lang,
                Type = entry == null ? (int)VulnerabilityType.ALL : (int)entry.Type,
                Name = "",
            };
        }
    }

    public static class ComputerManager
    {
        /// <summary>Whether a device's address is the one its request came from rather than the one it reports.</summary>
        public static bool bUseConnectionAddress;

        /// <summary>How devices that report the same name are told apart: read from the core's settings.</summary>
        public static void ReadDupSwitchesFromReg()
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\CyviVia\ManagementSuite\WinClient\VulScan"))
                    bUseConnectionAddress = key != null && Convert.ToInt32(key.GetValue("UseConnectionAddress", 0)) != 0;
            }
            catch (Exception)
            {
                bUseConnectionAddress = false;
            }
        }

        /// <summary>The device with that device ID (its Computer_Idn), or 0 when there is none.</summary>
        public static int ResolveDeviceID(string deviceId)
        {
            if (string.IsNullOrEmpty(deviceId))
                return 0;
            return DBCache.db.ExecuteScalarP("SELECT Computer_Idn FROM Computer WHERE DeviceID = ?", 0, new object[] { deviceId });
        }

        /// <summary>
        /// The device an agent reports as; a device the core does not know is registered (its name, address and
        /// network card). The agent settings it reports it runs are kept for the device.
        /// </summary>
        public static int ResolveDeviceID(DeviceIDDataEx data)
        {
            CyviViaDatabase db = DBCache.db;
            int id = ResolveDeviceID(data.deviceID);
            if (id <= 0)
            {
                id = db.ExecuteInsert("Computer", new[] { "DeviceName", "DeviceID", "DisplayName", "Type" },
                    data.deviceName ?? data.hostname, data.deviceID, data.deviceName ?? data.hostname, "Workstation");
                db.ExecuteNonQueryP("INSERT INTO TCP (Computer_Idn, Address, HostName) VALUES (?, ?, ?)", id, data.ipAddress ?? "", data.hostname ?? "");
                db.ExecuteNonQueryP("INSERT INTO BoundAdapter (Computer_Idn, PhysAddress) VALUES (?, ?)", id, data.macAddress ?? "");
            }
            else if (!string.IsNullOrEmpty(data.ipAddress))
            {
                if (db.ExecuteNonQueryP("UPDATE TCP SET Address = ?, HostName = ? WHERE Computer_Idn = ?", data.ipAddress, data.hostname ?? "", id) == 0)
                    db.ExecuteNonQueryP("INSERT INTO TCP (Computer_Idn, Address, HostName) VALUES (?, ?, ?)", id, data.ipAddress, data.hostname ?? "");
            }
            if (data.behaviorInstances != null)
            {
                db.ExecuteNonQueryP("DELETE FROM ComputerBehaviorInstance WHERE Computer_Idn = ?", id);
                foreach (BehaviorInstance instance in data.behaviorInstances.OfType<BehaviorInstance>())
                    db.ExecuteNonQueryP("INSERT INTO ComputerBehaviorInstance (Computer_Idn, Prefix, Name, AgentBehavior_Idn, Revision) VALUES (?, ?, ?, ?, ?)",
                        id, instance.Prefix ?? "", instance.Name ?? "", instance.ID, instance.Revision);
            }
            return id;
        }

        /// <summary>Whether the device detects none of the compliance definitions.</summary>
        public static bool IsCompliant(int computerIdn)
        {
            return DBCache.db.ExecuteScalarP("SELECT COUNT(*) FROM CVDetected cvd, Vulnerability v WHERE cvd.Vulnerability_Idn = v.Vulnerability_Idn AND v.Compliance = 1 AND cvd.Computer_Idn = ?",
                computerIdn) == 0;
        }

        /// <summary>The enabled rules (patches) of the device's detected definitions that match its detections.</summary>
        private static List<WebPatch> DetectedPatches(int computerIdn, string where, params object[] args)
        {
            string sql = "SELECT p.Patch_Idn, v.AutoFix FROM CVDetected cvd, Vulnerability v, Patch p WHERE cvd.Computer_Idn = ? AND cvd.Vulnerability_Idn = v.Vulnerability_Idn"
                + " AND p.Vulnerability_Idn = v.Vulnerability_Idn AND (p.UniqueFilename = cvd.Patch OR p.Name = cvd.Patch OR COALESCE(cvd.Patch, '') = '')"
                + " AND (p.State IS NULL OR p.State = 1) AND v.Status <> 0" + where;
            return DBCache.db.ExecuteDataTableP(sql, new object[] { computerIdn }.Concat(args).ToArray()).Rows.Cast<DataRow>()
                .Select(r => new WebPatch(new Patch(Convert.ToInt32(r["Patch_Idn"])), Convert.ToInt32(r["AutoFix"] == DBNull.Value ? 0 : r["AutoFix"]) != 0))
                .ToList();
        }

        private static string TypeList(string types)
        {
            List<int> list = (types ?? "").Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(t => { int i; return int.TryParse(t.Trim(), out i) ? i : int.MinValue; }).Where(i => i != int.MinValue).ToList();
            return list.Count == 0 || list.Contains(100) || list.Contains((int)VulnerabilityType.ALL) ? null : string.Join(",", list);
        }

        /// <summary>The repairs the device needs, of the types in the list (null or 100: all).</summary>
        public static List<WebPatch> GetAllPatches(int computerIdn, string types)
        {
            string typeList = TypeList(types);
            return DetectedPatches(computerIdn, typeList == null ? "" : " AND v.Type IN (" + typeList + ")");
        }

        /// <summary>The repairs the device needs for the definitions of a custom group (autofix ones only, if asked).</summary>
        public static List<WebPatch> GetPatchesForGroup(int computerIdn, string groupId, bool autofixOnly)
        {
            return DetectedPatches(computerIdn, " AND v.Vulnerability_Idn IN (SELECT Member_Idn FROM CustomGroupVuln WHERE CustomGroup_Idn IN ("
                + CustomVulnerabilityGroup.BuildGroupInClause(groupId) + "))" + (autofixOnly ? " AND v.AutoFix = 1" : ""));
        }

        /// <summary>The repairs the device needs for the listed definitions (comma or semicolon list of IDs).</summary>
        public static List<WebPatch> GetPatchesForVulnerability(int computerIdn, string vulIds)
        {
            string[] ids = (vulIds ?? "").Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToArray();
            if (ids.Length == 0)
                return new List<WebPatch>();
            return DetectedPatches(computerIdn, " AND v.Vul_ID IN (" + string.Join(",", ids.Select(i => "?")) + ")", ids.Cast<object>().ToArray());
        }

        /// <summary>
        /// The rule that removes an installed patch: the rule of that name (and of that patch GUID, when given) with
        /// its uninstall information; null when there is none.
        /// </summary>
        public static WebPatch GetPatchUninstallInfo(int computerIdn, string patchName, string guid)
        {
            foreach (Patch patch in Patch.GetPatches("(p.UniqueFilename = ? OR p.Name = ?)", patchName ?? "", patchName ?? ""))
            {
                if (!string.IsNullOrEmpty(guid) && !string.Equals(guid, Convert.ToString(patch.Guid), StringComparison.OrdinalIgnoreCase))
                    continue;
                if (patch.UninstallInfo == null || patch.UninstallInfo.Commands == null || patch.UninstallInfo.Commands.Count == 0)
                    continue;
                return new WebPatch(patch, false);
            }
            return null;
        }
    }
}
