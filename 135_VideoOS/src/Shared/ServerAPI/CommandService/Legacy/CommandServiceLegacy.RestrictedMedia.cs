/*
 * Implements the restricted media and live restricted media operations of the command service on
 * top of the proxy held in _serverService. Each operation comes in two forms. The blocking form
 * returns a wrapped result. The Async form starts the proxy's asynchronous request with the
 * caller's state packed into AsyncStateServer, and the matching ServerService_...Completed handler
 * later passes the outcome through HandleCompletedEvent or HandleCompletedEventWithFailureInfo to
 * FireAsyncResult. Results built here are tagged with a ServerId made from ServerId and
 * ServerCommandServiceUrl, and a null reply becomes an empty collection or a Failed result that
 * lists the requested devices as faults. The API gateway and audit log members at the end return
 * fixed results without contacting a server.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;

using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.Platform;
using VideoOS.RemoteClient.Data.AuditLog;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.Shared.ServerAPI.WCF.Interface;
using VideoOS.Shared.Properties;

namespace VideoOS.Shared.ServerAPI.CommandService.Legacy
{
    using FaultDevice = VideoOS.Common.Proxy.Server.WCF.FaultDevice;
    using WarningDevice = VideoOS.Common.Proxy.Server.WCF.WarningDevice;
    using ICommandService = VideoOS.Shared.ServerAPI.Interface.ICommandService;
    using IAsyncCompletedEventArgs = VideoOS.Shared.ServerAPI.WCF.Interface.IAsyncCompletedEventArgs;

    public abstract partial class CommandServiceLegacy : ICommandService, ICommandServiceCustomSettings
    {
        /// <summary>
        /// Wraps each live restriction returned by the proxy in a RestrictedMediaLive tagged with
        /// this server's ServerId. It serves as the result builder for the asynchronous live
        /// query-all completion. A null input yields an empty read-only collection, so the caller
        /// receives a collection rather than null.
        /// </summary>
        [NotNull]
        private ReadOnlyCollection<RestrictedMediaLive> CreateRestrictedMediaLiveResultCollectionFromApi(
            [CanBeNull] ReadOnlyCollection<IRestrictedMediaLive> apiAllRestrictedMediaLive)
        {
            // The ServerId is built once and shared by every wrapped item, so with three items
            // from the proxy all three carry the same instance.
            var serverId = CreateManagementServerServerId(ServerId, ServerCommandServiceUrl);

            if (apiAllRestrictedMediaLive != null)
            {
                return apiAllRestrictedMediaLive
                    .Select(apiResMediaLive => new RestrictedMediaLive(serverId, apiResMediaLive)).ToList().AsReadOnly();
            }
            // Returns an empty collection rather than null, matching RestrictedMediaQueryAll and
            // RestrictedMediaLiveQueryAll.
            return new List<RestrictedMediaLive>().AsReadOnly();
        }

        /// <summary>
        /// Builds the identity attached to results. Host and port come from the service URL and the
        /// Guid from the caller. The UserContext is copied from the platform configuration's
        /// ServerFQID, so results carry the current configuration's user context. A fresh instance
        /// is made on every call.
        /// </summary>
        [NotNull]
        private static ServerId CreateManagementServerServerId(Guid serverId, Uri serverUrl)
        {
            // Takes DnsSafeHost and Port from the URL. For a URL with host h and explicit port
            // 8080, the id holds h and 8080; with no explicit port, Uri supplies the scheme
            // default, such as 80 for http.
            return new ServerId("XPCO", serverUrl.DnsSafeHost, serverUrl.Port, serverId)
            {
                UserContext = VideoOS.Platform.Configuration.Instance.ServerFQID.ServerId.UserContext
            };
        }

        /// <summary>
        /// Shared completion path for operations whose event args carry failure info. It validates
        /// the response, builds the result from the input and the failure info via createResult,
        /// and delivers it to the caller state that the matching Async method packed into
        /// AsyncStateServer. An exception from validation or from createResult is converted by
        /// HandleException and delivered through FireAsyncResult instead of being thrown on the
        /// completion thread.
        /// </summary>
        private void HandleCompletedEventWithFailureInfo<TReturn, TInput, TFailureInfo>(TInput input, Func<TInput, TFailureInfo, TReturn> createResult, IAsyncCompletedEventArgs asyncCompletedEventArgs, TFailureInfo failureInfo)
        {
            // Someone else has aborted the whole mess, thus, don't fire an event (no one is listening anyway).
            if (!_isloggedIn)
                return;

            // UserState is the AsyncStateServer created by the Async method that started this
            // request; its AsyncStateCaller is the asyncState object the original caller passed
            // in.
            var state = asyncCompletedEventArgs.UserState as AsyncStateServer;
            try
            {
                // Validation runs first, so a response rejected here goes to the catch and
                // createResult is never called for it.
                ValidateAsyncResponse(asyncCompletedEventArgs);
                // createResult is the FromApi builder chosen by the completion handler that called
                // this method.
                var returnValue = createResult(input, failureInfo);
                FireAsyncResult(returnValue, state.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                // HandleException returns the exception to report, which is passed to
                // FireAsyncResult as the result value. The caller therefore receives either a
                // result or an exception object through the same callback.
                var exception = HandleException(ex);
                FireAsyncResult(exception, state.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Same flow as HandleCompletedEventWithFailureInfo for completions without failure info,
        /// used by the two query-all handlers; createResult receives only the proxy's result.
        /// </summary>
        private void HandleCompletedEvent<TResult, TInput>(TInput input, Func<TInput, TResult> createResult, IAsyncCompletedEventArgs asyncCompletedEventArgs)
        {
            // Someone else has aborted the whole mess, thus, don't fire an event (no one is listening anyway).
            if (!_isloggedIn)
                return;

            var state = asyncCompletedEventArgs.UserState as AsyncStateServer;
            try
            {
                ValidateAsyncResponse(asyncCompletedEventArgs);
                // For the live query-all, the builder turns a null proxy result into an empty
                // collection.
                var returnValue = createResult(input);
                FireAsyncResult(returnValue, state.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                var exception = HandleException(ex);
                FireAsyncResult(exception, state.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Builds the Failed result used when the proxy answers a create, update, delete or
        /// live-mode exit with null. Each device id becomes a fault device with the unknown-error
        /// code and the RestrictedMediaFailedDeviceError resource message. The restricted media
        /// holds only the given id, and the warning list is empty. With two device ids the result
        /// lists two fault devices in the same order; with the empty array from
        /// RestrictedMediaDelete it lists none.
        /// </summary>
        [NotNull]
        private static RestrictedMediaResult CreateRestrictedMediaResultForFailure(
            [NotNull] ServerId serverId,
            [NotNull] Guid restrictedMediaId,
            [NotNull] Guid[] deviceIds)
        {
            // ToArray materializes the projection so the proxy result holds a fixed array rather
            // than a deferred query.
            var faultDevices = deviceIds.Select(deviceId =>
                new FaultDevice
                {
                    DeviceId = deviceId,
                    ErrorCode = VideoOS.Shared.ServerAPI.FaultDevice.ErrorCodeUnknownError,
                    Message = Resources.RestrictedMediaFailedDeviceError
                }).ToArray();

            // Only the Id is set; header, description and times keep their defaults because no
            // server data exists for this failure.
            var restrictedMedia = new Common.Proxy.Server.WCF.RestrictedMedia { Id = restrictedMediaId };
            // The proxy type is built first so the public RestrictedMediaResult wrapper goes
            // through the same constructor as a real server reply.
            var result = new Common.Proxy.Server.WCF.RestrictedMediaResult
            {
                Status = RestrictedMediaResultStatus.Failed,
                FaultDevices = faultDevices,
                RestrictedMedia = restrictedMedia,
                WarningDevices = Array.Empty<WarningDevice>()
            };

            return new RestrictedMediaResult(serverId, result);
        }

        /// <summary>
        /// Live counterpart of CreateRestrictedMediaResultForFailure, used when live-mode enter,
        /// update or delete returns null. It records one unknown-error fault per device id, no
        /// restricted media entries and no warnings. Passing four device ids gives four fault
        /// devices and an empty RestrictedMedia array.
        /// </summary>
        [NotNull]
        private static RestrictedMediaLiveResult CreateRestrictedMediaLiveResultForFailure(
            [NotNull] ServerId serverId,
            [NotNull] Guid[] deviceIds)
        {
            var faultDevices = deviceIds.Select(deviceId => new FaultDevice
            {
                DeviceId = deviceId,
                ErrorCode = VideoOS.Shared.ServerAPI.FaultDevice.ErrorCodeUnknownError,
                Message = Resources.RestrictedMediaFailedDeviceError
            }).ToArray();

            // RestrictedMedia is set to an empty array rather than left null.
            var result = new Common.Proxy.Server.WCF.RestrictedMediaLiveResult
            {
                Status = RestrictedMediaResultStatus.Failed,
                FaultDevices = faultDevices,
                RestrictedMedia = Array.Empty<Common.Proxy.Server.WCF.RestrictedMediaLive>(),
                WarningDevices = Array.Empty<WarningDevice>()
            };

            return new RestrictedMediaLiveResult(serverId, result);
        }

        /// <summary>
        /// Starts a create on the proxy and returns at once. The outcome arrives later through
        /// ServerService_RestrictedMediaCreateCompleted and FireAsyncResult, with asyncState as the
        /// caller state. Throws InvalidOperationException if _serverService is unset.
        /// </summary>
        public void AsyncRestrictedMediaCreate(Guid restrictedMediaId, Guid[] deviceIds, string header, string description, DateTime timeStart, DateTime timeEnd, object asyncState)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");

            try
            {
                // Packing asyncState together with _serverService into AsyncStateServer is what
                // lets the completion handler recover the caller's state from UserState.
                _serverService.RestrictedMediaCreateAsync(restrictedMediaId, deviceIds, header, description, timeStart, timeEnd, new AsyncStateServer(_serverService, asyncState));
            }
            catch (Exception ex)
            {
                // A failure while starting the request is converted by HandleException and thrown
                // synchronously to the caller.
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Blocking create that always returns a result object. A server reply is wrapped with this
        /// server's ServerId, and a null reply becomes a Failed result listing every requested
        /// device as a fault. Any exception, including one raised while building the result, is
        /// converted by HandleException and rethrown.
        /// </summary>
        [NotNull]
        public RestrictedMediaResult RestrictedMediaCreate(
            Guid restrictedMediaId,
            Guid[] devices,
            string header,
            string description,
            DateTime timeStart,
            DateTime timeEnd)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");

            try
            {
                var apiResMediaResult = _serverService.RestrictedMediaCreate(restrictedMediaId, devices, header, description, timeStart, timeEnd);
                var serverId = CreateManagementServerServerId(ServerId, ServerCommandServiceUrl);
                return apiResMediaResult == null
                    ? CreateRestrictedMediaResultForFailure(serverId, restrictedMediaId, devices)
                    : new RestrictedMediaResult(serverId, apiResMediaResult);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Routes the create completion through the failure-info path, handing e.Result and
        /// e.FailureInfo to CreateRestrictedMediaResultFromApi.
        /// </summary>
        private void ServerService_RestrictedMediaCreateCompleted(object sender, IRestrictedMediaCreateCompletedEventArgs e)
        {
            HandleCompletedEventWithFailureInfo(
                e.Result,
                CreateRestrictedMediaResultFromApi,
                e,
                e.FailureInfo);
        }

        /// <summary>
        /// Starts a query for all restricted media; results arrive through
        /// ServerService_RestrictedMediaQueryAllCompleted.
        /// </summary>
        public void AsyncRestrictedMediaQueryAll(object asyncState)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");

            try
            {
                _serverService.RestrictedMediaQueryAllAsync(new AsyncStateServer(_serverService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Blocking query for all restricted media, with every item wrapped using the same
        /// ServerId. A null reply gives an empty read-only collection. Unlike
        /// RestrictedMediaCreate, exceptions from the proxy call propagate here without passing
        /// through HandleException.
        /// </summary>
        public ReadOnlyCollection<RestrictedMedia> RestrictedMediaQueryAll()
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");

            var apiRestrictedMedia = _serverService.RestrictedMediaQueryAll();
            var serverId = CreateManagementServerServerId(ServerId, ServerCommandServiceUrl);

            if (apiRestrictedMedia != null)
            {
                return apiRestrictedMedia.Select(restrictedMedia => new RestrictedMedia(serverId, restrictedMedia)).ToList().AsReadOnly();
            }
            return new List<RestrictedMedia>().AsReadOnly();
        }

        /// <summary>
        /// Uses the path without failure info because these event args provide only a result.
        /// </summary>
        private void ServerService_RestrictedMediaQueryAllCompleted(object sender, IRestrictedMediaQueryAllCompletedEventArgs e)
        {
            HandleCompletedEvent(
                e.Result,
                CreateRestrictedMediaResultCollectionFromApi,
                e);
        }

        /// <summary>
        /// Starts an update that adds and removes devices in one request; completion goes to
        /// ServerService_RestrictedMediaUpdateCompleted.
        /// </summary>
        public void AsyncRestrictedMediaUpdate(
            Guid restrictedMediaId,
            Guid[] devicesToAdd,
            Guid[] devicesToRemove,
            string header,
            string description,
            DateTime timeStart,
            DateTime timeEnd,
            object asyncState)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");

            try
            {
                _serverService.RestrictedMediaUpdateAsync(restrictedMediaId, devicesToAdd, devicesToRemove, header, description, timeStart, timeEnd, new AsyncStateServer(_serverService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Blocking update. A server reply is wrapped as returned, while a null reply becomes a
        /// Failed result whose fault devices combine the add and remove lists. Exceptions from the
        /// proxy propagate without HandleException.
        /// </summary>
        public RestrictedMediaResult RestrictedMediaUpdate(
            Guid restrictedMediaId,
            Guid[] devicesToAdd,
            Guid[] devicesToRemove,
            string header,
            string description,
            DateTime timeStart,
            DateTime timeEnd)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");

            var apiResMediaResult = _serverService.RestrictedMediaUpdate(restrictedMediaId, devicesToAdd, devicesToRemove, header, description, timeStart, timeEnd);
            var serverId = CreateManagementServerServerId(ServerId, ServerCommandServiceUrl);
            // The failure result lists the added devices followed by the removed ones. With 2 to
            // add and 1 to remove, it holds 3 fault devices in that order. A null array is
            // treated as an empty one.
            var devices = (devicesToAdd ?? new Guid[0]).ToList();
            devices.AddRange(devicesToRemove ?? new Guid[0]);

            return apiResMediaResult != null ? new RestrictedMediaResult(serverId, apiResMediaResult) 
                : CreateRestrictedMediaResultForFailure(serverId, restrictedMediaId, devices.ToArray());
        }

        /// <summary>
        /// Update completion, handled like create: e.Result and e.FailureInfo go to
        /// CreateRestrictedMediaResultFromApi.
        /// </summary>
        private void ServerService_RestrictedMediaUpdateCompleted(object sender, IRestrictedMediaUpdateCompletedEventArgs e)
        {
            HandleCompletedEventWithFailureInfo(
                e.Result,
                CreateRestrictedMediaResultFromApi,
                e,
                e.FailureInfo);
        }

        /// <summary>
        /// Starts deleting one restricted media by id; completion goes to
        /// ServerService_RestrictedMediaDeleteCompleted.
        /// </summary>
        public void AsyncRestrictedMediaDelete(Guid restrictedMediaId, object asyncState)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");

            try
            {
                _serverService.RestrictedMediaDeleteAsync(restrictedMediaId, new AsyncStateServer(_serverService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Blocking delete by id. Exceptions from the proxy propagate without HandleException.
        /// </summary>
        public RestrictedMediaResult RestrictedMediaDelete(Guid restrictedMediaId)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");

            var apiResMediaResult = _serverService.RestrictedMediaDelete(restrictedMediaId);
            var serverId = CreateManagementServerServerId(ServerId, ServerCommandServiceUrl);

            // A delete carries no device list, so a null reply yields a Failed result with the id
            // and zero fault devices.
            return apiResMediaResult != null 
                ? new RestrictedMediaResult(serverId, apiResMediaResult) 
                : CreateRestrictedMediaResultForFailure(serverId, restrictedMediaId, Array.Empty<Guid>());
        }

        /// <summary>
        /// Delete completion, taking the same path as create and update.
        /// </summary>
        private void ServerService_RestrictedMediaDeleteCompleted(object sender, IRestrictedMediaDeleteCompletedEventArgs e)
        {
            HandleCompletedEventWithFailureInfo(
                e.Result,
                CreateRestrictedMediaResultFromApi,
                e,
                e.FailureInfo);
        }

        #region RestrictedMediaLive

        /// <summary>
        /// Sends a live-mode enter request for the devices from timeStart and returns a live
        /// result. A null reply becomes a Failed live result with one fault per device.
        /// </summary>
        public RestrictedMediaLiveResult RestrictedMediaLiveModeEnter(Guid[] devices, DateTime timeStart)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");

            var apiResMediaLiveResult = _serverService.RestrictedMediaLiveModeEnter(devices, timeStart);
            var serverId = CreateManagementServerServerId(ServerId, ServerCommandServiceUrl);

            return apiResMediaLiveResult != null 
                ? new RestrictedMediaLiveResult(serverId, apiResMediaLiveResult) 
                : CreateRestrictedMediaLiveResultForFailure(serverId, devices);
        }

        /// <summary>
        /// Asynchronous form of RestrictedMediaLiveModeEnter; the result arrives through
        /// ServerService_RestrictedMediaLiveModeEnterCompleted.
        /// </summary>
        public void AsyncRestrictedMediaLiveModeEnter(Guid[] devices, DateTime timeStart, object asyncState)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");

            try
            {
                _serverService.RestrictedMediaLiveModeEnterAsync(devices, timeStart, new AsyncStateServer(_serverService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Uses CreateRestrictedMediaLiveResultFromApi, so callers of the live operations receive
        /// live results rather than RestrictedMediaResult.
        /// </summary>
        private void ServerService_RestrictedMediaLiveModeEnterCompleted(object sender, IRestrictedMediaLiveModeEnterCompletedEventArgs e)
        {
            HandleCompletedEventWithFailureInfo(
                e.Result,
                CreateRestrictedMediaLiveResultFromApi,
                e,
                e.FailureInfo);
        }

        /// <summary>
        /// Starts a live-mode exit with id, devices, header, description and time range. Completion
        /// goes to ServerService_RestrictedMediaLiveModeExitCompleted, which builds a
        /// RestrictedMediaResult.
        /// </summary>
        public void AsyncRestrictedMediaLiveModeExit(Guid restrictedMediaId, Guid[] devices, string header, string description, DateTime timeStart, DateTime timeEnd, object asyncState)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");

            try
            {
                _serverService.RestrictedMediaLiveModeExitAsync(restrictedMediaId, devices, header, description, timeStart, timeEnd, new AsyncStateServer(_serverService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Leaving live mode returns a RestrictedMediaResult identified by restrictedMediaId, not a
        /// live result. The null-reply fallback uses the same id and the given devices.
        /// </summary>
        public RestrictedMediaResult RestrictedMediaLiveModeExit(Guid restrictedMediaId, Guid[] devices, string header, string description, DateTime timeStart, DateTime timeEnd)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");

            var apiResMediaLiveResult = _serverService.RestrictedMediaLiveModeExit(restrictedMediaId, devices, header, description, timeStart, timeEnd);
            var serverId = CreateManagementServerServerId(ServerId, ServerCommandServiceUrl);

            return apiResMediaLiveResult != null 
                ? new RestrictedMediaResult(serverId, apiResMediaLiveResult) 
                : CreateRestrictedMediaResultForFailure(serverId, restrictedMediaId, devices);
        }

        /// <summary>
        /// Built with CreateRestrictedMediaResultFromApi, matching the return type of the blocking
        /// RestrictedMediaLiveModeExit.
        /// </summary>
        private void ServerService_RestrictedMediaLiveModeExitCompleted(object sender, IRestrictedMediaLiveModeExitCompletedEventArgs e)
        {
            HandleCompletedEventWithFailureInfo(
                e.Result,
                CreateRestrictedMediaResultFromApi,
                e,
                e.FailureInfo);
        }

        /// <summary>
        /// Starts a query for all live restrictions; results arrive through
        /// ServerService_RestrictedMediaLiveQueryAllCompleted.
        /// </summary>
        public void AsyncRestrictedMediaLiveQueryAll(object asyncState)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");

            try
            {
                _serverService.RestrictedMediaLiveQueryAllAsync(new AsyncStateServer(_serverService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Blocking form of the live query, mirroring
        /// CreateRestrictedMediaLiveResultCollectionFromApi. It returns an empty read-only
        /// collection on a null reply, and proxy exceptions propagate without HandleException.
        /// </summary>
        public ReadOnlyCollection<RestrictedMediaLive> RestrictedMediaLiveQueryAll()
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");

            var apiRestrictedMediaLive = _serverService.RestrictedMediaLiveQueryAll();
            var serverId = CreateManagementServerServerId(ServerId, ServerCommandServiceUrl);

            if (apiRestrictedMediaLive != null)
            {
                return apiRestrictedMediaLive.Select(restrictedMediaLive => new RestrictedMediaLive(serverId, restrictedMediaLive)).ToList().AsReadOnly();
            }

            return new List<RestrictedMediaLive>().AsReadOnly();
        }

        /// <summary>
        /// Uses CreateRestrictedMediaLiveResultCollectionFromApi, so a null result reaches the
        /// caller as an empty collection.
        /// </summary>
        private void ServerService_RestrictedMediaLiveQueryAllCompleted(object sender, IRestrictedMediaLiveQueryAllCompletedEventArgs e)
        {
            HandleCompletedEvent(
                e.Result,
                CreateRestrictedMediaLiveResultCollectionFromApi,
                e);
        }

        /// <summary>
        /// Starts a live update for the devices with a new start time; completion goes to
        /// ServerService_RestrictedMediaLiveUpdateCompleted.
        /// </summary>
        public void AsyncRestrictedMediaLiveUpdate(Guid[] devices, DateTime timeStart, object asyncState)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");

            try
            {
                _serverService.RestrictedMediaLiveUpdateAsync(devices, timeStart, new AsyncStateServer(_serverService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Blocking live update; a null reply becomes a Failed live result with one fault per
        /// device.
        /// </summary>
        public RestrictedMediaLiveResult RestrictedMediaLiveUpdate(Guid[] devices, DateTime timeStart)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");

            var apiResMediaLiveResult = _serverService.RestrictedMediaLiveUpdate(devices, timeStart);
            var serverId = CreateManagementServerServerId(ServerId, ServerCommandServiceUrl);

            return apiResMediaLiveResult != null
                ? new RestrictedMediaLiveResult(serverId, apiResMediaLiveResult)
                : CreateRestrictedMediaLiveResultForFailure(serverId, devices);
        }

        private void ServerService_RestrictedMediaLiveUpdateCompleted(object sender, IRestrictedMediaLiveUpdateCompletedEventArgs e)
        {
            HandleCompletedEventWithFailureInfo(
                e.Result,
                CreateRestrictedMediaLiveResultFromApi,
                e,
                e.FailureInfo);
        }

        /// <summary>
        /// Starts a live delete for the devices; completion goes to
        /// ServerService_RestrictedMediaLiveDeleteCompleted.
        /// </summary>
        public void AsyncRestrictedMediaLiveDelete(Guid[] devices, object asyncState)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");

            try
            {
                _serverService.RestrictedMediaLiveDeleteAsync(devices, new AsyncStateServer(_serverService, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Blocking live delete. Unlike RestrictedMediaDelete, the fallback lists each passed
        /// device as a fault, because devices rather than an id identify this request.
        /// </summary>
        public RestrictedMediaLiveResult RestrictedMediaLiveDelete(Guid[] devices)
        {
            if (_serverService == null)
                throw new InvalidOperationException("ServerCommandService not initialized");

            var apiResMediaLiveResult = _serverService.RestrictedMediaLiveDelete(devices);
            var serverId = CreateManagementServerServerId(ServerId, ServerCommandServiceUrl);

            return apiResMediaLiveResult != null
                ? new RestrictedMediaLiveResult(serverId, apiResMediaLiveResult)
                : CreateRestrictedMediaLiveResultForFailure(serverId, devices);
        }

        /// <summary>
        /// Live delete completion, built with CreateRestrictedMediaLiveResultFromApi.
        /// </summary>
        private void ServerService_RestrictedMediaLiveDeleteCompleted(object sender, IRestrictedMediaLiveDeleteCompletedEventArgs e)
        {
            HandleCompletedEventWithFailureInfo(
                e.Result,
                CreateRestrictedMediaLiveResultFromApi,
                e,
                e.FailureInfo);
        }

        #endregion

        /// <summary>
        /// This API is not supported with Legacy Command Service.
        /// </summary>
        public System.Uri ApiGatewayServiceBaseUrl { get; set; }

        /// <summary>
        /// This API is not supported with Legacy Command Service.
        /// </summary>
        public Task<VerifyApiGatewayUrlResult> VerifyApiGatewayUrlAsync(CancellationToken cancellationToken)
        {
            // Returns an already completed task without any network call and ignores
            // cancellationToken, so awaiting it never throws a cancellation.
            return Task.FromResult(VerifyApiGatewayUrlResult.NotSupported);
        }

        /// <summary>
        /// This API is not supported with Legacy Command Service.
        /// </summary>
        public Task WriteAuditLogAsync(
            string logLevel,
            string resourceId,
            string resourceName,
            string resourceType,
            string resourceLocation,
            string userCredentials,
            string auditType,
            string accessGranted,
            string logType,
            string logEntryId,
            string description,
            CancellationToken cancellationToken)
        {
            // Completes immediately; every argument is ignored and nothing is written.
            return Task.CompletedTask;
        }

        /// <summary>
        /// This API is not supported with Legacy Command Service.
        /// </summary>
        public Task<AuditLogSettings> GetAuditLogSettingsAsync(CancellationToken cancellationToken)
        {
            // The awaited value is null, not an empty settings object.
            return Task.FromResult((AuditLogSettings)null);
        }
    }
}
