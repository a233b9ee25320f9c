/*
 * Wraps the ASP.NET application cache and keeps its own list of the keys it stored, so they can be
 * dropped together. Each Add overload ends in the seven-argument Add. That method removes any old
 * entry, records the key in a list held in the cache under CachedItemsListKey, then stores the
 * item with NotRemovable priority. ClearAllItemsInCache walks that list. With no current
 * HttpContext, reads miss and writes do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Caching;

namespace Selmevik.Web.Base.Minifiers.UI
{
    public static class Cache
    {
        public const string CachedItemsListKey = "CachedItems";

        /// <summary>
        /// Guards the shared tracking list, which concurrent requests change.
        /// </summary>
        private static readonly object CachedItemsLock = new object();

        public static bool Contains(string strKey)
        {
            if (HttpContext.Current == null)
                return false;
            return HttpContext.Current.Cache[strKey] != null;
        }

        public static object Get(string strKey)
        {
            return !Contains(strKey) ? null : System.Web.HttpContext.Current.Cache[strKey];
        }

        /// <summary>
        /// Defaults to a three-hour sliding expiration with no absolute expiry.
        /// </summary>
        public static void Add(string strKey, object obj)
        {
            Add(strKey, obj, null, System.Web.Caching.Cache.NoAbsoluteExpiration, TimeSpan.FromHours(3), CacheItemPriority.NotRemovable, null);
        }

        public static void Add(string strKey, object obj, DateTime expires)
        {
            Add(strKey, obj, null, expires, System.Web.Caching.Cache.NoSlidingExpiration, CacheItemPriority.NotRemovable, null);
        }

        public static void Add(string strKey, object obj, TimeSpan span)
        {
            Add(strKey, obj, null, System.Web.Caching.Cache.NoAbsoluteExpiration, span, CacheItemPriority.NotRemovable, null);
        }

        public static void Add(string strKey, object obj, DateTime expires, CacheDependency dependencies, CacheItemRemovedCallback removedCallBack)
        {
            Add(strKey, obj, dependencies, expires, System.Web.Caching.Cache.NoSlidingExpiration, CacheItemPriority.NotRemovable, removedCallBack);
        }

        public static void Add(string strKey, object obj, TimeSpan span, CacheDependency dependencies, CacheItemRemovedCallback removedCallBack)
        {
            Add(strKey, obj, dependencies, System.Web.Caching.Cache.NoAbsoluteExpiration, span, CacheItemPriority.NotRemovable, removedCallBack);
        }

        public static void Add(string strKey, object obj, CacheDependency dependencies, DateTime absoluteExpiration, TimeSpan slidingExpiration, CacheItemPriority priority, CacheItemRemovedCallback removedCallBack)
        {
            if (HttpContext.Current == null)
                return;

            // Cache.Add does not replace an existing entry, so the old one is removed first. The key
            // of an expired entry is still listed (Remove skips it), so it is listed only once.
            lock (CachedItemsLock)
            {
                // lock is reentrant on the same thread, so Remove taking CachedItemsLock again
                // here does not block.
                Remove(strKey);
                var colItems = GetCachedItemList();
                if (!colItems.Contains(strKey))
                    colItems.Add(strKey);
                // GetCachedItemList returns the cached list object itself, so the edit holds even
                // though Cache.Add keeps an existing list entry. Add only stores a list when none
                // was cached.
                SaveCachedItemList(colItems);
            }
                
            System.Web.HttpContext.Current.Cache.Add(strKey, obj, dependencies, absoluteExpiration, slidingExpiration, priority, removedCallBack);
        }

        public static void Remove(string strKey)
        {
            if (HttpContext.Current == null)
                return;

            // Checked before the lock, so the tracking list is only touched for keys still
            // present.
            if (!Contains(strKey))
                return;

            lock (CachedItemsLock)
            {
                var colItems = GetCachedItemList();
                colItems.Remove(strKey);
                SaveCachedItemList(colItems);
            }

            System.Web.HttpContext.Current.Cache.Remove(strKey);
        }

        public static void ClearAllItemsInCache()
        {
            lock (CachedItemsLock)
            {
                // Only listed keys still in the cache are removed; entries that other code stored
                // directly are left alone. Without an HttpContext the list reads as empty and
                // nothing happens.
                foreach (var cachedKey in GetCachedItemList().Where(Contains))
                {
                    System.Web.HttpContext.Current.Cache.Remove(cachedKey);
                }

                // Dropping the list entry resets tracking, and the next Add starts a fresh list.
                if(Contains(CachedItemsListKey))
                    System.Web.HttpContext.Current.Cache.Remove(CachedItemsListKey);
            }
        }

        private static List<string> GetCachedItemList()
        {
            return Get(CachedItemsListKey) as List<string> ?? new List<string>();
        }

        private static void SaveCachedItemList(List<string> colList)
        {
            // The list expires after a day without use. Keys stored before that are then no longer
            // reached by ClearAllItemsInCache.
            System.Web.HttpContext.Current.Cache.Add(CachedItemsListKey, colList, null, System.Web.Caching.Cache.NoAbsoluteExpiration,
                                            TimeSpan.FromDays(1), CacheItemPriority.NotRemovable, null);
        }
    }
}
