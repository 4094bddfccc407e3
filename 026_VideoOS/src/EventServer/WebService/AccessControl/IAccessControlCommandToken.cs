/*
 * Declares a second WCF contract with the same access control operations as
 * IAccessControlCommandCredentials, except that each synchronous operation and each Begin method
 * takes a token string first to identify the user instead of a credential. Parameter, response and
 * fault types are shared with the credentials contract. Because SessionMode.NotAllowed forbids
 * sessions, the token must accompany every call; nothing from an earlier call identifies the user.
 * The contract's own Name and Namespace keep its messages apart from those of the credentials
 * contract.
 */
using System;
using System.ServiceModel;
using VideoOS.Platform.AccessControl.Internal.Data;

namespace VideoOS.EventServer.WebService.AccessControl
{
    // service interface for commands that require a token instead of a credential the identifies the user
    [ServiceContract(Name = "IAccessControlCommandToken", Namespace = "http://vms.example/2/EventServerAccessControlCommandToken", SessionMode = SessionMode.NotAllowed)]
    public interface IAccessControlCommandToken
    {
        /// <summary>
        /// The token is a separate message part before the parameters, so a client built against
        /// the credentials contract cannot call this one unchanged.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof (AccessControlServiceFault))]
        GetAccessControlPluginsResp GetAccessControlPlugins(String token, GetAccessControlPluginsParams parameters);

        [OperationContract]
        [FaultContract(typeof (AccessControlServiceFault))]
        GetAccessControlPluginIconsResp GetAccessControlPluginIcons(String token, GetAccessControlPluginIconsParams parameters);

        [OperationContract]
        [FaultContract(typeof (AccessControlServiceFault))]
        GetAccessControlPluginCategoriesResp GetAccessControlPluginCategories(String token, GetAccessControlPluginCategoriesParams parameters);

        [OperationContract]
        [FaultContract(typeof (AccessControlServiceFault))]
        GetAccessControlSystemsResp GetAccessControlSystems(String token, GetAccessControlSystemsParams parameters);

        [OperationContract]
        [FaultContract(typeof (AccessControlServiceFault))]
        ValidateAccessControlSystemPropertiesResp ValidateAccessControlSystemProperties(String token, ValidateAccessControlSystemPropertiesParams parameters);

        [OperationContract]
        [FaultContract(typeof (AccessControlServiceFault))]
        CreateAccessControlSystemResp CreateAccessControlSystem(String token, CreateAccessControlSystemParams parameters);

        [OperationContract]
        [FaultContract(typeof (AccessControlServiceFault))]
        DeleteAccessControlSystemResp DeleteAccessControlSystem(String token, DeleteAccessControlSystemParams parameters);

        [OperationContract]
        [FaultContract(typeof (AccessControlServiceFault))]
        GetAccessControlSystemConfigurationResp GetAccessControlSystemConfiguration(String token, GetAccessControlSystemConfigurationParams parameters);

        [OperationContract]
        [FaultContract(typeof (AccessControlServiceFault))]
        SetAccessControlSystemConfigurationResp SetAccessControlSystemConfiguration(String token, SetAccessControlSystemConfigurationParams parameters);

        /// <summary>
        /// Start and cancel are separate stateless calls; each needs its own token, and whatever
        /// links the cancel to its fetch travels in the parameters.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(AccessControlServiceFault))]
        StartFetchAccessControlSystemConfigurationResp StartFetchAccessControlSystemConfiguration(String token, StartFetchAccessControlSystemConfigurationParams parameters);

        [OperationContract]
        [FaultContract(typeof(AccessControlServiceFault))]
        CancelFetchAccessControlSystemConfigurationResp CancelFetchAccessControlSystemConfiguration(String token, CancelFetchAccessControlSystemConfigurationParams parameters);

        [OperationContract]
        [FaultContract(typeof (AccessControlServiceFault))]
        GetCredentialHoldersResp GetCredentialHolders(String token, GetCredentialHoldersParams parameters);

        [OperationContract]
        [FaultContract(typeof (AccessControlServiceFault))]
        SetCredentialHolderImageResp SetCredentialHolderImage(String token, SetCredentialHolderImageParams parameters);

        [OperationContract]
        [FaultContract(typeof (AccessControlServiceFault))]
        SearchCredentialHoldersResp SearchCredentialHolders(String token, SearchCredentialHoldersParams parameters);


