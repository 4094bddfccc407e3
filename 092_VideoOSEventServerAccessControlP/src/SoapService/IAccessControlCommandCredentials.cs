/*
 * Declares the WCF service contract through which clients reach the access control plugin:
 * environment queries, system creation and configuration, credential holders, states and commands,
 * global settings and categories, and event retrieval. Each operation takes one parameters message
 * and returns one response message, and each declares AccessControlServiceFault as its typed
 * fault. The contract forbids sessions, so no call can rely on state kept by an earlier call on
 * the same channel. Event queries use the Begin/End asynchronous pattern, which WCF exposes to
 * clients as single operations.
 */
using System;
using System.ServiceModel;
using VideoOS.EventServer.AccessControl.Plugin;
using VideoOS.Platform.AccessControl.Internal.Data;

namespace VideoOS.EventServer.AccessControl.Plugin.SoapService
{
    /// <summary>
    /// IAccessControlCommandCredentials interface definition.
    /// </summary>
    [ServiceContract(Namespace = "http://videoos.net/2/EventServerAccessControlCommandCredentials", Name = "IAccessControlCommandCredentials", SessionMode = SessionMode.NotAllowed)]
    public interface IAccessControlCommandCredentials
    {
        #region Environment services
        /// <summary>
        /// Operations follow one shape: a single Params message in, a Resp message out, and
        /// AccessControlServiceFault declared so a failure reaches the client as a typed fault
        /// instead of a generic one.
        /// </summary>
        [OperationContract]
		[FaultContract(typeof(AccessControlServiceFault))]
		GetAccessControlPluginsResp GetAccessControlPlugins(GetAccessControlPluginsParams parameters);
		/// <summary>
		/// Gets the plugins icons.
		/// </summary>
		/// <param name="parameters">The parameters.</param>
		/// <returns>GetAccessControlPluginIconsResp.</returns>
		[OperationContract]
		[FaultContract(typeof(AccessControlServiceFault))]
		GetAccessControlPluginIconsResp GetAccessControlPluginIcons(GetAccessControlPluginIconsParams parameters);

		/// <summary>
		/// Categories have their own operation, separate from the plugin list and icons, each with
		/// its own Params and Resp pair.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(AccessControlServiceFault))]
		GetAccessControlPluginCategoriesResp GetAccessControlPluginCategories(GetAccessControlPluginCategoriesParams parameters);
		#endregion

		#region System/Plugin services
		/// <summary>
		/// Each operation in this group takes its inputs only through its Params object, so adding
		/// a field there leaves the operation signature unchanged.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(AccessControlServiceFault))]
		GetAccessControlSystemsResp GetAccessControlSystems(GetAccessControlSystemsParams parameters);

		/// <summary>
		/// Validation is a separate operation from CreateAccessControlSystem, so properties can be
		/// checked without creating a system.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(AccessControlServiceFault))]
		ValidateAccessControlSystemPropertiesResp ValidateAccessControlSystemProperties(ValidateAccessControlSystemPropertiesParams parameters);

		[OperationContract]
		[FaultContract(typeof(AccessControlServiceFault))]
		CreateAccessControlSystemResp CreateAccessControlSystem(CreateAccessControlSystemParams parameters);

		[OperationContract]
		[FaultContract(typeof(AccessControlServiceFault))]
		DeleteAccessControlSystemResp DeleteAccessControlSystem(DeleteAccessControlSystemParams parameters);

		[OperationContract]
		[FaultContract(typeof(AccessControlServiceFault))]
		GetAccessControlSystemConfigurationResp GetAccessControlSystemConfiguration(GetAccessControlSystemConfigurationParams parameters);

		[OperationContract]
		[FaultContract(typeof(AccessControlServiceFault))]
		SetAccessControlSystemConfigurationResp SetAccessControlSystemConfiguration(SetAccessControlSystemConfigurationParams parameters);

		/// <summary>
		/// Start and Cancel form a pair around a configuration fetch; because the contract has no
		/// session, whatever links a cancel to its start must travel in the Params messages.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(AccessControlServiceFault))]
		StartFetchAccessControlSystemConfigurationResp StartFetchAccessControlSystemConfiguration(StartFetchAccessControlSystemConfigurationParams parameters);

		[OperationContract]
		[FaultContract(typeof(AccessControlServiceFault))]
		CancelFetchAccessControlSystemConfigurationResp CancelFetchAccessControlSystemConfiguration(CancelFetchAccessControlSystemConfigurationParams parameters);

		/// <summary>
		/// Credential holders are reached through three separate synchronous operations: retrieval,
		/// setting an image and search.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(AccessControlServiceFault))]
		GetCredentialHoldersResp GetCredentialHolders(GetCredentialHoldersParams parameters);

		[OperationContract]
		[FaultContract(typeof(AccessControlServiceFault))]
		SetCredentialHolderImageResp SetCredentialHolderImage(SetCredentialHolderImageParams parameters);

