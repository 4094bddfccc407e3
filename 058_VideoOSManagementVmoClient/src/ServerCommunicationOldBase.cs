/*
 * Maps the client's generic create, update, delete, query and action calls onto the older server's
 * proxy calls. Each configuration and query method turns the type into an entity name and switches
 * on it. It builds a VMOWebserviceObject from the property collections and calls the matching
 * SecurityProxy, ViewerClientProxy, ManagementServerProxy, MediaStorageProxy, DeviceProxy,
 * RecordingServerProxy or ServerProxy method, and sends names without a case to the base class.
 * Many lookups first read the object from the repository cache to find the parent ids the proxy
 * needs. GetObjectRelations clears and refills the inherited _objectCache that GetObjectsByIds
 * reads, and helper members map the management server's id to fixed top-level group ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient.Proxy;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// A base class that implements the old way of communicating with an old Server
    /// </summary>
    internal class ServerCommunicationOldBase : ServerCommunicationBase
    {
        #region members

        /// <summary>
        /// Cached id of the private view group whose name matches the user, filled by the
        /// PrivateUserViewGroupId getter. While no such group exists the lookup returns null, the
        /// field stays empty, and every later read of the getter queries the server again.
        /// </summary>
        private string _privateUserViewGroupId;
        /// <summary>
        /// Cached string form of the management server's Id, filled on the first read of
        /// HomeSiteId. IsManagementServerId compares parent ids against it to spot a group created
        /// directly under the management server.
        /// </summary>
        private string _homeSiteId;
        #endregion members

		#region constructor
		/// <summary>
		/// Creates a new instance of the ServerCommunicationOldBase class
		/// </summary>
		/// <param name="vmoClient">A reference to the VMO client that created this class.</param>
		internal ServerCommunicationOldBase(IVmoClient vmoClient)
			: base(vmoClient)
            {}

        #endregion constructor

        #region configuration

        /// <summary>
        /// Creates an object on the server through the proxy that owns its entity kind and returns
        /// the object the proxy sends back. Most cases build a new VMOWebserviceObject from the
        /// properties with an empty id. Task cases build none and read their arguments from the
        /// nested "InputParameters" property, where a missing value becomes its type's default.
        /// "ManagementServer" always throws, and any entity name without a case here is passed to
        /// the base class.
        /// </summary>
        public override VMOWebserviceObject CreateObject(Type type, VmoPropertyCollection properties, CustomPropertyCollection customProperties)
        {
            VMOWebserviceObject wso = null;
            VMOWebserviceObject newWso = null;
            // Only the three server group cases fill this, with the relations of the parent group
            // the new group is placed under.
            VmoRelation[] relations = null;
            string serverGroupId;
            // The switch matches entity names with exact, case-sensitive string comparison, so a
            // name spelled differently from every label reaches the default branch and the base
            // class instead.
            string entityName = EntityNameAttributeHandlerWrapper.GetEntityName(type);
            switch (entityName)
            {
                case ("Role"):
                    newWso = new VMOWebserviceObject(properties, null, String.Empty, type);
                    wso = this._vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().CreateRole(newWso);

                    break;
                case ("ManagementServer"):
                    // Creation is refused for the management server before any server call, so no
                    // object is built or sent.
                    throw new InvalidOperationException("Management server cannot be created");
                case ("Monitor"):
                    newWso = new VMOWebserviceObject(properties, null, String.Empty, type);

                    // The owning video wall comes from the "VideoWallId" property rather than from
                    // the new object itself, and the custom properties go to the proxy together
                    // with the object.
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().CreateMonitor(
                        properties.GetPropertyValue<string>("VideoWallId"), newWso, customProperties);
                    break;
                case ("VideoWall"):
                    newWso = new VMOWebserviceObject(properties, null, String.Empty, type);

                    wso = this._vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().CreateVideoWall(newWso,
                        customProperties);
                    break;
                case ("VideoWallPreset"):
                    newWso = new VMOWebserviceObject(properties, null, String.Empty, type);

                    // Like the monitor case, the preset's video wall is named by "VideoWallId" in
                    // the properties, so that property must be set before the call.
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().CreateVideoWallPreset(
                        properties.GetPropertyValue<string>("VideoWallId"), newWso, customProperties);
                    break;
                case ("UserDefinedEvent"):
                    newWso = new VMOWebserviceObject(properties, null, String.Empty, type);
                    // The proxy is used under the name it has here; the first argument is the
                    // string form of Guid.Empty, passed on unchanged.
                    ManagementServerProxy drarivel =
                        this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>();
                    Guid empty = Guid.Empty;
                    wso = drarivel.CreateUserDefinedEvent(empty.ToString(), newWso);
                    // Custom properties are stored by a second call keyed by the id the server
                    // just returned, and only the dirty ones are sent. This call needs the create
                    // to succeed first: a null result would throw NullReferenceException on
                    // wso.Id.
                    this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().UpdateCustomProperty(
                        wso.Id, customProperties.DirtyCustomPropertyArray());
                    break;

                case ("CalendarTimeProfile"):
                    newWso = new VMOWebserviceObject(properties, null, String.Empty, type);

                    // The server-side name "CalendarProfile" differs from the entity name.
                    // GetObjectById and GetObjectRelations query "CalendarTimeProfile" instead, so
                    // the two spellings must be kept as they are in each place.
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().CreateObject("CalendarProfile", newWso);
                    break;
                case ("SunClockTimeProfile"):
                    newWso = new VMOWebserviceObject(properties, null, String.Empty, type);

                    // The server-side name is spelled "SunclockProfile" here, with a lower-case c,
                    // while the query paths below use "SunClockTimeProfile".
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().CreateObject("SunclockProfile", newWso);
                    break;

                case ("AxisTunnelServer"):
                    newWso = new VMOWebserviceObject(properties, null, String.Empty, type);

                    // Both Axis entities use their own entity name as the server-side name in
                    // create, update, delete and query alike.
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().CreateObject("AxisTunnelServer", newWso);
                    break;
                case ("AxisOneClickCamera"):
                    newWso = new VMOWebserviceObject(properties, null, String.Empty, type);

                    wso = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().CreateObject("AxisOneClickCamera", newWso);
                    break;

                case ("TaskTruncateDeviceStorage"):
                    // Task cases send no object; they start the operation from input parameters
                    // alone. A missing "idDevice" reaches the proxy as null, because
                    // GetNestedPropertyOrDefault returns the type's default.
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().TruncateDeviceStorage(
                        properties.GetNestedPropertyOrDefault<string>("InputParameters", "idDevice"));
                    break;
                case ("TaskMoveRecordingStorage"):
                    // The storage to move and the target path are both read from
                    // "InputParameters"; either may arrive as null when absent.
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().MoveRecordingStorage(
                        properties.GetNestedPropertyOrDefault<string>("InputParameters", "idStorage"),
                        properties.GetNestedPropertyOrDefault<string>("InputParameters", "pathTarget"));
                    break;
                case ("TaskMoveArchiveStorage"):
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().MoveArchiveStorage(
                        properties.GetNestedPropertyOrDefault<string>("InputParameters", "idArchive"),
                        properties.GetNestedPropertyOrDefault<string>("InputParameters", "pathTarget"));
                    break;
                case ("TaskDeleteStorage"):
                    // "deleteIfOffline" is read as a bool, so a missing value becomes false and
                    // the storage is deleted only under the proxy's non-forced rule.
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().DeleteRecordingStorage(
                        properties.GetNestedPropertyOrDefault<string>("InputParameters", "idStorage"),
                        properties.GetNestedPropertyOrDefault<bool>("InputParameters", "deleteIfOffline"));
                    break;
                case ("TaskDeleteArchive"):
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().DeleteArchiveStorage(
                        properties.GetNestedPropertyOrDefault<string>("InputParameters", "idArchive"),
                        properties.GetNestedPropertyOrDefault<bool>("InputParameters", "deleteIfOffline"));
                    break;
                case ("TaskMoveDevice"):
                    // The third argument is always false for a device move started through this
                    // case; the caller cannot set it through the properties.
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().ChangeDeviceRecordingStorage(
                        properties.GetNestedPropertyOrDefault<string>("InputParameters", "idDevice"),
                        properties.GetNestedPropertyOrDefault<string>("InputParameters", "idStorageTarget"), false);
                    break;
                case "TaskSetEncryptionMethod":
                    // The method name is parsed ignoring case, so any letter case of a member name
                    // is accepted. Enum.TryParse also accepts a numeric string. A missing value
                    // (null) or an unknown name fails the parse and falls back to None instead of
                    // throwing.
                    VideoOS.Management.Client.Proxy.EncryptionMethod method;
                    if (!Enum.TryParse<VideoOS.Management.Client.Proxy.EncryptionMethod>(properties.GetNestedPropertyOrDefault<string>("InputParameters", "encryptionMethod"), true, out method))
                        method = VideoOS.Management.Client.Proxy.EncryptionMethod.None;
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().ChangeRecordingStorageEncryptionMethod(
                        properties.GetNestedPropertyOrDefault<string>("InputParameters", "idStorage"),
                        method,
                        properties.GetNestedPropertyOrDefault<string>("InputParameters", "password"));
                    break;
                case "TaskSetEncryptionPassword":
                    // Both the old and the new password come from "InputParameters"; either may
                    // reach the proxy as null when absent.
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().ChangeRecordingStorageEncryptionPassword(
                        properties.GetNestedPropertyOrDefault<string>("InputParameters", "idStorage"),
                        properties.GetNestedPropertyOrDefault<string>("InputParameters", "oldPassword"),
                        properties.GetNestedPropertyOrDefault<string>("InputParameters", "newPassword"));
                    break;

                case ("RecordingStorage"):
                    newWso = new VMOWebserviceObject(properties, null, String.Empty, type);

                    // The owning recording server is named by the "RecordingServerId" property,
                    // and the custom properties travel with the object.
                    wso = this._vmoClient.ServerConnection.GetClientProxy<MediaStorageProxy>().CreateRecordingStorage(
                        properties.GetPropertyValue<string>("RecordingServerId"), newWso, customProperties);
                    break;
                case ("ArchiveStorage"):
                    newWso = new VMOWebserviceObject(properties, null, String.Empty, type);

                    wso = this._vmoClient.ServerConnection.GetClientProxy<MediaStorageProxy>().CreateArchiveStorage(newWso,
                        customProperties);
                    break;
                case ("PublicViewGroup"):
                    // The parent id is read, converted and written back before the object is
                    // built. Example: a public view group whose parent is the management server's
                    // id becomes a child of "430C2FE2-B233-42DA-B508-1A22EF03383D", while a nested
                    // group's parent passes unchanged.
                    serverGroupId = properties.GetPropertyValue<string>("ParentServerGroupId");
                    serverGroupId = ConvertManagementServerIdToTopServerId(entityName, serverGroupId);
                    // The write-back puts the converted parent id into the collection before it is
                    // passed to the constructor, so the object sent to the server names the
                    // converted parent.
                    properties.SetPropertyValue<string>("ParentServerGroupId", serverGroupId);

                    // The parent's relations are fetched with the converted id, not the one the
                    // caller gave.
                    relations = this._vmoClient.Repositories.Notification.GetRelations(typeof(PublicViewGroup), serverGroupId);

                    newWso = new VMOWebserviceObject(properties, null, String.Empty, type);

                    // The group kind string and the top flag tell the server where to place the
                    // group. IsTopServerGroup is true when the converted parent is one of the
                    // fixed top ids, which is the case after the management server's id was
                    // converted.
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().CreateServerGroup(newWso,
                        "VIEW_GROUP", entityName, customProperties.DirtyCustomPropertyArray(), IsTopServerGroup(serverGroupId), relations);
                    break;
                case ("PrivateViewGroup"):
                    serverGroupId = properties.GetPropertyValue<string>("ParentServerGroupId");
                    // For private groups the management server's id becomes
                    // PrivateUserViewGroupId, which may query the server. If the user has no
                    // private group, the converted parent is null.
                    serverGroupId = ConvertManagementServerIdToTopServerId(entityName, serverGroupId);
                    properties.SetPropertyValue<string>("ParentServerGroupId", serverGroupId);

                    relations = this._vmoClient.Repositories.Notification.GetRelations(typeof(PrivateViewGroup), serverGroupId);

                    newWso = new VMOWebserviceObject(properties, null, String.Empty, type);

                    wso = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().CreateServerGroup(newWso,
                        "VIEW_GROUP", entityName, customProperties.DirtyCustomPropertyArray(),
                        IsTopServerGroup(serverGroupId), relations);
                    break;
                case ("FailoverServerGroup"):
                    serverGroupId = properties.GetPropertyValue<string>("ParentServerGroupId");
                    // Failover groups under the management server move to their own fixed top id,
                    // "6A85FFC3-C134-4338-A072-024817CB5820", and are created with kind
                    // "FAILOVER_GROUP".
                    serverGroupId = ConvertManagementServerIdToTopServerId(entityName, serverGroupId);
                    properties.SetPropertyValue<string>("ParentServerGroupId", serverGroupId);

                    relations = this._vmoClient.Repositories.Notification.GetRelations(typeof(FailoverServerGroup), serverGroupId);

                    newWso = new VMOWebserviceObject(properties, null, String.Empty, type);

                    wso = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().CreateServerGroup(newWso,
                        "FAILOVER_GROUP", entityName, customProperties.DirtyCustomPropertyArray(),
                        IsTopServerGroup(serverGroupId), relations);
                    break;
                default:
                    // The base result is returned directly; wso is not used on this path.
                    return base.CreateObject(type, properties, customProperties);
            }
            return wso;
        }

        /// <summary>
        /// Updates an existing object through the same per-entity dispatch as CreateObject, but
        /// each object is built with the caller's id. It returns the object the proxy sends back,
        /// and entity names without a case go to the base class. Server groups are updated in
        /// place, with no parent conversion or relations.
        /// </summary>
        public override VMOWebserviceObject UpdateObject(Type type, string id, VmoPropertyCollection properties, CustomPropertyCollection customProperties)
        {
            VMOWebserviceObject wso = null;
            VMOWebserviceObject newWso = null;
            string entityName = EntityNameAttributeHandlerWrapper.GetEntityName(type);
            switch (entityName)
            {
                case ("Role"):
                    newWso = new VMOWebserviceObject(properties, null, id, type);
                    wso = this._vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().UpdateRole(newWso);

                    break;
                case ("ManagementServer"):
                    newWso = new VMOWebserviceObject(properties, null, id, type);
                    // The management server takes two calls: the server information goes through
                    // ServerProxy and the dirty custom properties through ManagementServerProxy
                    // under the same id. If the first call throws, the custom properties are not
                    // saved.
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ServerProxy>().UpdateServerInformation(newWso);

                    this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().UpdateCustomProperty(id, customProperties.DirtyCustomPropertyArray());
                    break;
                case ("RecordingServer"):
                    newWso = new VMOWebserviceObject(properties, null, id, type);
                    // Recording servers can be updated here but have no case in CreateObject or
                    // DeleteObject, so those operations fall to the base class.
                    wso = this._vmoClient.ServerConnection.GetClientProxy<RecordingServerProxy>().UpdateRecordingServer(newWso);

                    break;
                case ("Monitor"):
                    newWso = new VMOWebserviceObject(properties, null, id, type);

                    wso = this._vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().UpdateMonitor(
                        properties.GetPropertyValue<string>("VideoWallId"), newWso, customProperties);
                    break;
                case ("VideoWall"):
                    newWso = new VMOWebserviceObject(properties, null, id, type);

                    wso = this._vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().UpdateVideoWall(newWso,
                        customProperties);
                    break;
                case ("VideoWallPreset"):
                    newWso = new VMOWebserviceObject(properties, null, id, type);
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().UpdateVideoWallPreset(
                        properties.GetPropertyValue<string>("VideoWallId"), newWso, customProperties);
                    break;
                case ("MonitorPreset"):
                    newWso = new VMOWebserviceObject(properties, null, id, type);
                    // A monitor preset is addressed by three parent ids read from the properties:
                    // "VideoWallId", "MonitorId" and "VideoWallPresetId". Its custom properties
                    // are not sent.
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().UpdateMonitorPreset(
                        properties.GetPropertyValue<string>("VideoWallId"), properties.GetPropertyValue<string>("MonitorId"), properties.GetPropertyValue<string>("VideoWallPresetId"),
                        newWso);
                    break;
                case ("UserDefinedEvent"):
                    newWso = new VMOWebserviceObject(properties, null, id, type);
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().UpdateUserDefinedEvent(
                        newWso);

                    // Unlike the create path, the custom properties are keyed by the caller's id,
                    // so this call does not depend on the returned object.
                    this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().UpdateCustomProperty(id, customProperties.DirtyCustomPropertyArray());
                    break;
                case ("CalendarTimeProfile"):
                    newWso = new VMOWebserviceObject(properties, null, id, type);

                    // The same "CalendarProfile" server name as in creation is used; reading goes
                    // through "CalendarTimeProfile".
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().UpdateObject("CalendarProfile", newWso);
                    break;
                case ("SunClockTimeProfile"):
                    newWso = new VMOWebserviceObject(properties, null, id, type);

                    wso = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().UpdateObject("SunclockProfile", newWso);
                    break;
                case ("View"):
                    newWso = new VMOWebserviceObject(properties, null, id, type);
                    // A view is placed by the video wall, monitor and "ParentServerGroupId" taken
                    // from its own properties. The last of these is passed where the view group is
                    // expected.
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().UpdateView(
                        properties.GetPropertyValue<string>("VideoWallId"),
                        properties.GetPropertyValue<string>("MonitorId"),
                        properties.GetPropertyValue<string>("ParentServerGroupId"),
                        newWso, customProperties);
                    break;
                case ("ViewItem"):
                    newWso = new VMOWebserviceObject(properties, null, id, type);
                    // A view item is updated within the view named by its "ViewId" property.
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().UpdateViewItem(
                        properties.GetPropertyValue<string>("ViewId"),
                        newWso, customProperties);
                    break;
                case ("AxisTunnelServer"):
                    newWso = new VMOWebserviceObject(properties, null, id, type);

                    wso = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().UpdateObject("AxisTunnelServer", newWso);
                    break;
                case ("AxisOneClickCamera"):
                    newWso = new VMOWebserviceObject(properties, null, id, type);

                    wso = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().UpdateObject("AxisOneClickCamera", newWso);
                    break;

                case ("RecordingStorage"):
                    newWso = new VMOWebserviceObject(properties, null, id, type);

                    wso = this._vmoClient.ServerConnection.GetClientProxy<MediaStorageProxy>().UpdateRecordingStorage(
                        properties.GetPropertyValue<string>("RecordingServerId"), newWso, customProperties);
                    break;
                case ("ArchiveStorage"):
                    newWso = new VMOWebserviceObject(properties, null, id, type);

                    wso = this._vmoClient.ServerConnection.GetClientProxy<MediaStorageProxy>().UpdateArchiveStorage(newWso,
                        customProperties);
                    break;
                case ("PublicViewGroup"):
                    newWso = new VMOWebserviceObject(properties, null, id, type);

                    // The three group kinds share one call that receives the entity name. Only
                    // dirty custom properties are sent, and the parent is not converted here.
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().UpdateServerGroup(newWso, entityName,
                        customProperties.DirtyCustomPropertyArray());
                    break;
                case ("PrivateViewGroup"):
                    newWso = new VMOWebserviceObject(properties, null, id, type);

                    wso = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().UpdateServerGroup(newWso, entityName,
                        customProperties.DirtyCustomPropertyArray());
                    break;
                case ("FailoverServerGroup"):
                    newWso = new VMOWebserviceObject(properties, null, id, type);

                    wso = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().UpdateServerGroup(newWso, entityName,
                        customProperties.DirtyCustomPropertyArray());
                    break;

                default:
                    return base.UpdateObject(type, id, properties, customProperties);
            }
            return wso;
        }

        /// <summary>
        /// Deletes an object by id through the proxy for its entity kind, with no cache lookup.
        /// Names without a case go to the base class. There is no "ManagementServer" case here, so
        /// such a request reaches the base class rather than throwing as in CreateObject.
        /// </summary>
        public override void DeleteObject(Type type, string id)
        {
            string entityName = EntityNameAttributeHandlerWrapper.GetEntityName(type);
            switch (entityName)
            {
                case ("Role"):
                    this._vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().DeleteRole(id);
                    break;
                case ("Monitor"):
                    this._vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().DeleteMonitor(id);
                    break;
                case ("VideoWall"):
                    this._vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().DeleteVideoWall(id);
                    break;
                case ("VideoWallPreset"):
                    this._vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().DeleteVideoWallPreset(id);
                    break;
                case ("UserDefinedEvent"):
                    this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().DeleteUserDefinedEvent(id);

                    break;
                case ("CalendarTimeProfile"):
                    // Deletion uses the same "CalendarProfile" server name as creation and update.
                    this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().DeleteObject("CalendarProfile", id);
                    break;
                case ("SunClockTimeProfile"):
                    this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().DeleteObject("SunclockProfile", id);
                    break;
                case ("TimeProfile"):
                    // A generic time profile is deleted under the server name "TimeProfileBase",
                    // while GetObjectById and GetObjectRelations query it as "TimeProfile".
                    this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().DeleteObject("TimeProfileBase", id);
                    break;
                case ("View"):
                    this._vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().DeleteView(
                        id);
                    break;
                case ("AxisTunnelServer"):
                    this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().DeleteObject("AxisTunnelServer", id);
                    break;
                case ("AxisOneClickCamera"):
                    this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().DeleteObject("AxisOneClickCamera", id);
                    break;
                case ("RecordingStorage"):
                    // Storages are deleted through ManagementServerProxy with false in the
                    // position where the TaskDeleteStorage case passes the "deleteIfOffline"
                    // input.
                    this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().DeleteRecordingStorage(id, false);
                    break;
                case ("ArchiveStorage"):
                    this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().DeleteArchiveStorage(id, false);
                    break;
                case ("PublicViewGroup"):
                    // All three group kinds are removed by id alone; the kind is not sent to the
                    // server.
                    this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().DeleteServerGroup(id);
                    break;
                case ("PrivateViewGroup"):
                    this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().DeleteServerGroup(id);
                    break;
                case ("FailoverServerGroup"):
                    this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().DeleteServerGroup(id);
                    break;

                default:
                    base.DeleteObject(type, id);
                    break;
            }
        }

        #endregion configuration

        #region query

        /// <summary>
        /// Reads one object from the server by id. Most cases need the object already in the
        /// client's repository cache, because the cached copy supplies the parent ids the proxy
        /// asks for; a cache miss throws NotSupportedException. The result is null when the proxy
        /// returns none, when no user-defined event matches, or when a video wall is not found.
        /// </summary>
        public override VMOWebserviceObject GetObjectById(Type type, string id)
        {
            VMOWebserviceObject wso = null;
            string entityName = EntityNameAttributeHandlerWrapper.GetEntityName(type);
            switch (entityName)
            {
                case ("Role"):
                    wso = this._vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().QueryRoleById(id);
                    break;
                case ("ManagementServer"):
                    // The id is ignored: the management server's own information is always
                    // returned.
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ServerProxy>().GetServerInformation();
                    break;
                case ("RecordingServer"):
                    wso = this._vmoClient.ServerConnection.GetClientProxy<RecordingServerProxy>().QueryRecordingServerById(id);
                    break;
                case ("Hardware"):
                    // A hardware entry can be read only when the repository cache already holds
                    // it, because its RecordingServerId chooses the server to query.
                    Hardware hardware = this._vmoClient.Repositories.GetGenericRepository<Hardware>().GetObjectFromCache(id);
                    if (hardware == null)
                        throw new NotSupportedException();
                    wso = this._vmoClient.ServerConnection.GetClientProxy<DeviceProxy>().QueryHardwareById(hardware.RecordingServerId, id);
                    break;
                case ("Device"):
                    Device device = this._vmoClient.Repositories.GetGenericRepository<Device>().GetObjectFromCache(id);
                    if (device == null)
                        throw new NotSupportedException();
                    // A device needs both the recording server and the hardware id from its cached
                    // copy.
                    wso = this._vmoClient.ServerConnection.GetClientProxy<DeviceProxy>().QueryDeviceById(device.RecordingServerId, device.HardwareId, id);
                    break;
                case ("Monitor"):
                    Monitor monitor = this._vmoClient.Repositories.GetGenericRepository<Monitor>().GetObjectFromCache(id);
                    if (monitor == null)
                        throw new NotSupportedException();
                    // The monitor's cached copy supplies the video wall it belongs to.
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().QueryMonitorById(monitor.VideoWallId, id);
                    break;
                case ("VideoWall"):
                    try
                    {
                        // A video wall needs no parent, so it is read without a cache lookup.
                        wso = this._vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().QueryVideoWallById(id);
                    }
                    catch (VideoWallNotFoundException)
                    { // exception when database is first created
                    }
                    break;
                case ("VideoWallPreset"):
                    VideoWallPreset videoWallPreset = this._vmoClient.Repositories.GetGenericRepository<VideoWallPreset>().GetObjectFromCache(id);
                    if (videoWallPreset == null)
                        throw new NotSupportedException();
                    // The cached preset supplies its VideoWallId, the only parent the proxy needs.
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().QueryVideoWallPresetById(videoWallPreset.VideoWallId, id);
                    break;
                case ("MonitorPreset"):
                    MonitorPreset monitorPreset = this._vmoClient.Repositories.GetGenericRepository<MonitorPreset>().GetObjectFromCache(id);
                    if (monitorPreset == null)
                        throw new NotSupportedException();
                    // The arguments are in the order preset id, monitor id, video wall id, which
                    // differs from the order used by UpdateMonitorPreset.
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().QueryMonitorPreset(id, monitorPreset.MonitorId, monitorPreset.VideoWallId);
                    break;

                case ("UserDefinedEvent"):
                    // User-defined events are read by fetching all events and picking the first
                    // whose id matches ignoring case. Example: asking for "ab12" returns an event
                    // stored as "AB12". With no match, FirstOrDefault gives null, and null is
                    // returned.
                    ManagementServerProxy drarivel =
                        this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>();
                    Guid empty = Guid.Empty;
                    wso = drarivel.QueryUserDefinedEvents(empty.ToString()).FirstOrDefault(
                        wso1 => wso1.Id.Equals(id, StringComparison.OrdinalIgnoreCase));
                    break;

                case ("CalendarTimeProfile"):
                    // Reads use "CalendarTimeProfile", not the "CalendarProfile" name used to
                    // create, update and delete.
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryObject("CalendarTimeProfile", id);
                    break;
                case ("SunClockTimeProfile"):
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryObject("SunClockTimeProfile", id);
                    break;
                case ("TimeProfile"):
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryObject("TimeProfile", id);
                    break;

                case ("View"):
                    // Views are read one of two ways. A view found in the repository cache is a
                    // stored view and is queried with its own parents. Otherwise the id is treated
                    // as a live view and resolved through the cached monitors.
                    View view = this._vmoClient.Repositories.GetGenericRepository<View>().GetObjectFromCache(id);
                    if (view != null)
                    { // for stored views, the MonitorId is the video wall position
                        string viewGroupKind = null;
                        ServerGroup viewGroup = null;
                        // The group kind is filled only when the view names a group. A null
                        // ViewGroupId sends null as both group id and kind. A named group missing
                        // from the cache, or of any type other than the public or private group,
                        // throws NotSupportedException.
                        if (view.ViewGroupId != null)
                        {
                            viewGroup = this._vmoClient.Repositories.GetGenericRepository<ServerGroup>().GetObjectFromCache(view.ViewGroupId);
                            if (viewGroup == null)
                                throw new NotSupportedException();
                            if (viewGroup is PublicViewGroup)
                                viewGroupKind = "PublicViewGroup";
                            else if (viewGroup is PrivateViewGroup)
                                viewGroupKind = "PrivateViewGroup";
                            else
                                throw new NotSupportedException();
                        }
                        wso = this._vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().QueryViewById(id, view.VideoWallId,
                            view.MonitorId, view.ViewGroupId, viewGroupKind);
                    }
                    else
                    { // for live views, the ViewId is the monitor Internal Id
                        Monitor viewMonitor = null;
                        // Every cached monitor is scanned for a ViewId equal to the id, with
                        // case-sensitive matching. The loop does not stop at a match, so if
                        // several monitors carry the same ViewId the last one wins. No match
                        // throws NotSupportedException.
                        Monitor[] monitorList = this._vmoClient.Repositories.GetGenericRepository<Monitor>().GetAllObjectsFromCache();
                        foreach (Monitor mp in monitorList)
                        {
                            if (string.Equals(mp.ViewId, id, StringComparison.Ordinal))
                                viewMonitor = mp;
                        }
                        if (viewMonitor == null)
                            throw new NotSupportedException();
                        // The live view is queried with the monitor's InternalId in the monitor
                        // position and null group id and kind.
                        wso = this._vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().QueryViewById(id, viewMonitor.VideoWallId,
                            viewMonitor.InternalId, null, null);
                    }
                    break;
                case ("ViewItem"):
                    ViewItem viewItem = this._vmoClient.Repositories.GetGenericRepository<ViewItem>().GetObjectFromCache(id);
                    if (viewItem == null)
                        throw new NotSupportedException();
                    // The cached item supplies the id of the view it belongs to.
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().QueryViewItem(id, viewItem.ViewId);
                    break;
                case ("MasterSite"):
                    // The id is ignored; the single master site is returned.
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryMasterSite();
                    break;
                case ("Site"):
                case ("ChildSite"):
                    // Site and ChildSite share one call, so both read the child site with the
                    // given id.
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QuerySlaveSite(id);
                    break;
                case ("AxisTunnelServer"):
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryObject("AxisTunnelServer", id);
                    break;
                case ("HostingServer"):
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryObject("HostingServer", id);
                    break;
                case ("AxisOneClickCamera"):
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryObject("AxisOneClickCamera", id);
                    break;
                case ("HostedHardware"):
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryObject("HostedHardware", id);
                    break;
                case ("Task"):
                case ("TaskArchiving"):
                case ("TaskRepairing"):
                case ("TaskMoveDevice"):
                case ("TaskTruncateDeviceStorage"):
                case ("TaskUnmountArchiveStorage"):
                case ("TaskSetEncryptionPassword"):
                case ("TaskMoveRecordingStorage"):
                case ("TaskMoveArchiveStorage"):
                case ("TaskMountArchiveStorage"):
                case "TaskSetEncryptionMethod":
                case ("TaskDeleteStorage"):
                case ("TaskDeleteArchive"):
                    // Every task kind is read by id alone through QueryTask; the specific task
                    // type is not sent to the server.
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryTask(id);
                    break;
                case ("RecordingStorage"):
                    RecordingStorage recordingStorage = this._vmoClient.Repositories.GetGenericRepository<RecordingStorage>().GetObjectFromCache(id);
                    if (recordingStorage == null)
                        throw new NotSupportedException();
                    // The storage's cached copy supplies its recording server.
                    wso = this._vmoClient.ServerConnection.GetClientProxy<MediaStorageProxy>().QueryRecordingStorageById(recordingStorage.RecordingServerId, id);
                    break;
                case ("ArchiveStorage"):
                    ArchiveStorage archiveStorage = this._vmoClient.Repositories.GetGenericRepository<ArchiveStorage>().GetObjectFromCache(id);
                    if (archiveStorage == null)
                        throw new NotSupportedException();
                    // An archive storage needs both its recording server and its recording storage
                    // from the cached copy.
                    wso = this._vmoClient.ServerConnection.GetClientProxy<MediaStorageProxy>().QueryArchiveStorageById(archiveStorage.RecordingServerId, archiveStorage.RecordingStorageId, id);
                    break;
                case ("ViewGroup"):
                    // Groups come from the shared ServerGroup repository and are cast to the
                    // requested subtype. A cached group of another subtype throws
                    // InvalidCastException at the cast rather than NotSupportedException. A cache
                    // miss casts null to null, which the following check turns into
                    // NotSupportedException.
                    ViewGroup viewGroup1 = (ViewGroup)this._vmoClient.Repositories.GetGenericRepository<ServerGroup>().GetObjectFromCache(id);
                    if (viewGroup1 == null)
                        throw new NotSupportedException();
                    // The group is read under its parent, and the entity name tells the server
                    // which kind of group to look for.
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryServerGroupById(viewGroup1.ParentServerGroupId, id, entityName);
                    break;
                case ("PublicViewGroup"):
                    PublicViewGroup publicViewGroup = (PublicViewGroup)this._vmoClient.Repositories.GetGenericRepository<ServerGroup>().GetObjectFromCache(id);
                    if (publicViewGroup == null)
                        throw new NotSupportedException();
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryServerGroupById(publicViewGroup.ParentServerGroupId, id, entityName);
                    break;
                case ("PrivateViewGroup"):
                    PrivateViewGroup privateViewGroup = (PrivateViewGroup)this._vmoClient.Repositories.GetGenericRepository<ServerGroup>().GetObjectFromCache(id);
                    if (privateViewGroup == null)
                        throw new NotSupportedException();
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryServerGroupById(privateViewGroup.ParentServerGroupId, id, entityName);
                    break;
                case ("ViewLayoutGroup"):
                    ViewLayoutGroup viewLayoutGroup = (ViewLayoutGroup)this._vmoClient.Repositories.GetGenericRepository<ServerGroup>().GetObjectFromCache(id);
                    if (viewLayoutGroup == null)
                        throw new NotSupportedException();
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryServerGroupById(viewLayoutGroup.ParentServerGroupId, id, entityName);
                    break;
                case ("FailoverServerGroup"):
                    FailoverServerGroup failoverServerGroup = (FailoverServerGroup)this._vmoClient.Repositories.GetGenericRepository<ServerGroup>().GetObjectFromCache(id);
                    if (failoverServerGroup == null)
                        throw new NotSupportedException();
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryServerGroupById(failoverServerGroup.ParentServerGroupId, id, entityName);
                    break;
                case ("ServerGroup"):
                    ServerGroup serverGroup = this._vmoClient.Repositories.GetGenericRepository<ServerGroup>().GetObjectFromCache(id);
                    if (serverGroup == null)
                        throw new NotSupportedException();
                    // The plain ServerGroup case uses the same parent lookup without a cast, so
                    // any cached subtype is accepted.
                    wso = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryServerGroupById(serverGroup.ParentServerGroupId, id, entityName);
                    break;
                default:
                    return base.GetObjectById(type, id);
            }
            return wso;
        }

        /// <summary>
        /// Answers only from the inherited _objectCache, which in this class is filled only by the
        /// last GetObjectRelations call. The type is not used. Ids that call did not load are left
        /// out without error. The result follows the cache's order, not the order of ids: with ids
        /// {"b","a"} and a cache holding a then b, the result is a, b.
        /// </summary>
        public override VMOWebserviceObject[] GetObjectsByIds(Type type, string[] ids)
        {
            return _objectCache.Where(wso1 => ids.Contains(wso1.Id)).ToArray();
        }

        /// <summary>
        /// Lists the ids of the objects of one type under a parent and caches those objects for
        /// GetObjectsByIds. Each case runs only for the parent types it names; any other parent
        /// leaves returnList null, and the call returns an empty array. For most kinds, each
        /// returned object is also given a relation to the parent and the parent's own relations
        /// before it is cached.
        /// </summary>
        public override string[] GetObjectRelations(Type parentType, string parentId, Type type)
        {
            // The cache is cleared on every call, including calls that end in the base class or
            // return an empty array. Objects loaded by the previous call are therefore always
            // dropped.
            _objectCache.Clear();

            VMOWebserviceObject[] returnList = null;
            VmoRelation[] parentRelations = null;
            string[] returnIdList = null;
            string parentEntityName = EntityNameAttributeHandlerWrapper.GetEntityName(parentType);
            string entityName = EntityNameAttributeHandlerWrapper.GetEntityName(type);
            switch (entityName)
            {
                case ("Role"):
                    // Roles are listed only under the management server; any other parent yields
                    // an empty result.
                    if (String.Equals(parentEntityName, "ManagementServer", StringComparison.Ordinal))
                    {
                        returnList = this._vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().QueryRoles();
                        returnIdList = returnList.Select(wso => wso.Id).ToArray();
                    }
                    break;
                case ("RecordingServer"):
                    // Recording servers are listed whatever the parent type, and the parent id is
                    // not sent.
                    returnList = this._vmoClient.ServerConnection.GetClientProxy<RecordingServerProxy>().QueryRecordingServers();
                    returnIdList = returnList.Select(wso => wso.Id).ToArray();
                    break;
                case ("Hardware"):
                    if (String.Equals(parentEntityName, "RecordingServer", StringComparison.Ordinal))
                    {
                        returnList = this._vmoClient.ServerConnection.GetClientProxy<DeviceProxy>().QueryHardware(parentId);
                        returnIdList = returnList.Select(wso => wso.Id).ToArray();
                    }
                    break;
                case ("Device"):
                    if (String.Equals(parentEntityName, "Hardware", StringComparison.Ordinal))
                    {
                        // Devices can be listed only when the parent hardware is cached, because
                        // its RecordingServerId is needed for the query.
                        Hardware hardware = this._vmoClient.Repositories.GetGenericRepository<Hardware>().GetObjectFromCache(parentId);
                        if (hardware == null)
                            throw new NotSupportedException();
                        string recordingServerId = hardware.RecordingServerId;
                        returnList = this._vmoClient.ServerConnection.GetClientProxy<DeviceProxy>().QueryDevices(recordingServerId, parentId);
                        returnIdList = returnList.Select(wso => wso.Id).ToArray();
                    }
                    break;
                case ("Monitor"):
                    if (String.Equals(parentEntityName, "VideoWall", StringComparison.Ordinal))
                    {
                        returnList = this._vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().QueryMonitors(parentId);
                        returnIdList = returnList.Select(wso => wso.Id).ToArray();
                    }
                    break;
                case ("VideoWall"):
                    if (String.Equals(parentEntityName, "ManagementServer", StringComparison.Ordinal))
                    {
                        returnList = this._vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().QueryVideoWalls();
                        returnIdList = returnList.Select(wso => wso.Id).ToArray();
                    }
                    break;
                case ("VideoWallPreset"):
                    if (String.Equals(parentEntityName, "VideoWall", StringComparison.Ordinal))
                    {
                        returnList = this._vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().QueryVideoWallPresets(parentId);
                        returnIdList = returnList.Select(wso => wso.Id).ToArray();
                    }
                    break;
                case ("MonitorPreset"):
                    if (String.Equals(parentEntityName, "Monitor", StringComparison.Ordinal))
                    {
                        // Monitor presets can be listed under a monitor or under a video wall
                        // preset; either parent must be cached so its VideoWallId can be sent.
                        Monitor monitor = this._vmoClient.Repositories.GetGenericRepository<Monitor>().GetObjectFromCache(parentId);
                        if (monitor == null)
                            throw new NotSupportedException();
                        string videoWallId = monitor.VideoWallId;
                        returnList = this._vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().QueryMonitorPresetsByMonitorId(parentId, videoWallId);
                        returnIdList = returnList.Select(wso => wso.Id).ToArray();
                    }
                    else if (String.Equals(parentEntityName, "VideoWallPreset", StringComparison.Ordinal))
                    {
                        VideoWallPreset videoWallPreset = this._vmoClient.Repositories.GetGenericRepository<VideoWallPreset>().GetObjectFromCache(parentId);
                        if (videoWallPreset == null)
                            throw new NotSupportedException();
                        string videoWallId = videoWallPreset.VideoWallId;
                        returnList = this._vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().QueryMonitorPresetsByVideoWallPresetId(parentId, videoWallId);
                        returnIdList = returnList.Select(wso => wso.Id).ToArray();
                    }
                    break;
                case ("UserDefinedEvent"):
                    if (String.Equals(parentEntityName, "ManagementServer", StringComparison.Ordinal))
                    {
                        ManagementServerProxy drarivel =
                            this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>();
                        Guid empty = Guid.Empty;
                        // All user-defined events are fetched in one call, with the same
                        // Guid.Empty argument used by GetObjectById.
                        returnList = drarivel.QueryUserDefinedEvents(empty.ToString());
                        returnIdList = returnList.Select(wso => wso.Id).ToArray();
                    }
                    break;

                case ("CalendarTimeProfile"):
                    // Time profiles are always queried under "ManagementServer", whatever parent
                    // the caller named.
                    returnList = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryObjectCollection("CalendarTimeProfile", "ManagementServer");
                    returnIdList = returnList.Select(wso => wso.Id).ToArray();
                    break;
                case ("SunClockTimeProfile"):
                    returnList = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryObjectCollection("SunClockTimeProfile", "ManagementServer");
                    returnIdList = returnList.Select(wso => wso.Id).ToArray();
                    break;
                case ("TimeProfile"):
                    returnList = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryObjectCollection("TimeProfile", "ManagementServer");
                    returnIdList = returnList.Select(wso => wso.Id).ToArray();
                    break;

                case ("ChildSite"):
                    // Child sites are listed under the given parent id without checking the parent
                    // type.
                    returnList = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QuerySlaveSites(parentId);
                    returnIdList = returnList.Select(wso => wso.Id).ToArray();
                    break;
                case ("ViewLayout"):
                    if (String.Equals(parentEntityName, "ViewLayoutGroup", StringComparison.Ordinal))
                    {
                        returnList = this._vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().QueryViewLayouts(parentId);
                        returnIdList = returnList.Select(wso => wso.Id).ToArray();
                    }
                    break;
                case ("View"):
                    if (String.Equals(parentEntityName, "PublicViewGroup", StringComparison.Ordinal) ||
                        String.Equals(parentEntityName, "PrivateViewGroup", StringComparison.Ordinal))
                    {
                        // The parent group's relations are sent when the group is cached. When it
                        // is not, parentRelations stays null and null is sent.
                        ServerGroup serverGroup = this._vmoClient.Repositories.GetGenericRepository<ServerGroup>().GetObjectFromCache(parentId);
                        if (serverGroup != null)
                            parentRelations = serverGroup.Relations.ToArray();
                        returnList = this._vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().QueryViews(parentId, parentRelations, parentEntityName);
                        returnIdList = returnList.Select(wso => wso.Id).ToArray();
                    }
                    break;
                case ("ViewItem"):
                    if (String.Equals(parentEntityName, "View", StringComparison.Ordinal))
                    {
                        returnList = this._vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().QueryViewItems(parentId);
                        returnIdList = returnList.Select(wso => wso.Id).ToArray();
                    }
                    break;

                case ("AxisTunnelServer"):
                    if (String.Equals(parentEntityName, "ManagementServer", StringComparison.Ordinal))
                    {
                        // These collection queries send the parent entity name and the parent id
                        // together, unlike the time profile queries above.
                        returnList = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryObjectCollection("AxisTunnelServer", "ManagementServer", parentId);
                        returnIdList = returnList.Select(wso => wso.Id).ToArray();
                    }
                    break;
                case ("HostingServer"):
                    if (String.Equals(parentEntityName, "ManagementServer", StringComparison.Ordinal))
                    {
                        returnList = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryObjectCollection("HostingServer", "ManagementServer", parentId);
                        returnIdList = returnList.Select(wso => wso.Id).ToArray();
                    }
                    break;
                case ("AxisOneClickCamera"):
                    if (String.Equals(parentEntityName, "AxisTunnelServer", StringComparison.Ordinal))
                    {
                        returnList = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryObjectCollection("AxisOneClickCamera", "AxisTunnelServer", parentId);
                        returnIdList = returnList.Select(wso => wso.Id).ToArray();
                    }
                    break;
                case ("HostedHardware"):
                    if (String.Equals(parentEntityName, "HostingServer", StringComparison.Ordinal))
                    {
                        returnList = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryObjectCollection("HostedHardware", "HostingServer", parentId);
                        returnIdList = returnList.Select(wso => wso.Id).ToArray();
                    }
                    break;
                case ("Task"):
                case ("TaskArchiving"):
                case ("TaskRepairing"):
                case ("TaskMoveDevice"):
                case ("TaskTruncateDeviceStorage"):
                case ("TaskUnmountArchiveStorage"):
                case ("TaskSetEncryptionPassword"):
                case ("TaskMoveRecordingStorage"):
                case ("TaskMoveArchiveStorage"):
                case ("TaskMountArchiveStorage"):
                case "TaskSetEncryptionMethod":
                case ("TaskDeleteStorage"):
                case ("TaskDeleteArchive"):
                    if (String.Equals(parentEntityName, "RecordingServer", StringComparison.Ordinal))
                    {
                        // Tasks of any kind are listed only under a recording server, and all
                        // tasks come back from one call whatever specific task type was asked for.
                        returnList = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryTasks(parentId);
                        returnIdList = returnList.Select(wso => wso.Id).ToArray();
                    }
                    break;
                case ("RecordingStorage"):
                    if (String.Equals(parentEntityName, "RecordingServer", StringComparison.Ordinal))
                    {
                        returnList = this._vmoClient.ServerConnection.GetClientProxy<MediaStorageProxy>().QueryRecordingStorages(parentId);
                        returnIdList = returnList.Select(wso => wso.Id).ToArray();
                    }
                    break;
                case ("ArchiveStorage"):
                    if (String.Equals(parentEntityName, "RecordingStorage", StringComparison.Ordinal))
                    {
                        // Archive storages need the parent recording storage cached for its
                        // RecordingServerId. The storage id comes first and the server id second
                        // in this call.
                        RecordingStorage recordingStorage = this._vmoClient.Repositories.GetGenericRepository<RecordingStorage>().GetObjectFromCache(parentId);
                        if (recordingStorage == null)
                            throw new NotSupportedException();
                        string recordingServerId = recordingStorage.RecordingServerId;
                        returnList = this._vmoClient.ServerConnection.GetClientProxy<MediaStorageProxy>().QueryArchiveStorages(parentId, recordingServerId);
                        returnIdList = returnList.Select(wso => wso.Id).ToArray();
                    }
                    break;
                case ("PublicViewGroup"):
                    if (String.Equals(parentEntityName, "PublicViewGroup", StringComparison.Ordinal))
                    {
                        // A parent public group only has to exist in the cache; the cast result is
                        // checked for null and then not used further.
                        PublicViewGroup serverGroup = (PublicViewGroup)this._vmoClient.Repositories.GetGenericRepository<ServerGroup>().GetObjectFromCache(parentId);
                        if (serverGroup == null)
                            throw new NotSupportedException();
                    }
                    else if (String.Equals(parentEntityName, "ManagementServer", StringComparison.Ordinal))
                    { // the management server maps to the top level group
                        // The management server parent is replaced with this fixed id before the
                        // relations are read. Any other parent type keeps its id unchanged.
                        parentId = "430C2FE2-B233-42DA-B508-1A22EF03383D";
                    }
                    parentRelations = this._vmoClient.Repositories.Notification.GetRelations(typeof(PublicViewGroup), parentId);
                    // The top flag compares parentId with the fixed id case-sensitively, unlike
                    // IsTopServerGroup, which ignores case. Example: a management server parent
                    // becomes exactly this id and gives true; a nested group's id gives false.
                    returnList = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryServerGroups("VIEW_GROUP", parentId, entityName,
                        (String.Equals(parentId, "430C2FE2-B233-42DA-B508-1A22EF03383D", StringComparison.Ordinal)), parentRelations);
                    returnIdList = returnList.Select(wso => wso.Id).ToArray();
                    break;
                case ("PrivateViewGroup"):
                    if (String.Equals(parentEntityName, "PrivateViewGroup", StringComparison.Ordinal))
                    {
                        PrivateViewGroup serverGroup = (PrivateViewGroup)this._vmoClient.Repositories.GetGenericRepository<ServerGroup>().GetObjectFromCache(parentId);
                        if (serverGroup == null)
                            throw new NotSupportedException();
                    }
                    else if (String.Equals(parentEntityName, "ManagementServer", StringComparison.Ordinal))
                    { // the management server maps to the top level group
                        // The parent becomes the user's private group id, which may query the
                        // server and may be null when the user has none.
                        parentId = PrivateUserViewGroupId;
                    }
                    parentRelations = this._vmoClient.Repositories.Notification.GetRelations(typeof(PrivateViewGroup), parentId);
                    // When both parentId and PrivateUserViewGroupId are null, String.Equals
                    // returns true and the query is sent as a top-level one.
                    returnList = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryServerGroups("VIEW_GROUP", parentId, entityName,
                        (String.Equals(parentId, PrivateUserViewGroupId, StringComparison.Ordinal)), parentRelations);
                    returnIdList = returnList.Select(wso => wso.Id).ToArray();
                    break;
                case ("ViewLayoutGroup"):
                    // Layout groups are listed only under the management server; any other parent
                    // throws NotSupportedException. They are always queried at the top.
                    if (!String.Equals(parentEntityName, "ManagementServer", StringComparison.Ordinal))
                        throw new NotSupportedException();
                    parentId = "430C2FE2-B233-42DA-B508-1A22EF03383D";
                    parentRelations = this._vmoClient.Repositories.Notification.GetRelations(typeof(ViewLayoutGroup), parentId);
                    returnList = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryServerGroups("VIEWLAYOUT_GROUP", parentId, entityName,
                        true, parentRelations);
                    returnIdList = returnList.Select(wso => wso.Id).ToArray();
                    break;
                case ("FailoverServerGroup"):
                    if (String.Equals(parentEntityName, "FailoverServerGroup", StringComparison.Ordinal))
                    {
                        FailoverServerGroup serverGroup = (FailoverServerGroup)this._vmoClient.Repositories.GetGenericRepository<ServerGroup>().GetObjectFromCache(parentId);
                        if (serverGroup == null)
                            throw new NotSupportedException();
                    }
                    else if (String.Equals(parentEntityName, "ManagementServer", StringComparison.Ordinal))
                    { // the management server maps to the top level group
                        // The management server parent is replaced with the failover groups' fixed
                        // top id.
                        parentId = "6A85FFC3-C134-4338-A072-024817CB5820";
                    }
                    parentRelations = this._vmoClient.Repositories.Notification.GetRelations(typeof(FailoverServerGroup), parentId);
                    returnList = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryServerGroups("FAILOVER_GROUP", parentId, entityName,
                        (String.Equals(parentId, "6A85FFC3-C134-4338-A072-024817CB5820", StringComparison.Ordinal)), parentRelations);
                    returnIdList = returnList.Select(wso => wso.Id).ToArray();
                    break;

                default:
                    // The base result is returned as is, and nothing from it is added to
                    // _objectCache here.
                    return base.GetObjectRelations(parentType, parentId, type);
            }
            // A case whose parent check failed leaves returnList null. An empty array is returned,
            // and the cache stays empty after the clear above.
            if (returnList == null)
                return new string[0];

            // For the nine kinds checked below, the returned objects are cached exactly as the
            // server sent them. Every other kind gets parent relations added in the loop that
            // follows.
            bool skipAirspaceLocation = false;
            if (String.Equals(EntityNameAttributeHandlerWrapper.GetEntityName(type), "MonitorPreset", StringComparison.Ordinal))
                skipAirspaceLocation = true;
            if (String.Equals(EntityNameAttributeHandlerWrapper.GetEntityName(type), "ChildSite", StringComparison.Ordinal))
                skipAirspaceLocation = true;
            if (String.Equals(EntityNameAttributeHandlerWrapper.GetEntityName(type), "View", StringComparison.Ordinal))
                skipAirspaceLocation = true;
            if (String.Equals(EntityNameAttributeHandlerWrapper.GetEntityName(type), "ViewItem", StringComparison.Ordinal))
                skipAirspaceLocation = true;
            if (String.Equals(EntityNameAttributeHandlerWrapper.GetEntityName(type), "ArchiveStorage", StringComparison.Ordinal))
                skipAirspaceLocation = true;
            if (String.Equals(EntityNameAttributeHandlerWrapper.GetEntityName(type), "PublicViewGroup", StringComparison.Ordinal))
                skipAirspaceLocation = true;
            if (String.Equals(EntityNameAttributeHandlerWrapper.GetEntityName(type), "PrivateViewGroup", StringComparison.Ordinal))
                skipAirspaceLocation = true;
            if (String.Equals(EntityNameAttributeHandlerWrapper.GetEntityName(type), "ViewLayoutGroup", StringComparison.Ordinal))
                skipAirspaceLocation = true;
            if (String.Equals(EntityNameAttributeHandlerWrapper.GetEntityName(type), "FailoverServerGroup", StringComparison.Ordinal))
                skipAirspaceLocation = true;

            if (!skipAirspaceLocation)
            {
                foreach (VMOWebserviceObject wso in returnList)
                {
                    // Objects listed under the management server get no added relations; every
                    // other parent is recorded on each object.
                    if (!String.Equals(parentEntityName, "ManagementServer", StringComparison.Ordinal))
                    {
                        // Each object gets a relation naming its parent, followed by all of the
                        // parent's own relations. Example: a device under hardware H receives
                        // (Hardware, H) plus whatever relations H holds. Its relation chain then
                        // reaches up through the hierarchy.
                        wso.Relations.Add(new VmoRelation(parentEntityName, parentId));
                        // The parent's relations are fetched again for each object in the list, so
                        // a parent with many children is looked up once per child.
                        parentRelations = this._vmoClient.Repositories.Notification.GetRelations(parentType, parentId);
                        foreach (VmoRelation addrel in parentRelations)
                        {
                            wso.Relations.Add(addrel);
                        }
                    }
                }
            }

            // After this line the cache holds only this call's objects, with any added relations,
            // ready for GetObjectsByIds.
            _objectCache.AddRange(returnList);
            // The ids were taken before the relations were added; they keep the server's order and
            // match the cached objects one for one.
            return returnIdList;
        }

        public override CustomProperty[] GetCustomProperties(string objectId)
        {
            // Custom properties are read, deleted and saved by object id through
            // ManagementServerProxy for every entity kind.
            return this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().GetCustomProperties(objectId);
        }
        public override CustomProperty GetCustomProperty(string objectId, string key)
        {
            return this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().GetCustomProperty(objectId, key);
        }
        public override void DeleteCustomProperty(string objectId, string key)
        {
            this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().DeleteCustomProperty(objectId, key);
        }
        public override void SaveCustomProperties(string objectId, CustomProperty[] customProperties)
        {
            // Saving maps to UpdateCustomProperty, the same call CreateObject and UpdateObject use
            // with only dirty entries. Here the caller's array is sent as given.
            this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().UpdateCustomProperty(objectId, customProperties);
        }
        #endregion query

        #region actions

        /// <summary>
        /// Triggers an User defined event.
        /// </summary>
        /// <param name="userDefinedEventId">Id of the User defined event</param>
        public override void TriggerUserDefinedEvent(string userDefinedEventId)
        {
            this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().TriggerUserDefinedEvent(userDefinedEventId);
        }

        /// <summary>
        /// Activate a video wall preset.
        /// </summary>
        /// <param name="videoWallPresetId">Video wall preset ID</param>
        public override void ActivateVideoWallPreset(string videoWallPresetId)
        {
            // Presets are activated by id alone; no cache lookup or parent id is needed.
            this._vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().ActivateVideoWallPreset(videoWallPresetId);
        }

        /// <summary>
        /// Applies a layout to a monitor view.
        /// </summary>
        /// <param name="monitorId">Monitor ID</param>
        /// <param name="layoutId">Layout ID</param>
        public override VMOWebserviceObject ApplyLayout(string monitorId, string layoutId)
        {
            return this._vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().ApplyLayout(monitorId, layoutId);
        }

        /// <summary>
        /// Adds cameras to the next available position in a monitor view.
        /// If a single camera is selected a single-item view item position is selected,
        /// otherwise a multi-item (best fit) position is selected.
        /// </summary>
        /// <param name="monitorId">The monitor ID</param>
        /// <param name="cameras">An array of camera IDs</param>
        /// <param name="cameraGroups">An array of camera group IDs</param>
        /// <param name="fromPosition">The position to apply cameras from - all positions below will be cleared first.</param>
        public override VMOWebserviceObject ApplyCamerasToMonitorView(string monitorId, string[] cameras, string[] cameraGroups, int fromPosition)
        {
            // The arguments reach the proxy unchanged, so fromPosition and the camera arrays are
            // checked only on the server.
            return this._vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().ApplyCamerasToMonitorView(monitorId, cameras, cameraGroups, fromPosition);
        }

        /// <summary>
        /// Applies cameras (or a camera group) to a view item, replacing cameras that have already been applied.
        /// If a single camera is selected a single-item view item position is selected,
        /// otherwise a multi-item (best fit) position is selected.
        /// Sets the current monitor layout to the best fit for up to 25 cameras
        /// </summary>
        /// <param name="monitorId">The monitor ID</param>
        /// <param name="cameras">A collection of camera ids</param>
        /// <param name="cameraGroups">A collection of camera group ids</param>
        /// <param name="fromPosition">The position to apply cameras from - all positions below will be cleared first.</param>
        /// <param name="layoutId">The layoutId to use (the cameras will be applied to the positions given by the layout)</param>
        /// <returns></returns>
        public override VMOWebserviceObject ApplyCamerasAndLayoutToMonitorView(string monitorId, string[] cameras, string[] cameraGroups, int fromPosition, string layoutId)
        {
            return this._vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().ApplyCamerasAndLayoutToMonitorView(monitorId, cameras, cameraGroups, fromPosition, layoutId);
        }

        /// <summary>
        /// Applies an array of ViewItemXml to a monitor view, replacing cameras that have already been applied.
        /// If a single view item is specified a single-item view item position is selected,
        /// otherwise a multi-item (best fit) position is selected.
        /// </summary>
        /// <param name="monitorId">The monitor ID</param>
        /// <param name="viewItemXmls">An array of view item XMLs</param>
        /// <param name="fromPosition">The position to apply cameras from - all positions below will be cleared first.</param>
        public override VMOWebserviceObject ApplyViewItemXmlsToMonitorView(string monitorId, string[] viewItemXmls, int fromPosition)
        {
            return this._vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().ApplyViewItemXmlsToMonitorView(monitorId, viewItemXmls, fromPosition);
        }

        /// <summary>
        /// Authorizes a site to be the master of this system
        /// </summary>
        public override VMOWebserviceObject AuthorizeMasterSite()
        {
            // Maps to the proxy's AuthorizeMaster call, returning the object the server sends
            // back.
            return this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().AuthorizeMaster();
        }

        /// <summary>
        /// Marks a child site with a specified Id as inconsistent
        /// </summary>
        /// <param name="slaveSiteId">Child site id</param>
        public override void MarkChildSiteInconsistent(string slaveSiteId)
        {
            // The id is upper-cased with the invariant culture before it is sent. A null id throws
            // NullReferenceException before any server call.
            this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().MarkInconsistent(slaveSiteId.ToUpperInvariant());
        }

        /// <summary>
        /// Synchronizes a child site with a specified Id
        /// </summary>
        /// <param name="siteId">Child site id</param>
        public override void SynchronizeSite(string siteId)
        {
            // Like MarkChildSiteInconsistent, the site id is upper-cased first, so callers may
            // pass it in any letter case.
            this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().SynchronizeSite(siteId.ToUpperInvariant());
        }

        /// <summary>
        /// Triggers site synchronization (on master only)
        /// </summary>
        public override void TriggerFullSiteSynchronization()
        {
            this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().TriggerFullSiteSynchronization();
        }

        /// <summary>
        /// Attaches a child site to this site
        /// </summary>
        /// <param name="slaveSiteId">Child site id</param>
        /// <param name="addresses">Child site addresses collection</param>
        /// <param name="slaveSiteVersion">Child site version</param>
        public override VMOWebserviceObject AttachChildSite(string slaveSiteId, AddressCollection addresses, string slaveSiteVersion)
        {
            // The address collection is converted with ToServerAddress before the call; a null
            // collection throws before the server is reached.
            return this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().CreateSlaveSite(slaveSiteId, addresses.ToServerAddress(), slaveSiteVersion);
        }

        /// <summary>
        /// Attaches this site to a master site with known id
        /// </summary>
        /// <param name="masterSiteId">Id of a master site</param>
        /// <param name="addresses">Addresses of a master site</param>
        /// <param name="masterSiteVersion">Version of a master site</param>
        public override VMOWebserviceObject AttachMasterSite(string masterSiteId, AddressCollection addresses, string masterSiteVersion)
        {
            return this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().CreateMasterSite(masterSiteId, addresses.ToServerAddress(), masterSiteVersion);
        }

        /// <summary>
        /// Detaches a site from the hierarchy of the sites
        /// </summary>
        /// <param name="siteId">Id of a site to detach from the hierarchy</param>
        public override void DetachSite(string siteId)
        {
            // Detaching maps to DeleteSite, and unlike the two calls above the id is sent without
            // upper-casing.
            this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().DeleteSite(siteId);
        }

        /// <summary>
        /// Clears all properties in a view item.
        /// The view item will not display anything afterwards.
        /// </summary>
        /// <param name="viewItemId">The view item ID</param>
        public override VMOWebserviceObject ClearViewItem(string viewItemId)
        {
            // The view item must be cached, because its ViewId names the view that holds it; a
            // miss throws NotSupportedException.
            ViewItem viewItem = this._vmoClient.Repositories.GetGenericRepository<ViewItem>().GetObjectFromCache(viewItemId);
            if (viewItem == null)
                throw new NotSupportedException();
            return this._vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().ClearViewItem(viewItem.ViewId, viewItemId);
        }

        /// <summary>
        /// Clears all view items in a view.
        /// All view items will not display anything afterwards.
        /// For stored views, the following properties are not erased: name, kind
        /// </summary>
        /// <param name="viewId">The view ID</param>
        public override VMOWebserviceObject ClearView(string viewId)
        {
            // The cached view supplies video wall, monitor and view group ids. Any of these may be
            // null, and they are passed on as they are.
            View view = this._vmoClient.Repositories.GetGenericRepository<View>().GetObjectFromCache(viewId);
            if (view == null)
                throw new NotSupportedException();
            return this._vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().ClearView(view.VideoWallId, view.MonitorId, view.ViewGroupId, viewId);
        }

        /// <summary>
        /// Applies an existing view to a stored view
        /// </summary>
        /// <param name="sourceViewId">The view ID to copy from</param>
        /// <param name="viewId">The view ID to copy to</param>
        public override VMOWebserviceObject ApplyViewToView(string sourceViewId, string viewId)
        {
            // Only the target view is looked up in the cache, for its parents. The source view id
            // is sent unchecked.
            View view = this._vmoClient.Repositories.GetGenericRepository<View>().GetObjectFromCache(viewId);
            if (view == null)
                throw new NotSupportedException();
            return this._vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().ApplyViewToView(view.VideoWallId, view.MonitorId,
                view.ViewGroupId, sourceViewId, viewId);
        }

        /// <summary>
        /// Creates a new view in a view group (and any missing view items).
        /// </summary>
        /// <param name="viewGroupId"></param>
        /// <param name="properties"></param>
        /// <param name="customProperties"></param>
        public override VMOWebserviceObject CreateView(string viewGroupId, VmoPropertyCollection properties, CustomPropertyCollection customProperties,
            VmoPropertyCollection[] viewItemsProperties, CustomPropertyCollection[] viewItemsCustomProperties)
        {
            // The view and its items are built with a null id and entity names given as strings,
            // unlike CreateObject, which uses an empty id and the type.
            VMOWebserviceObject newWso = new VMOWebserviceObject(properties, null, null, "View");
            List<VMOWebserviceObject> viewItemList = new List<VMOWebserviceObject>();
            // Each item property collection becomes one ViewItem object in the same order. A null
            // viewItemsProperties array throws at the loop. The custom property array is passed to
            // the proxy unchanged.
            foreach (VmoPropertyCollection coll in viewItemsProperties)
            {
                viewItemList.Add(new VMOWebserviceObject(coll, null, null, "ViewItem"));
            }
            string viewGroupKind = null;
            VmoRelation[] relations = null;
            // The view group is optional here. If it is not cached, relations and kind stay null.
            // A cached group of another subtype supplies its relations but leaves the kind null.
            ServerGroup viewGroup = this._vmoClient.Repositories.GetGenericRepository<ServerGroup>().GetObjectFromCache(viewGroupId);
            if (viewGroup != null)
            {
                relations = viewGroup.Relations.ToArray();
                if (viewGroup is PublicViewGroup)
                    viewGroupKind = "PublicViewGroup";
                else if (viewGroup is PrivateViewGroup)
                    viewGroupKind = "PrivateViewGroup";
            }
            return this._vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().CreateView(viewGroupId, newWso, customProperties, viewItemList.ToArray(),
                viewItemsCustomProperties, relations, viewGroupKind);
        }

        /// <summary>
        /// The old item must be cached, or NotSupportedException is thrown, but the view id sent is
        /// the caller's, not the cached item's ViewId.
        /// </summary>
        public override void ChangeViewItemId(string oldViewItemId, string newViewItemId, string viewId)
        {
            ViewItem viewItem = this._vmoClient.Repositories.GetGenericRepository<ViewItem>().GetObjectFromCache(oldViewItemId);
            if (viewItem == null)
                throw new NotSupportedException();
            this._vmoClient.ServerConnection.GetClientProxy<ViewerClientProxy>().ChangeViewItemId(oldViewItemId, newViewItemId, viewId);
        }
        #endregion actions

		#region helpers

        public override string GetCreatePrivateViewRoot()
        {
            // Returns the id of the user's private group, creating it when needed, and null when
            // creation fails. The result is not stored in _privateUserViewGroupId.
            return CreatePrivateUserViewGroupIfNeeded();
        }

        /// <summary>
        /// Checks whether specified id is 'secret' id of a management server
        /// that has been replaced by a hardcoded value
        /// </summary>
        /// <param name="id">String representation of a id value</param>
        /// <returns>True if given id is a management server id, otherwise false</returns>
        protected bool IsManagementServerId(string id)
        {
            // Reading HomeSiteId may fetch and cache the management server's id first. Both ids
            // are matched ignoring case, and the second fixed id also counts as the management
            // server.
            if (String.Equals(id, HomeSiteId, StringComparison.OrdinalIgnoreCase) ||
                String.Equals(id, "909749AE-88C4-4780-A381-383D691E98FA", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks whether parentGroupId is one of the top level group's GUIDs.
        /// </summary>
        /// <param name="parentGroupId">Guid of a parent group item</param>
        /// <returns>True if given GUID is one of 'top level group' entities</returns>
        protected bool IsTopServerGroup(string parentGroupId)
        {
            // Five ids count as top level: four fixed ids and the user's private group id. All are
            // compared ignoring case. Reading PrivateUserViewGroupId may query the server, and
            // when that id is null a null parentGroupId also matches.
            if (String.Equals(parentGroupId, "430C2FE2-B233-42DA-B508-1A22EF03383D", StringComparison.OrdinalIgnoreCase))
                return true;
            if (String.Equals(parentGroupId, "909749AE-88C4-4780-A381-383D691E98FA", StringComparison.OrdinalIgnoreCase))
                return true;
            if (String.Equals(parentGroupId, "4BF8A8B0-54AB-4E82-994F-98D8E9584176", StringComparison.OrdinalIgnoreCase))
                return true;
            if (String.Equals(parentGroupId, PrivateUserViewGroupId, StringComparison.OrdinalIgnoreCase))
                return true;
            if (String.Equals(parentGroupId, "6A85FFC3-C134-4338-A072-024817CB5820", StringComparison.OrdinalIgnoreCase))
                return true;
            return false;
        }

        /// <summary>
        /// Converts ServerId of current ManagementServer to a top parent group id GUID
        /// </summary>
        /// <param name="entityName">Name of an entity, e.g. "PublicViewGroup"</param>
        /// <param name="parentGroupId">Guid of a parent group item</param>
        /// <returns>Guid of parent group item if given parent group contains ServerId.
        /// Otherwise it will return the same parent group id</returns>
        protected string ConvertManagementServerIdToTopServerId(string entityName, string parentGroupId)
        {
            // Only a parent that is the management server's id is replaced, and only for the five
            // group entity names listed. Example: ("FailoverServer", HomeSiteId) gives
            // "6A85FFC3-C134-4338-A072-024817CB5820", while ("Role", HomeSiteId) and
            // ("PublicViewGroup", any nested group id) come back unchanged.
            if (IsManagementServerId(parentGroupId))
            {
                if (String.Equals(entityName, "PublicViewGroup", StringComparison.OrdinalIgnoreCase))
                    parentGroupId = "430C2FE2-B233-42DA-B508-1A22EF03383D";
                else if (String.Equals(entityName, "PrivateViewGroup", StringComparison.OrdinalIgnoreCase))
                    parentGroupId = PrivateUserViewGroupId;
                else if (String.Equals(entityName, "ViewLayoutGroup", StringComparison.OrdinalIgnoreCase))
                    parentGroupId = "430C2FE2-B233-42DA-B508-1A22EF03383D";
                else if (String.Equals(entityName, "FailoverServerGroup", StringComparison.OrdinalIgnoreCase))
                    parentGroupId = "6A85FFC3-C134-4338-A072-024817CB5820";
                else if (String.Equals(entityName, "FailoverServer", StringComparison.OrdinalIgnoreCase))
                    parentGroupId = "6A85FFC3-C134-4338-A072-024817CB5820";
            }
            return parentGroupId;
        }

        /// <summary>
        /// Create a new PrivateViewGroup with same name as currently logged on Windows user in GroupName,
        /// if that doesn't already exist.
        /// </summary>
        protected string CreatePrivateUserViewGroupIfNeeded()
        {
            // An existing private group is found by comparing its name with the name from
            // GetUserName, ignoring case; the first match wins, and a null group array counts as
            // no groups.
            string userName = GetUserName();
            ServerGroupInfo[] groups = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryPrivateServerGroups();
            if (groups != null)
            {
                ServerGroupInfo existingPrivateGroup = groups.FirstOrDefault(
                    delegate(ServerGroupInfo i) { return (String.Compare(i.Name, userName, StringComparison.OrdinalIgnoreCase) == 0); });
                if (existingPrivateGroup != null)
                {
                    return existingPrivateGroup.Id;
                }
            }
            ServerGroupInfo newGroup;
            try
            {
                // Any exception from the create call is caught and turned into a null result. The
                // caller then receives null instead of an error and cannot tell why creation
                // failed.
                newGroup = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().CreatePrivateUserServerGroup(userName);
            }
            catch
            {
                newGroup = null;
            }
            if (newGroup == null)
            {
                return null;
            }

            return newGroup.Id;
        }

        /// <summary>
        /// The private group id is looked up lazily and cached only when non-empty. A missing group
        /// keeps the field empty, so each read repeats the server query. Nothing here creates the
        /// group.
        /// </summary>
        protected string PrivateUserViewGroupId
        {
            get
            {
                if (String.IsNullOrEmpty(this._privateUserViewGroupId))
                {
                    this._privateUserViewGroupId = GetPrivateUserViewGroupId();
                }
                return this._privateUserViewGroupId;
            }
        }

        /// <summary>
        /// Finds the user's private group without creating one. The name matching mirrors
        /// CreatePrivateUserViewGroupIfNeeded.
        /// </summary>
        protected string GetPrivateUserViewGroupId()
        {
            string windowsUserName = GetUserName();
            ServerGroupInfo[] trees = this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryPrivateServerGroups();
            // As in CreatePrivateUserViewGroupIfNeeded, a null array from the query means there
            // are no groups. It returns the first name match ignoring case, or null if there is
            // none.
            if (trees == null)
            {
                return null;
            }
            foreach (ServerGroupInfo tree in trees)
            {
                if (string.Equals(tree.Name, windowsUserName, StringComparison.OrdinalIgnoreCase))
                {
                    return tree.Id;
                }
            }
            return null;
        }

        protected string GetHomeSiteId()
        {
            // The management server's Id is turned into a string for the comparisons in
            // IsManagementServerId, which ignore case.
            return this._vmoClient.ManagementServer.Id.ToString();
        }

        /// <summary>
        /// The home site id is read once and then reused. An empty result is not cached, so it is
        /// fetched again on the next read.
        /// </summary>
        protected string HomeSiteId
        {
            get
            {
                if (String.IsNullOrEmpty(this._homeSiteId))
                {
                    this._homeSiteId = GetHomeSiteId();
                }
                return this._homeSiteId;
            }
        }
		#endregion helpers

        #region storage

        /// <summary>
        /// Reads status information of a recording server
        /// </summary>
        public override VMOWebserviceObject GetRecordingServerInformation(string recordingServerId)
        {
            // Each storage method below forwards its arguments unchanged to one proxy call and
            // returns what that call returns.
            return this._vmoClient.ServerConnection.GetClientProxy<RecordingServerProxy>().GetRecordingServerInformation(recordingServerId);
        }

        /// <summary>
        /// Reads status information of a recording storage
        /// </summary>
        public override VMOWebserviceObject GetRecordingStorageInformation(string recordingStorageId)
        {
            return this._vmoClient.ServerConnection.GetClientProxy<MediaStorageProxy>().GetRecordingStorageInformation(recordingStorageId);
        }

        /// <summary>
        /// Reads status information of an archive storage
        /// </summary>
        public override VMOWebserviceObject GetArchiveStorageInformation(string archiveStorageId)
        {
            return this._vmoClient.ServerConnection.GetClientProxy<MediaStorageProxy>().GetArchiveStorageInformation(archiveStorageId);
        }

        /// <summary>
        /// Checks whether the given password is the encryption password of a recording storage
        /// </summary>
        public override bool ValidateEncryptionPasswordRecordingStorage(string recordingStorageId, string password)
        {
            return this._vmoClient.ServerConnection.GetClientProxy<MediaStorageProxy>().ValidateEncryptionPassword(recordingStorageId, password);
        }

        /// <summary>
        /// Enables encryption on a recording storage
        /// </summary>
        public override VMOWebserviceObject[] EnableRecordingStorageEncryption(string recordingStorageId, StorageEncryptionMethod method, string password)
        {
            VideoOS.Management.Client.Proxy.EncryptionMethod encryptionMethod;
            // The client's method value is mapped to the proxy enum by member name, with
            // case-sensitive matching. A name with no counterpart throws NotSupportedException
            // before any server call, unlike the TaskSetEncryptionMethod case, which falls back to
            // None.
            if (!Enum.TryParse<VideoOS.Management.Client.Proxy.EncryptionMethod>(method.ToString(), out encryptionMethod))
                throw new NotSupportedException();
            return this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().EnableRecordingStorageEncryption(recordingStorageId, encryptionMethod, password);
        }

        /// <summary>
        /// Disables encryption on a recording storage
        /// </summary>
        public override VMOWebserviceObject[] DisableRecordingStorageEncryption(string recordingStorageId, string password)
        {
            return this._vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().DisableRecordingStorageEncryption(recordingStorageId, password);
        }

        /// <summary>
        /// Makes a recording storage the default storage
        /// </summary>
        public override void SetRecordingStorageAsDefault(string recordingStorageId)
        {
            this._vmoClient.ServerConnection.GetClientProxy<MediaStorageProxy>().SetRecordingStorageAsDefault(recordingStorageId);
        }

        /// <summary>
        /// Enables or disables frame rate reduction on an archive storage
        /// </summary>
        public override void EnableFramerateReductionArchiveStorage(string archiveStorageId, bool enabled)
        {
            this._vmoClient.ServerConnection.GetClientProxy<MediaStorageProxy>().EnableFramerateReduction(archiveStorageId, enabled);
        }

        /// <summary>
        /// Queries the hardware drivers active on a recording server
        /// </summary>
        public override VMOWebserviceObject[] QueryActiveHardwareDrivers(string recordingServerId)
        {
            return this._vmoClient.ServerConnection.GetClientProxy<RecordingServerProxy>().QueryHardwareDrivers(recordingServerId);
        }

        /// <summary>
        /// Queries a single hardware driver active on a recording server
        /// </summary>
        public override VMOWebserviceObject QueryActiveHardwareDriver(string recordingServerId, string driverId)
        {
            return this._vmoClient.ServerConnection.GetClientProxy<RecordingServerProxy>().QueryHardwareDriver(recordingServerId, driverId);
        }

        #endregion storage

        /// <summary>
        /// Read a single identity
        /// </summary>
        /// <param name="searchFactor">Property the factoryValue matches</param>
        /// <param name="factoryValue">value of the property</param>
        /// <param name="queryMembership">Indicates if memberships should also be read</param>
        /// <returns>Identity</returns>
        public override Identity ReadIdentity(SearchFactor searchFactor, string factoryValue, QueryMembership queryMembership)
        {
            // The security methods from here on forward their arguments unchanged to
            // SecurityProxy; identity lookup, role membership and access control lists are all
            // handled on the server.
            return this._vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().ReadIdentity(searchFactor, factoryValue, queryMembership);
        }

        /// <summary>
        /// Read multiple identities
        /// </summary>
        /// <param name="searchFactor">Property all the factoryValues matches</param>
        /// <param name="factoryValues">Array of string values to look for based on the searchFactor</param>
        /// <param name="queryMembership">Indicates if memberships should also be read</param>
        /// <returns>Array of identities</returns>
        public override Identity[] ReadIdentities(SearchFactor searchFactor, string[] factoryValues, QueryMembership queryMembership)
        {
            return this._vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().ReadIdentities(searchFactor, factoryValues, queryMembership);
        }

        /// <summary>
        /// Read a single identity from the source (eg. AD)
        /// </summary>
        /// <param name="searchFactor">Property the factoryValue matches</param>
        /// <param name="factorValue">value of the property</param>
        /// <returns>Identity</returns>
        public override Identity ReadIdentityFromSource(SearchFactor searchFactor, string factorValue)
        {
            return this._vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().ReadIdentityFromSource(searchFactor, factorValue);
        }

        public override Identity[] QueryRoleMembers(string roleId)
        {
            return this._vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().QueryRoleMembers(roleId);
        }

        /// <summary>
        /// Create a new role from an existing one
        /// </summary>
        /// <param name="sourceRoleId">Id of source role</param>
        /// <param name="name">New role name</param>
        /// <param name="description">New role description</param>
        /// <returns></returns>
        public override VMOWebserviceObject CopyRole(string sourceRoleId, string name, string description)
        {
            return this._vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().CopyRole(sourceRoleId, name, description);
        }

        /// <summary>
        /// Add member to cole.
        /// </summary>
        /// <param name="roleId">id of the role</param>
        /// <param name="memberSid">sid of member</param>
        /// <returns></returns>
        public override Identity AddMemberToRole(string roleId, string memberSid)
        {
            return this._vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().AddMemberToRole(roleId, memberSid);
        }

        /// <summary>
        /// Remove member from role
        /// </summary>
        /// <param name="roleId">id of the role</param>
        /// <param name="memberSid">sid of member</param>
        /// <returns></returns>
        public override void RemoveMemberFromRole(string roleId, string memberSid)
        {
            this._vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().RemoveMemberFromRole(roleId, memberSid);
        }

        /// <summary>
        /// Query actions that are defined for an object class
        /// </summary>
        /// <param name="classId">id of the object class</param>
        /// <returns></returns>
        public override SecurityAction[] QueryObjectClassActions(string classId)
        {
            return this._vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().QueryObjectClassActions(classId);
        }

        /// <summary>
        /// Register an object for security
        /// </summary>
        /// <param name="objectId">object id</param>
        /// <param name="classId">id of the object class</param>
        /// <returns></returns>
        public override void RegisterObject(string objectId, string classId)
        {
            this._vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().RegisterObject(objectId, classId);
        }

        /// <summary>
        /// Unregister an object that has been registered with the method RegisterObject
        /// </summary>
        /// <param name="objectId"></param>
        /// <returns></returns>
        public override void UnregisterObject(string objectId)
        {
            this._vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().UnregisterObject(objectId);
        }

        /// <summary>
        /// Check whether the current user has permission to perform the given action on the given object.
        /// Throws an Exception if the current user does not have permission.
        /// </summary>
        /// <param name="objectId"></param>
        /// <param name="actionId"></param>
        public override void CheckPermission(string objectId, string actionId)
        {
            this._vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().CheckPermission(objectId, actionId);
        }

        /// <summary>
        /// Get the collection of access control entries relevant to an object
        /// </summary>
        /// <param name="objectId"></param>
        /// <returns></returns>
        public override AccessControlEntry[] QueryAccessControlList(string objectId)
        {
            return this._vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().QueryAccessControlList(objectId);
        }

        /// <summary>
        /// Get the collection of access control entries relevant to an object taking into acount the identity specified
        /// </summary>
        /// <param name="identity">An identity specified by SID</param>
        /// <param name="objectId"></param>
        /// <returns></returns>
        public override AccessControlEntry[] QueryAccessControlList(string identity, string objectId)
        {
            return this._vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().QueryAccessControlList(identity, objectId);
        }

        /// <summary>
        /// Add Access control enteries to the imput object
        /// </summary>
        /// <param name="objectId"></param>
        /// <param name="entries"></param>
        /// <returns></returns>
        public override void AddAccessControlEntries(string objectId, AccessControlEntry[] entries)
        {
            this._vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().AddAccessControlEntries(objectId, entries);
        }

        /// <summary>
        /// Removes Access control enteries to the imput object
        /// </summary>
        /// <param name="objectId"></param>
        /// <returns></returns>
        public override void RemoveAccessControlEntries(string objectId, AccessControlEntry[] entries)
        {
            this._vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().RemoveAccessControlEntries(objectId, entries);
        }

        /// <summary>
        /// Replaces Access control enteries to the imput object
        /// </summary>
        /// <param name="objectId"></param>
        /// <returns></returns>
        public override void ReplaceAccessControlEntries(string objectId, AccessControlEntry[] entries)
        {
            this._vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().ReplaceAccessControlEntries(objectId, entries);
        }

        /// <summary>
        /// Sets the object inheritance property to be inherit the acl from a parernt object.
        /// </summary>
        /// <param name="objectId"></param>
        /// <returns></returns>
        public override void SetInheritance(string objectId, string parentObjectId)
        {
            this._vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().SetInheritance(objectId, parentObjectId);
        }

        /// <summary>
        /// Check if identities are allowed to do action on object taking into acount the possible role combination for the identity
        /// </summary>
        /// <param name="identityList"></param>
        /// <param name="actionId"></param>
        /// <param name="objectId"></param>
        /// <returns></returns>
        public override Boolean[] IsPermittedByIdentityList(string[] identityList, string actionId, string objectId)
        {
            return this._vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().IsPermittedByIdentityList(identityList, actionId, objectId);
        }

        /// <summary>
        /// Check if identities are allowed to do action on object taking into acount the possible role combination for the identity
        /// </summary>
        /// <param name="identity"></param>
        /// <param name="actionIdList"></param>
        /// <param name="objectId"></param>
        /// <returns></returns>
        public override Boolean[] IsPermittedByActionList(string identity, string[] actionIdList, string objectId)
        {
            return this._vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().IsPermittedByActionList(identity, actionIdList, objectId);
        }

        /// <summary>
        /// Check if identities are allowed to do action on objects taking into acount the possible role combination for the identity
        /// </summary>
        /// <param name="identity"></param>
        /// <param name="actionId"></param>
        /// <param name="objectIdList"></param>
        /// <returns></returns>
        public override Boolean[] IsPermittedByObjectList(string identity, string actionId, string[] objectIdList)
        {
            return this._vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().IsPermittedByObjectList(identity, actionId, objectIdList);
        }

        /// <summary>
        /// Pull to determine if there is any time based access for an identity on action on an object.
        /// Due to role membership there could exist multiple time based accesses for an identity.  In these
        /// cases the 1st found is returned.
        /// </summary>
        public override AccessControlTimeProfileEntry QueryTimeBasedAccessEntry(string identity, string actionId, string objectId)
        {
            return this._vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().QueryTimeBasedAccessEntry(identity, actionId, objectId);
        }

        /// <summary>
        /// Create or Update a time based access (ACL) entry
        /// </summary>
        public override AccessControlTimeProfileEntry CreateUpdateTimeBasedAccessEntry(string identity, string actionId, string objectId, string timeProfileId, Boolean isDefaultTimeProfile)
        {
            return this._vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().CreateUpdateTimeBasedAccessEntry(identity, actionId, objectId, timeProfileId, isDefaultTimeProfile);
        }

        /// <summary>
        /// Delete ONLY the time based access (ACL) row 
        /// </summary>
        public override void DeleteTimeBasedAccessEntry(string identity, string actionId, string objectId)
        {
            this._vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().DeleteTimeBasedAccessEntry(identity, actionId, objectId);
        }

        /// <summary>
        /// Is the Current logged on Identity a system level Administrator?
        /// </summary>
        public override bool IsAdministrator()
        {
            // The role id constant is parsed on each call; membership in this role alone decides
            // the result.
            Guid ADMINISTRATOR_ROLE_ID = System.Guid.Parse("1f30d14b-ba91-4e8a-8838-eda17931f8fc");

            string loggedOnIdentity = _vmoClient.ServerConnection.LogOnName;
            // The logged-on name is used as the SID search value, and only direct role membership
            // is requested.
            Identity identity = ReadIdentity(SearchFactor.Sid, loggedOnIdentity, QueryMembership.Direct);
            if ((identity != null) && (identity.MemberOfRoles != null))
            {
                // Returns true when any role id in the identity's list equals the constant. A
                // missing identity or a null role list gives false.
                return identity.MemberOfRoles.Any(roleId => roleId == ADMINISTRATOR_ROLE_ID);
            }
            return false;
        }
    }
}