        /// <summary>
        /// GetStates and ExecuteCommand carry a token like every other operation here, so reading
        /// states and running commands both identify the user per call.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(AccessControlServiceFault))]
        GetStatesResp GetStates(String token, GetStatesParams parameters);

        [OperationContract]
        [FaultContract(typeof(AccessControlServiceFault))]
        ExecuteCommandResp ExecuteCommand(String token, ExecuteCommandParams parameters);


        [OperationContract]
        [FaultContract(typeof (AccessControlServiceFault))]
        GetGlobalSettingsResp GetGlobalSettings(String token, GetGlobalSettingsParams parameters);

        [OperationContract]
        [FaultContract(typeof (AccessControlServiceFault))]
        SetGlobalSettingsResp SetGlobalSettings(String token, SetGlobalSettingsParams parameters);

        [OperationContract]
        [FaultContract(typeof (AccessControlServiceFault))]
        GetUserDefinedCategoriesResp GetUserDefinedCategories(String token, GetUserDefinedCategoriesParams parameters);

        [OperationContract]
        [FaultContract(typeof (AccessControlServiceFault))]
        SetUserDefinedCategoriesResp SetUserDefinedCategories(String token, SetUserDefinedCategoriesParams parameters);

        /// <summary>
        /// Even credential validation takes a token on this contract, in addition to whatever
        /// ValidateUserCredentialsParams holds.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof (AccessControlServiceFault))]
        ValidateUserCredentialsResp ValidateUserCredentials(String token, ValidateUserCredentialsParams parameters);

        /// <summary>
        /// Callback and state must stay the last two Begin parameters for WCF's asynchronous
        /// pattern; the token and parameters come before them.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof (AccessControlServiceFault))]
        IAsyncResult BeginGetAccessControlEvents(String token, GetAccessControlEventsParams parameters, AsyncCallback callback, object asyncState);
        /// <summary>
        /// End receives only the IAsyncResult, not the token: anything the operation needs from the
        /// token must be captured during Begin and reached through the result.
        /// </summary>
        GetAccessControlEventsResp EndGetAccessControlEvents(IAsyncResult result);

        /// <summary>
        /// Same pairing as GetAccessControlEvents, with the token again first and its own parameter
        /// and response types.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(AccessControlServiceFault))]
        IAsyncResult BeginGetAccessControlEventsWithDowntimes(String token, GetAccessControlEventsWithDowntimesParams parameters, AsyncCallback callback, object asyncState);
        GetAccessControlEventsWithDowntimesResp EndGetAccessControlEventsWithDowntimes(IAsyncResult result);

        /// <summary>
        /// Each page request must carry the token and a complete page description, since no session
        /// remembers either between calls.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof (AccessControlServiceFault))]
        IAsyncResult BeginGetAccessControlEventPage(String token, GetAccessControlEventPageParams parameters, AsyncCallback callback, object asyncState);
        GetAccessControlEventPageResp EndGetAccessControlEventPage(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(AccessControlServiceFault))]
        IAsyncResult BeginGetAccessControlEventPageWithDowntimes(String token, GetAccessControlEventPageWithDowntimesParams parameters, AsyncCallback callback, object asyncState);
        /// <summary>
        /// Like every End method here, it has no OperationContract; WCF matches it to
        /// BeginGetAccessControlEventPageWithDowntimes by name, so renaming one breaks the pair.
        /// </summary>
        GetAccessControlEventPageWithDowntimesResp EndGetAccessControlEventPageWithDowntimes(IAsyncResult result);

        /// <summary>
        /// Counting events is asynchronous as well; the count arrives only through
        /// EndGetAccessControlEventCount.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof (AccessControlServiceFault))]
        IAsyncResult BeginGetAccessControlEventCount(String token, GetAccessControlEventCountParams parameters, AsyncCallback callback, object asyncState);
        GetAccessControlEventCountResp EndGetAccessControlEventCount(IAsyncResult result);

        /// <summary>
        /// Downtimes on their own are returned synchronously, with the token first like the other
        /// synchronous operations.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(AccessControlServiceFault))]
        GetDowntimesResp GetDowntimes(String token, GetDowntimesParams parameters);
    }
}
