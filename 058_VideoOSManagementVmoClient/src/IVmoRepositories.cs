/*
 * Internal contract that gives VMO objects shared repository services: the notification engine,
 * generic repositories by type, server communication, a lock object, the server version and the
 * connected user. Lookups come in int- and Guid-keyed pairs. Generic constraints to
 * VmoObjectIntBased or VmoObjectGuidBased make the key kind match the object type, and parent
 * lookups also name the parent type. Cached lookups take a refreshCachedObjects flag, while the
 * NonCachedVmoObject lookups take none.
 */
using System;
using System.ServiceModel;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient.Proxy;

namespace VideoOS.Management.VmoClient
{
    #region Public Interfaces
    internal interface IVmoRepositories
    {
        INotificationEngine Notification { get; }
        GenericRepository<TObject> GetGenericRepository<TObject>() where TObject : VmoObject;
        GenericRepositoryBase GetGenericRepositoryBase(Type type);
        IServer ServerCommunication { get; }

        object RepositoryLocker { get; }
        ServerVersion ServerVersion { get; }

        string ConnectedUser { get; }

        bool CheckVersion(ServerVersion requiredVersion);

        TObject GetObjectById<TObject>(int id, bool refreshCachedObjects) where TObject : VmoObjectIntBased;
        /// <summary>
        /// Only this Guid overload defaults refreshCachedObjects to false; the int overload
        /// requires the flag.
        /// </summary>
        TObject GetObjectById<TObject>(Guid id, bool refreshCachedObjects = false) where TObject : VmoObjectGuidBased;
        TObject[] GetObjectsByIds<TObject>(int[] id, bool refreshCachedObjects) where TObject : VmoObjectIntBased;
        TObject[] GetObjectsByIds<TObject>(Guid[] id, bool refreshCachedObjects) where TObject : VmoObjectGuidBased;
        TObject[] GetObjectsByParentId<TParent, TObject>(int parentId, bool refreshCachedObjects) where TParent : VmoObjectIntBased where TObject : VmoObject;
        TObject[] GetObjectsByParentId<TParent, TObject>(Guid parentId, bool refreshCachedObjects) where TParent : VmoObjectGuidBased where TObject : VmoObject;

        TObject GetNonVmoObjectById<TObject>(Guid Id) where TObject : NonCachedVmoObject;
        TObject GetNonVmoObjectById<TObject>(int Id) where TObject : NonCachedVmoObject;

        /// <summary>
        /// Here TParent is constrained only to VmoObject, so unlike the cached parent lookups, the
        /// key type is not tied to the parent type.
        /// </summary>
        TObject[] GetNonVmoObjectsByParentId<TParent, TObject>(Guid parentId) where TParent : VmoObject where TObject : NonCachedVmoObject;
        TObject[] GetNonVmoObjectsByParentId<TParent, TObject>(int parentId) where TParent : VmoObject where TObject : NonCachedVmoObject;

    }
    #endregion IVmoRepositories
}
