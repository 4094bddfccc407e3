/*
 * Lets callers use a repository without knowing its element type. GenericRepository<V> implements
 * each member, and the generic methods restrict T to VmoObject.
 */
using System;

namespace VideoOS.Management.VmoClient
{
	abstract class GenericRepositoryBase
	{
		internal abstract VmoObject GetVmoObjectFromCache(string id);

		internal abstract T GetObjectById<T>(string id, bool refreshCachedObject) where T : VmoObject;

		internal abstract T[] GetObjectsByIds<T>(string[] id, bool refreshCachedObject) where T : VmoObject;

		internal abstract string[] GetObjectRelations(Type parentObjectType, string parentId, Type type);

        internal abstract void RefreshObject(string internalId, bool updateRelations = false, bool updateRelatedObjects = false);

		internal abstract void CreateObject(VmoObject vmoObject);

		internal abstract void UpdateObject(VmoObject vmoObject);

		internal abstract void DeleteObject(VmoObject vmoObject);
	}
}
