/*
 * Keeps volume-purchase tokens in the AppleDepVppTokens table and reaches the licensing service
 * through types loaded at run time from two assemblies beside the core install. Token saves and
 * deletes write the database first, then start a background call on the loaded sync type with the
 * token and its alias. Asset, license, reclaim and app-name queries create a fresh instance of the
 * loaded service type for each call and invoke its methods by name. License results are then
 * filled in with device and user names from the Computer, MobileDevices and MobileUser tables. For
 * a distribution task, the code collects the task's VPP packages, maps target computers to Mac
 * serial numbers, asks the service to associate licenses, and marks failed machines on the task.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using CyviVia.ManagementSuite.Data.VPPObjects;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.SWD.Package.Data;
using Newtonsoft.Json;
using VPPCacheHelpers;
using Task = System.Threading.Tasks.Task;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    /// <summary>
    /// Every member is static, so the cached service types in the fields below are shared by all
    /// callers in the process.
    /// </summary>
    public class AppleVPPUtility
    {
        #region Assembly loader

        /// <summary>
        /// Holds the service type once VppServiceAssembly has loaded it; it stays null after a
        /// failed load, so the next access tries again.
        /// </summary>
        private static Type _vppServiceAssembly;
        /// <summary>
        /// Same caching rule as _vppServiceAssembly, for the license-sync type read by
        /// VppSlmSynCAssembly.
        /// </summary>
        private static Type _slmsyncAssembly;
        /// <summary>
        /// Returns null instead of throwing when the DLL or type cannot be loaded, so every caller
        /// first checks for null and then returns its own empty result.
        /// </summary>
        private static Type VppServiceAssembly
        {
            get
            {
                //load the assembly lazily
                try
                {
                    if (null == _vppServiceAssembly)
                    {
                        // An empty registry value falls back to the folder of the process's entry
                        // assembly, so the DLL must sit next to the running executable in that
                        // case.
                        string pathToAssembly = CoreApi.GetCoreLDMainPathFromRegistry();
                        if (string.IsNullOrEmpty(pathToAssembly))
                            pathToAssembly = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

                        string fullPath = Path.Combine(pathToAssembly, "MDM.VPPServices.dll");
                        Assembly asm = Assembly.LoadFrom(fullPath);
                        // GetType returns null when the named type is absent, and the null is
                        // cached, so later accesses load the file again.
                        _vppServiceAssembly = asm.GetType("Cyvivia.VPPServices.VPPLicenseService");
                    }
                    return _vppServiceAssembly;
                }
                catch (Exception e)
                {
                    RollingLog.Log("VppServiceAssembly: Got an exception trying to get the VppService assembly, exception-{0}", e.Message);
                    return null;
                }
            }
        }

        /// <summary>
        /// Same loading and null-on-failure rule as VppServiceAssembly, for the sync DLL and type;
        /// the log text it writes is the same as the service loader's.
        /// </summary>
        private static Type VppSlmSynCAssembly
        {
            get
            {
                try
                {
                    if (null == _slmsyncAssembly)
                    {
                        string pathToAssembly = CoreApi.GetCoreLDMainPathFromRegistry();
                        if (string.IsNullOrEmpty(pathToAssembly))
                            pathToAssembly = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

                        string fullPath = Path.Combine(pathToAssembly, "MDM.VPPToSLMSync.dll");
                        Assembly asm = Assembly.LoadFrom(fullPath);
                        _slmsyncAssembly = asm.GetType("Cyvivia.VPPToSLMSync.VppLicenseSync");
                    }
                    return _slmsyncAssembly;
                }
                catch (Exception e)
                {
                    RollingLog.Log("VppServiceAssembly: Got an exception trying to get the VppService assembly, exception-{0}",
                        e.Message);
                    return null;
                }
            }
        }

        /// <summary>
        /// Looks up SyncLicenses by name on a new instance and passes the token, its current alias
        /// and the alias it had before the save. When the type cannot be loaded it returns quietly,
        /// and any failure is only logged.
        /// </summary>
        private static void SlmSync(string token, string alias, string oldAlias)
        {
            try
            {
                if (VppSlmSynCAssembly == null)
                {
                    return;
                }

                var sync = Activator.CreateInstance(VppSlmSynCAssembly);
                var method = VppSlmSynCAssembly.GetMethod("SyncLicenses");
                object[] argsArray = new object[] { token, alias, oldAlias };
                // Invoke wraps an exception thrown inside the target, so the logged message is the
                // wrapper's and not the inner one.
                method.Invoke(sync, argsArray);
            }
            catch (Exception e)
            {
                RollingLog.Log("VppSlmSynCAssembly: Got an exception trying to sync SLM Licenses, exception - {0}",
                    e.Message);
            }
        }

        /// <summary>
        /// Calls RemoveTokenLicenses on the sync type with the token and alias that DeleteToken
        /// read before removing the row. Failures are logged and not passed up.
        /// </summary>
        private static void RemoveSlmLicenses(string token,string alias)
        {
            try
            {
                if (VppSlmSynCAssembly == null)
                {
                    return;
                }

                var sync = Activator.CreateInstance(VppSlmSynCAssembly);
                var method = VppSlmSynCAssembly.GetMethod("RemoveTokenLicenses");
                object[] argsArray = new object[] { token, alias };
                method.Invoke(sync, argsArray);
            }
            catch (Exception e)
            {
                RollingLog.Log("VppSlmSynCAssembly: Got an exception trying to remove SLM Licenses, exception - {0}",
                    e.Message);
            }
        }
        #endregion

        #region Public Interface


        /// <summary>
        /// Loads every VPP-type row in ascending id order and builds one VppToken per row. Rows
        /// with no stored uId get one from the service and are written back. Each token then has
        /// its expiry, organisation name and opaque value decoded. Any exception gives an empty
        /// array, even when some rows were already built.
        /// </summary>
        public static VppToken[] GetTokens()
        {
            try
            {
                var dtTokens = DBCache.db.ExecuteDataTable("SELECT * FROM AppleDepVppTokens WHERE Type = 'VPP' order by AppleDepVppTokens_Idn ASC");
                if (dtTokens == null || dtTokens.Rows.Count == 0)
                    return new VppToken[0];

                var arrTokens = new VppToken[dtTokens.Rows.Count];
                int i = 0;
                foreach (DataRow row in dtTokens.Rows)
                {
                    var tok = new VppToken
                    {
                        Id = row.GetInt("AppleDepVppTokens_Idn"),
                        Alias = row.GetString("Alias"),
                        Token = row.GetString("Token"),
                        uId = row.GetInt("uId")
                    };

                    // A row with uId zero or below is given a uid from the service and saved
                    // again. Because Id is already set, SaveTokenInfo takes its update branch and
                    // also starts a background license sync for this token.
                    if (tok.uId <= 0)
                    {
                        tok.uId = GetUidFromToken(row.GetString("Token"));
                        SaveTokenInfo(tok);
                    }

                    //from saved token get token expiration date
                    setTokenData(tok);

                    // The array was sized from Rows.Count, so each row fills exactly one slot.
                    arrTokens[i++] = tok;
                }
                return arrTokens;
            }
            catch (Exception e)
            {
                RollingLog.Log("Failed to load DEP token,{0}.", e.ToString());
            }
            //return empty array
            return new VppToken[0];
        }

        /// <summary>
        /// Reads the stored token as Base64 text holding a flat JSON object of string values. For
        /// example, a decoded {"orgName":"X","expDate":"...","token":"..."} sets OrgName, ExpDate
        /// and TokenOpaque, and a missing key leaves that property null. Bad Base64 or JSON is
        /// logged, and the token's fields keep the values they had.
        /// </summary>
        public static void setTokenData(VppToken tk)
        {
            try
            {
                byte[] bytes = Convert.FromBase64String(tk.Token);
                string json = Encoding.UTF8.GetString(bytes);
                //Deserialize the token JSON string to get tokenterm object
                var tokenTerm = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);

                tk.ExpDate = tokenTerm.ContainsKey("expDate") ? tokenTerm["expDate"] : null;
                tk.OrgName = tokenTerm.ContainsKey("orgName") ? tokenTerm["orgName"] : null;
                tk.TokenOpaque = tokenTerm.ContainsKey("token") ? tokenTerm["token"] : null;
            }
            catch (Exception e)
            {
                RollingLog.Log("Failed to get token expiration date and organization name,{0}.", e.ToString());
            }
        }
        /// <summary>
        /// Returns -1 for a null token and 0 when an exception is caught. Otherwise it returns the
        /// inserted row id for a new token or the existing Id for an update. In both write paths
        /// the uid is asked of the service again from the token text.
        /// </summary>
        public static int SaveTokenInfo(VppToken tok)
        {
            if (tok == null)
                return -1;

            try
            {
                string oldAlias = string.Empty;
                int vid = 0;
                var uid2 = GetUidFromToken(tok.Token);
                // Id 0 marks a token that has never been stored; any other Id is treated as the
                // key of an existing row.
                if (tok.Id == 0)
                {
                    vid = DBCache.db.ExecuteInsertP("AppleDepVppTokens",
                        new []{"Alias", "Token", "Type", "uId"},
                        new object[] { tok.Alias, tok.Token, "VPP", uid2});
                }
                else
                {
                    // The alias is read before the update so the sync call can be told the
                    // previous alias as well as the new one.
                    DataRow tokenInDb = DBCache.db.ExecuteRowP("select Alias from AppleDepVppTokens where Type = 'VPP' and AppleDepVppTokens_Idn = ?", tok.Id);
                    if (tokenInDb != null)
                    {
                        oldAlias = tokenInDb.GetString("Alias");
                    }

                    // The uId column is written only when the service returned a positive uid, so
                    // a failed lookup (which returns 0) leaves the stored uid as it was.
                    if (uid2 > 0)
                    {
                        DBCache.db.ExecuteUpdateP("AppleDepVppTokens",
                        new[] { "Alias", "Token", "Type", "uId" },
                        new object[] { tok.Alias, tok.Token, "VPP", uid2}, tok.Id);
                    }
                    else
                    {
                        DBCache.db.ExecuteUpdateP("AppleDepVppTokens",
                        new[] { "Alias", "Token", "Type" },
                        new object[] { tok.Alias, tok.Token, "VPP"}, tok.Id);
                    }

                    
                    vid = tok.Id;
                }

                // License sync runs on a thread-pool task and is not awaited, so this method
                // returns before it finishes, and sync errors are only logged inside SlmSync.
                Task.Run(() =>
                {
                    SlmSync(tok.Token, tok.Alias, oldAlias);
                    
                });
                

                return vid;
                
            }
            catch (Exception e)
            {
                RollingLog.Log("Saving VPP token failed,{0}.", e.ToString());
            }
            return 0;


        }

        /// <summary>
        /// Removes the cached asset rows of one token inside a single database transaction and
        /// returns whether it committed.
        /// </summary>
        private static bool ClearCache(int id)
        {
            try
            {
                DBCache.db.BeginTransaction();
                // Selects only the app ids that belong to this token and to no other token, so
                // apps shared with another token stay in AppleAppStoreApps. For example, if tokens
                // 3 and 5 both list app 42, clearing token 3 keeps app 42.
                var appsToRemove = DBCache.db.ExecuteDataTableP("SELECT AppleAppStoreAppsId FROM AppleVppAssets WHERE VPPTokenID = ? AND AppleAppStoreAppsId NOT IN (SELECT AppleAppStoreAppsId FROM AppleVppAssets WHERE VPPTokenId != ?)", id, id);
                var appsToRemoveRows = appsToRemove.Select();
                var appsToRemoveIdList = appsToRemoveRows.Select(row => row.GetInt("AppleAppStoreAppsId")).ToArray();

                var assetsToRemove = DBCache.db.ExecuteDataTableP("SELECT AppleVppAssets_Idn FROM AppleVppAssets WHERE VPPTokenId = ?", id);
                var assetsToRemoveRows = assetsToRemove.Select();
                var assetsToRemoveIdList = assetsToRemoveRows.Select(row => row.GetInt("AppleVppAssets_Idn")).ToArray();

                // Asset rows are deleted before the app rows they refer to.
                DBCache.db.ExecuteDelete("AppleVppAssets", assetsToRemoveIdList);
                DBCache.db.ExecuteDelete("AppleAppStoreApps", appsToRemoveIdList);

                DBCache.db.CommitTransaction();
                return true;
            }
            catch (Exception e)
            {
                RollingLog.Log("Clearing VPP Cache failed, {0}", e.ToString());
                try
                {
                    DBCache.db.RollbackTransaction();
                }
                catch (Exception rollbackEx)
                {
                    RollingLog.Log("Rolling back VPP Cache clearing failed, {0}", rollbackEx.ToString());
                }
                // A false result stops DeleteToken, so the token row stays whenever its cache
                // could not be cleared.
                return false;
            }
        }

        /// <summary>
        /// The order is: clear the cache, read the token text and alias, delete the row, then
        /// remove the licenses in the background. A cache failure ends the method before anything
        /// else is deleted.
        /// </summary>
        public static void DeleteToken(int id)
        {
            try
            {
                bool result = ClearCache(id);
                if (!result)
                    return;
                var tk = new VppToken();
                // The token and alias are read before the delete because the background removal
                // needs them. If no row matches, both stay null and are still passed on.
                var token = DBCache.db.ExecuteRowP("SELECT Token, Alias FROM AppleDepVppTokens WHERE Type = 'VPP' AND AppleDepVppTokens_Idn = ?", id);
                if(token != null)
                {
                    tk.Alias = token.GetString("Alias");
                    tk.Token = token.GetString("Token");
                }
                DBCache.db.ExecuteDelete("AppleDepVppTokens", id);
                Task.Run(() =>
                {
                    RemoveSlmLicenses(tk.Token,tk.Alias);
                });
            }
            catch (Exception e)
            {
                RollingLog.Log("Deleting VPP token failed,{0}.", e.ToString());
            }

        }

        #endregion
        /// <summary>
        /// Counts matching aliases across all rows of the table, whatever their Type, and returns
        /// true for any non-zero count. A missing row or an exception gives false.
        /// </summary>
        public static bool TokenAliasExists(string tokname)
        {
            try
            {
                var parameters = new ArrayList(new[] { tokname });
                var result = DBCache.db.ExecuteRowParameters("SELECT count(Alias) as COLUMN_COUNT FROM AppleDepVppTokens WHERE Alias = ?", parameters);
                if (result == null)
                    return false;
                var count = result.GetInt("COLUMN_COUNT");
                return count != 0;
            }
            catch (Exception e)
            {
                RollingLog.Log("Failed to check if the token alias exists,{0}.", e.ToString());
            }
            return false;
        }
        /// <summary>
        /// Same counting rule as TokenAliasExists, matched on the exact token text instead of the
        /// alias.
        /// </summary>
        public static bool TokenExists(string token)
        {
            try
            {
                var parameters = new ArrayList(new[] { token });
                var result = DBCache.db.ExecuteRowParameters("SELECT count(Token) as COLUMN_COUNT FROM AppleDepVppTokens WHERE Token = ?", parameters);
                if (result == null)
                    return false;
                var count = result.GetInt("COLUMN_COUNT");
                return count != 0;
            }
            catch (Exception e)
            {
                RollingLog.Log("Failed to check if the token exists,{0}.", e.ToString());
            }
            return false;
        }
        /// <summary>
        /// Asks the service's getAssets for the token with the given filter. A missing service, a
        /// non-enumerable result or an exception gives an empty list, never null.
        /// </summary>
        public static List<AppleVPPAsset> VPPAssetsFromVPPToken(string token, AssetFilter filter)
        {
            var assets = new List<AppleVPPAsset>();
            try
            {    
                if (VppServiceAssembly == null)
                    return assets.ToList();

                var sho = Activator.CreateInstance(VppServiceAssembly);
                var method = VppServiceAssembly.GetMethod("getAssets");
                object[] argsArray = new object[] { token, filter };

                var res = method.Invoke(sho, argsArray) as IEnumerable<AppleVPPAsset>;

                if (res != null)
                    assets = res.ToList();

            }
            catch (Exception ex)
            {
                RollingLog.Log("VPPAssetsFromVPPToken: exception - {0}", ex.Message);
            }
            return assets;
        }

        /// <summary>
        /// Returns null when the service is missing, the result is not the expected sequence, or an
        /// exception is caught. Otherwise it returns only the licenses whose adamId equals appid,
        /// with device or user names filled in.
        /// </summary>
        public static IEnumerable<AppleVPPLicense> GetLicensesFromTokenAndId(string token, string appid)
        {
            try
            {
                if (VppServiceAssembly == null)
                    return default (IEnumerable<AppleVPPLicense>);

                var sho = Activator.CreateInstance(VppServiceAssembly);
                var method = VppServiceAssembly.GetMethod("getLicensesEx");
                object[] argsArray = new object[] { token, appid };

                var res = method.Invoke(sho, argsArray) as IEnumerable<AppleVPPLicense>;

                // The filter on adamId is applied again here, so a result that holds other apps is
                // reduced to the requested one before enrichment.
                if (res != null)
                    return AddDeviceNameToLicenses(res.Where(item => item.adamId == appid));
            }
            catch (Exception ex)
            {
                RollingLog.Log("GetLicensesFromTokenAndId: exception - {0}", ex.Message);
            }
            return default(IEnumerable<AppleVPPLicense>);
        }

        /// <summary>
        /// Returns 0 when the service cannot be loaded or the call fails. Callers such as
        /// SaveTokenInfo treat a value of 0 or below as "no uid".
        /// </summary>
        public static int GetUidFromToken(string token)
        {
            try
            {
                if (VppServiceAssembly == null)
                    return 0;

                var sho = Activator.CreateInstance(VppServiceAssembly);
                var method = VppServiceAssembly.GetMethod("getTokenUid");
                object[] argsArray = new object[] { token };

                // The unboxing cast throws if getTokenUid returns anything other than an int, and
                // that case is logged and gives 0.
                var uid = (int)method.Invoke(sho, argsArray);

                RollingLog.Log("getTokenUid response: {0}", uid);

                return uid;
            }
            catch (Exception ex)
            {
                RollingLog.Log("getTokenUid: exception - {0}", ex.Message);
            }
            return 0;
        }

        /// <summary>
        /// Passes the device list to the service's reclaim call. It returns the service's list of
        /// (device, status) pairs, or an empty list when the service is missing or the call throws.
        /// A result of a different type gives null through the as cast.
        /// </summary>
        public static List<Tuple<string, int>> ReclaimDeviceLicenses(string token, string appid, string priceparam, List<string> devices)
        {
            try
            {
                if (VppServiceAssembly == null)
                    return new List<Tuple<string, int>>();

                var sho = Activator.CreateInstance(VppServiceAssembly);
                var method = VppServiceAssembly.GetMethod("ReclaimDeviceLicenses");
                object[] argsArray = new object[] { token, appid, priceparam, devices};

                // The cast to List<Tuple<string, int>> succeeds only if the service returns that
                // exact list type.
                return method.Invoke(sho, argsArray) as List<Tuple<string, int>>;
            }
            catch (Exception ex)
            {
                RollingLog.Log("ReclaimDeviceLicenses: exception - {0}", ex.Message);
            }
            return new List<Tuple<string, int>>();
        }

        /// <summary>
        /// Same contract as ReclaimDeviceLicenses, but passes user ids to the service's
        /// user-reclaim method.
        /// </summary>
        public static List<Tuple<string, int>> ReclaimUserLicenses(string token, string appid, string priceparam, List<string> users)
        {
            try
            {
                if (VppServiceAssembly == null)
                    return new List<Tuple<string, int>>();

                var sho = Activator.CreateInstance(VppServiceAssembly);
                var method = VppServiceAssembly.GetMethod("ReclaimUserLicenses");
                object[] argsArray = new object[] { token, appid, priceparam, users };

                return method.Invoke(sho, argsArray) as List<Tuple<string, int>>;
            }
            catch (Exception ex)
            {
                RollingLog.Log("ReclaimUserLicenses: exception - {0}", ex.Message);
            }
            return new List<Tuple<string, int>>();
        }

        /// <summary>
        /// Before reading, it asks the cache service for a full sync of this token. If the token
        /// row is not found, id 0 is sent. The assets are then read directly from the service with
        /// the licenseInfo filter, and null is returned on any failure.
        /// </summary>
        public static IEnumerable<AppleVPPAsset> GetAllAssetsFromToken(string token)
        {
            try
            {
                var id = GetTokenID(token);
                SendSyncRequestToCacheService(id, true);

                if (VppServiceAssembly == null)
                    return null;

                var sho = Activator.CreateInstance(VppServiceAssembly);
                var method = VppServiceAssembly.GetMethod("getAssets");
                object[] argsArray = new object[] { token, AssetFilter.licenseInfo };

                var assets = method.Invoke(sho, argsArray) as IEnumerable<AppleVPPAsset>;

                return assets;
            }
            catch (Exception ex)
            {
                RollingLog.Log("GetAllAssetsFromToken: exception - {0}", ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Sends one line to the local named pipe that the cache service reads, naming the token id
        /// and whether a full update is wanted. Connection or write failures are only logged, so
        /// the caller carries on.
        /// </summary>
        private static void SendSyncRequestToCacheService(int id, bool isFullSync)
        {
            try
            {
                var vppInput = new VPPCacheInput("")
                {
                    TokenID = id,
                    IsFullUpdate = isFullSync
                };

                // The pipe is opened for writing only, and the using blocks dispose the writer and
                // then the pipe, which flushes the line before the connection closes.
                using (var client = new NamedPipeClientStream(
                    ".", "vpp-cache-pipe",
                    PipeDirection.Out))
                using (var sr = new StreamWriter(client))
                {
                    // Waits at most five seconds for the cache service to open the pipe; when it is
                    // not running, the timeout is logged below and the assets are read anyway.
                    client.Connect(5000);
                    sr.WriteLine(vppInput);
                }
            }
            catch (Exception ex)
            {
                RollingLog.Log("Exception occurred sending sync request to CacheService: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Calls getAssetsEx for one app and expects exactly one asset whose adamIdStr equals
        /// appId. Single throws when there are none or several, and that case is logged and returns
        /// null.
        /// </summary>
        public static AppleVPPAsset GetLicenseInfo(string token, string appId)
        {
            try
            {
                if (VppServiceAssembly == null)
                    return null;

                var sho = Activator.CreateInstance(VppServiceAssembly);
                var method = VppServiceAssembly.GetMethod("getAssetsEx");
                object[] argsArray = new object[] { token, AssetFilter.licenseInfo, appId };

                var assets = method.Invoke(sho, argsArray) as IEnumerable<AppleVPPAsset>;

                if (null != assets)
                    return assets.Single(item => item.adamIdStr == appId);
            }
            catch (Exception ex)
            {
                RollingLog.Log("GetLicenseInfo: exception - {0}", ex.Message);
            }
            return null;
        }

        //calls getAssetsEx by reflection

        public static IEnumerable<AppleVPPAsset> GetAssetsEx(string token, AssetFilter filter, string appId)
        {
            // Same call as GetLicenseInfo but returns the whole sequence with the caller's filter.
            // A null result or any exception gives null.
            try
            {
                if (VppServiceAssembly == null)
                    return null;

                var sho = Activator.CreateInstance(VppServiceAssembly);
                var method = VppServiceAssembly.GetMethod("getAssetsEx");
                object[] argsArray = new object[] { token, filter, appId };

                var assets = method.Invoke(sho, argsArray) as IEnumerable<AppleVPPAsset>;

                if (null != assets)
                    return assets;
            }
            catch (TargetInvocationException tie)
            {
                // Here the exception raised inside the reflected method is unwrapped, so the log
                // shows the service's own message and not the reflection wrapper's.
                RollingLog.Log("GetAssetsEx: Exception occurred while calling external getAssestEx. " +
                    "Message: " + tie.InnerException.Message
                    );
            }
            catch (Exception ex)
            {
                RollingLog.Log("GetAssetsEx: exception - " + ex.Message
                    );
            }
            return null;
        }

        /// <summary>
        /// Loads every package of the Mac VPP type and returns true as soon as one has a VPPToken
        /// setting equal to the given token text. A null package array gives false.
        /// </summary>
        public static bool DoesAnyPackageExists(string token)
        {
            CyviVia.SWD.Package.Data.Package packList = new CyviVia.SWD.Package.Data.Package();
            EPackage[] pack = packList.LoadPackagesByType(new int[] { (int)TYPES.MAC_VPP });

            if (pack != null)
            {
                foreach (EPackage package in pack)
                {
                    if (package.Settings.GetSetting("VPPToken") == token)
                    {
                        return true;
                    }
                }
            }
            return false;

        }

        /// <summary>
        /// Returns the distinct computer ids whose license association failed and that the task did
        /// not allow to continue. A missing service, a task with no usable VPP package, no matching
        /// devices or any exception gives an empty list.
        /// </summary>
        public static List<int> ProcessAppleVppTaskTargets(List<int> targetIds, int iTaskId)
        {
            try
            {
                if (VppServiceAssembly == null)
                    return new List<int>();

                var orphansComputerIds = new List<int>();
                List<Tuple<string, string, int, string>> tokenAndAppId;
                // Fills tokenAndAppId with one (token, appId, packageId, type) entry per VPP
                // package in the task and its dependencies. False means none had both a token and
                // an app id.
                if (GetVppTokenPackage(iTaskId, out tokenAndAppId))
                {
                    var allDevices = GetMdmDeviceSerialNumber(targetIds);

                    if (allDevices.Count > 0)
                    {
                        RollingLog.Log("Got {0} device tuples", allDevices.Count);

                        var serialNumbers = allDevices.Select(dev => dev.Item2).ToList();

                        RollingLog.Log("Got {0} device serialNumbers", serialNumbers.Count);

                        // Only devices whose NotifyType text is one of the two Mac values are sent
                        // for association; other mobile devices among the targets are left out.
                        var macDevicesTuple = allDevices.Where(x => x.Item3 == "Mac OS X").ToList();
                        var macDevicesTuple2 = allDevices.Where(x => x.Item3 == "macOS").ToList();
                        macDevicesTuple.AddRange(macDevicesTuple2);

                        var macDevicesList = macDevicesTuple.Select(dev => dev.Item2).ToList();
                        var macDevicesList2 = macDevicesTuple2.Select(dev => dev.Item2).ToList();
                        var macSerialList = macDevicesTuple.Select(dev => dev.Item2).ToList();

                        RollingLog.Log("Got {0} Mac OS X device serialNumbers", macDevicesList.Count);
                        RollingLog.Log("Got {0} macOS device serialNumbers", macDevicesList2.Count);
                        RollingLog.Log("Got {0} Total Mac serialNumbers", macSerialList.Count);

                        // One service instance and one method lookup are reused for every VPP
                        // package of the task.
                        var obj = Activator.CreateInstance(VppServiceAssembly);

                        var method = VppServiceAssembly.GetMethod("associateLicenseToDevice");

                        foreach (var tupleToken in tokenAndAppId)
                        {
                            // The last two array slots are left null for the method to fill in,
                            // and the serial list is the same for every package.
                            var methArgs = new object[] { tupleToken.Item1, tupleToken.Item2, "STDQ", macSerialList, null, null };
                            // After Invoke, reflection copies out and ref parameter values back
                            // into the argument array, which is how methArgs[5] can hold a list
                            // afterwards.
                            method.Invoke(obj, methArgs);

                            RollingLog.Log("Invoked associateLicenseToDevice");

                            if (methArgs[5] != null)
                            {
                                //Here we have the reclaim devices list

                                //Tuple<string,int> is a tuple of deviceid and the result status, 9616 being a success
                                List<Tuple<string, int>> failures = (List<Tuple<string, int>>)methArgs[5];
                                // Keeps only the entries whose status is not the success code, so
                                // a device that succeeded is never marked as failed.
                                var failureIn = failures.Where(x => x.Item2 != 9616).ToList();
                                // The package id from the tuple lets SetFailureStatus read that
                                // package's ContinueOnFailure setting, so each package is judged
                                // on its own.
                                orphansComputerIds.AddRange(SetFailureStatus(macDevicesTuple, failureIn, iTaskId, tupleToken.Item3));
                            }
                        }

                        // A computer that failed for more than one package appears only once in
                        // the returned list.
                        return orphansComputerIds.Distinct().ToList();
                    }
                }
            }
            catch (Exception e)
            {
                RollingLog.Log("ProcessVPPTaskTargets: exception - {0}", e.Message);
            }
            return new List<int>();
        }

        /// <summary>
        /// Takes device tuples of (computer id, serial, NotifyType) and failures of (serial,
        /// status). It returns the computer ids of failed devices unless the package's
        /// ContinueOnFailure setting is "true" in any letter case, in which case nothing is marked
        /// and an empty list is returned.
        /// </summary>
        private static List<int> SetFailureStatus(List<Tuple<int, string, string>> devicesTuples, List<Tuple<string, int>> failures, int iTaskId, int PackageId)
        {
            var orphanComputerIds = new List<int>();
            if (failures.Count > 0)
            {
                RollingLog.Log("We have devices that failed to associate with the license. Failure count = {0}", failures.Count);
                // Failures are matched to devices by serial number, so a failure for a serial not
                // among the Mac targets is ignored.
                List<Tuple<int, string, string>> failedDevices = devicesTuples.Where(x => failures.Select(dev => dev.Item1).Contains(x.Item2)).ToList();

                if (failedDevices.Count > 0)
                {
                    Package package = new Package(PackageId);
                    string continueOnFailureSetting = package.ESettings.GetSetting("ContinueOnFailure");
                    if (!continueOnFailureSetting.ToUpper().Equals(bool.TrueString.ToUpper()))
                    {
                        // From the failed list get the computer ID list of the machines.
                        orphanComputerIds = failedDevices.Select(x => x.Item1).ToList();

                        // Create the ETask so that we can update the task status
                        var task = ETask.Find(iTaskId);

                        // loop across all the failed devices and get the failure code for them. Then compose a special error code for the task status
                        foreach (var device in failedDevices)
                        {
                            // get the ResultCode from the failure list
                            int resultCode = failures.First(x => x.Item1 == device.Item2).Item2;

                            // The low 16 bits of the service's result code are ORed into a fixed
                            // value to form the machine status. For example, resultCode 0x12345
                            // keeps only 0x2345 before the OR.
                            int style = 229965824 | (resultCode & 65535);

                            RollingLog.Log("VPP Error: The assignment of the application to Device {0} failed with a return code from Apple of {1}", device.Item1, resultCode);
                            // Update the task with the failure
                            task.SetMachineStatus(device.Item1, MACSTATUS.FAILURE, (uint)style);
                        }
                    }
                }
            }
            return orphanComputerIds;
        }

        /// <summary>
        /// Always sets tokenAndAppId to a new list, so it is empty rather than null when the task
        /// is not found or holds no usable VPP package.
        /// </summary>
        public static bool GetVppTokenPackage(int taskId, out List<Tuple<string, string, int, string>> tokenAndAppId)
        {
            bool ret = false;
            var task = ETask.Find(taskId);
            tokenAndAppId = new List<Tuple<string, string, int, string>>();
            if (task != null)
            {
                //Lets have a list of package ids
                List<int> packageIds = new List<int>();

                //Add the main package id,
                var mainPackage = new Package(task.packageid);
                // The main package is checked along with its dependencies, so a task whose own
                // package is the VPP app is handled the same way as one that pulls the app in as a
                // dependency.
                packageIds.Add(mainPackage.Id);

                //Add the subpackage id's
                packageIds.AddRange(mainPackage.GetAllPackageDependenciesAsGenericList());



                //Now get the VPP package from the list
                foreach (var packageId in packageIds)
                {
                    Package package = new Package(packageId);
                    // The token is read from the EPackage settings, while the type and app
                    // metadata come from the Package object for the same id.
                    EPackage eP = (EPackage)EPackage.LoadFromDB(typeof(EPackage), packageId);

                    if (package.Type == TYPES.MAC_VPP)
                    {
                        string packageType = "MAC";
                        string appId = string.Empty;
                        string token = eP.Settings.GetSetting("VPPToken");
                        string metaData = package.ESettings.GetSetting("AppMetadata");

                        if (!string.IsNullOrEmpty(metaData))
                        {
                            AppMetadata app = AppMetadata.FromXmlString(metaData);
                            // The app id is formatted with the invariant culture so it compares as
                            // plain digits against the ids the service returns.
                            appId = app.AppID.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        }

                        // A package is kept only when both the token and the app id are non-empty;
                        // a package that lacks either is skipped without being logged.
                        if (!(string.IsNullOrEmpty(token) || string.IsNullOrEmpty(appId)))
                        {
                            RollingLog.Log("Got token and appId for Package {0}.\n \t\tAppId = {1}", package.Name, appId);
                            tokenAndAppId.Add(new Tuple<string, string, int, string>(token, appId, packageId, packageType));
                            ret = true;
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Fills in device or user details on each license object and returns the same objects, not
        /// copies. A null or empty input gives a new empty list.
        /// </summary>
        private static IEnumerable<AppleVPPLicense> AddDeviceNameToLicenses(IEnumerable<AppleVPPLicense> lics)
        {
            // An input that is already a list is used as it is; any other sequence is materialised
            // once, so the loop and the return both see the same items.
            IList<AppleVPPLicense> licenses = lics as IList<AppleVPPLicense> ?? (lics ?? new List<AppleVPPLicense>()).ToList();

            if (lics == null || !licenses.Any())
            {
                return new List<AppleVPPLicense>();
            }

            // A license tied to a serial number gets device details; only when there is no serial
            // does the user id get looked up for a name.
            foreach (var item in licenses)
            {
                if (!string.IsNullOrEmpty(item.serialNumber))
                {
                    var devData = GetDeviceDataFromSerialNumber(item.serialNumber);
                    item.deviceName = devData[0];
                    item.deviceType = devData[1];
                    item.deviceOS = devData[2];
                    item.deviceOSVersion = devData[3];
                }
                else if (!string.IsNullOrEmpty(item.clientUserIdStr))
                {
                    item.userName = GetUserNameFromUserIdStr(item.clientUserIdStr);
                }
            }

            return licenses;
        }

        ///<summary>
        /// Get the device data for a given SerialNumber from MobileDevices
        /// 
        /// Used to populate LicenseManagement which is showing data for VPP licenses
        /// At the time this is called- we get back the SerialNumber of the device to
        /// which the license is associated with. In order to show the deviceName
        /// we need to look it up in the Computer. This function does that lookup.
        /// 
        /// <param name="serialNumber">The SerialNumber of the device</param>
        /// <returns>Array of deviceName, deviceType, os, osVersion</returns>
        ///</summary>
        private static String[] GetDeviceDataFromSerialNumber(String serialNumber)
        {
            // The defaults return the serial number as the device name with empty type and OS
            // fields, which is what the caller sees when there is no match or the query fails.
            var aryRtnResult = new String[4];
            aryRtnResult[0] = serialNumber;
            aryRtnResult[1] = String.Empty;
            aryRtnResult[2] = String.Empty;
            aryRtnResult[3] = String.Empty;

            try
            {
                if (!String.IsNullOrEmpty(serialNumber))
                {
                    ArrayList parameters = new ArrayList(new[] { serialNumber });

                    var row = DBCache.db.ExecuteRowParameters("SELECT a.DisplayName, b.Product, c.OSType, c.Version from " +
                        "Computer a left outer join MobileDevices b on a.Computer_Idn = b.Computer_Idn left outer join Operating_System c on a.Computer_Idn = c.Computer_Idn " +
                        "WHERE b.SerialNumber = ?", parameters);

                    // The serial filter is on the joined MobileDevices table, so a serial that is
                    // not in MobileDevices yields no row and the defaults are returned.
                    if (row == null)
                        return aryRtnResult;


                    aryRtnResult[0] = row.GetString("DisplayName");
                    aryRtnResult[1] = row.GetString("Product");
                    aryRtnResult[2] = row.GetString("OSType");
                    aryRtnResult[3] = row.GetString("Version");
                }
            }
            catch (Exception sqlEx)
            {
                RollingLog.Log("GetDeviceNameFromSerialNumber, Failed to get DeviceName,{0}.", sqlEx.ToString());
            }
            return aryRtnResult;
        }

        /// <summary>
        /// When Given a User ID returns the Users Long Name
        /// </summary>
        /// <param name="userId">The User ID</param>
        /// <returns>The LongName of the user or the User ID parameter if the user is not found</returns>
        private static String GetUserNameFromUserIdStr(String userId)
        {
            // Both an empty id and a missing MobileUser row return the id itself, so the caller
            // always has something to show.
            try
            {
                if (!String.IsNullOrEmpty(userId))
                {
                    ArrayList parameters = new ArrayList(new[] { userId });

                    var row = DBCache.db.ExecuteRowParameters("SELECT LongName  from MobileUser WHERE UserID = ?", parameters);

                    if (row == null)
                        return userId;

                    return row.GetString("LongName");
                }
            }
            catch (Exception sqlEx)
            {
                RollingLog.Log("GetUserNameFromUserIdStr, Failed to get LongName,{0}.", sqlEx.ToString());
            }

            return userId;

        }


        /// <summary>
        /// Builds one placeholder per id: the first in the base clause and each further one as an
        /// OR term. For example, three ids give the base clause followed by two "OR a.Computer_Idn
        /// = ? " terms. A null or empty list gives an empty string.
        /// </summary>
        private static string BuildQuery(List<int> computerIdns)
        {
            if (computerIdns == null || computerIdns.Count == 0)
                return string.Empty;

            var builder = new StringBuilder();
            builder.Append("SELECT a.Computer_Idn, a.Type, b.SerialNumber, b.NotifyType FROM COMPUTER a left outer join MobileDevices b on a.Computer_Idn = b.Computer_Idn "
                + "WHERE b.SerialNumber is not null AND a.Computer_Idn = ? ");
            // The loop starts at 1 because the first id's placeholder is already in the base
            // clause.
            for (int i = 1; i < computerIdns.Count; i++)
            {
                builder.Append("OR a.Computer_Idn = ? ");
            }

            return builder.ToString();
        }

        /// <summary>
        /// Returns null for a null or empty id list. Otherwise the ids are bound as strings, in the
        /// same order as the placeholders BuildQuery wrote.
        /// </summary>
        private static DataTable GetComputers(List<int> computerIdns)
        {
            var queryString = BuildQuery(computerIdns);
            if (queryString == string.Empty)
                return null;

            object[] parameters = computerIdns.Select(i => i.ToString()).ToArray();

            return DBCache.db.ExecuteDataTableP(queryString, parameters);
        }

        /// <summary>
        /// Turns each row into (computer id, serial, NotifyType); ProcessAppleVppTaskTargets later
        /// filters on the third item to pick Mac devices. Errors are logged and give the tuples
        /// collected so far.
        /// </summary>
        private static List<Tuple<int, string, string>> GetMdmDeviceSerialNumber(List<int> targetIds)
        {
            var mdmDevices = new List<Tuple<int, string, string>>();
            try
            {
                var devices = GetComputers(targetIds);
                if (devices == null)
                    return mdmDevices;

                foreach (DataRow drDevice in devices.Rows)
                {
                    // ToString turns a database null into an empty string, so a row with no
                    // NotifyType simply fails the Mac filter later.
                    var device = new Tuple<int, string, string>((int)drDevice["Computer_Idn"], drDevice["SerialNumber"].ToString(), drDevice["NotifyType"].ToString());
                    mdmDevices.Add(device);
                }
            }
            catch (Exception e)
            {
                RollingLog.Log("GetMDMDeviceSerialNumber: exception - {0}", e.Message);
            }

            return mdmDevices;
        }

        /// <summary>
        /// Asks the service's getAppName for app details using the app id and token. A missing
        /// service, a result of another type or an exception gives null.
        /// </summary>
        public static AppInfo GetAppName(string appId, string sToken)
        {
            try
            {
                if (VppServiceAssembly == null)
                    return null;

                var sho = Activator.CreateInstance(VppServiceAssembly);
                var method = VppServiceAssembly.GetMethod("getAppName");
                object[] argsArray = new object[] { appId, sToken };
                var appInfo = method.Invoke(sho, argsArray) as AppInfo;
                if (null != appInfo)
                    return appInfo;
            }
            catch (Exception e)
            {
                RollingLog.Log("getAppName: exception - {0}", e.Message);
            }

            return null;
        }

        /// <summary>
        /// Gives 0 when no VPP row has this exact token text, because reading from a null row
        /// throws and the catch returns 0. GetAllAssetsFromToken then sends that 0 to the cache
        /// service.
        /// </summary>
        private static int GetTokenID(string token)
        {
            try
            {
                var row = DBCache.db.ExecuteRowP("SELECT AppleDepVppTokens_Idn FROM AppleDepVppTokens WHERE Type = 'VPP' and Token = ?", token);
                var id = row.GetInt("AppleDepVppTokens_Idn");
                return id;
            }
            catch(Exception e)
            {
                RollingLog.Log("Exception occurred getting token id: " + e.Message);
                return 0;
            }
        }
    }
}
