/*
 * Shared helpers for SCAP content import: the ID formats that link the generated items through
 * their dependencies, the paths of the template files under the logon path, saving an item to the
 * database, content hashes, and the patch storage folder.
 */
using System;
using System.Collections;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using CyviVia.ManagementSuite.PatchBiz.XML;
using CyviVia.ManagementSuite.PatchBiz;
using CyviVia.ManagementSuite.Data;

namespace CyviVia.ManagementSuite.PatchManagement
{
    public static class SCAPUtil
    {
        /// <summary>
        /// IDs of the generated items. The {0} forms take the package's VulIDPrefix; for example, P
        /// gives "Scan for P compliance".
        /// </summary>
        public static readonly string VULID_SCANNER_INSTALL = "Install SCAP scanner";
        public static readonly string VULID_FMT_DATAPACKAGE = "Install {0} benchmark";
        public static readonly string VULID_FMT_COMPRESULTS = "Scan for {0} compliance";
        public static readonly string VULID_FMT_COLLECTSCORE = "{0}-COLLECT-SCORE";

        /// <summary>
        /// Each template path is rebuilt on every access as DB.LDLogonPath plus TMPL_BASE plus the
        /// file name.
        /// </summary>
        public static string TmplSCAPInstall
        {
            get
            {
                return string.Format("{0}{1}{2}", DB.LDLogonPath, TMPL_BASE, "SCANNER-INSTALL.tmpl");
            }
        }

        public static string TmplSCAPDataSource
        {
            get
            {
                return string.Format("{0}{1}{2}", DB.LDLogonPath, TMPL_BASE, "DATASOUCE.tmpl");
            }
        }

        public static string TmplSCAPComplianceResults
        {
            get
            {
                return string.Format("{0}{1}{2}", DB.LDLogonPath, TMPL_BASE, "COMPLIANCE-RESULTS.tmpl");
            }
        }

        public static string TmplSCAPCheckResults
        {
            get
            {
                return string.Format("{0}{1}{2}", DB.LDLogonPath, TMPL_BASE, "CHECK-RESULTS.tmpl");
            }
        }
        public static string TmplSCAPCollectScore
        {
            get
            {
                return string.Format("{0}{1}{2}", DB.LDLogonPath, TMPL_BASE, "COLLECT-SCORE.tmpl");
            }
        }

        public static string ENU_PLATFORMS_FILE
        {
            get
            {
                return string.Format("{0}{1}{2}", DB.LDLogonPath, TMPL_BASE, "ENU_Platforms.xml");
            }
        }

        internal static string SCAT_DOWNLOAD_URL
        {
            get
            {
                return "https://downloads.vendor.example/patches/S-CAT-Standard.zip";
            }
        }

        private static readonly string TMPL_BASE = "\\SCAP\\ContentTemplates\\";

        /// <summary>
        /// Saves an item either as a new record or over an existing one found by Vul_ID and
        /// language; exceptions are logged and returned as false.
        /// </summary>
        public static bool SaveVulnerabilityXML(VulnerabilityXML vul)
        {
            try
            {
                SCAPLogger.AddLogEntry(string.Format("Processing Content: {0}", vul.Vul_ID));

                string tmpVulId = vul.Vul_ID;
                // IDs longer than 50 characters are cut to their first 50 before the lookup, so
                // both the lookup and the save use the shortened ID.
                if (tmpVulId.Length > 50)
                {
                    vul.Vul_ID = tmpVulId.Substring(0, 50);
                }

                Vulnerability vuln = Vulnerability.Find(vul.Vul_ID, vul.Lang);
                // -1 is passed to SaveToDB when no record exists yet.
                int vulnID = (null != vuln) ? vuln.ID : -1;

                // The prompt callback always answers UseNewContent_IfPatchExist, so saving never
                // waits on a choice.
                bool bSuccessful = vul.SaveToDB(vulnID, delegate(string name)
                {
                    return VulnerabilityXML.PromptCallbackResult.UseNewContent_IfPatchExist;
                });
                if (bSuccessful)
                {
                    // Dependencies are refreshed only after a successful save.
                    Vulnerability.UpdateDependencies(new ArrayList() { vul });
                }

                return bSuccessful;
            }
            catch (Exception ex)
            {
                SCAPLogger.AddLogEntry(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Returns the Base64 text of the LDMD5 hash of a file's bytes, or an empty string on any
        /// error. FileShare.ReadWrite lets it open a file that other processes hold open for
        /// writing.
        /// </summary>
        public static string ComputeFileHash(string fileName)
        {
            try
            {
                using (System.IO.Stream s = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                {
                    byte[] bytes = CYVIVIA.LDCrypto.Facade.LDMD5.GetHash(s);
                    return Convert.ToBase64String(bytes);
                }
            }
            catch (Exception ex)
            {
                SCAPLogger.AddLogEntry(ex.ToString());
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the LDMD5 hash of the UTF-8 bytes as lowercase hex, two digits per byte. On an
        /// exception it returns a new GUID string instead, so the result then differs on each call.
        /// </summary>
        public static string GetStringHash(string strInput)
        {
            try
            {
                byte[] inBytes = Encoding.UTF8.GetBytes(strInput) as byte[];
                byte[] outBytes = CYVIVIA.LDCrypto.Facade.LDMD5.GetHash(inBytes);
                System.String result = string.Empty;
                foreach (byte b in outBytes)
                {
                    result += b.ToString("x2");
                }
                return result;
            }
            catch
            {
                return Guid.NewGuid().ToString();
            }
        }

        /// <summary>
        /// Connects to the patch folder with the configured credentials and returns its path,
        /// creating the folder when it is absent. Returns null when the connection reports a bad
        /// username or password, or when the existence check or creation throws; other connect
        /// results carry on.
        /// </summary>
        public static string PatchSavedPath
        {
            get
            {
                string local_path = PatchSources.Sources.PatchDir;

                UNCUtils.ConnectResult cr = UNCUtils.Connect(local_path, PatchSources.Sources.Username, PatchSources.Sources.Password);
                if (cr == UNCUtils.ConnectResult.errInvalidPassword || cr == UNCUtils.ConnectResult.errInvalidUsername)
                {
                    return null;
                }

                try
                {
                    if (!Directory.Exists(local_path))
                    {
                        Directory.CreateDirectory(local_path);
                    }
                    return local_path;
                }
                catch
                {
                    return null;
                }
            }
        }
    }
}
