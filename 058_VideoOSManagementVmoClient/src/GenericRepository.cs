/*
 * Keeps a per-type cache of VmoObject instances keyed by InternalId and runs the server calls that
 * read, create, update and delete them. Reads check the cache under the shared RepositoryLocker
 * and call the server only when an id is missing or a refresh is asked for. Results pass through
 * AddOrRefresh, so each id maps to one instance that is updated in place. AddToCache registers an
 * object with Notification and subscribes to its Deleted event, and RemoveFromCache undoes both,
 * so the two must stay paired. Server calls run outside the lock, so the cache can change between
 * a check and a later add, and AddOrRefresh and AddToCache check again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace VideoOS.Management.VmoClient
{
	/// <summary>
	/// V is the element type of the cache; every object built from a server reply is cast to V.
	/// </summary>
	internal class GenericRepository<V> : GenericRepositoryBase
		where V : VmoObject
	{
		/// <summary>
		/// Keyed by InternalId. With the short constructor, keys ignore case, so "ABC" and "abc"
		/// find the same entry. A dictionary passed in keeps its own comparer.
		/// </summary>
		private readonly Dictionary<string, V> _cache;
		/// <summary>
		/// Supplies the server connection, Notification and RepositoryLocker. Any other code that
		/// locks the same RepositoryLocker is serialized with this cache.
		/// </summary>
		private IVmoRepositories _repositories;

		internal Dictionary<string, V> Cache { get { return _cache; } }

		private IServer ServerCommunication
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return _repositories.ServerCommunication; }
		}

		internal GenericRepository(IVmoRepositories repositories) :
			this(repositories, new Dictionary<string, V>(StringComparer.OrdinalIgnoreCase))
		{ }

		/// <summary>
		/// The dictionary is stored as given, not copied, so any other holder of it sees the same
		/// entries.
		/// </summary>
		internal GenericRepository(IVmoRepositories repositories, Dictionary<string, V> cache)
		{
			_repositories = repositories;
			_cache = cache;
		}

		 internal V GetObjectById(string id, bool refreshCachedObject)
		{
			return GetObjectById(id, refreshCachedObject, typeof(V));
		}

		/// <summary>
		/// Returns the cached instance unless it is missing or refreshCachedObject is true; only
		/// then does it fetch by type, which may be a subtype of V. If the server returns null, the
		/// result stays as it was: the cached object, or null when nothing was cached. Example: "a"
		/// is cached, refresh is true and the server returns null, so the old cached object comes
		/// back unchanged.
		/// </summary>
		internal V GetObjectById(string id, bool refreshCachedObject, Type type)
		{
			V result = default(V);
		    bool cachedVersionFound;
            lock (_repositories.RepositoryLocker)
            {
                cachedVersionFound = _cache.TryGetValue(id, out result);
            }

            if (!cachedVersionFound || refreshCachedObject)
			{
				VMOWebserviceObject webObj = _repositories.ServerCommunication.GetObjectById(type, id);
				if (webObj != null)
				{
					result = AddOrRefresh(webObj);
				}
			}
			return result;
		}


		internal override T GetObjectById<T>(string id, bool refreshCachedObject)
		{
			// The as cast yields null when the object is a V but not a T.
			return GetObjectById(id, refreshCachedObject, typeof(T)) as T;
		}

		/// <summary>
		/// Results follow the order of ids and skip ids that are neither cached nor returned by the
		/// server. Duplicate ids give duplicate entries. Example: ids {a, b, a}, with a cached and
		/// b unknown to the server, returns {a, a}.
		/// </summary>
		internal V[] GetObjectsByIds(string[] ids, bool refreshCachedObjects)
		{
			if (ids != null && ids.Length > 0)
			{
				// Only retrieve objects that are not present in cache, unless refreshCachedObjects is true
			    string[] unCachedIds;
			    if (refreshCachedObjects)
			    {
			        unCachedIds = ids;
			    }
			    else
			    {
			        lock (_repositories.RepositoryLocker)
			        {
			            unCachedIds = ids.Where(id => !_cache.ContainsKey(id)).ToArray();
			        }
			    }

				// When every id is already cached, no server call is made.
				if (unCachedIds.Length > 0)
				{

					VMOWebserviceObject[] webObjects = _repositories.ServerCommunication.GetObjectsByIds(typeof(V), unCachedIds);

					// Adding only the objects that are not already in cache
                    foreach (VMOWebserviceObject webObj 
						in webObjects
							.Where(o => refreshCachedObjects || !_cache.ContainsKey(o.Id)))
					{
						AddOrRefresh(webObj);
					}
				}

			    // The result is read back from the cache rather than from webObjects, so the
			    // instances that were already cached are returned.
			    lock (_repositories.RepositoryLocker)
			    {
			        // Returning everything from cache, even if it has already been returned
					List<V> result = new List<V>();
					foreach (string id in ids)
					{
						V obj;
						if (_cache.TryGetValue(id, out obj))
						{
							result.Add(obj);
						}
					}
			        return result.ToArray();
				}
			}
			else
			{
				// Null or empty ids give an empty array without touching the server.
				return new List<V>().ToArray();
			}
		}

		internal override T[] GetObjectsByIds<T>(string[] ids, bool refreshCachedObject)
		{
			return GetObjectsByIds(ids, refreshCachedObject).OfType<T>().ToArray();
		}

		internal override string[] GetObjectRelations(Type parentObjectType, string parentId, Type type)
		{
			return _repositories.ServerCommunication.GetObjectRelations(parentObjectType, parentId, type);
		}

		/// <summary>
		/// Works only on an object that is already cached, and fetches it with the object's runtime
		/// type. It throws ObjectNotFoundException when the id is not cached and also when the
		/// server returns null. In the second case the cached entry stays in place.
		/// </summary>
		internal override void RefreshObject(string id, bool updateRelations = false, bool updateRelatedObjects = false)
		{
            bool objectExists;
            V obj;
            lock (_repositories.RepositoryLocker)
            {
                objectExists = _cache.TryGetValue(id, out obj);
            }

            if (objectExists)
			{
				Type objectType = obj.GetType();
				VMOWebserviceObject webObj = _repositories.ServerCommunication.GetObjectById(objectType, id);
				if (webObj != null)
				{
					RefreshObjectInternal(obj, webObj, updateRelations, updateRelatedObjects);
				}
				else
				{
					CultureInfo ci = VmoClient.Environment.ResolveUICulture();
					throw new ObjectNotFoundException(VmoResourcesLookup.GetErrorMessage("VMO61032", ci));
				}
			}
			else
			{
				CultureInfo ci = VmoClient.Environment.ResolveUICulture();
				throw new ObjectNotFoundException(VmoResourcesLookup.GetErrorMessage("VMO61032", ci));
			}
		}

		internal void RefreshObjectInternal(VmoObject vmoObject, VMOWebserviceObject webObj, bool updateRelations = false, bool updateRelatedObjects = false)
		{
			// Properties are always replaced. Relations and notification registrations change only
			// when updateRelations is true.
			vmoObject.ObjectProperties = webObj.Properties;

			if (updateRelations)
			{
				vmoObject.Relations = webObj.Relations;
				_repositories.Notification.UpdateRegistrations(vmoObject, updateRelatedObjects);
			}
		}

		/// <summary>
		/// Sends properties and custom properties, then takes the properties, relations and id
		/// returned by the server. The id must be set before AddToCache because it is the cache
		/// key.
		/// </summary>
		internal override void CreateObject(VmoObject vmoObject)
		{
			Type type = vmoObject.GetType();
			IServer server = _repositories.ServerCommunication;
			VmoPropertyCollection vmoPropertyCollection = vmoObject.ObjectProperties;
			CustomPropertyCollection customProperties = vmoObject.GetCustomProperties();
			VMOWebserviceObject webObj = server.CreateObject(type, vmoPropertyCollection, customProperties);
			vmoObject.ObjectProperties = webObj.Properties;
			vmoObject.Relations = webObj.Relations;
			vmoObject.InternalId = webObj.Id;
			AddToCache(vmoObject);
		}

		internal override void UpdateObject(VmoObject vmoObject)
		{
			Type type = vmoObject.GetType();
			IServer server = _repositories.ServerCommunication;
			string id = vmoObject.InternalId;
			VmoPropertyCollection vmoPropertyCollection = vmoObject.ObjectProperties;
			CustomPropertyCollection customProperties = vmoObject.GetCustomProperties();
			VMOWebserviceObject webObj = server.UpdateObject(type, id, vmoPropertyCollection, customProperties);
			// Relations are not refreshed here, because updateRelations defaults to false.
			RefreshObjectInternal(vmoObject, webObj);
		}

		internal void DeleteObject(string id)
		{
			// Uses typeof(V), while the overload below uses the object's runtime type. The entry
			// leaves the cache only if the server call returns without throwing.
			_repositories.ServerCommunication.DeleteObject(typeof(V), id);
			RemoveFromCache(id);
		}

		internal override void DeleteObject(VmoObject vmoObject)
		{
			IServer server = _repositories.ServerCommunication;
			Type type = vmoObject.GetType();
			string id = vmoObject.InternalId;
			server.DeleteObject(type, id);
			RemoveFromCache(id);
		}

		/// <summary>
		/// Through reflection, calls the constructor of webObj.Type, public or not, that takes (id,
		/// properties, relations, repositories, false). webObj.Type must derive from V, or the cast
		/// throws.
		/// </summary>
		private V MapObject(VMOWebserviceObject webObj)
		{
			object[] pars = { webObj.Id, webObj.Properties, webObj.Relations, _repositories, false };
			var newV = (V)System.Activator.CreateInstance(webObj.Type, System.Reflection.BindingFlags.Instance |
				System.Reflection.BindingFlags.Public |
				System.Reflection.BindingFlags.NonPublic |
				System.Reflection.BindingFlags.CreateInstance,
				null, pars, null);
			return newV;
		}

		/// <summary>
		/// Under the lock, a new instance is built only when the id is absent. Otherwise the
		/// existing instance is updated in place, so code that holds it sees the new values.
		/// </summary>
		private V AddOrRefresh(VMOWebserviceObject webObj)
		{
		    lock (_repositories.RepositoryLocker)
		    {
		        V v;
		        if (!_cache.TryGetValue(webObj.Id, out v))
		        {
		            v = MapObject(webObj);
		            AddToCache(v);
		        }
		        else
		        {
		            RefreshObjectInternal(v, webObj);
		        }

		        return v;
		    }
		}

	    /// <summary>
	    /// Clears IsDeleted even when the key is already present. In that case this instance is
	    /// neither added nor registered, and the one already cached stays.
	    /// </summary>
	    internal void AddToCache(VmoObject vmoObject)
		{
		    lock (_repositories.RepositoryLocker)
		    {
		        vmoObject.IsDeleted = false;
		        if (!_cache.ContainsKey(vmoObject.InternalId))
		        {
		            _cache.Add(vmoObject.InternalId, (V)vmoObject);
		            _repositories.Notification.Register(vmoObject);
		            vmoObject.Deleted += ObjectDeleted;
		        }
		    }
		}

		/// <summary>
		/// Runs when a cached object raises Deleted and drops it from the cache.
		/// </summary>
		private void ObjectDeleted(object sender, EventArgs e)
		{
			RemoveFromCache(((VmoObject)sender).InternalId);
		}

		/// <summary>
		/// Unsubscribes and unregisters before removing. An id that is not cached does nothing.
		/// </summary>
		internal void RemoveFromCache(string id)
		{
		    lock(_repositories.RepositoryLocker)
		    {
    			if (_cache.ContainsKey(id))
    			{
    				VmoObject v = (VmoObject)_cache[id];
    				v.Deleted -= ObjectDeleted;
    				_repositories.Notification.Unregister(v);
    				_cache.Remove(id);
    			}
            }
		}

        /// <summary>
        /// Returns null when the id is absent and never calls the server.
        /// </summary>
        internal V GetObjectFromCache(string id)
		{
		    lock (_repositories.RepositoryLocker)
		    {
    			if (_cache.ContainsKey(id))
    			{
    				var v = _cache[id];
    				return v;
    			}
    			else
    				return null;
            }
		}

		internal V[] GetAllObjectsFromCache()
		{
		    lock (_repositories.RepositoryLocker)
		    {
		        // Copies the values under the lock, so callers can iterate the array while the
		        // cache changes.
		        return _cache.Values.ToArray();
		    }
		}


		/// <summary>
		/// Gives base-class callers access to the cache without knowing V.
		/// </summary>
		internal override VmoObject GetVmoObjectFromCache(string id)
		{
			return GetObjectFromCache(id);
		}
    }
}
