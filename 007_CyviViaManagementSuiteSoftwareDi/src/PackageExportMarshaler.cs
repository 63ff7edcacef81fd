/*
 * Builds an XML export of a package together with its dependency tree, and caches the result for
 * each root package. ExportPackage works under one lock. It clears every cache once 24 hours have
 * passed since the timeout stamp was set. It then reads revision and hash tracking for the root
 * and each package reachable through dependencies, and returns the cached XML when no tracking
 * record differs. Otherwise InternalExportPackage walks the dependencies depth first, writing each
 * child's PackageExportDetails before its parent's. The result is wrapped in PackageExportInfo and
 * cached with the new tracking snapshot. The static _exportedPackages set is shared by the
 * recursion so that each package is written once per export.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.SoftwareDistribution.Business.ImportExport;
using CyviVia.SWD.Package.Data;
using Action = System.Action;
using Database = CyviVia.ManagementSuite.Database.Database;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
  public class PackageExportMarshaler
  {
    /// <summary>
    /// The default value means no stamp. The first export sets it, and it marks the start of the
    /// 24-hour cache window.
    /// </summary>
    public static DateTime _packageCacheTimeout = default(DateTime);
    /// <summary>
    /// The outer key is the root package id. The inner map holds a tracking record for each package
    /// in that root's tree, and the root's own record also carries the exported XML.
    /// </summary>
    public static Dictionary<int, Dictionary<int, PackageTracking>> _packageCache =
      new Dictionary<int, Dictionary<int, PackageTracking>>();
    public static object _sync = new object();

    /// <summary>
    /// Holds the ids already written during the current export; only the presence of a key is used.
    /// </summary>
    public static Dictionary<int, int> _exportedPackages = new Dictionary<int, int>();

    static string InternalExportPackage(int iPackageId, int parentId)
    {
      try
      {
        string xml = string.Empty;
        // A negative parentId marks the root call, which starts with an empty set. A child call
        // exports only when PackageDependencies confirms the parent-child relation, and otherwise
        // gives an empty string.
        if (parentId < 0)
        {
          _exportedPackages.Clear();
        }
        else if (!PackageDependencies.IsParentChildRelation(iPackageId, parentId))
        {
          return string.Empty;
        }

        if (_exportedPackages.ContainsKey(iPackageId))
        {
          return xml;
        }
        // A package shared by two parents is written only under the first one reached.
        _exportedPackages[iPackageId] = 1;
        
        Package p = new Package(iPackageId);
        if (p == null)
          return xml;

        
        if (p.HasDependencies())
        {
          // Dependencies are exported first, in install order, each with this package as parent.
          // So if A depends on B and B depends on C, the details appear as C, B, A.
          p.GetDependenciesInInstallOrder().ForEach(packageId =>
          {
            xml += InternalExportPackage(packageId, iPackageId);
          });
        }

        xml += "\n<PackageExportDetails>\n";

        xml += PackageMarshaler.GetInstance().Marshal(p, string.Empty);
        PackageFileInformation[] pfis = p.GetAllPackageFiles();
        if (pfis != null)
        {
          // Files with an empty filepath are left out. Each kept file becomes a File element
          // holding its path, both hashes, size, time and presigned value.
          XElement el = new XElement(
                "PackageFiles",
                from file in (from file in pfis.ToList() where !String.IsNullOrEmpty(file.filepath) select file)
                  // only add file if it has a filepath rather than the legacy PresignedUrl
                select new XElement(
                  "File",
                  new object[]
                  {
                    new XElement( "Path", file.filepath),
                    new XElement( "Hash", file.hash),
                    new XElement( "Sha256Hash", file.sha256Hash),
                    new XElement( "Size", file.size),
                    new XElement( "FileTime", file.fileTime),
                    new XElement( "Presigned", file.presignedUrl)
                  }));

          xml += el.ToString();
        }

        string detection = p.GetPackageVulnerabilityDefinition();
        // The Detection block is written only when a definition exists.
        if (!String.IsNullOrEmpty(detection))
        {
          xml += "\n<Detection>\n";
          xml += detection;
          xml += "\n</Detection>\n";
        }
      
        var settings = p._PackageData.Settings;
        // For a child, the actions between the parent and this package add Reboot and/or
        // ContinueOnFailure settings with the value "True". A new list is made when the package
        // has no settings.
        if (parentId > 0)
        {
          var reboot = false;
          var continueOnFailure = false;
          if (PackageDependencies.GetInterpackageActions(parentId, iPackageId, ref reboot, ref continueOnFailure))
          {
            if (reboot || continueOnFailure)
            {
              if (settings == null)
              {
                settings = new NameValueList();
              }

              if (reboot)
              {
                settings.Add(new NameValuePair("Reboot", reboot.ToString()));
              }

              if (continueOnFailure)
              {
                settings.Add(new NameValuePair("ContinueOnFailure", continueOnFailure.ToString())); 
              }
            }
          }
        }

        // With no list, no Settings element is written; an empty list gives an empty Settings
        // element.
        if (settings != null)
        {
          XElement settingsEl = new XElement(
            "Settings",
            from setting in settings
            select new XElement(
              "Setting",
              new object[]
              {
                new XElement("Name", setting.Name), new XElement("Val", setting.Val)
              }));

          xml += settingsEl.ToString();
        }


        xml += "\n</PackageExportDetails>\n";

        // The package was marked before its dependencies were written, so a cycle back to it is
        // skipped.
        _exportedPackages[iPackageId] = 1;
        return xml;
      }
      catch (Exception ex)
      {
        RollingLog.Log("PackageExportMarshaler.InternalExportPackage: Got an exception exporting package(s) to xml, exception was [" + ex.ToString() + "]");
        // Rethrown after logging the full exception, so ExportPackage's catch turns it into an
        // empty result.
        throw;
      }
    }

    public static string ExportPackage(int iPackageId)
    {
      try
      {
        // The caches and _exportedPackages are shared statics, so the whole export runs under this
        // lock. The inner locks on the same object re-enter it on the same thread.
        lock (_sync)
        {
          if (default(DateTime) == _packageCacheTimeout)
          {
            _packageCacheTimeout = DateTime.Now;
          }

          // If the stamp was set at 09:00 on one day, any call after 09:00 the next day clears all
          // caches. It also resets the stamp, which the following call sets again.
          if (DateTime.Now - _packageCacheTimeout > new TimeSpan(24, 00, 00))
          {
            _packageCacheTimeout = default(DateTime);
            _packageCache.Clear();
            _exportedPackages.Clear();
          }

          // The snapshot is read before the cache check, so the same snapshot is both compared and
          // stored. It is null when reading fails.
          var track = GetPackageTrackingInfoExtended(iPackageId);
        
          if (_packageCache.ContainsKey(iPackageId))
          {
            lock (_sync) 
            {
              // A null snapshot makes PackageHasChanged report a change, so a fresh export is
              // built.
              if (!PackageHasChanged(iPackageId, track))
              {
                return _packageCache[iPackageId][iPackageId].Xml; 
              }
            }
          }

          string xml = "\n<PackageExportInfo>\n";
        
          xml += InternalExportPackage(iPackageId, -1);
        
          xml += "\n</PackageExportInfo>\n";

          lock (_sync)
          {
            // When tracking could not be read, the XML is returned but not cached.
            if (track != null)
            {
              _packageCache[iPackageId] = track;
              _packageCache[iPackageId][iPackageId].Xml = xml;
            }
          }

          return xml;
        }
      }
      catch (Exception ex)
      {
        RollingLog.Log("PackageExportMarshaler.ExportPackage: Got an exception exporting package(s) to xml, exception was [{0}]", ex.Message);
        // Any failure, including one rethrown from InternalExportPackage, gives an empty string.
        return String.Empty;
      }
    }

    static bool PackageHasChanged(int iPackageId, Dictionary<int, PackageTracking> checkTracking)
    {
      // Finds the cached record for one package inside the root's entry; it is null when either
      // the root or the package is absent.
      PackageTracking getCacheItem(int currentPackageId)
      {
        Dictionary<int, PackageTracking> item;
        if (!_packageCache.TryGetValue(iPackageId, out item))
        {
          return null;
        }

        PackageTracking track;
        if (!item.TryGetValue(currentPackageId, out track))
        {
          return null;
        }

        return track;
      }

      try
      {

        var hasChanged = false;
        // The check stops at the first package in the new snapshot that has no cached record or
        // whose record is not Equal to the cached one.
        foreach (PackageTracking pt in checkTracking.Values)
        {
          var checkPpt = getCacheItem(pt.ID);
          if (checkPpt == null)
          {
            hasChanged = true;
            break;
          }

          if (!checkPpt.Equals(pt))
          {
            hasChanged = true;
            break;
          }
        }
        return hasChanged;
      }
      catch (Exception ex)
      {
        ex.LogExceptionWithPrefix("PackageExportMarshaller.PackageHashChanged: Got an exception trying to compare package tracking, exception was:");
        // A failed comparison counts as changed, which forces a fresh export.
        return true;
      }
    }

    static PackageTracking GetPackageTrackingInfo(int iPackageId)
    {
      try
      {
        // Left joins keep the package row when it has no hash record or no return code template;
        // those columns then come back null.
        string sqlGetHashTrack = "select p.Revision as PackageRevision, pfh.Hash, pfh.SHA256HASH, r.Revision as TemplateRevision from Package p with (nolock) left join PACKAGE_FILES_HASH pfh WITH(NOLOCK) on pfh.PACKAGE_FILES_HASH_IDN = p.PACKAGE_FILES_HASH_IDN left join ReturnCodeTemplate r WITH(NOLOCK) on r.returncodetemplate_idn = p.returncodetemplate_idn where p.PACKAGE_IDN = ?";

        var htTable =
          DBCache.db.ExecuteDataTableP(sqlGetHashTrack,
            new object[]
            {
              iPackageId
            });

        if (htTable == null || htTable.Rows == null || htTable.Rows.Count < 1)
        {
          return null;
        }

        DataRow row = htTable.Rows[0];
        // A null template revision is stored as -1.
        return new PackageTracking()
        {
          ID = iPackageId,
          Hash = row.GetString("Hash"),
          Sha256Hash = row.GetString("SHA256HASH"),
          Revision = row.GetInt("PackageRevision"),
          TemplateRevision = row.GetIntNullable("TemplateRevision").HasValue ? row.GetIntNullable("TemplateRevision").Value : -1
        };
      }
      catch (Exception ex)
      {
        ex.LogExceptionWithPrefix("PackageExportMarshaller.GetPackageTrackingInfo: Got an exception trying to get package tracking info, exception was:");
        // Null is returned both on error and when no package row matches.
        return null;
      }
    }

    public static Dictionary<int, PackageTracking> GetPackageTrackingInfoExtended(int iPackageId)
    {

      var visited = new HashSet<int>();
      // Depth-first walk over PACKAGE_DEPENDENCIES. visited stops repeats and cycles, and each id
      // is added after its children, so the root comes last.
      void packageChildren(int packageId, List<int> current)
      {
        if (!visited.Add(packageId))
        {
          return;
        }
        string sqlPackageChildren = "select pd.Child_Package_Idn as CHILD_IDN from PACKAGE_DEPENDENCIES pd with (nolock) where pd.package_idn = ?";

        var packageTable = DBCache.db.ExecuteDataTableP(sqlPackageChildren,
          new object[] { packageId });
        if (packageTable != null && packageTable.Rows.Count > 0)
        {
          foreach (DataRow row in packageTable.Rows)
          {
            int cid = row.GetInt("CHILD_IDN");
            packageChildren(cid, current);
          }
        }
        current.Add(packageId);
      }

      Dictionary<int, PackageTracking> pTrackRet = new Dictionary<int, PackageTracking>();
      var allIds = new List<int>();
      try
      {
        packageChildren(iPackageId, allIds);

        allIds = allIds.Distinct().ToList();

        // The root's entry is always set, even when its tracking read gives null. Every other
        // package in the tree then gets its own record, which may also be null.
        pTrackRet[iPackageId] = GetPackageTrackingInfo(iPackageId);

        allIds.Where(pid => pid != iPackageId).ForEach(pid =>
        {
          pTrackRet[pid] = GetPackageTrackingInfo(pid);
        });
        return pTrackRet;
      }
      catch (Exception ex)
      {
        ex.LogExceptionWithStackAndPrefix("PackageExportMarshler.GetPackageTrackingInfoExtended: Failed to get package extended export info, failure was: [" + ex.Message  + "]");
        // Null makes ExportPackage skip caching for this export.
        return null;
      }
    }

    
  }
  
}
