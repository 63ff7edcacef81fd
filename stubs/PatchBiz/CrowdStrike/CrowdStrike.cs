// Stand-in for the patch business layer's CrowdStrike integration: the stored API credentials and endpoints, the
// REST client (OAuth2 client credentials, the hosts API) and the list of CrowdStrike devices matched to the console's.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.UserManagement.Business;

namespace Quamenia.ManagementSuite.CrowdStrikeConnector
{
    /// <summary>A host as the CrowdStrike hosts API describes it.</summary>
    public class CrowdStrikeHost
    {
        public string device_id;
        public string hostname;
        public string local_ip;
        public string os_version;
        public string platform_name;
        public string agent_version;
        public string last_seen;
        public string status;
        public string serial_number;
        public string last_login_user;
    }

    /// <summary>A client of the CrowdStrike REST API at a base URL (a setting; here a server on 127.0.0.1).</summary>
    public class CrowdStrikeConnector
    {
        private readonly string _clientId;
        private readonly string _clientSecret;
        private readonly string _baseUrl;

        public CrowdStrikeConnector(string clientId, string clientSecret, string baseUrl)
        {
            _clientId = clientId;
            _clientSecret = clientSecret;
            _baseUrl = (baseUrl ?? "").TrimEnd('/');
        }

        /// <summary>An OAuth2 token for the credentials, or null when they are refused.</summary>
        private async Task<string> GetToken(HttpClient client)
        {
            var form = new FormUrlEncodedContent(new Dictionary<string, string> { { "client_id", _clientId ?? "" }, { "client_secret", _clientSecret ?? "" } });
            HttpResponseMessage response = await client.PostAsync(_baseUrl + "/oauth2/token", form).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
                return null;
            var body = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
            object token;
            return body != null && body.TryGetValue("access_token", out token) ? Convert.ToString(token) : null;
        }

        /// <summary>Whether the API answers and takes the credentials.</summary>
        public async Task<bool> Ping()
        {
            try
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) })
                    return await GetToken(client).ConfigureAwait(false) != null;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Every host the account has (device IDs from the query API, then their details).</summary>
        public async Task<List<CrowdStrikeHost>> GetHosts()
        {
            using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) })
            {
                string token = await GetToken(client).ConfigureAwait(false);
                if (token == null)
                    throw new UnauthorizedAccessException("CrowdStrike refused the credentials.");
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
                var serializer = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
                var ids = serializer.Deserialize<Dictionary<string, object>>(await client.GetStringAsync(_baseUrl + "/devices/queries/devices/v1").ConfigureAwait(false));
                var idList = (ids != null && ids.ContainsKey("resources") ? (System.Collections.ArrayList)ids["resources"] : new System.Collections.ArrayList()).Cast<object>()
                    .Select(Convert.ToString).ToList();
                var hosts = new List<CrowdStrikeHost>();
                if (idList.Count == 0)
                    return hosts;
                string query = string.Join("&", idList.Select(id => "ids=" + Uri.EscapeDataString(id)));
                var details = serializer.Deserialize<CrowdStrikeHostsResponse>(await client.GetStringAsync(_baseUrl + "/devices/entities/devices/v2?" + query).ConfigureAwait(false));
                if (details != null && details.resources != null)
                    hosts.AddRange(details.resources);
                return hosts;
            }
        }

        private class CrowdStrikeHostsResponse
        {
            public List<CrowdStrikeHost> resources;
        }
    }
}

namespace CyviVia.ManagementSuite.PatchBiz.CrowdStrike
{
    /// <summary>A CrowdStrike cloud the core can talk to (table CrowdStrikeEndpoint).</summary>
    public class CrowdStrikeEndpoint
    {
        public int ID { get; set; }
        public string Code { get; set; }
        public string BaseUrl { get; set; }

        private static CrowdStrikeEndpoint FromRow(DataRow row)
        {
            return new CrowdStrikeEndpoint { ID = Convert.ToInt32(row["CrowdStrikeEndpoint_Idn"]), Code = Convert.ToString(row["Code"]), BaseUrl = Convert.ToString(row["BaseUrl"]) };
        }

        public static List<CrowdStrikeEndpoint> GetAll()
        {
            return DBCache.db.ExecuteDataTable("SELECT * FROM CrowdStrikeEndpoint ORDER BY Code").Rows.Cast<DataRow>().Select(FromRow).ToList();
        }

