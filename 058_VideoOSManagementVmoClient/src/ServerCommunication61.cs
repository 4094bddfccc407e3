/*
 * Extends the failover and user routing of ServerCommunication60 so that GetObjectRelations also
 * serves the five device-group entity names through the device proxy, and passes every other name
 * to the base implementation. It fills the same _objectCache that GetObjectsByIds reads. Groups
 * returned under a non-management-server parent also get relations to that parent and to the
 * parent's own relations.
 */
using System;
using System.Linq;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient.Proxy;

namespace VideoOS.Management.VmoClient
{
    internal class ServerCommunication61 : ServerCommunication60
    {
        internal ServerCommunication61(IVmoClient vmoClient) : base(vmoClient) { }
        /// <summary>
        /// Same cache lookup as the base: the ids are matched against the objects stored by the
        /// last GetObjectRelations, and type is ignored.
        /// </summary>
        public override VMOWebserviceObject[] GetObjectsByIds(Type type, string[] ids)
        {
            return _objectCache.Where(wso => ids.Contains(wso.Id)).ToArray();
        }
        public override string[] GetObjectRelations(Type parentType, string parentId, Type type)
        {
            _objectCache.Clear();

            var vmoWsoCollection = new VMOWebserviceObject[] { };

            string[] relationIds = null;

            var parentEntityName = EntityNameAttributeHandlerWrapper.GetEntityName(parentType);
            var entityName = EntityNameAttributeHandlerWrapper.GetEntityName(type);

            switch (entityName)
            {
                case "CameraDeviceGroup":
                case "MicrophoneDeviceGroup":
                case "SpeakerDeviceGroup":
                case "InputDeviceGroup":
                case "OutputDeviceGroup":
                    // A group nested in a group of the same kind needs its parent in the
                    // DeviceGroup repository cache. Otherwise the call throws
                    // NotSupportedException.
                    if (string.Equals(parentEntityName, entityName, StringComparison.Ordinal) &&
                        _vmoClient.Repositories.GetGenericRepository<DeviceGroup>().GetObjectFromCache(parentId) == null)
                    {
                        throw new System.NotSupportedException();
                    }

                    // The device type is converted by name into DeviceTypesOld. The query runs
                    // only if that parse succeeds and the parent is the management server or a
                    // group of the same kind; otherwise the ids stay null and the cache gets an
                    // empty array.
                    var deviceType = DeviceTypeUtilities.ResolveDeviceGroupDeviceTypeFromEntityName(entityName);

                    var deviceGroupType = default(DeviceTypesOld);
                    if (Enum.TryParse(deviceType.ToString(), out deviceGroupType) &&
                        (string.Equals(parentEntityName, EntityName.ManagementServer, System.StringComparison.Ordinal) ||
                         string.Equals(parentEntityName, entityName, System.StringComparison.Ordinal)))
                    {
                        vmoWsoCollection = _vmoClient.ServerConnection.GetClientProxy<DeviceProxy>().QueryDeviceGroups(parentId, deviceGroupType);
                        relationIds = vmoWsoCollection.Select(wso => wso.Id).ToArray();
                    }

                    break;
                default:
                    return base.GetObjectRelations(parentType, parentId, type);
            }

            // Groups under another group get a relation to that parent plus every relation the
            // notification repository holds for the parent. Groups under the management server get
            // nothing added.
            if (vmoWsoCollection != null)
            {
                foreach (var wso in vmoWsoCollection)
                {
                    if (!string.Equals(parentEntityName, EntityName.ManagementServer, System.StringComparison.Ordinal))
                    {
                        wso.Relations.Add(new VmoRelation(parentEntityName, parentId));

                        foreach (var rel in _vmoClient.Repositories.Notification.GetRelations(parentType, parentId))
                        {
                            wso.Relations.Add(rel);
                        }
                    }
                }
            }


            _objectCache.AddRange(vmoWsoCollection);

            return relationIds;
        }
    }
}
