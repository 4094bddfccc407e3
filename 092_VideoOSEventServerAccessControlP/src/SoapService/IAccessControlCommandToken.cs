/*
 * Declares the WCF service contract for the Event Server's access control commands, in which every
 * call carries a caller token as its first argument. Each operation takes a token and a parameter
 * object and returns its own response type. Because sessions are disabled, no server state links
 * one call to the next, so the token has to be sent on every request. Most operations are
 * synchronous. The event queries use the Begin/End asynchronous pattern, so the service can serve
 * them without holding a thread for the whole query.
 */
namespace VideoOS.EventServer.AccessControl.Plugin.SoapService;

using System;
using System.ServiceModel;
using VideoOS.Platform.AccessControl.Internal.Data;

#region Service contracts

/// <summary>
/// SessionMode.NotAllowed means WCF rejects bindings that would open a session, so each request
/// stands alone and nothing ties it to earlier calls from the same client. The Name and Namespace
/// values set the contract's identity in the published metadata, so renaming the interface does not
/// change what clients bind to.
/// </summary>
[ServiceContract(Name = "IAccessControlCommandToken", Namespace = "http://videoos.example/2/EventServerAccessControlCommandToken", SessionMode = SessionMode.NotAllowed)]
public interface IAccessControlCommandToken
{
    /// <summary>
    /// The FaultContract lets the service throw FaultException&lt;AccessControlServiceFault&gt; and
    /// have clients receive it as a typed fault. Other exceptions reach clients only as generic
    /// faults. Each operation below declares the same fault type.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(AccessControlServiceFault))]
    GetAccessControlPluginsResp GetAccessControlPlugins(string token, GetAccessControlPluginsParams parameters);

    [OperationContract]
    [FaultContract(typeof(AccessControlServiceFault))]
    GetAccessControlPluginIconsResp GetAccessControlPluginIcons(string token, GetAccessControlPluginIconsParams parameters);

    [OperationContract]
    [FaultContract(typeof(AccessControlServiceFault))]
    GetAccessControlPluginCategoriesResp GetAccessControlPluginCategories(string token, GetAccessControlPluginCategoriesParams parameters);

    [OperationContract]
    [FaultContract(typeof(AccessControlServiceFault))]
    GetAccessControlSystemsResp GetAccessControlSystems(string token, GetAccessControlSystemsParams parameters);

    [OperationContract]
    [FaultContract(typeof(AccessControlServiceFault))]
    ValidateAccessControlSystemPropertiesResp ValidateAccessControlSystemProperties(string token, ValidateAccessControlSystemPropertiesParams parameters);

    [OperationContract]
    [FaultContract(typeof(AccessControlServiceFault))]
    CreateAccessControlSystemResp CreateAccessControlSystem(string token, CreateAccessControlSystemParams parameters);

    [OperationContract]
    [FaultContract(typeof(AccessControlServiceFault))]
    DeleteAccessControlSystemResp DeleteAccessControlSystem(string token, DeleteAccessControlSystemParams parameters);

    [OperationContract]
    [FaultContract(typeof(AccessControlServiceFault))]
    GetAccessControlSystemConfigurationResp GetAccessControlSystemConfiguration(string token, GetAccessControlSystemConfigurationParams parameters);

    [OperationContract]
    [FaultContract(typeof(AccessControlServiceFault))]
    SetAccessControlSystemConfigurationResp SetAccessControlSystemConfiguration(string token, SetAccessControlSystemConfigurationParams parameters);

    /// <summary>
    /// Starting and cancelling a configuration fetch are separate calls on a contract without
    /// sessions. Anything that links a cancel request to the fetch it stops must therefore come
    /// from the token or the parameters.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(AccessControlServiceFault))]
    StartFetchAccessControlSystemConfigurationResp StartFetchAccessControlSystemConfiguration(string token, StartFetchAccessControlSystemConfigurationParams parameters);

    /// <summary>
    /// The cancel operation has its own response type, so a client learns the outcome of the cancel
    /// request from this response.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(AccessControlServiceFault))]
    CancelFetchAccessControlSystemConfigurationResp CancelFetchAccessControlSystemConfiguration(string token, CancelFetchAccessControlSystemConfigurationParams parameters);

    [OperationContract]
    [FaultContract(typeof(AccessControlServiceFault))]
    GetCredentialHoldersResp GetCredentialHolders(string token, GetCredentialHoldersParams parameters);

    [OperationContract]
    [FaultContract(typeof(AccessControlServiceFault))]
    SetCredentialHolderImageResp SetCredentialHolderImage(string token, SetCredentialHolderImageParams parameters);
    
    [OperationContract]
    [FaultContract(typeof(AccessControlServiceFault))]
    SearchCredentialHoldersResp SearchCredentialHolders(string token, SearchCredentialHoldersParams parameters);
    
