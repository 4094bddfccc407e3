/*
 * Routes create, update, delete and query calls for basic users, edge-storage retrieval tasks and
 * failover servers to the matching proxy from the server connection, and passes every other entity
 * name to the base class. GetObjectRelations clears and refills the shared _objectCache, while
 * GetObjectsByIds only reads that cache, so the ids it can return are those loaded by the last
 * GetObjectRelations call. Failover servers sit under server groups: a management-server parent is
 * mapped to the root group id, and the group relations held by the notification repository are
 * sent with each create or query. The remaining methods forward action, license and retrieval-stop
 * calls to the proxies, and MoveFailoverServer also rewrites the cached server's relations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient.Proxy;

namespace VideoOS.Management.VmoClient
{
    internal class ServerCommunication60 : ServerCommunicationOldBase
    {
        /// <summary>
        /// Id of the root server group. Queries against it are flagged as top-level, and a failover
        /// server moved into it keeps no group relation in the cache.
        /// </summary>
        private const string RootServerGroupId = "6A85FFC3-C134-4338-A072-024817CB5820";

        internal ServerCommunication60(IVmoClient vmoClient) : base(vmoClient) { }
        #region VMOClient

        /// <summary>
        /// For the handled entity names, customProperties is ignored. The new object is wrapped
        /// with an empty id, and the proxy's returned object is the result.
        /// </summary>
        public override VMOWebserviceObject CreateObject(System.Type type, VmoPropertyCollection properties, CustomPropertyCollection customProperties)
        {
            VMOWebserviceObject vmoWso = null;

            VMOWebserviceObject vmoWsoToCreate = null;

            string entityName = EntityNameAttributeHandlerWrapper.GetEntityName(type);
            switch (entityName)
            {
                case "BasicUser":
                    vmoWsoToCreate = new VMOWebserviceObject(properties, null, string.Empty, type);
                    vmoWso = _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().CreateBasicUser(vmoWsoToCreate);
                    break;
                // A retrieval task is not built from the properties as a whole. Only the device
                // id, start time, end time and metadata nested under InputParameters are sent.
                case EntityName.TaskRequestEdgeStorage:
                    vmoWso = _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().RequestEdgeStorageRetrieval(
                        properties.GetNestedPropertyOrDefault<string>("InputParameters", "idDevice"),
                        properties.GetNestedPropertyOrDefault<DateTime>("InputParameters", "startTime"),
                        properties.GetNestedPropertyOrDefault<DateTime>("InputParameters", "endTime"),
                        properties.GetNestedPropertyOrDefault<string>("InputParameters", "metadata"));
                    break;
                case "FailoverServer":
                    // The parent id is converted first and then written back, so the object sent
                    // to the server carries the converted id rather than the one the caller
                    // supplied.
                    string parentId = properties.GetPropertyValue<string>("ParentServerGroupId");
                    parentId = ConvertManagementServerIdToTopServerId(entityName, parentId);
                    properties.SetPropertyValue<string>("ParentServerGroupId", parentId);
                    // Each relation stored for the parent group becomes a FailoverServerGroup
                    // relation flagged true. The full array goes with the create call together
                    // with whether the parent is the top group.
                    var parentRelations = _vmoClient.Repositories.Notification.GetRelations(typeof(FailoverServerGroup), parentId);
                    List<VmoRelation> serverGroupRelations = new List<VmoRelation>();
                    foreach (var relation in parentRelations)
                    {
                        serverGroupRelations.Add(new VmoRelation(EntityName.FailoverServerGroup, relation.Id, true));
                    }
                    vmoWsoToCreate = new VMOWebserviceObject(properties, null, string.Empty, type);
                    vmoWso = _vmoClient.ServerConnection.GetClientProxy<FailoverServerProxy>().CreateFailoverServer(parentId, vmoWsoToCreate, IsTopServerGroup(parentId), serverGroupRelations.ToArray());
                    break;
                default:
                    return base.CreateObject(type, properties, customProperties);
            }

            return vmoWso;
        }

        /// <summary>
        /// Updates wrap the properties with the existing id. For the two handled names,
        /// customProperties is ignored and the proxy's returned object is the result.
        /// </summary>
        public override VMOWebserviceObject UpdateObject(System.Type type, string id, VmoPropertyCollection properties, CustomPropertyCollection customProperties)
        {
            VMOWebserviceObject vmoWso = null;

            VMOWebserviceObject vmoWsoToUpdate = null;

            switch (EntityNameAttributeHandlerWrapper.GetEntityName(type))
            {
                case "BasicUser":
                    vmoWsoToUpdate = new VMOWebserviceObject(properties, null, id, type);
                    vmoWso = _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().UpdateBasicUser(vmoWsoToUpdate);
                    break;
                case "FailoverServer":
                    vmoWsoToUpdate = new VMOWebserviceObject(properties, null, id, type);
                    vmoWso = _vmoClient.ServerConnection.GetClientProxy<FailoverServerProxy>().UpdateFailoverServer(vmoWsoToUpdate);
                    break;
                default:
                    return base.UpdateObject(type, id, properties, customProperties);
            }

            return vmoWso;
        }

        public override void DeleteObject(System.Type type, string id)
        {
            switch (EntityNameAttributeHandlerWrapper.GetEntityName(type))
            {
                case "BasicUser":
                    _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().DeleteBasicUser(id);
                    break;
                case "FailoverServer":
                    _vmoClient.ServerConnection.GetClientProxy<FailoverServerProxy>().DeleteFailoverServer(id);
                    break;
                default:
                    base.DeleteObject(type, id);
                    break;
            }
        }

        /// <summary>
        /// Basic users and tasks are fetched straight from the proxy. A failover server must
        /// already be in the FailoverServer repository cache, and if it is missing the method
        /// throws NotSupportedException before any server call.
        /// </summary>
        public override VMOWebserviceObject GetObjectById(Type type, string id)
        {
            var vmoWso = (VMOWebserviceObject)null;

            var entityName = EntityNameAttributeHandlerWrapper.GetEntityName(type);

            switch (entityName)
            {
                case "BasicUser":
                    vmoWso = _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryBasicUserById(id);
                    break;
                case EntityName.TaskRequestEdgeStorage:
                    vmoWso = _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryTask(id);
                    break;
                case "FailoverServer":
                    var cachedServer = _vmoClient.Repositories.GetGenericRepository<FailoverServer>().GetObjectFromCache(id);
                    if (cachedServer == null)
                    {
                        throw new System.NotSupportedException();
                    }
                    vmoWso = _vmoClient.ServerConnection.GetClientProxy<FailoverServerProxy>().QueryFailoverServer(id);
                    // The server may return a failover server with no relations. In that case the
                    // cached server's relations are copied in, so its group membership still
                    // shows.
                    if (vmoWso.Relations.Count() == 0)
                    {
                        cachedServer.Relations.ForEach(r => vmoWso.Relations.Add(r));
                    }

                    break;
                default:
                    return base.GetObjectById(type, id);
            }

            return vmoWso;
        }

        /// <summary>
        /// Reads only the cache filled by the last GetObjectRelations, and type is not used. If the
        /// cache holds A and B and ids is {B, C}, the result is [B], and C is left out silently.
        /// </summary>
        public override VMOWebserviceObject[] GetObjectsByIds(Type type, string[] ids)
        {
            return _objectCache.Where(wso => ids.Contains(wso.Id)).ToArray();
        }

        /// <summary>
        /// Queries the children of a parent, caches the full objects for a later GetObjectsByIds
        /// and returns only their ids. A child type the parent does not match yields null ids and
        /// an empty cache.
        /// </summary>
        public override string[] GetObjectRelations(Type parentType, string parentId, Type type)
        {
            // Clearing first means the cache reflects only this call. Stale objects from an
            // earlier parent cannot show up in GetObjectsByIds.
            _objectCache.Clear();

            var vmoWsoCollection = new VMOWebserviceObject[] { };

            // This stays null when the parent type does not match the case, for example basic
            // users asked for under a non-management-server parent.
            string[] relationIds = null;

            var parentEntityName = EntityNameAttributeHandlerWrapper.GetEntityName(parentType);
            var entityName = EntityNameAttributeHandlerWrapper.GetEntityName(type);

            switch (entityName)
            {
                case "BasicUser":
                    if (string.Equals(parentEntityName, EntityName.ManagementServer, System.StringComparison.Ordinal))
                    {
                        vmoWsoCollection = _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryBasicUsers();
                        relationIds = vmoWsoCollection.Select(wso => wso.Id).ToArray();
                    }
                    break;
                case EntityName.TaskRequestEdgeStorage:
                    if(string.Equals(parentEntityName, EntityName.RecordingServer, StringComparison.Ordinal))
                    {
                        vmoWsoCollection = _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryTasks(parentId);
                        relationIds = vmoWsoCollection.Select(wso => wso.Id).ToArray();
                    }
                    break;
                case "FailoverServer":
                    // A FailoverServerGroup parent must already be in the ServerGroup repository
                    // cache. If it is not, the call is refused with NotSupportedException.
                    if (string.Equals(parentEntityName, EntityName.FailoverServerGroup, System.StringComparison.Ordinal))
                    {
                        var cachedServerGroup = _vmoClient.Repositories.GetGenericRepository<ServerGroup>().GetObjectFromCache(parentId);

                        if (cachedServerGroup == null)
                        {
                            throw new System.NotSupportedException();
                        }
                    }

                    // The management server itself is not a group, so its failover servers are
                    // queried as members of the root group.
                    if (string.Equals(parentEntityName, EntityName.ManagementServer, System.StringComparison.Ordinal))
                    {
                        parentId = RootServerGroupId;
                    }

                    var relations = _vmoClient.Repositories.Notification.GetRelations(typeof(FailoverServerGroup), parentId);

                    List<VmoRelation> newRelations = new List<VmoRelation>();
                    foreach (var relation in relations)
                    {
                        newRelations.Add(new VmoRelation(EntityName.FailoverServerGroup, relation.Id, true));
                    }
                    // The top-level flag is an ordinal comparison with the root id. For example, a
                    // ManagementServer parent was just replaced by RootServerGroupId, so the flag
                    // is true; any other group id gives false.
                    vmoWsoCollection = _vmoClient.ServerConnection.GetClientProxy<FailoverServerProxy>().QueryFailoverServers(
                        parentId,
                        string.Equals(parentId, RootServerGroupId, StringComparison.Ordinal),
                        newRelations.ToArray());

                    relationIds = vmoWsoCollection.Select(wso => wso.Id).ToArray();
                    break;
                default:
                    return base.GetObjectRelations(parentType, parentId, type);
            }

            // The whole collection is cached even when relationIds is null, in which case it is
            // the empty initial array.
            _objectCache.AddRange(vmoWsoCollection);

            return relationIds;
        }
        #region Action Related

        public override void BasicUserChangePassword(string basicUserId, string newPassword)
        {
            _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().ChangePasswordBasicUser(basicUserId, newPassword);
        }

        public override void EnableFailoverServer(string failoverServerId)
        {
            _vmoClient.ServerConnection.GetClientProxy<FailoverServerProxy>().EnableFailoverServer(failoverServerId);
        }

        public override void DisableFailoverServer(string failoverServerId)
        {
            _vmoClient.ServerConnection.GetClientProxy<FailoverServerProxy>().DisableFailoverServer(failoverServerId);
        }

        public override void StopFailoverService(string failoverServerId)
        {
            _vmoClient.ServerConnection.GetClientProxy<FailoverServerProxy>().StopFailoverService(failoverServerId);
        }

        /// <summary>
        /// After the server-side move, the cached server's relations are rebuilt to match. They are
        /// cleared, then one FailoverServerGroup relation to the new group is added, unless the new
        /// group is the root.
        /// </summary>
        public override void MoveFailoverServer(string failoverServerId, string newParentGroupId, int insertAtPosition)
        {
            _vmoClient.ServerConnection.GetClientProxy<FailoverServerProxy>().MoveFailoverServer(failoverServerId, newParentGroupId, insertAtPosition);
            var unassignedFailoverServerInCache = _vmoClient.Repositories.GetGenericRepository<FailoverServer>().GetObjectFromCache(failoverServerId);
            unassignedFailoverServerInCache.Relations.Clear();
            // The comparison ignores case, so a root id in lower case still leaves the server with
            // no group relation.
            if (!string.Equals(newParentGroupId, RootServerGroupId, StringComparison.OrdinalIgnoreCase))
            {
                unassignedFailoverServerInCache.Relations.Add(new VmoRelation(EntityName.FailoverServerGroup, newParentGroupId, true));
            }
        }

        #endregion 

        #region License
        /// <summary>
        /// The license queries and the update are passed straight to the management server proxy
        /// with no caching or checks.
        /// </summary>
        public override bool IsFeatureLicensed(string featureName)
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().IsFeatureLicensed(featureName);

        }
        public override string GetFeatureParameterValue(string featureName, string parameterName)
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().GetFeatureParameterValue(featureName, parameterName);
        }

        public override void UpdateLicense(byte[] license, string ownerXml, string sitesInformation)
        {
            _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().UpdateLicense(license, ownerXml, sitesInformation);
        }
        #endregion

        #region Retrieval

        public override void StopEdgeStorageRetrieval(string taskId)
        {
            _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().StopEdgeStorageRetrieval(taskId);
        }
        #endregion

        #endregion
    }
}
