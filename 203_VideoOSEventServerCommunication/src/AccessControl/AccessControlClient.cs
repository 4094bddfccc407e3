/*
 * Declares the asynchronous contract for access control operations: plugins and their icons and
 * categories, systems and their configuration, credential holders, states and commands, settings,
 * user credential checks, and event and downtime queries. Every method takes one parameter object
 * and returns a task of a matching response object, so callers await each call and read the result
 * from that response. Most of these types come from VideoOS.Platform.AccessControl.Internal.Data,
 * but the five event query methods use types from the Client namespace nested under this one.
 */
namespace VideoOS.EventServer.Communication.AccessControl
{
    /// <summary>
    /// Because this extends System.IDisposable, whoever holds an instance should release it with
    /// Dispose or a using block once finished calling it.
    /// </summary>
    public interface AccessControlClient : System.IDisposable {
        
        /// <summary>
        /// Every member follows the same shape: a single ...Params argument and a Task of the
        /// paired ...Resp type. Adding an operation means adding both types and one method here,
        /// and every implementing class then has to implement that method too.
        /// </summary>
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlPluginsResp> GetAccessControlPluginsAsync(VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlPluginsParams parameters);
        
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlPluginIconsResp> GetAccessControlPluginIconsAsync(VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlPluginIconsParams parameters);
        
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlPluginCategoriesResp> GetAccessControlPluginCategoriesAsync(VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlPluginCategoriesParams parameters);
        
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlSystemsResp> GetAccessControlSystemsAsync(VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlSystemsParams parameters);
        
        /// <summary>
        /// Validation and creation are separate calls with separate parameter and response types.
        /// Nothing in these signatures links a create call to an earlier validate call, so a caller
        /// that wants its properties checked first has to make this call itself.
        /// </summary>
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.ValidateAccessControlSystemPropertiesResp> ValidateAccessControlSystemPropertiesAsync(VideoOS.Platform.AccessControl.Internal.Data.ValidateAccessControlSystemPropertiesParams parameters);
        
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.CreateAccessControlSystemResp> CreateAccessControlSystemAsync(VideoOS.Platform.AccessControl.Internal.Data.CreateAccessControlSystemParams parameters);
        
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.DeleteAccessControlSystemResp> DeleteAccessControlSystemAsync(VideoOS.Platform.AccessControl.Internal.Data.DeleteAccessControlSystemParams parameters);
        
        /// <summary>
        /// Reading and writing a system's configuration are separate calls, each with its own
        /// parameter and response types.
        /// </summary>
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlSystemConfigurationResp> GetAccessControlSystemConfigurationAsync(VideoOS.Platform.AccessControl.Internal.Data.GetAccessControlSystemConfigurationParams parameters);
        
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.SetAccessControlSystemConfigurationResp> SetAccessControlSystemConfigurationAsync(VideoOS.Platform.AccessControl.Internal.Data.SetAccessControlSystemConfigurationParams parameters);
        
        /// <summary>
        /// Fetching is split into a start call and a matching cancel call below, each with its own
        /// parameter and response types.
        /// </summary>
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.StartFetchAccessControlSystemConfigurationResp> StartFetchAccessControlSystemConfigurationAsync(VideoOS.Platform.AccessControl.Internal.Data.StartFetchAccessControlSystemConfigurationParams parameters);
        
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.CancelFetchAccessControlSystemConfigurationResp> CancelFetchAccessControlSystemConfigurationAsync(VideoOS.Platform.AccessControl.Internal.Data.CancelFetchAccessControlSystemConfigurationParams parameters);
        
        /// <summary>
        /// Credential holders can be listed, given an image, or searched; each of these three calls
        /// has its own parameter type.
        /// </summary>
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.GetCredentialHoldersResp> GetCredentialHoldersAsync(VideoOS.Platform.AccessControl.Internal.Data.GetCredentialHoldersParams parameters);
        
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.SetCredentialHolderImageResp> SetCredentialHolderImageAsync(VideoOS.Platform.AccessControl.Internal.Data.SetCredentialHolderImageParams parameters);
        
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.SearchCredentialHoldersResp> SearchCredentialHoldersAsync(VideoOS.Platform.AccessControl.Internal.Data.SearchCredentialHoldersParams parameters);
        
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.GetStatesResp> GetStatesAsync(VideoOS.Platform.AccessControl.Internal.Data.GetStatesParams parameters);
        
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.ExecuteCommandResp> ExecuteCommandAsync(VideoOS.Platform.AccessControl.Internal.Data.ExecuteCommandParams parameters);
        
