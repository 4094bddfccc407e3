/*
 * Defines an abstract base class for clients of an access control service reached through a WCF
 * ClientBase channel. It declares one abstract async request/response method per operation, which
 * concrete subclasses must implement. It also supplies three protected helpers that run a channel
 * call through the base class's CallWithRetryAsync. Each helper rethrows access control service
 * faults as the exception built by AccessControlFaultExceptionHandler. The define keeps the
 * SuppressMessage attribute below in the build, because that attribute is conditional on the
 * CODE_ANALYSIS symbol.
 */
#define CODE_ANALYSIS

using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using VideoOS.EventServer.Communication.AccessControl;
using VideoOS.EventServer.Communication.AccessControl.Client;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.Data;

namespace VideoOS.EventServer.Communication.AccessControl
{
    /// <summary>
    /// Base abstract class for every access control communication implementation which provides exception handling, url checking for wcf binding from ServerId
    /// </summary>
    /// <typeparam name="T">Communcation channel for communicator</typeparam>
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
    public abstract class AbstractAccessControlClient<T, TChannel> : AsyncAbstractClient<T, TChannel>, AccessControlClient, IDisposable
        where T : System.ServiceModel.ClientBase<TChannel>
        where TChannel : class
    {
        /// <summary>
        /// Every operation takes a parameters object and returns a matching response type.
        /// Subclasses decide how each call reaches the channel. Routing a call through the
        /// protected helpers at the end of the class turns access control faults into ordinary
        /// exceptions.
        /// </summary>
        public abstract Task<GetAccessControlPluginsResp> GetAccessControlPluginsAsync(GetAccessControlPluginsParams parameters);
        public abstract Task<GetAccessControlPluginIconsResp> GetAccessControlPluginIconsAsync(GetAccessControlPluginIconsParams parameters);
        public abstract Task<GetAccessControlPluginCategoriesResp> GetAccessControlPluginCategoriesAsync(GetAccessControlPluginCategoriesParams parameters);
        public abstract Task<GetAccessControlSystemsResp> GetAccessControlSystemsAsync(GetAccessControlSystemsParams parameters);
        public abstract Task<ValidateAccessControlSystemPropertiesResp> ValidateAccessControlSystemPropertiesAsync(ValidateAccessControlSystemPropertiesParams parameters);
        public abstract Task<CreateAccessControlSystemResp> CreateAccessControlSystemAsync(CreateAccessControlSystemParams parameters);
        public abstract Task<DeleteAccessControlSystemResp> DeleteAccessControlSystemAsync(DeleteAccessControlSystemParams parameters);
        public abstract Task<GetAccessControlSystemConfigurationResp> GetAccessControlSystemConfigurationAsync(GetAccessControlSystemConfigurationParams parameters);
        public abstract Task<SetAccessControlSystemConfigurationResp> SetAccessControlSystemConfigurationAsync(SetAccessControlSystemConfigurationParams parameters);
        public abstract Task<StartFetchAccessControlSystemConfigurationResp> StartFetchAccessControlSystemConfigurationAsync(StartFetchAccessControlSystemConfigurationParams parameters);
        public abstract Task<CancelFetchAccessControlSystemConfigurationResp> CancelFetchAccessControlSystemConfigurationAsync(CancelFetchAccessControlSystemConfigurationParams parameters);
        public abstract Task<GetCredentialHoldersResp> GetCredentialHoldersAsync(GetCredentialHoldersParams parameters);
        public abstract Task<SetCredentialHolderImageResp> SetCredentialHolderImageAsync(SetCredentialHolderImageParams parameters);
        public abstract Task<SearchCredentialHoldersResp> SearchCredentialHoldersAsync(SearchCredentialHoldersParams parameters);
        public abstract Task<GetStatesResp> GetStatesAsync(GetStatesParams parameters);
        public abstract Task<ExecuteCommandResp> ExecuteCommandAsync(ExecuteCommandParams parameters);
        public abstract Task<GetGlobalSettingsResp> GetGlobalSettingsAsync(GetGlobalSettingsParams parameters);
        public abstract Task<SetGlobalSettingsResp> SetGlobalSettingsAsync(SetGlobalSettingsParams parameters);
        public abstract Task<GetUserDefinedCategoriesResp> GetUserDefinedCategoriesAsync(GetUserDefinedCategoriesParams parameters);
        public abstract Task<SetUserDefinedCategoriesResp> SetUserDefinedCategoriesAsync(SetUserDefinedCategoriesParams parameters);
        public abstract Task<ValidateUserCredentialsResp> ValidateUserCredentialsAsync(ValidateUserCredentialsParams parameters);
        /// <summary>
        /// The event query methods name their types in full. This fixes that they come from the
        /// Client namespace rather than from the other imported data namespace.
        /// </summary>
        public abstract Task<VideoOS.EventServer.Communication.AccessControl.Client.GetAccessControlEventsResp> GetAccessControlEventsAsync(VideoOS.EventServer.Communication.AccessControl.Client.GetAccessControlEventsParams parameters);
        public abstract Task<VideoOS.EventServer.Communication.AccessControl.Client.GetAccessControlEventsWithDowntimesResp> GetAccessControlEventsWithDowntimesAsync(VideoOS.EventServer.Communication.AccessControl.Client.GetAccessControlEventsWithDowntimesParams parameters);
        public abstract Task<VideoOS.EventServer.Communication.AccessControl.Client.GetAccessControlEventPageResp> GetAccessControlEventPageAsync(VideoOS.EventServer.Communication.AccessControl.Client.GetAccessControlEventPageParams parameters);
        public abstract Task<VideoOS.EventServer.Communication.AccessControl.Client.GetAccessControlEventPageWithDowntimesResp> GetAccessControlEventPageWithDowntimesAsync(VideoOS.EventServer.Communication.AccessControl.Client.GetAccessControlEventPageWithDowntimesParams parameters);
        public abstract Task<VideoOS.EventServer.Communication.AccessControl.Client.GetAccessControlEventCountResp> GetAccessControlEventCountAsync(VideoOS.EventServer.Communication.AccessControl.Client.GetAccessControlEventCountParams parameters);
        /// <summary>
        /// The downtime and unit position operations take their parameter and response types from
        /// the Platform internal data namespace instead.
        /// </summary>
        public abstract Task<VideoOS.Platform.AccessControl.Internal.Data.GetDowntimesResp> GetDowntimesAsync(VideoOS.Platform.AccessControl.Internal.Data.GetDowntimesParams parameters);
        public abstract Task<VideoOS.Platform.AccessControl.Internal.Data.SetAccessControlUnitPositionResp> SetAccessControlUnitPositionAsync(VideoOS.Platform.AccessControl.Internal.Data.SetAccessControlUnitPositionParams parameters);

        /// <summary>
        /// Creates a new instance of AbstractAccessControlClient
        /// </summary>
        /// <param name="serverId">The ServerId</param>
        /// <param name="eventServerVersion">The event server version</param>
        /// <param name="uri">the AccessControl uri</param>
        protected AbstractAccessControlClient(ServerId serverId, Version eventServerVersion, Uri uri) : base(serverId, eventServerVersion, uri) { }

        /// <summary>
        /// Call WCF method and catch specific Access Control exceptions and convert them back for standard exception to be thrown
        /// </summary>
        protected async Task CallWithExceptionHandlingAsync(Func<T, Task> method)
        {
            // Only faults whose detail is AccessControlServiceFault are caught. Other faults,
            // communication errors and any other exceptions from the retry path reach the caller
            // unchanged.
            try
            {
                // Retrying is left entirely to the inherited CallWithRetryAsync, so the catch
                // below sees only the exception that escapes it. ConfigureAwait(false) lets the
                // continuation run without returning to the caller's synchronization context.
                await CallWithRetryAsync(method).ConfigureAwait(false);
            }
            catch (System.ServiceModel.FaultException<AccessControlServiceFault> fe)
            {
                // The method throws whatever HandleException returns. Callers therefore see that
                // converted exception, not the raw FaultException.
                throw AccessControlFaultExceptionHandler.HandleException(fe);
            }
        }

        /// <summary>
        /// Call WCF method and catch specific Access Control exceptions and convert them back for standard exception to be thrown, and retry
        /// </summary>
        /// <param name="method">what method to call</param>
        /// <param name="retryCount">how many times to retry</param>
        protected async Task CallWithExceptionHandling(Func<T, Task> method, int retryCount)
        {
            // This overload has the same fault translation as the one above but lets the caller
            // choose the retry count.
            try
            {
                // retryCount is passed unchanged to the inherited overload, which decides what
                // values such as zero or a negative count mean.
                await CallWithRetryAsync(method, retryCount).ConfigureAwait(false);
            }
            catch (System.ServiceModel.FaultException<AccessControlServiceFault> fe)
            {
                // The fault is translated exactly as in the overload without a retry count, so
                // both overloads surface the same exception types.
                throw AccessControlFaultExceptionHandler.HandleException(fe);
            }
        }

        /// <summary>
        /// Call WCF method and catch specific Access Control exceptions and convert them back for standard exception to be thrown
        /// </summary>
        protected async Task<TRet> CallWithExceptionHandling<TRet>(Func<T, Task<TRet>> method)
            where TRet : class
        {
            // This generic variant is for channel calls that produce a response object. The class
            // constraint on TRet limits it to reference-type results such as the response types
            // declared above.
            try
            {
                // The value from CallWithRetryAsync is returned as is. A null result from the
                // channel call is not checked here and would reach the caller.
                return await CallWithRetryAsync(method).ConfigureAwait(false);
            }
            catch (System.ServiceModel.FaultException<AccessControlServiceFault> fe)
            {
                // If a fault occurs, no value is returned. The converted exception replaces the
                // result, so callers need only one catch path for access control errors.
                throw AccessControlFaultExceptionHandler.HandleException(fe);
            }
        }
    }
}