    [OperationContract]
    [FaultContract(typeof(AccessControlServiceFault))]
    GetStatesResp GetStates(string token, GetStatesParams parameters);

    [OperationContract]
    [FaultContract(typeof(AccessControlServiceFault))]
    ExecuteCommandResp ExecuteCommand(string token, ExecuteCommandParams parameters);

    [OperationContract]
    [FaultContract(typeof(AccessControlServiceFault))]
    GetGlobalSettingsResp GetGlobalSettings(string token, GetGlobalSettingsParams parameters);

    [OperationContract]
    [FaultContract(typeof(AccessControlServiceFault))]
    SetGlobalSettingsResp SetGlobalSettings(string token, SetGlobalSettingsParams parameters);

    [OperationContract]
    [FaultContract(typeof(AccessControlServiceFault))]
    GetUserDefinedCategoriesResp GetUserDefinedCategories(string token, GetUserDefinedCategoriesParams parameters);

    [OperationContract]
    [FaultContract(typeof(AccessControlServiceFault))]
    SetUserDefinedCategoriesResp SetUserDefinedCategories(string token, SetUserDefinedCategoriesParams parameters);
    
    [OperationContract]
    [FaultContract(typeof(AccessControlServiceFault))]
    ValidateUserCredentialsResp ValidateUserCredentials(string token, ValidateUserCredentialsParams parameters);

    /// <summary>
    /// With AsyncPattern = true, WCF exposes this Begin method and its End partner as one operation
    /// named GetAccessControlEvents. Clients therefore see a plain request and response and know
    /// nothing of the asynchronous split on the service side.
    /// </summary>
    [OperationContract(AsyncPattern = true)]
    [FaultContract(typeof(AccessControlServiceFault))]
    IAsyncResult BeginGetAccessControlEvents(string token, GetAccessControlEventsParams parameters, AsyncCallback callback, object asyncState);

    /// <summary>
    /// This End method is matched to its Begin method by name, so it must not carry an
    /// OperationContract attribute. Its return type becomes the operation's reply message, and
    /// renaming either half breaks the pairing.
    /// </summary>
    GetAccessControlEventsResp EndGetAccessControlEvents(IAsyncResult result);

    /// <summary>
    /// The downtime variants of the event queries follow the same Begin/End pairing, each with its
    /// own parameter and response types.
    /// </summary>
    [OperationContract(AsyncPattern = true)]
    [FaultContract(typeof(AccessControlServiceFault))]
    IAsyncResult BeginGetAccessControlEventsWithDowntimes(string token, GetAccessControlEventsWithDowntimesParams parameters, AsyncCallback callback, object asyncState);

    GetAccessControlEventsWithDowntimesResp EndGetAccessControlEventsWithDowntimes(IAsyncResult result);

    /// <summary>
    /// The paged event query is asynchronous like the full query, so a slow page read does not
    /// block a service thread.
    /// </summary>
    [OperationContract(AsyncPattern = true)]
    [FaultContract(typeof(AccessControlServiceFault))]
    IAsyncResult BeginGetAccessControlEventPage(string token, GetAccessControlEventPageParams parameters, AsyncCallback callback, object asyncState);

    GetAccessControlEventPageResp EndGetAccessControlEventPage(IAsyncResult result);

    [OperationContract(AsyncPattern = true)]
    [FaultContract(typeof(AccessControlServiceFault))]
    IAsyncResult BeginGetAccessControlEventPageWithDowntimes(string token, GetAccessControlEventPageWithDowntimesParams parameters, AsyncCallback callback, object asyncState);

    GetAccessControlEventPageWithDowntimesResp EndGetAccessControlEventPageWithDowntimes(IAsyncResult result);

    /// <summary>
    /// The count query is also asynchronous, which suggests counting can cost about as much as
    /// reading the events themselves.
    /// </summary>
    [OperationContract(AsyncPattern = true)]
    [FaultContract(typeof(AccessControlServiceFault))]
    IAsyncResult BeginGetAccessControlEventCount(string token, GetAccessControlEventCountParams parameters, AsyncCallback callback, object asyncState);

    GetAccessControlEventCountResp EndGetAccessControlEventCount(IAsyncResult result);

    /// <summary>
    /// Downtimes are fetched synchronously, unlike the event queries above, even though those
    /// queries can also return downtimes.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(AccessControlServiceFault))]
    GetDowntimesResp GetDowntimes(string token, GetDowntimesParams parameters);

    /// <summary>
    /// Unit positions are set through this contract with the same token and fault handling as every
    /// other call.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof(AccessControlServiceFault))]
    SetAccessControlUnitPositionResp SetAccessControlUnitPosition(string token, SetAccessControlUnitPositionParams parameters);
}
#endregion
