/*
 * Abstract base for access-control clients whose service calls run through a pool of
 * `ICommunicationObject` clients. The constructor records the server id, event server version and
 * endpoint. It then builds a `ClientPool<T>` that uses `CreateClient` as its factory and gets a
 * retry count of 2. The protected helpers send a delegate through that pool and turn
 * `FaultException<AccessControlServiceFault>` into the exception built by
 * `AccessControlFaultExceptionHandler`. Subclasses supply `CreateClient` and the abstract
 * operations. `Dispose` releases the pool.
 */
using System;
using System.CodeDom.Compiler;
using System.Threading.Tasks;
using System.ServiceModel;

using VideoOS.EventServer.Communication.AccessControl.Client;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform;

namespace VideoOS.EventServer.Communication.AccessControl
{
    public abstract class AbstractAccessControlClient<T> : AccessControlClient, IDisposable
        where T : class, ICommunicationObject
    {
        /// <summary>
        /// Handed to the pool once, in the constructor; the overload that takes `retryCount` lets a
        /// single call pass a different count instead.
        /// </summary>
        private const int DefaultRetryCount = 2;

        /// <summary>
        /// Created once per instance in the constructor and owned by it; only `Dispose(true)`
        /// disposes it.
        /// </summary>
        private readonly ClientPool<T> _clientPool;

        /// <summary>
        /// The three properties are assigned before the pool is built, so a `CreateClient` override
        /// can already read `ServerId`, `Uri` and `EventServerVersion` whenever the pool calls it.
        /// </summary>
        protected AbstractAccessControlClient(ServerId serverId, Version eventServerVersion, Uri uri)
        {
            ServerId = serverId;
            EventServerVersion = eventServerVersion;
            Uri = uri;
            _clientPool = new ClientPool<T>(CreateClient, DefaultRetryCount);
        }

        protected VideoOS.Platform.ServerId ServerId { get; private set; }
        protected Uri Uri { get; private set; }
        protected Version EventServerVersion { get; private set; }

        /// <summary>
        /// Only `FaultException&lt;AccessControlServiceFault&gt;` is translated; any other
        /// exception from the pool or the delegate passes through unchanged.
        /// `ConfigureAwait(false)` keeps the continuation off the caller's synchronization context.
        /// </summary>
        protected async Task CallWithExceptionHandlingAsync(Func<T, Task> method)
        {
            try
            {
                await _clientPool.CallWithRetryAsync(method).ConfigureAwait(false);
            }
            catch (FaultException<AccessControlServiceFault> communicationEx)
            {
                // The handler returns an exception rather than throwing it, so the `throw` here is
                // what raises it to the caller.
                throw AccessControlFaultExceptionHandler.HandleException(communicationEx);
            }
        }

        /// <summary>
        /// Same handling as `CallWithExceptionHandlingAsync`, but this overload passes `retryCount`
        /// to the pool for this call instead of relying on what the pool got at construction.
        /// </summary>
        protected async Task CallWithExceptionHandling(Func<T, Task> method, int retryCount)
        {
            try
            {
                await _clientPool.CallWithRetryAsync(method, retryCount).ConfigureAwait(false);
            }
            catch (FaultException<AccessControlServiceFault> communicationEx)
            {
                throw AccessControlFaultExceptionHandler.HandleException(communicationEx);
            }
        }

        /// <summary>
        /// Returns the delegate's result as it comes back from the pool. `TRet` must be a reference
        /// type, and faults are translated as in the other helpers.
        /// </summary>
        protected async Task<TRet> CallWithExceptionHandling<TRet>(Func<T, Task<TRet>> method) where TRet : class
        {
            try
            {
                return await _clientPool.CallWithRetryAsync<TRet>(method).ConfigureAwait(false);
            }
            catch (FaultException<AccessControlServiceFault> communicationEx)
            {
                throw AccessControlFaultExceptionHandler.HandleException(communicationEx);
            }
        }

        /// <summary>
        /// The pool's factory for new clients. `T` must be a reference type that implements
        /// `ICommunicationObject`.
        /// </summary>
        protected abstract T CreateClient();
        #region IDisposable members
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// When `disposing` is false nothing is released, because the pool is a managed object that
        /// only the `Dispose()` path should touch.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _clientPool.Dispose();
            }
        }
        
        /// <summary>
        /// Thin wrapper over `EndpointIdentity.CreateSpnIdentity` that gives subclasses an
        /// SPN-based identity for the given name.
        /// </summary>
        protected EndpointIdentity CreateSpnIdentity(string spnName)
        {
            return EndpointIdentity.CreateSpnIdentity(spnName);
        }
        #endregion

        /// <summary>
        /// Each operation maps one params type to its response type. Subclasses must implement all
        /// of them.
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
        public abstract Task<GetAccessControlEventsResp> GetAccessControlEventsAsync(GetAccessControlEventsParams parameters);
        public abstract Task<GetAccessControlEventsWithDowntimesResp> GetAccessControlEventsWithDowntimesAsync(GetAccessControlEventsWithDowntimesParams parameters);
        public abstract Task<GetAccessControlEventPageResp> GetAccessControlEventPageAsync(GetAccessControlEventPageParams parameters);
        public abstract Task<GetAccessControlEventPageWithDowntimesResp> GetAccessControlEventPageWithDowntimesAsync(GetAccessControlEventPageWithDowntimesParams parameters);
        public abstract Task<GetAccessControlEventCountResp> GetAccessControlEventCountAsync(GetAccessControlEventCountParams parameters);
        public abstract Task<GetDowntimesResp> GetDowntimesAsync(GetDowntimesParams parameters);
        public abstract Task<SetAccessControlUnitPositionResp> SetAccessControlUnitPositionAsync(SetAccessControlUnitPositionParams parameters);
    }
}
