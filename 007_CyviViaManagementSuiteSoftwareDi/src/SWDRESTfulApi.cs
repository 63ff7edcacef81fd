/*
 * Posts device requests to the RESTful API on routes of the form Devices(id)/Action, creating a
 * new RESTfulApi for each call. Every method catches any exception, logs its message and returns a
 * fallback instead of throwing: an empty string, null bytes, false, or an empty list or
 * dictionary. The log, debug-log and SCAP byte calls share GetClientInfo, which changes only the
 * action name. Disk encryption replies arrive as JSON strings and are converted with FromJSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Data.ClientDataStore;
using CyviVia.ManagementSuite.Database;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    /// <summary>
    /// Functionality for interacting with remote devices via RESTful API. Does not need to know about things like credentials, account ids, session ids, or
    /// what product might be calling it. This should limit the business objects from linking to product code or project code from Core.
   /// </summary>
    public class SWDRESTfulApi
    {
        #region [Device Logs]

        public static string GetClientLog( int iComputerId, string logFileName)
        {
            try
            {
                // The log file name goes into the request body as logfilename=<name>. For example,
                // computer 12 with app.log posts logfilename=app.log to Devices(12)/GetClientLog.
                string result = new RESTfulApi().PostType<string>(string.Format("Devices({0})/GetClientLog", iComputerId), $"logfilename={logFileName}");
                // A null reply becomes an empty string, so callers see the same result for no
                // content as for a failure.
                return result??string.Empty;
            }
            catch(Exception ex)
            {
                RollingLog.Log("SWDRESTfulApi.GetClientLog: Got an exception trying to get client logs, exception was: [{0}]", ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Unlike the string calls, a failure here comes back as null from GetClientInfo rather
        /// than as an empty array.
        /// </summary>
        public static byte[] GetClientLogs(int iComputerId)
        {
            // Get all of the logs
            return (GetClientInfo(iComputerId, "GetAllClientLogs"));
        }

        public static byte[] GetClientDebugLogs(int iComputerId)
        {
            // Get all of the debug logs
            return (GetClientInfo(iComputerId, "GetAllClientDebugLogs"));
        }

        public static byte[] GetClientSCAPInfo(int iComputerId)
        {
            return (GetClientInfo(iComputerId, "GetClientSCAPInfo"));
        }

        #endregion [Device Logs]

        #region [Device Information]
        public static byte[] GetClientInfo(int iComputerId, string uri)
        {
            try
            {
                // The uri is appended after Devices(id)/ as the action name, for example
                // Devices(5)/GetAllClientLogs, and no body is sent.
                byte[] logBufferBytes = new RESTfulApi().PostType<byte[]>(string.Format("Devices({0})/{1}", iComputerId, uri));
                return logBufferBytes;
            }
            catch(Exception ex)
            {
                RollingLog.Log("SWDRESTfulApi.GetClientLogs: Got an exception trying to get all client logs, exception was: [{0}]", ex.Message);
                return null;
            }
        }



        public static string GetClientApplicationOutput(int iComputerId, RemoteApplication.RemoteApplicationTypes remoteApptype)
        {
            try
            {
                // The application type is sent in the body as its integer value, application=<n>.
                string clientOutput = new RESTfulApi().PostType<string>(string.Format("Devices({0})/GetClientApplicationOutput", iComputerId), $"application={(int)remoteApptype}");
                return clientOutput ?? string.Empty;
            }
            catch(Exception ex)
            {
                RollingLog.Log("SWDRESTfulApi.GetClientApplicationOutput: Got an exception trying to get client application output, exception was: [{0}]", ex.Message);
                return string.Empty;
            }
        }

        #endregion Device Information

        public static bool SynchronizePolicies(int iComputerId)
        {
            try
            {
                // A false result can come either from the device reply or from a caught exception.
                return new RESTfulApi().PostType<bool>(string.Format("Devices({0})/SynchronizePolicies", iComputerId));
            }
            catch (Exception ex)
            {
                RollingLog.Log("SWDRESTfulApi.SynchronizePolicies: Got an exception trying to launch PolicySync, exception was: [{0}]", ex.Message);
                return false;
            }
        }

        #region [Drive Encryption]
        /// <summary>
        /// Returns a list containing drives with Bitlocker disk encryption information
        /// </summary>
        /// <param name="iComputerId"></param>
        /// <returns></returns>
        public static List<CDSClientData> GetClientDiskEncryptionInformation(int iComputerId)
        {
            try
            {
                string drivesJsonArray = new RESTfulApi().PostType<string>(string.Format("Devices({0})/GetClientDiskEncryptionInformation", iComputerId));
                // If the post or FromJSON throws, the catch returns an empty list, so callers
                // cannot tell a failure apart from a device with no drives.
                return drivesJsonArray.FromJSON<List<CDSClientData>>();
            }
            catch(Exception ex)
            {
                RollingLog.Log("SWDRESTfulApi.GetClientDiskEncryptionInformation: Got an exception trying to get client disk encryption data, exception was: [{0}]", ex.Message);
                return new List<CDSClientData>();
            }
        }

        /// <summary>
        /// Returns a list containing drives with a decrypted key
        /// </summary>
        /// <param name="iComputerId"></param>
        /// <returns></returns>
        public static Dictionary<string, string> GetClientDiskEncryptionKeys(int iComputerId)
        {
            try
            {
                string drives = new RESTfulApi().PostType<string>(string.Format("Devices({0})/GetClientDiskEncryptionKeys", iComputerId));
                // The reply is read as a map from string to string, and any failure gives an empty
                // dictionary.
                return drives.FromJSON<Dictionary<string, string>>();
            }
            catch(Exception ex)
            {
                RollingLog.Log("SWDRESTfulApi.GetClientDiskEncryptionKeys: Got an exception trying to get client disk encryption keys, exception was: [{0}]", ex.Message);
                return new Dictionary<string, string>();
            }
        }
        #endregion
    }
}