        public static CrowdStrikeEndpoint GetById(int id)
        {
            DataRow row = DBCache.db.ExecuteRowP("SELECT * FROM CrowdStrikeEndpoint WHERE CrowdStrikeEndpoint_Idn = ?", id);
            return row == null ? null : FromRow(row);
        }
    }

    /// <summary>The core's CrowdStrike API credentials and the last connection test (table CrowdStrikeConfig, one row).</summary>
    public class CrowdStrikeConfig
    {
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public int CrowdStrikeEndpoint_Idn { get; set; }
        public DateTime? LastTestedDate { get; set; }
        public string LastConnectionStatus { get; set; }

        public static CrowdStrikeConfig GetCrowdStrikeConfig()
        {
            DataRow row = DBCache.db.ExecuteRowP("SELECT * FROM CrowdStrikeConfig ORDER BY CrowdStrikeConfig_Idn LIMIT 1");
            if (row == null)
                return null;
            return new CrowdStrikeConfig
            {
                ClientId = row["ClientId"] == DBNull.Value ? null : Convert.ToString(row["ClientId"]),
                ClientSecret = row["ClientSecret"] == DBNull.Value ? null : CryptoHelper.Decrypt(Convert.ToString(row["ClientSecret"]), CryptoHelper.Strength.AES256),
                CrowdStrikeEndpoint_Idn = row["CrowdStrikeEndpoint_Idn"] == DBNull.Value ? 0 : Convert.ToInt32(row["CrowdStrikeEndpoint_Idn"]),
                LastTestedDate = row["LastTestedDate"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(row["LastTestedDate"]),
                LastConnectionStatus = row["LastConnectionStatus"] == DBNull.Value ? null : Convert.ToString(row["LastConnectionStatus"]),
            };
        }

        /// <summary>Keeps the credentials (the secret encrypted) and the endpoint; false when they could not be saved.</summary>
        public static bool SaveCredentials(string clientId, string clientSecret, int endpointIdn)
        {
            string secret = CryptoHelper.EncryptWithCore(clientSecret ?? "", CryptoHelper.Strength.AES256);
            if (DBCache.db.ExecuteNonQueryP("UPDATE CrowdStrikeConfig SET ClientId = ?, ClientSecret = ?, CrowdStrikeEndpoint_Idn = ?", clientId, secret, endpointIdn) > 0)
                return true;
            return DBCache.db.ExecuteNonQueryP("INSERT INTO CrowdStrikeConfig (ClientId, ClientSecret, CrowdStrikeEndpoint_Idn) VALUES (?, ?, ?)", clientId, secret, endpointIdn) > 0;
        }

        public static void UpdateTestConnection(DateTime testedDate, string connectionStatus)
        {
            DBCache.db.ExecuteNonQueryP("UPDATE CrowdStrikeConfig SET LastTestedDate = ?, LastConnectionStatus = ?", testedDate, connectionStatus);
        }
    }

    /// <summary>A device CrowdStrike knows, with what the console knows of it.</summary>
    public class CrowdStrikeDevice
    {
        public enum DeviceStatusEnum
        {
            OK,
            ActionNeeded,
            Online = OK,
            CrowdStrikeDeviceManaged = OK,
            CrowdStrikeDeviceNotManaged = ActionNeeded,
        }

        public string DeviceId { get; set; }
        public string DeviceName { get; set; }
        public string DeviceIP { get; set; }
        public string DeviceOs { get; set; }
        public string DeviceOwner { get; set; }
        public string SerialNumber { get; set; }
        public string AgentStatus { get; set; }
        public DateTime? CrowdStrikeAgentLastSeen { get; set; }
        public string VersionReportedByCrowdStrike { get; set; }
        public string VersionReportedByEpm { get; set; }
        public bool HasCrowdStrikeAgentInstalled { get; set; }
        public bool HasEpmAgentInstalled { get; set; }
        public int? ComputerIdn { get; set; }
        public DateTime? SWLastScanDate { get; set; }
        public DeviceStatusEnum DeviceStatus { get; set; }
        public string Reason { get; set; }

        private string _deviceStatusLocalized;

        /// <summary>The status as text: as set (a placeholder row while loading), else the status's string.</summary>
        public string DeviceStatusLocalized
        {
            get { return _deviceStatusLocalized ?? PatchResources.GetString("CrowdStrike.DeviceStatus." + DeviceStatus); }
            set { _deviceStatusLocalized = value; }
        }

