using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using VideoOS.EventServer.Communication.AccessControl.Client;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.Data;
using VideoOS.RemoteClient.AccessControl.ViewModel;
using VideoOS.UI.Common.IoC.DoNotUse;

namespace VideoOS.RemoteClient.AccessControl
{
    /// <summary>
    /// The client's access control systems as the client and its views use them (AccessControlManagerCore).
    /// </summary>
    public interface IAccessControlManager
    {
        event EventHandler<AccessControlEventOccurredEventArgs> AccessControlEventOccurred;
        event EventHandler<AccessControlStatesChangedEventArgs> AccessControlStatesChanged;
        event EventHandler<AccessControlStatesInvalidatedEventArgs> AccessControlStatesInvalidated;

        void SetApplicationValues(string productName, string accessControlDataPath);
        AccessControlSystemManager GetAccessControlSystemManager(Guid id);
        ReadOnlyCollection<AccessControlSystemManager> GetAccessControlSystemManagers(bool includeDisabled);
        AccessControlElement GetAccessControlElement(Guid id);
        Task<AccessControlCredentialHolder> GetCredentialHolderAsync(Guid accessControlSystemId, string credentialHolderId);
        Task<AccessControlState> GetAccessControlStateAsync(AccessControlOperationableInstance accessControlOperationableInstance);
        Task<SearchEventsResult> SearchEventsAsync(Guid searchId, SearchGroup searchGroup, SearchOrders searchOrders, int page, int pageSize);
        Task<SearchEventPageResult> SearchEventPageAsync(Guid searchId, SearchGroup searchGroup, SearchOrders searchOrders, IEnumerable<Guid> systems, int page, int pageSize);
        Task<SearchEventPageResult> SearchEventPageWithDowntimesAsync(Guid searchId, SearchGroup searchGroup, SearchOrders searchOrders, IEnumerable<Guid> systems, int page, int pageSize, DateTime startTime, DateTime endTime);
        Task<SearchEventCountResult> SearchEventCountAsync(Guid searchId, SearchGroup searchGroup, SearchOrders searchOrders, IEnumerable<Guid> systems);
        IEnumerable<ILabeledCommand> BuildAccessControlCommands(AccessControlOperationableInstance accessControlOperationableInstance, IEnumerable<AccessControlCommandType> accessControlCommandTypes, bool orderCommands, bool showNotificationMessageOnError, CommandExecutedHandler commandExecutedHandler);
        ISet<ServerId> GetAccessControlSystemEventServers(IEnumerable<Guid> systemIds, Version minPluginVersion);
        IEnumerable<Guid> GetAccessControlSystemsOnServers(IEnumerable<ServerId> eventServerIds);
        ServerId GetAccessControlSystemEventServer(Guid systemId);
    }

    /// <summary>
    /// The registered access control manager, and the id of the access control workspace.
    /// </summary>
    public static class AccessControlManager
    {
        public static readonly Guid AccessControlWorkSpacePluginId = new Guid("3E0B7A55-61C2-4A8E-9F4D-2B8C6E1D7A90");

        public static IAccessControlManager Instance => NotRecommendedIoCUtils.ResolveDependency<IAccessControlManager>();
    }
}
