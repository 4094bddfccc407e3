/*
 * Declares the WCF service contract through which access control clients, identified by
 * credentials, list plugins, icons and categories, create, configure and delete access control
 * systems, work with credential holders, states, commands, global settings and user-defined
 * categories, and query events and downtimes. Every operation takes one parameters object, returns
 * one response object and declares AccessControlServiceFault as its typed fault.
 * SessionMode.NotAllowed makes each call independent, so nothing the server learns in one call is
 * kept for the next. IAccessControlCommandToken declares the same operations with a leading token
 * string.
 */
using System;
using System.ServiceModel;
using VideoOS.Platform.AccessControl.Internal.Data;

namespace VideoOS.EventServer.WebService.AccessControl
{
    // service interface for commands that require a credential that identifies the user
    [ServiceContract(Name = "IAccessControlCommandCredentials", Namespace = "http://vms.example/2/EventServerAccessControlCommandCredentials", SessionMode = SessionMode.NotAllowed)]
    public interface IAccessControlCommandCredentials
    {
        /// <summary>
        /// Typed faults are declared per operation: dropping the FaultContract here would stop
        /// AccessControlServiceFault from reaching the client as a typed fault for this call.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof (AccessControlServiceFault))]
        GetAccessControlPluginsResp GetAccessControlPlugins(GetAccessControlPluginsParams parameters);

        [OperationContract]
        [FaultContract(typeof (AccessControlServiceFault))]
        GetAccessControlPluginIconsResp GetAccessControlPluginIcons(GetAccessControlPluginIconsParams parameters);

        [OperationContract]
        [FaultContract(typeof (AccessControlServiceFault))]
        GetAccessControlPluginCategoriesResp GetAccessControlPluginCategories(GetAccessControlPluginCategoriesParams parameters);

        [OperationContract]
        [FaultContract(typeof (AccessControlServiceFault))]
        GetAccessControlSystemsResp GetAccessControlSystems(GetAccessControlSystemsParams parameters);

        /// <summary>
        /// Validation is its own operation, separate from CreateAccessControlSystem below; the
        /// contract does not force one to precede the other.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof (AccessControlServiceFault))]
        ValidateAccessControlSystemPropertiesResp ValidateAccessControlSystemProperties(ValidateAccessControlSystemPropertiesParams parameters);

        [OperationContract]
        [FaultContract(typeof (AccessControlServiceFault))]
        CreateAccessControlSystemResp CreateAccessControlSystem(CreateAccessControlSystemParams parameters);

        [OperationContract]
        [FaultContract(typeof (AccessControlServiceFault))]
        DeleteAccessControlSystemResp DeleteAccessControlSystem(DeleteAccessControlSystemParams parameters);

        [OperationContract]
        [FaultContract(typeof (AccessControlServiceFault))]
        GetAccessControlSystemConfigurationResp GetAccessControlSystemConfiguration(GetAccessControlSystemConfigurationParams parameters);

        [OperationContract]
        [FaultContract(typeof (AccessControlServiceFault))]
        SetAccessControlSystemConfigurationResp SetAccessControlSystemConfiguration(SetAccessControlSystemConfigurationParams parameters);

        /// <summary>
        /// Starting and cancelling a configuration fetch are separate stateless calls, so whatever
        /// ties a cancel to its fetch has to travel inside the parameter objects.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(AccessControlServiceFault))]
        StartFetchAccessControlSystemConfigurationResp StartFetchAccessControlSystemConfiguration(StartFetchAccessControlSystemConfigurationParams parameters);

        [OperationContract]
        [FaultContract(typeof(AccessControlServiceFault))]
        CancelFetchAccessControlSystemConfigurationResp CancelFetchAccessControlSystemConfiguration(CancelFetchAccessControlSystemConfigurationParams parameters);

        [OperationContract]
        [FaultContract(typeof (AccessControlServiceFault))]
        GetCredentialHoldersResp GetCredentialHolders(GetCredentialHoldersParams parameters);

        [OperationContract]
        [FaultContract(typeof (AccessControlServiceFault))]
        SetCredentialHolderImageResp SetCredentialHolderImage(SetCredentialHolderImageParams parameters);

