using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.VmoClient.Proxy;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Implement the ServerCommunication that has dependencies to webservices that are not available in older versions
    /// </summary>
    internal class ServerCommunicationGeneric80 : ServerCommunicationGenericBase
    {

        /// <summary>
        /// Each call below fetches a proxy from the current server connection instead of caching
        /// one, so it follows whatever connection the client holds at call time.
        /// </summary>
        internal ServerCommunicationGeneric80(VmoClient vmoClient) : base(vmoClient)
        {
        }

        /// <summary>
        /// Execution
        /// </summary>
        /// <param name="functionName"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public override VMOWebserviceObject[] Execute(string functionName, VMOWebserviceObject[] parameters)
        {
            // The cast only narrows the result of GetClientProxy to the concrete proxy type that
            // these management calls need.
            ManagementServerProxy proxy = (ManagementServerProxy)_vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>();
            return proxy.Execute(functionName, parameters);
        }

        /// <summary>
        /// Move Client Profile Priority Up
        /// </summary>
        /// <param name="profileId">Client Profile to move up</param>
        public override void ClientProfileMoveUpPriority(string profileId)
        {
            ManagementServerProxy proxy = (ManagementServerProxy)_vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>();
            // Reorders one step per call; moving by several places takes repeated calls.
            proxy.ClientProfileMovePriorityUp(profileId);
        }

        /// <summary>
        /// Move Client Profile Priority Down
        /// </summary>
        /// <param name="profileId">Client Profile to move down</param>
        public override void ClientProfileMoveDownPriority(string profileId)
        {
            ManagementServerProxy proxy = (ManagementServerProxy)_vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>();
            proxy.ClientProfileMovePriorityDown(profileId);
        }


        /// <summary>
        /// Return the Active ClientManagementProfileId
        /// </summary>
        /// <returns>ClientProfile used by Management Client or null if not found</returns>
        public override string QueryActiveManagementClientProfileId()
        {
            // May return null when no active profile is found, so callers must check the result.
            ManagementServerProxy proxy = (ManagementServerProxy)_vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>();
            return proxy.QueryActiveManagementClientProfileId();
        }

        /// <summary>
        /// Return the Active SmartClientProfileId
        /// </summary>
        /// <returns>ClientProfile used by Smart Client or null if not found</returns>
        public override string QueryActiveSmartClientProfileId()
        {
            ManagementServerProxy proxy = (ManagementServerProxy)_vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>();
            return proxy.QueryActiveSmartClientProfileId();
        }

        /// <summary>
        /// Return the Active SmartClientProfileId for a specific SID
        /// </summary>
        /// <returns>ClientProfile used by Smart Client for a specific SID or null if not found</returns>
        public override string QueryActiveSmartClientProfileId(string sid)
        {
            // Unlike the overload without arguments, this resolves the profile for the given SID
            // instead of the current user.
            ManagementServerProxy proxy = (ManagementServerProxy)_vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>();
            return proxy.QueryActiveSmartClientProfileId(sid);
        }

        /// <summary>
        /// Attach a client profile to a role
        /// </summary>
        /// <param name="profileId">Client profile to attach to role</param>
        /// <param name="roleId">Role to attach client profile to</param>
        public override void AttachClientProfileToRole(string profileId, string roleId)
        {
            ManagementServerProxy proxy = (ManagementServerProxy)_vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>();
            proxy.AttachClientProfileToRole(profileId, roleId);
        }

        /// <summary>
        /// Get server status
        /// </summary>
        /// <returns>StatusCode</returns>
        public override int GetServerStatus()
        {
            // The raw status code is returned unchanged; no mapping to an enum is done here.
            ManagementServerProxy proxy = (ManagementServerProxy)_vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>();
            return proxy.GetServerStatus();
        }

        /// <summary>
        /// Replace oldViewItemId with newViewItemId.
        /// The viewItem to replace must exist in the cache.
        /// </summary>
        /// <param name="oldViewItemId">viewItemId to replace</param>
        /// <param name="newViewItemId">new viewItemId</param>
        /// <param name="viewId">ViewId that the viewItem is located</param>
        public override void ChangeViewItemId(string oldViewItemId, string newViewItemId, string viewId)
        {
            // The old item must already be in the local ViewItem cache; otherwise
            // NotSupportedException is thrown and the server is never contacted.
            var viewItem = ((IVmoRepositories)_vmoClient.Repositories).GetGenericRepository<ViewItem>().GetObjectFromCache(oldViewItemId);
            if (viewItem == null)
                throw new NotSupportedException();

            ManagementServerProxy proxy = (ManagementServerProxy)_vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>();
            // Only the server is told about the new id; the cached ViewItem still carries the old
            // one after this call.
            proxy.ChangeViewItemId(oldViewItemId, newViewItemId);
        }

        /// <summary>
        /// Create a View
        /// </summary>
        /// <param name="viewGroupId">ParentID (ViewGroupId) for this view</param>
        /// <param name="properties">View Properties (for instance "Name")</param>
        /// <param name="customProperties">Context information</param>
        /// <param name="viewItemsProperties">List of ViewItems Properties</param>
        /// <param name="viewItemsCustomProperties">List of ViewItems Context information</param>
        /// <returns>The created Config Item</returns>
        public override VMOWebserviceObject CreateView(string viewGroupId, VmoPropertyCollection properties, CustomPropertyCollection customProperties,
                                                       VmoPropertyCollection[] viewItemsProperties, CustomPropertyCollection[] viewItemsCustomProperties)
        {
            // Wraps the properties in a "View" object with no relations or custom properties, then
            // passes only its Properties on, so the collection is sent in the form of a View.
            VMOWebserviceObject viewObject = new VMOWebserviceObject(properties, null, null, "View");
            List<VmoPropertyCollection> vpcList = new List<VmoPropertyCollection>();
            // A null viewItemsProperties throws here; an empty array creates a view without items.
            foreach (VmoPropertyCollection vpc in viewItemsProperties)
                vpcList.Add(vpc);

            ManagementServerProxy proxy = (ManagementServerProxy)_vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>();
            // The custom property array is passed through unchanged and is expected to line up
            // index by index with the item properties.
            return proxy.CreateView(viewGroupId, viewObject.Properties, customProperties, vpcList.ToArray(), viewItemsCustomProperties);
        }

        /// <summary>
        /// Apply monitor state to monitor wall.
        /// </summary>
        /// <param name="monitorId">identify the monitor to work on</param>
        /// <param name="xmlState">xml specifying the new state</param>
        public override void ApplyMonitorStateToMonitor(string monitorId, string xmlState)
        {
            ManagementServerProxy proxy = (ManagementServerProxy)_vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>();
            // The XML state goes to the server unchecked, so any malformed input is rejected
            // there, not here.
            proxy.ApplyMonitorStateToMonitor(monitorId, xmlState);
        }

        /// <summary>
        /// Remove cameras and camerasGroups from monitor view.
        /// </summary>
        /// <param name="monitorId">identify the monitor to work on</param>
        /// <param name="cameras">camera ids to remove</param>
        /// <param name="cameraGroups">camera group ids to remove</param>
        public override void RemoveCamerasFromMonitorView(string monitorId, string[] cameras, string[] cameraGroups)
        {
            ManagementServerProxy proxy = (ManagementServerProxy)_vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>();
            // Either array may list ids of its own kind; cameras and groups are removed in a
            // single call.
            proxy.RemoveCamerasFromMonitorViewGeneric(monitorId, cameras, cameraGroups);
        }

        /// <summary>
        /// Test permission for time-based action with specified objectId (like Camera, Metadatadevice etc.)
        /// </summary>
        /// <param name="actionId">time-based action id (GUID expressed as string with hyphens)</param>
        /// <param name="objectId">object Id of an object identifying the type (like Camera, Micropone etc.)</param>
        /// <returns>true if permitted</returns>
        public override bool IsPermittedTimeBasedAction(string actionId, string objectId)
        {
            // Permission checks go through the security proxy instead of the management proxy,
            // unlike every other call in this class.
            return _vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().IsPermittedTimeBasedAction(actionId, objectId);
        }

        
    }
}
