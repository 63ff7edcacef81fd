/*
 * Keeps PackageCacheItem records in a list and answers group or group-plus-type queries by
 * scanning the whole list. The Cache getter creates an empty list on first read, so after
 * ClearCache sets it to null, the next access starts again with an empty cache.
 */
using System.Collections.Generic;

namespace CyviVia.ManagementSuite.SoftwareDistribution.Business
{
	public class PackageItemCache
	{
		private List<PackageCacheItem> _cache;

		public List<PackageCacheItem> Cache
		{
			get
			{
				if (_cache == null)
				{
					_cache = new List<PackageCacheItem>();
				}
				return _cache;
			}
			set { _cache = value; }
		}


		public void AddCacheEntry(PackageCacheItem entry)
		{
			Cache.Add(entry);
		}

		public List<PackageCacheItem> GetByGroupFromCache(int group)
		{
			// Returns a new list on each call, and an empty list rather than null when no item
			// matches.
			List<PackageCacheItem> entries = new List<PackageCacheItem>();
			foreach (PackageCacheItem item in Cache)
			{
				if (item.Group == group)
				{
					entries.Add(item);
				}
			}
			return entries;
		}

		public List<PackageCacheItem> GetByTypeAndGroupFromCache(int group, TYPES packageType)
		{
			List<PackageCacheItem> entries = new List<PackageCacheItem>();
			// TYPES.ALL matches on group alone, which gives the same result as
			// GetByGroupFromCache.
			if (TYPES.ALL == packageType)
			{
				foreach (PackageCacheItem item in Cache)
				{
					if (item.Group == group)
					{
						entries.Add(item);
					}
				}
			}
			else
			{
				foreach (PackageCacheItem item in Cache)
				{
					if (item.PackageType == packageType && item.Group == group)
					{
						entries.Add(item);
					}
				}
			}
			return entries;
		}

		public void ClearCache()
		{
			// Setting null replaces the list instead of emptying it, so a caller still holding the
			// old list keeps its entries.
			Cache = null;
		}
	}
}