        [OperationContract]
        [FaultContract(typeof (AccessControlServiceFault))]
        SearchCredentialHoldersResp SearchCredentialHolders(SearchCredentialHoldersParams parameters);

        [OperationContract]
        [FaultContract(typeof (AccessControlServiceFault))]
        GetStatesResp GetStates(GetStatesParams parameters);

        [OperationContract]
        [FaultContract(typeof (AccessControlServiceFault))]
        ExecuteCommandResp ExecuteCommand(ExecuteCommandParams parameters);

        [OperationContract]
        [FaultContract(typeof (AccessControlServiceFault))]
        GetGlobalSettingsResp GetGlobalSettings(GetGlobalSettingsParams parameters);

        [OperationContract]
        [FaultContract(typeof (AccessControlServiceFault))]
        SetGlobalSettingsResp SetGlobalSettings(SetGlobalSettingsParams parameters);

        [OperationContract]
        [FaultContract(typeof (AccessControlServiceFault))]
        GetUserDefinedCategoriesResp GetUserDefinedCategories(GetUserDefinedCategoriesParams parameters);

        [OperationContract]
        [FaultContract(typeof (AccessControlServiceFault))]
        SetUserDefinedCategoriesResp SetUserDefinedCategories(SetUserDefinedCategoriesParams parameters);

        /// <summary>
        /// Declared as an ordinary operation like the rest, so the outcome of a credential check
        /// comes back through its response or AccessControlServiceFault.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof (AccessControlServiceFault))]
        ValidateUserCredentialsResp ValidateUserCredentials(ValidateUserCredentialsParams parameters);

        /// <summary>
        /// With AsyncPattern, WCF treats this Begin method and EndGetAccessControlEvents as one
        /// request-reply operation named GetAccessControlEvents; clients see a normal call while
        /// the server completes it asynchronously.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof (AccessControlServiceFault))]
        IAsyncResult BeginGetAccessControlEvents(GetAccessControlEventsParams parameters, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Has no OperationContract of its own: WCF pairs it with the Begin method through the End
        /// prefix and the shared name, so both must be renamed together.
        /// </summary>
        GetAccessControlEventsResp EndGetAccessControlEvents(IAsyncResult result);

        /// <summary>
        /// Same Begin/End pairing as GetAccessControlEvents, with its own parameter and response
        /// types.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(AccessControlServiceFault))]
        IAsyncResult BeginGetAccessControlEventsWithDowntimes(GetAccessControlEventsWithDowntimesParams parameters, AsyncCallback callback, object asyncState);
        GetAccessControlEventsWithDowntimesResp EndGetAccessControlEventsWithDowntimes(IAsyncResult result);

        /// <summary>
        /// Paged event queries run asynchronously too; with sessions disallowed, the page to return
        /// must be described fully by each GetAccessControlEventPageParams.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof (AccessControlServiceFault))]
        IAsyncResult BeginGetAccessControlEventPage(GetAccessControlEventPageParams parameters, AsyncCallback callback, object asyncState);
        GetAccessControlEventPageResp EndGetAccessControlEventPage(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(AccessControlServiceFault))]
        IAsyncResult BeginGetAccessControlEventPageWithDowntimes(GetAccessControlEventPageWithDowntimesParams parameters, AsyncCallback callback, object asyncState);
        GetAccessControlEventPageWithDowntimesResp EndGetAccessControlEventPageWithDowntimes(IAsyncResult result);

        /// <summary>
        /// The count query is the last asynchronous pair; its End method below follows the same
        /// naming rule.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof (AccessControlServiceFault))]
        IAsyncResult BeginGetAccessControlEventCount(GetAccessControlEventCountParams parameters, AsyncCallback callback, object asyncState);
        GetAccessControlEventCountResp EndGetAccessControlEventCount(IAsyncResult result);

        /// <summary>
        /// Downtimes alone are fetched synchronously, unlike the event queries with downtimes
        /// above.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(AccessControlServiceFault))]
        GetDowntimesResp GetDowntimes(GetDowntimesParams parameters);
    }
}
