using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CyviVia.ManagementSuite.Database;
using CyviVia.ManagementSuite.SoftwareDistribution.Data;
using CyviVia.SWD.Package.Data;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{   public sealed class SourceLocationCacheSingleton
    {
        /// <summary>
        /// The row count is the only change signal: a change that leaves the count the same does
        /// not trigger a rebuild.
        /// </summary>
        private int LocationCount
        {
            get { return DBCache.db.ExecuteScalar("select count(PACKAGE_FILES_HASH_IDN) from " + "PACKAGE_FILES_HASH WITH(NOLOCK)", 0); }
        }

        private int _initialSourceLocationCount;

        private readonly object _refreshLock = new Object();

        private List<string> _sourceLocations;

        private string[] _sources;

        static readonly Lazy<SourceLocationCacheSingleton> _instance = new Lazy<SourceLocationCacheSingleton>(() => new SourceLocationCacheSingleton());

        public static SourceLocationCacheSingleton Instance { get { return _instance.Value; } }

        private SourceLocationCacheSingleton()
        {
            // _initialSourceLocationCount starts at 0, so construction rebuilds the list whenever
            // the table has rows.
            RefreshCache();

        }

        /// <summary>
        /// Validate or refetch the core SCD location list.
        /// </summary>
        public void RefreshCache(bool bForce = false)
        {
            try
            {
                // The lock keeps callers from rebuilding at the same time. _sources is replaced
                // with a new array rather than edited, so a caller holding the old array keeps a
                // consistent copy.
                lock (_refreshLock)
                {
                    int count = LocationCount;
                    if (!bForce && count == _initialSourceLocationCount)
                    {
                        return;
                    }

                    RollingLog.Log("SourceLocationCacheSingleton.RefreshCache: Package source locations have changed, refreshing cache...");

                    // Use the Package Class to get the list
                    List<string> filelist = Package.GetCloudStorages();
                    filelist.AddRange(CyviVia.SWD.Package.Data.Package.GetPrimaryFileList());

                    ReduceList(filelist);
                    // The count is stored only after a rebuild succeeds, so after an exception the
                    // next call tries again.
                    _initialSourceLocationCount = count;
                }
            }
            catch (Exception ex)
            {
                ex.LogExceptionWithStackAndPrefix("SourceLocationCacheSingleton.RefreshCache: Failed to refresh the source location cache, error was:");
            }
        }
        

        /// <summary>
        /// Keeps only entries that contain a separator and takes each one's parent folder. It then
        /// drops any folder that is or lies under a folder already kept, ignoring case; e.g. \\srv\pkg
        /// and \\srv\pkg\sub reduce to \\srv\pkg.
        /// </summary>
        private void ReduceList(List<string> filelist)
        {
            // Normalize the Folder and Path Seperators
            Func<string, string> FixPath = (string path) =>
            {
                if (PathHelper.IsHTTPPath(path) || PathHelper.IsHTTPSPath(path))
                {
                    return path.Replace('\\', '/');
                }
                else if (PathHelper.IsAZPath(path))
                {
                    return path.Replace('\\', '/');
                }
                return path.Replace('/', '\\');
            };


            var MyHashSet = new HashSet<string>(filelist.Where(f => { return f.IndexOfAny(new[] { '\\', '/' }) >= 0; }).Select(f => { return PathHelper.GetParentPath(FixPath(f)); }));

            string[] MyArray = MyHashSet.ToArray();
            // Shortest first, so a prefix folder is always kept before any longer path it covers.
            Array.Sort(MyArray, (x, y) => { return x.Length.CompareTo(y.Length); });
            _sourceLocations = new List<string>();
            foreach (string path in MyArray)
            {
                if (!_sourceLocations.Any(p => { return path.StartsWith(p, StringComparison.OrdinalIgnoreCase) && (path.Length == p.Length || p.EndsWith("\\") || p.EndsWith("/") || path[p.Length] == '\\' || path[p.Length] == '/'); }) &&
                    !PackageDefaultSettings.IsHttpCyviViaFilesPath(path))
                {
                    _sourceLocations.Add(path);
                }
            }
            // The final order is plain string order, independent of the length sort used above.
            _sourceLocations.Sort();
            _sources = _sourceLocations.ToArray();
        }
        
        /// <summary>
        /// Returns the source locations in the cache.  Checks PACKAGE_FILES_HASH first to see if it needs to update.
        /// Used when you need the source locations, e.g. to copy updated file names into a package's merge source structure.
        /// </summary>
        /// <returns></returns>
        public string[] SourceLocations()
        {
            RefreshCache();
            return _sources;
        }
    }
}