        /// <summary>
        /// The devices CrowdStrike reports under the stored credentials, each matched to the console's device of the
        /// same name or address (within the scopes, a comma list, "" for all): a device the suite's agent manages is OK,
        /// one it does not is in need of action. An empty list when CrowdStrike is not set up or cannot be reached.
        /// </summary>
        private static DateTime? LastSeen(string text)
        {
            DateTime date;
            return DateTime.TryParse(text, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal, out date) ? date : (DateTime?)null;
        }

        public static List<CrowdStrikeDevice> GetCrowdStrikeDevices(string scopeList)
        {
            CrowdStrikeConfig config = CrowdStrikeConfig.GetCrowdStrikeConfig();
            CrowdStrikeEndpoint endpoint = config == null ? null : CrowdStrikeEndpoint.GetById(config.CrowdStrikeEndpoint_Idn);
            if (endpoint == null)
                return new List<CrowdStrikeDevice>();
            List<Quamenia.ManagementSuite.CrowdStrikeConnector.CrowdStrikeHost> hosts;
            try
            {
                hosts = new Quamenia.ManagementSuite.CrowdStrikeConnector.CrowdStrikeConnector(config.ClientId, config.ClientSecret, endpoint.BaseUrl).GetHosts().GetAwaiter().GetResult();
            }
            catch (Exception e)
            {
                RollingLog.Log("CrowdStrike devices could not be read: {0}", e.Message);
                return new List<CrowdStrikeDevice>();
            }
            string scope = string.IsNullOrEmpty(scopeList) ? "" : " AND c.Computer_Idn IN (SELECT Computer_Idn FROM ScopeComputer WHERE Scope_Idn IN (" + scopeList + "))";
            var devices = new List<CrowdStrikeDevice>();
            foreach (var host in hosts)
            {
                DataRow computer = DBCache.db.ExecuteRowP("SELECT c.Computer_Idn, a.ClientPath, r.LastScanDate FROM Computer c LEFT JOIN TCP t ON t.Computer_Idn = c.Computer_Idn"
                    + " LEFT JOIN CyviVia a ON a.Computer_Idn = c.Computer_Idn LEFT JOIN CVResults r ON r.Computer_Idn = c.Computer_Idn"
                    + " WHERE (c.DeviceName = ? OR t.Address = ?)" + scope + " LIMIT 1", host.hostname ?? "", host.local_ip ?? "");
                bool managed = computer != null && computer["ClientPath"] != DBNull.Value;
                devices.Add(new CrowdStrikeDevice
                {
                    DeviceId = host.device_id,
                    DeviceName = host.hostname,
                    DeviceIP = host.local_ip,
                    DeviceOs = host.os_version ?? host.platform_name,
                    DeviceOwner = host.last_login_user,
                    SerialNumber = host.serial_number,
                    AgentStatus = host.status,
                    CrowdStrikeAgentLastSeen = LastSeen(host.last_seen),
                    VersionReportedByCrowdStrike = host.agent_version,
                    VersionReportedByEpm = "",
                    HasCrowdStrikeAgentInstalled = true,
                    HasEpmAgentInstalled = managed,
                    ComputerIdn = computer == null ? (int?)null : Convert.ToInt32(computer["Computer_Idn"]),
                    SWLastScanDate = computer == null || computer["LastScanDate"] == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(computer["LastScanDate"]),
                    DeviceStatus = managed ? DeviceStatusEnum.OK : DeviceStatusEnum.ActionNeeded,
                    Reason = managed ? "" : PatchResources.GetString(computer == null ? "CrowdStrike.Reason.NotInConsole" : "CrowdStrike.Reason.NoAgent"),
                });
            }
            return devices;
        }
    }

    /// <summary>The "include last seen" filter of the CrowdStrike devices list: a check box and a date.</summary>
    public class IncludeLastSeen : UserControl
    {
        public CheckBox CheckBox { get; } = new CheckBox { AutoSize = true, Dock = DockStyle.Left };
        public DateTimePicker DateTimePicker { get; } = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 110, Dock = DockStyle.Left };

        public IncludeLastSeen()
        {
            Height = 24;
            Width = 260;
            Controls.Add(DateTimePicker);
            Controls.Add(CheckBox);
        }
    }

    public static class RightsHelper
    {
        /// <summary>Whether the console user may deploy software (packages) to devices.</summary>
        public static bool CanDeployPackage()
        {
            return ResolutionFactory.CheckRights(DALSALORRights.UIT_SWDUI_DEPLOY);
        }
    }
}
