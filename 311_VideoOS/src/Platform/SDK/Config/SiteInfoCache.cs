/*
 * Caches site-information XML documents for two minutes, keyed by server URI, user name and
 * basic-auth flag, in one process-wide list guarded by a single lock. Store and Lookup both drop
 * expired entries before matching; Store replaces any entry with the same key and adds the new one
 * only when its document is non-null, so storing null just evicts.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace VideoOS.Platform.SDK.Config
{
	internal static class SiteInfoCache
	{
		private static readonly TimeSpan _cacheLifeTime = TimeSpan.FromMinutes(2);
		static readonly List<SiteInfoCacheElement> CacheElements = new List<SiteInfoCacheElement>();
		private static object _lock = new object();

		internal static void Store(Uri uri, string userName, bool basic, bool unauthorized, XmlDocument xmlDocument)
		{
			var newElement = new SiteInfoCacheElement()
			{
				ServerUri = uri,
				UserName = userName,
				Basic = basic,
				Unauthorized = unauthorized,
				XmlDocument = xmlDocument,
				LoadedDateTime = DateTime.UtcNow
			};

			lock (_lock)
			{
				FlushOldElements();
				// remove old element
				foreach (var element in CacheElements)
				{
					if (element.ServerUri.Equals(uri) &&
						element.UserName.Equals(userName) &&
						element.Basic == basic)
					{
						// Removing while enumerating is valid here only because the break exits
						// the loop at once; without it the enumerator would throw.
						CacheElements.Remove(element);
						break;
					}
				}
				if (newElement.XmlDocument != null)
					CacheElements.Add(newElement);
			}
		}

		internal static SiteInfoCacheElement Lookup(Uri uri, string userName, bool basic)
		{
			lock (_lock)
			{
				FlushOldElements();
				foreach (var element in CacheElements)
				{
					if (element.ServerUri.Equals(uri) &&
						element.UserName.Equals(userName) &&
						element.Basic == basic)
					{
						return element;
					}
				}
			}

			return null;
		}

		private static void FlushOldElements()
		{
			// C# locks are re-entrant, so taking the lock again when called from Store or Lookup
			// does not deadlock.
			lock (_lock)
			{
				var elementsToRemove = new List<SiteInfoCacheElement>();
				foreach (var element in CacheElements)
				{
					// An entry stored at 10:00:00 UTC is flushed by the first call after 10:02:00.
					if (element.LoadedDateTime + _cacheLifeTime < DateTime.UtcNow)
					{
						elementsToRemove.Add(element);
					}
				}

				foreach (var element in elementsToRemove)
				{
					CacheElements.Remove(element);
				}
			}
		}
	}

	internal class SiteInfoCacheElement
	{
		internal string UserName;
		internal bool Basic;
		internal Uri ServerUri;
		internal bool Unauthorized;
		internal XmlDocument XmlDocument;
		internal DateTime LoadedDateTime;
	}
}
