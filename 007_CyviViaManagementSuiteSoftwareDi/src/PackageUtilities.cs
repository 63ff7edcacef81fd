/*
 * Provides static helpers that look up package facts by package or task id, through
 * Package.GetPackageById or SQL run on DBCache.db. Ids that find nothing give a neutral result
 * such as null, empty or 0. Helpers that run their own queries log exceptions and return a
 * sentinel like -1, empty, false or an empty sequence. A few write changes back: the
 * additional-file list and the hash parent dependencies.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Diagnostics;
using CyviVia.ManagementSuite.SoftwareDistribution.Apm;
using CyviVia.SWD.Package.Data;
using Security;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public class PackageUtilities
    {
        #region Streaming Documents

        public static void RemoveStreamedDocumentFileFromAdditionalFilesCollection(int iTaskId, int iPackageId)
        {
            IPackage package = Package.GetPackageById(iPackageId);
            if (package == null)
                return;
            // Both the localized pattern filled with the task id and each file path are
            // lowercased, so matching ignores case and catches the pattern anywhere in the path.
            // The filtered list is committed even if nothing was removed.
            string searchFile = string.Format(L10n.GetString("Package.AdditionalStreamedDocumentRemoveFile"), iTaskId).ToLower();
            package.AdditionalFiles = package.AdditionalFiles.Where(af => !af.ToLower().Contains(searchFile)).ToArray();
            package.Commit();
        }

        #endregion
        
        public static string PackageTypeFromId(int iPackageId)
        {
            IPackage package = Package.GetPackageById(iPackageId);
            if (package == null)
                return string.Empty;

            return package.Type.ToString();
        }

        public static Int64 TotalPackageSizeFromId(int iPackageId)
        {
            IPackage package = Package.GetPackageById(iPackageId);
            if (package == null)
                return 0;

            // TotalPackageSize is read from the concrete Package type that the lookup returns.
            return (package as Package).TotalPackageSize;
        }

        public static string PrimaryFilePath(int iPackageId)
        {
            IPackage package = Package.GetPackageById(iPackageId);
            if (package == null)
                return string.Empty;

            return package.PrimaryFile;
        }

        public static string PackageXMLWithExpandedBNFMacros(string packageXML, string deviceId)
        {
            String xml = packageXML;
            // Empty XML gives null, an empty device id returns the XML unchanged, and if the
            // device lookup fails the macros are still expanded with object id -1.
            if (String.IsNullOrEmpty(packageXML))
                return null;

            if (String.IsNullOrEmpty(deviceId))
                return xml;

            Func<Int32> resolver = () =>
            {
                Int32 deviceObjId;
                if (new CyviVia.ManagementSuite.Data.TaskApi().GetComputerObjid(DBCache.db, deviceId, out deviceObjId))
                    return deviceObjId;

                return -1;
            };

            DatabaseBnfMacros.ReplaceMacros(DBCache.db, resolver(), ref xml);
            return xml;
        }

        public static int PackageIdFromTaskId(int iTaskId)
        {
            // Ids below 1 return -1 without running a query, and any failure is logged and also
            // gives -1.
            if (iTaskId < 1)
                return -1;
            try
            {
                string query = "select package_idn from ld_task WITH(NOLOCK) where ld_task_idn = ?";
                return ((Database.Database)DBCache.db).ExecuteScalarP(query, -1, iTaskId);
            }
            catch (Exception ex)
            {
                Diagnostics.RollingLog.Log("PackageIdFromTaskId: Got an exception trying to find the package id for task id: [{0}], exception was: [{1}]", iTaskId, ex.Message);
                return -1;
            }
        }

        public static string PackageNameFromPackageId(int iPackageId)
        {
            // Ids below 1 and missing rows both give the empty string, and a found name is
            // trimmed.
            if (iPackageId < 1)
                return string.Empty;

            try
            {
                string query = "select name from package WITH(NOLOCK) where package_idn = ?";
                DataRow row = ((Database.Database)DBCache.db).ExecuteRowP(query, iPackageId);
                if (row == null)
                    return string.Empty;
                else
                    return row.GetString("name").Trim();
            }
            catch (Exception ex)
            {
                Diagnostics.RollingLog.Log("PackageNameFromPackageId: Got and exception trying to get the package name from the package id, exception was: [{0}]", ex.Message);
                return string.Empty;
            }
        }

        public static IEnumerable<Package> GetAllPackagesWithCredentials()
        {
            try
            {
                // The query keeps packages with a non-empty password or of the WINDOWS_ACTIONS
                // type. The Where then keeps those that have a password or a WindowsActionsParams
                // setting.
                String packageLoadQuery = "select Package_Idn from package WITH(NOLOCK) where password != '' or type = ? order by Package_Idn";
                DataTable aTable = ((Database.Database)DBCache.db).ExecuteDataTableP(packageLoadQuery, (Int32)TYPES.WINDOWS_ACTIONS);
                // Select and Where run lazily, so each Package is built while the caller
                // enumerates, after this method has returned and outside its catch. Enumerating a
                // second time builds them again.
                var packageGatherer = aTable.AsEnumerable().Select(row => new Package(row.GetInt("Package_Idn"))).Where(p => !(p.Password.IsNullOrEmpty()) || !(p._PackageData.FindSetting("WindowsActionsParams").IsNullOrEmpty()));
                return packageGatherer;
            }
            catch (Exception ex)
            {
                Diagnostics.RollingLog.Log("GetAllPackagesWithCredentials: Got an exception trying to get all packages with credentials, exception was: [{0}]", ex.Message);
                return Enumerable.Empty<Package>();
            }
        }

        public static bool AdjustContentPackageRelationshipIfNeeded(int iContentPackageID)
        {
            try
            {
                // Finds the HASH_SUMMARY and HASH_COLLECTION packages owned by console user 1 and
                // makes the given content package a child of both. Example: rows (40, summary) and
                // (41, collection) give parents 40 and 41. If a type is missing, FirstOrDefault
                // returns a default pair whose Key is 0, and that 0 is passed on.
                string packageLoadQuery = string.Format("select PACKAGE_IDN as PackageID, TYPE as PackageType from package WITH(NOLOCK) where TYPE in ({0}) and ConsoleUser_Idn=1", string.Join(",", new int[]{(int)TYPES.HASH_SUMMARY, (int)TYPES.HASH_COLLECTION}));
                DataTable packageTable = ((Database.Database)DBCache.db).ExecuteDataTable(packageLoadQuery);
                // ToDictionary throws on a repeated PackageID, and that exception is logged and
                // turned into false.
                var packageGatherer = packageTable.AsEnumerable().ToDictionary(row => row.GetInt("PackageID"), row => row.GetInt("PackageType"));
                var summary = packageGatherer.FirstOrDefault(v => v.Value == (int)TYPES.HASH_SUMMARY);
                var collection = packageGatherer.FirstOrDefault(v => v.Value == (int)TYPES.HASH_COLLECTION);
                new PackageDependencies().UpdateDependentRelationship(summary.Key, collection.Key, new PackageDependencies.DependentChild() { childPkgId = iContentPackageID });
                return true;
            }
            catch (Exception ex)
            {
                Database.RollingLog.Log("AdjustContentPackageRelationshipIfNeeded: Got an exception trying to adjust the parents of package [{0}], excpetion was: [{1}]", iContentPackageID, ex.Message);
                return false;
            }
        }

        public static NameValueList GetPackageSettings(int iPackageId)
        {
            // Ids of 0 or below, or a package that is not found, give null instead of an empty
            // list.
            if (iPackageId <= 0)
                return null;

            IPackage iPkg = Package.GetPackageById(iPackageId);
            if (iPkg == null)
                return null;

            return iPkg.ESettings;
        }
    }
}
