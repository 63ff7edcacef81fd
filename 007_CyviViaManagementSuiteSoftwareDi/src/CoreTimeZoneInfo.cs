/*
 * Works out whether the core server's GMT time zone differs from this machine's, and caches the
 * answer in a static nullable flag. The public property computes the value on its first read and
 * returns the cached value after that. A time zone change made later in the process is therefore
 * never seen.
 */
using CyviVia.ManagementSuite.Data;

using Database = CyviVia.ManagementSuite.Database.Database;
using DBCache = CyviVia.ManagementSuite.Database.DBCache;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
    public static class CoreTimeZoneInfo
    {
        private static bool? _isCoreInDifferentTimeZone;

        private static bool CoreIsInADifferentTimeZone()
        {
            return CoreApi.CoreGMTTimeZone() != TaskUtils.GetGMTTimeZone();
        }

        private static void SetCoreTimeZoneValue()
        { 
            // On the core itself the flag is set to false and the core API is never queried,
            // because && stops before the comparison.
            if(!DBCache.db.IsCore && CoreIsInADifferentTimeZone())
            {
                _isCoreInDifferentTimeZone = true;
                return;
            }

            _isCoreInDifferentTimeZone = false;
            return;
        }

        /// <summary>
        /// Returns a boolean (false if on core) that indicates if the core server is in a different timezone than this console's timezone.
        /// </summary>
        public static bool? IsCoreInDifferentTimeZone
        {
            get
            {
                    if (_isCoreInDifferentTimeZone != null)
                    {
                        return _isCoreInDifferentTimeZone;
                    }

                    SetCoreTimeZoneValue();

                    return _isCoreInDifferentTimeZone;
            }
        }
    }
}