        /// <summary>
        /// Global settings and user-defined categories each come as a get and set pair with
        /// separate request and response types.
        /// </summary>
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.GetGlobalSettingsResp> GetGlobalSettingsAsync(VideoOS.Platform.AccessControl.Internal.Data.GetGlobalSettingsParams parameters);
        
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.SetGlobalSettingsResp> SetGlobalSettingsAsync(VideoOS.Platform.AccessControl.Internal.Data.SetGlobalSettingsParams parameters);
        
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.GetUserDefinedCategoriesResp> GetUserDefinedCategoriesAsync(VideoOS.Platform.AccessControl.Internal.Data.GetUserDefinedCategoriesParams parameters);
        
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.SetUserDefinedCategoriesResp> SetUserDefinedCategoriesAsync(VideoOS.Platform.AccessControl.Internal.Data.SetUserDefinedCategoriesParams parameters);
        
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.ValidateUserCredentialsResp> ValidateUserCredentialsAsync(VideoOS.Platform.AccessControl.Internal.Data.ValidateUserCredentialsParams parameters);
        
        /// <summary>
        /// The event queries come in four retrieval forms plus a count: whole result or page, each
        /// with and without downtimes. Choosing the WithDowntimes variant changes both the
        /// parameter type and the response type, not just a flag.
        /// </summary>
        System.Threading.Tasks.Task<VideoOS.EventServer.Communication.AccessControl.Client.GetAccessControlEventsResp> GetAccessControlEventsAsync(VideoOS.EventServer.Communication.AccessControl.Client.GetAccessControlEventsParams parameters);
        
        System.Threading.Tasks.Task<VideoOS.EventServer.Communication.AccessControl.Client.GetAccessControlEventsWithDowntimesResp> GetAccessControlEventsWithDowntimesAsync(VideoOS.EventServer.Communication.AccessControl.Client.GetAccessControlEventsWithDowntimesParams parameters);
        
        System.Threading.Tasks.Task<VideoOS.EventServer.Communication.AccessControl.Client.GetAccessControlEventPageResp> GetAccessControlEventPageAsync(VideoOS.EventServer.Communication.AccessControl.Client.GetAccessControlEventPageParams parameters);
        
        System.Threading.Tasks.Task<VideoOS.EventServer.Communication.AccessControl.Client.GetAccessControlEventPageWithDowntimesResp> GetAccessControlEventPageWithDowntimesAsync(VideoOS.EventServer.Communication.AccessControl.Client.GetAccessControlEventPageWithDowntimesParams parameters);
        
        /// <summary>
        /// The count query has its own request type, separate from the page and full queries.
        /// </summary>
        System.Threading.Tasks.Task<VideoOS.EventServer.Communication.AccessControl.Client.GetAccessControlEventCountResp> GetAccessControlEventCountAsync(VideoOS.EventServer.Communication.AccessControl.Client.GetAccessControlEventCountParams parameters);
        
        /// <summary>
        /// Downtimes on their own use the Platform data types, unlike the event queries above,
        /// which use the Client types.
        /// </summary>
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.GetDowntimesResp> GetDowntimesAsync(VideoOS.Platform.AccessControl.Internal.Data.GetDowntimesParams parameters);

        /// <summary>
        /// Stores the position of an access control unit (its place on the map).
        /// </summary>
        System.Threading.Tasks.Task<VideoOS.Platform.AccessControl.Internal.Data.SetAccessControlUnitPositionResp> SetAccessControlUnitPositionAsync(VideoOS.Platform.AccessControl.Internal.Data.SetAccessControlUnitPositionParams parameters);
    }
}
