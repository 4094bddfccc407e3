/*
 * Routes server operations to web-service proxies through a chain of classes, where each subclass
 * extends the previous one and overrides only the calls it adds. The chain runs 100, 102, 133,
 * 202, 221, 222, so an instance of a later class carries every override of the earlier ones. Each
 * override fetches a proxy from _vmoClient.ServerConnection.GetClientProxy at call time and
 * forwards its arguments. The proxy is ManagementServerProxy for most calls and SecurityProxy for
 * permission and role queries. No state is kept here beyond the client reference passed through
 * the constructors.
 */
using System;
using System.Collections.Generic;
using System.Net.Security;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient.Proxy;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Generic version of Server Communications. These methods could be used
    /// with any server version as they rely only on the web proxy
    /// </summary>
    internal class ServerCommunicationGeneric100 :
        ServerCommunicationGenericBase
    {
        /// <summary>
        /// Only hands the client to the base constructor; every later class in the chain passes its
        /// client through this one.
        /// </summary>
        internal ServerCommunicationGeneric100(IVmoClient vmoClient) : base(vmoClient) { }

        /// <summary>
        /// Sends the function name and the parameter objects in one proxy call and returns the
        /// server's result array as it comes back.
        /// </summary>
        public override VMOWebserviceObject[] Execute(String functionName, VMOWebserviceObject[] parameters)
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().Execute(functionName, parameters);
        }

        #region IServer implementation
        /// <summary>
        /// The proxy names these calls MovePriorityUp and MovePriorityDown; only the profile id and
        /// the direction are sent, never a target priority value.
        /// </summary>
        public override void ClientProfileMoveUpPriority(string profileId)
        {
            _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().ClientProfileMovePriorityUp(profileId);
        }

        public override void ClientProfileMoveDownPriority(string profileId)
        {
            _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().ClientProfileMovePriorityDown(profileId);
        }

        public override string QueryActiveManagementClientProfileId()
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryActiveManagementClientProfileId();
        }

        public override string QueryActiveSmartClientProfileId()
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryActiveSmartClientProfileId();
        }
        public override string QueryActiveSmartClientProfileId(string sid)
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryActiveSmartClientProfileId(sid);
        }

        public override void AttachClientProfileToRole(string profileId, string roleId)
        {
            _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().AttachClientProfileToRole(profileId, roleId);
        }

        /// <summary>
        /// Returns the proxy's integer unchanged; the interface documentation gives 0 as offline
        /// and 1 as online.
        /// </summary>
        public override int GetServerStatus()
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().GetServerStatus();
        }

        /// <summary>
        /// The old view item must already be in the local ViewItem repository cache. If
        /// GetObjectFromCache returns null, NotSupportedException is thrown before any server call
        /// is made.
        /// </summary>
        public override void ChangeViewItemId(string oldViewItemId, string newViewItemId, string viewId)
        {
            if (((IVmoRepositories)_vmoClient.Repositories).GetGenericRepository<ViewItem>().GetObjectFromCache(oldViewItemId) == null)
            {
                throw new NotSupportedException();
            }

            _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().ChangeViewItemId(oldViewItemId, newViewItemId);
        }

        /// <summary>
        /// Wraps the view properties in a VMOWebserviceObject tagged "View". Its Properties, the
        /// custom properties and the item collections then go to the server in a single CreateView
        /// call.
        /// </summary>
        public override VMOWebserviceObject CreateView(string viewGroupId, VmoPropertyCollection properties, CustomPropertyCollection customProperties, VmoPropertyCollection[] viewItemsProperties, CustomPropertyCollection[] viewItemsCustomProperties)
        {
            VMOWebserviceObject input = new VMOWebserviceObject(properties, null, null, "View");

            // Copies the item collections into a new array in their original order, so positions
            // still match viewItemsCustomProperties as passed. A null viewItemsProperties throws
            // NullReferenceException at the foreach before anything is sent, and an empty one
            // sends an empty array.
            List<VmoPropertyCollection> list = new List<VmoPropertyCollection>();
            foreach (VmoPropertyCollection collection in viewItemsProperties)
            {
                list.Add(collection);
            }

            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().CreateView(viewGroupId, input.Properties, customProperties, list.ToArray(), viewItemsCustomProperties);
        }

        public override void ApplyMonitorStateToMonitor(string monitorId, string xmlState)
        {
            _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().ApplyMonitorStateToMonitor(monitorId, xmlState);
        }

        /// <summary>
        /// Forwards to the proxy's RemoveCamerasFromMonitorViewGeneric call with the camera and
        /// camera group id arrays unchanged.
        /// </summary>
        public override void RemoveCamerasFromMonitorView(string monitorId, string[] cameras, string[] cameraGroups)
        {
            _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().RemoveCamerasFromMonitorViewGeneric(monitorId, cameras, cameraGroups);
        }

        /// <summary>
        /// Unlike the profile and monitor calls above, this check goes through SecurityProxy rather
        /// than ManagementServerProxy.
        /// </summary>
        public override Boolean IsPermittedTimeBasedAction(String actionId, String objectId)
        {
            return _vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().IsPermittedTimeBasedAction(actionId, objectId);
        }

        #endregion
    }

    /// <summary>
    /// 10.2+ Server Communications methods (from ServerCommunication1.2.cs) using the web proxy
    /// </summary>
    internal class ServerCommunicationGeneric102 : ServerCommunicationGeneric100
    {
        #region IServerObjectHandling
        /// <summary>
        /// Only passes the client on; this level adds the CreateObject override on top of
        /// everything in ServerCommunicationGeneric100.
        /// </summary>
        internal ServerCommunicationGeneric102(IVmoClient vmoClient) : base(vmoClient) { }

        /// <summary>
        /// Tags the wrapper with the requested Type and an empty string, then sends it through
        /// CreateObject2 together with the custom properties. The new object and its custom
        /// properties are therefore submitted in one request, and the server's returned object is
        /// passed back.
        /// </summary>
        public override VMOWebserviceObject CreateObject(Type type, VmoPropertyCollection properties, CustomPropertyCollection customProperties)
        {
            VMOWebserviceObject input = new VMOWebserviceObject(properties, null, "", type);
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().CreateObject2(input, customProperties);
        }
        #endregion
    }

    /// <summary>
    /// 13.3+ Server Communications methods (from ServerCommunication1.3.cs) using the web proxy
    /// </summary>
    internal class ServerCommunicationGeneric133 : ServerCommunicationGeneric102
    {
        /// <summary>
        /// Adds only RefreshLicenseCache on top of ServerCommunicationGeneric102.
        /// </summary>
        internal ServerCommunicationGeneric133(IVmoClient vmoClient) : base(vmoClient) { }

        #region IServerFunctions
        /// <summary>
        /// Takes no input and returns nothing; the refresh happens on the server side only.
        /// </summary>
        public override void RefreshLicenseCache()
        {
            _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().RefreshLicenseCache();
        }

        #endregion
    }

    /// <summary>
    /// 2.0.2+ Server Communications methods (from ServerCommunication2.0.2.cs) using the web proxy
    /// </summary>
    internal class ServerCommunicationGeneric202 : ServerCommunicationGeneric133
    {
        /// <summary>
        /// Adds only the two-argument QueryRoleMembersExtended on top of
        /// ServerCommunicationGeneric133.
        /// </summary>
        internal ServerCommunicationGeneric202(IVmoClient vmoClient) : base(vmoClient) { }

        #region ISecurity
        /// <summary>
        /// This overload always sends includeMappedExternalUsers as false.
        /// ServerCommunicationGeneric221 and later inherit it unchanged, so callers who want mapped
        /// external users must use the three-argument overload.
        /// </summary>
        public override Identity[] QueryRoleMembersExtended(string roleId, QueryMembership queryMembership)
        {
            return _vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().QueryRoleMembersExtended(roleId, queryMembership, false);
        }

        #endregion
    }

    /// <summary>
    /// 2.2.1+ Server Communications methods (from ServerCommunication2.2.1.cs) using the web proxy
    /// </summary>
    internal class ServerCommunicationGeneric221 : ServerCommunicationGeneric202
    {
        /// <summary>
        /// Adds the three-argument QueryRoleMembersExtended, leaving the two-argument one from
        /// ServerCommunicationGeneric202 in place.
        /// </summary>
        internal ServerCommunicationGeneric221(IVmoClient vmoClient) : base(vmoClient) { }

        #region ISecurity
        /// <summary>
        /// Passes includeMappedExternalUsers through exactly as given, so this overload can request
        /// mapped external users while the two-argument one cannot.
        /// </summary>
        public override Identity[] QueryRoleMembersExtended(string roleId, QueryMembership queryMembership, bool includeMappedExternalUsers)
        {
            return _vmoClient.ServerConnection.GetClientProxy<SecurityProxy>().QueryRoleMembersExtended(roleId, queryMembership, includeMappedExternalUsers);
        }

        #endregion
    }

    /// <summary>
    /// 2.2.2+ Server Communications methods (from ServerCommunication2.2.2.cs) using the web proxy
    /// </summary>
    internal class ServerCommunicationGeneric222 : ServerCommunicationGeneric221
    {
        /// <summary>
        /// Adds the second-generation bookmark and marked data searches on top of
        /// ServerCommunicationGeneric221.
        /// </summary>
        internal ServerCommunicationGeneric222(IVmoClient vmoClient) : base(vmoClient) { }

        #region IServerFunctions
        /// <summary>
        /// Forwards all fourteen arguments in their declared order; the search flags and the header
        /// and description filters reach the server unchanged.
        /// </summary>
        public override VMOWebserviceObject[] QueryBookmarksSearch2(DateTime centerTime, DateTime timeLimit, int countLimit, DeviceType[] deviceTypes, string[] optDeviceIds, string[] optUsers,
                                                           string optSearchStr, bool optionalSearchHeader, bool optionalSearchDescription,
                                                           bool optionalSearchReference, bool optionalSearchUser, string optionalHeaderFilter,
                                                           string optionalDescriptionFilter, string optFromBookmarkId)
        {
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryBookmarksSearch2(centerTime, timeLimit, countLimit, deviceTypes, optDeviceIds, optUsers,
                                                           optSearchStr, optionalSearchHeader, optionalSearchDescription,
                                                           optionalSearchReference, optionalSearchUser, optionalHeaderFilter,
                                                           optionalDescriptionFilter, optFromBookmarkId);
        }

        public override VMOWebserviceObject[] QueryMarkedDataSearch2(string[] deviceIds,
                                                          string searchText,
                                                          bool optionalSearchHeader,
                                                          bool optionalSearchDescription,
                                                          bool optionalSearchReference,
                                                          bool optionalSearchUser,
                                                          string optionalHeaderFilter,
                                                          string optionalDescriptionFilter,
                                                          string[] users,
                                                          DateTime createdFromTime,
                                                          DateTime createdToTime,
                                                          DateTime markedDataFromTime,
                                                          DateTime markedDataToTime,
                                                          DateTime tagTimeFromTime,
                                                          DateTime tagTimeToTime,
                                                          DateTime retentionExpireFrom,
                                                          DateTime retentionExpireTo,
                                                          int pageIndex,
                                                          int pageSize,
                                                          string sortOrder,
                                                          bool sortAscending)
        {
            // Argument order must match the proxy's QueryMarkedDataSearch2 exactly. Many
            // neighbouring parameters share the type DateTime or bool, so a swapped pair would
            // still compile and silently change the query.
            return _vmoClient.ServerConnection.GetClientProxy<ManagementServerProxy>().QueryMarkedDataSearch2(deviceIds, searchText, optionalSearchHeader, optionalSearchDescription, optionalSearchReference,
                                                                                                           optionalSearchUser, optionalHeaderFilter, optionalDescriptionFilter,
                                                                                                           users, createdFromTime, createdToTime, markedDataFromTime,
                                                                                                           markedDataToTime, tagTimeFromTime, tagTimeToTime, retentionExpireFrom,
                                                                                                           retentionExpireTo, pageIndex, pageSize, sortOrder, sortAscending);
        }
        #endregion
    }
}