		[OperationContract]
		[FaultContract(typeof(AccessControlServiceFault))]
		SearchCredentialHoldersResp SearchCredentialHolders(SearchCredentialHoldersParams parameters);

		/// <summary>
		/// States and command execution are synchronous here, unlike the event queries below that
		/// use the Begin/End pattern.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(AccessControlServiceFault))]
		GetStatesResp GetStates(GetStatesParams parameters);

		[OperationContract]
		[FaultContract(typeof(AccessControlServiceFault))]
		ExecuteCommandResp ExecuteCommand(ExecuteCommandParams parameters);
		#endregion


		#region body services
		/// <summary>
		/// Global settings and, below, user-defined categories each come as a Get/Set pair of
		/// synchronous operations.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(AccessControlServiceFault))]
		GetGlobalSettingsResp GetGlobalSettings(GetGlobalSettingsParams parameters);

		[OperationContract]
		[FaultContract(typeof(AccessControlServiceFault))]
		SetGlobalSettingsResp SetGlobalSettings(SetGlobalSettingsParams parameters);

		[OperationContract]
		[FaultContract(typeof(AccessControlServiceFault))]
		GetUserDefinedCategoriesResp GetUserDefinedCategories(GetUserDefinedCategoriesParams parameters);

		[OperationContract]
		[FaultContract(typeof(AccessControlServiceFault))]
		SetUserDefinedCategoriesResp SetUserDefinedCategories(SetUserDefinedCategoriesParams parameters);
		#endregion

		#region Access control event services
		/// <summary>
		/// AsyncPattern = true makes WCF treat this Begin method and the End method below as one
		/// operation named GetAccessControlEvents; the Begin method carries the OperationContract
		/// and fault attributes, the End method carries none.
		/// </summary>
		[OperationContract(AsyncPattern = true)]
		[FaultContract(typeof(AccessControlServiceFault))]               
		IAsyncResult BeginGetAccessControlEvents(GetAccessControlEventsParams parameters, AsyncCallback callback, object asyncState);
		/// <summary>
		/// Takes the IAsyncResult returned by the matching Begin call and yields the response; WCF
		/// pairs it with the Begin method by name, so renaming one side without the other breaks
		/// the operation.
		/// </summary>
		GetAccessControlEventsResp EndGetAccessControlEvents(IAsyncResult result);

        /// <summary>
        /// The WithDowntimes variant repeats the same Begin/End pairing with its own Params and
        /// Resp types.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(AccessControlServiceFault))]
        IAsyncResult BeginGetAccessControlEventsWithDowntimes(GetAccessControlEventsWithDowntimesParams parameters, AsyncCallback callback, object asyncState);
        GetAccessControlEventsWithDowntimesResp EndGetAccessControlEventsWithDowntimes(IAsyncResult result);

        /// <summary>
        /// Paged event retrieval uses the same pattern with page-specific messages, in plain and
        /// WithDowntimes forms.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(AccessControlServiceFault))]
        IAsyncResult BeginGetAccessControlEventPage(GetAccessControlEventPageParams parameters, AsyncCallback callback, object asyncState);
        GetAccessControlEventPageResp EndGetAccessControlEventPage(IAsyncResult result);

        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(AccessControlServiceFault))]
        IAsyncResult BeginGetAccessControlEventPageWithDowntimes(GetAccessControlEventPageWithDowntimesParams parameters, AsyncCallback callback, object asyncState);
        GetAccessControlEventPageWithDowntimesResp EndGetAccessControlEventPageWithDowntimes(IAsyncResult result);

        /// <summary>
        /// The event count also goes through a Begin/End pair, while GetDowntimes below is an
        /// ordinary synchronous operation.
        /// </summary>
        [OperationContract(AsyncPattern = true)]
        [FaultContract(typeof(AccessControlServiceFault))]
        IAsyncResult BeginGetAccessControlEventCount(GetAccessControlEventCountParams parameters, AsyncCallback callback, object asyncState);
        GetAccessControlEventCountResp EndGetAccessControlEventCount(IAsyncResult result);

        [OperationContract]
        [FaultContract(typeof(AccessControlServiceFault))]
        GetDowntimesResp GetDowntimes(GetDowntimesParams parameters);

        /// <summary>
        /// Sits in the event region but is an ordinary synchronous operation.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(AccessControlServiceFault))]
        SetAccessControlUnitPositionResp SetAccessControlUnitPosition(SetAccessControlUnitPositionParams parameters);        
        #endregion

        /// <summary>
        /// Lies outside every region yet is exposed the same way, with its own Params, Resp and
        /// fault contract.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(AccessControlServiceFault))]
        ValidateUserCredentialsResp ValidateUserCredentials(ValidateUserCredentialsParams parameters);
    }
}
