/*
 * Finds the packages that use a given set of category ids and detaches them from those categories.
 * A controller is made through Instance with the id list. UsageData runs one query joining the
 * categories to their packages and keeps the rows after its first successful read. UsageCount
 * counts matching category rows, and RemoveCategoryIdsFromPackages sets the category of every
 * package in UsageData to 0. Query failures are logged and give an empty list or zero instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CyviVia.ManagementSuite.Data;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.Diagnostics;
using RollingLog = CyviVia.ManagementSuite.Diagnostics.RollingLog;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
  public class PackageCategoryUseageData {
    public string PackageName { get; set; }
    public int PackageId { get; set; }
    public string CategoryName { get; set; }
    public int CategoryId { get; set; }

    public override string ToString()
    {
      return CategoryName;
    }

    /// <summary>
    /// Empty names and ids of -1 mark a record that was not filled from a query row.
    /// </summary>
    public PackageCategoryUseageData()
    {
      PackageName = String.Empty;
      PackageId = -1;
      CategoryName = String.Empty;
      CategoryId = -1;
    }
  }

  public class PackageCategoryUseageController
  {
    /// <summary>
    /// The ids are joined into the SQL IN list of every query; only the constructor sets them.
    /// </summary>
    List<int> CategoryIds { get; set; }

    List<PackageCategoryUseageData> _usageData;
    public List<PackageCategoryUseageData> UsageData
    {
      get
      {
        try
        {
          // A successful result is kept in _usageData, so later reads reuse it even if packages
          // change afterwards. A failed query is not kept, so the next read tries again. The
          // "p.Name is not NULL" filter drops the left-join rows of categories with no package, so
          // only categories in use give rows.
          return _usageData ?? (_usageData =
            DBCache.db.ExecuteDataTable(
              $"select p.Package_idn as PackageId, p.Name as PackageName, u.UserList_idn as CategoryId, u.ListItemName as CategoryName from UserList u WITH(NOLOCK) left outer join PACKAGE p WITH(NOLOCK) on p.Category_Idn = u.UserList_idn where u.UserList_idn in ({GenericListTools.ListToCSV(CategoryIds)}) and p.Name is not NULL")
              .AsEnumerable().Select(row => new PackageCategoryUseageData
              {
                CategoryId = row.GetInt("CategoryId"),
                CategoryName = row.GetString("CategoryName"),
                PackageName = row.GetString("PackageName"),
                PackageId = row.GetInt("PackageId")
              }).ToList());
        }
        catch (Exception ex)
        {
          RollingLog.Log("PackageCategoryUseageController.FindUsedCategories: Exception finding categories in use, exception was '{0}'",
            ex.Message);
          return new List<PackageCategoryUseageData>();
        }
      }
    }

    

    public int UsageCount
    {
      get
      {
        try
        {
          // Counts UserList rows whose ids are in the list, not the packages using them: ids {3,
          // 7} that both exist give 2 whether or not any package uses them.
          string sql = $"select count(u.UserList_idn) from UserList u WITH(NOLOCK) where u.UserList_idn in ({GenericListTools.ListToCSV(CategoryIds)})";

          return DBCache.db.ExecuteScalar( sql, 0);
        }
        catch (Exception ex)
        {
          RollingLog.Log("PackageCategoryUseageController.UsageCount: Got an exception finding package category usage data, exception was '{0}'", ex.Message);
          return 0;
        }
      }
    }

    public static PackageCategoryUseageController Instance(List<int> categoryIds)
    {
      return new PackageCategoryUseageController(categoryIds);
    }
    /// <summary>
    /// No point returning false here since we check the db for the categories prior to calling this, and if the update does fail, nothing is removed.
    /// </summary>
    public void RemoveCategoryIdsFromPackages()
    {
      // A null or empty list returns before UsageData is read, so no query with an empty IN list
      // is built.
      if (CategoryIds == null || CategoryIds.Count < 1)
      {
        return;
      }

      // Uses the rows UsageData already holds, so packages moved into these categories after the
      // first read are not included.
      var pids = UsageData.Select(data => data.PackageId).ToList();

      if (pids.Count < 1)
        return;

      try
      {
        string updateSql = $"update package set category_idn = 0 where package_idn in ({GenericListTools.ListToCSV(pids)})";
        DBCache.db.ExecuteNonQuery(updateSql);
      }
      catch (Exception ex)
      {
        // The failure is logged and not rethrown, so callers get no sign of it.
        RollingLog.Log("PackageCategoryUsageController.RemoveCategoryIdsFromPackages: Got an exception updating package, exception was '{0}'", ex.Message);
      }
    }

    /// <summary>
    /// Private; callers use Instance.
    /// </summary>
    PackageCategoryUseageController(List<int> categoryIds)
    {
      CategoryIds = categoryIds;
    }
  }
}
