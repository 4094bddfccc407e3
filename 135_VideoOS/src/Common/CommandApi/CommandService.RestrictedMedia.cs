/*
 * Wraps the server service's restricted-media calls for the command service, for both stored
 * restricted media and live restricted mode. Each synchronous method calls _serverService, derives
 * a management server id from ServerId and ServerUrl, and wraps the reply in a client result; a
 * null reply becomes a failure result for single-item calls and an empty collection for queries.
 * Each Async method only starts the server call, passing an AsyncStateServer that pairs
 * _serverService with the caller's state. The matching completion handlers hand the raw reply and
 * a converter to shared completion helpers. Exceptions caught in the synchronous and starter
 * methods are replaced by whatever HandleException returns.
 */
using System.Linq;

namespace VideoOS.Common.CommandApi
{
    public partial class CommandService : VideoOS.Shared.ServerAPI.ICommandService, System.IDisposable
    {
        /// <summary>
        /// The result is marked as never null, because a null server reply is replaced by a failure
        /// result rather than returned.
        /// </summary>
        [VideoOS.UI.Common.WPF.Annotations.NotNull()]
        public VideoOS.Shared.ServerAPI.RestrictedMediaResult RestrictedMediaCreate(System.Guid restrictedMediaId, System.Guid[] devices, string header, string description, System.DateTime timeStart, System.DateTime timeEnd)
        {
            try
            {
                // The server is called first, so the id below is only built once the call has
                // returned without throwing.
                var result = _serverService.RestrictedMediaCreate(restrictedMediaId, devices, header, description, timeStart, timeEnd);
                // The management server id comes from this service's ServerId and ServerUrl and is
                // attached to the result built below, whether it reports success or failure.
                var serverId = CreateManagementServerServerId(ServerId, ServerUrl);
                // A null reply counts as failure, and the failure result is built from the
                // requested restricted media id and the devices passed in.
                return result != null ? new VideoOS.Shared.ServerAPI.RestrictedMediaResult(serverId, result) : CreateRestrictedMediaResultForFailure(serverId, restrictedMediaId, devices);
            }
            catch (System.Exception e)
            {
                // The exception thrown to the caller is the one HandleException returns for the
                // caught exception, not necessarily e itself.
                throw this.HandleException(e);
            }
        }

        /// <summary>
        /// Completion of an asynchronous create. It passes the raw result, the converter
        /// CreateRestrictedMediaResultFromApi, the event args and the reply's failure info to
        /// HandleCompletedEventWithFailureInfo.
        /// </summary>
        private void _serverService_RestrictedMediaCreateCompleted(object sender, VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaCreateCompletedEventArgs e)
        {
            this.HandleCompletedEventWithFailureInfo(e.Result, new System.Func<VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaResult, VideoOS.Shared.ServerAPI.WCF.Interface.IFailedRestrictedMediaResult, VideoOS.Shared.ServerAPI.RestrictedMediaResult>(CreateRestrictedMediaResultFromApi), e, e.FailureInfo);
        }

        /// <summary>
        /// Starts the query without waiting for it. The caller's asyncState is wrapped together
        /// with _serverService in an AsyncStateServer, so the call carries both the service and the
        /// caller's state.
        /// </summary>
        public void AsyncRestrictedMediaQueryAll(System.Object asyncState)
        {
            try
            {
                _serverService.RestrictedMediaQueryAllAsync(new AsyncStateServer(_serverService, asyncState));
            }
            catch (System.Exception e)
            {
                throw this.HandleException(e);
            }
        }

        /// <summary>
        /// Returns each restricted media entry the server reports, wrapped with the management
        /// server id. A null reply becomes an empty read-only collection, so this method never
        /// returns null.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<VideoOS.Shared.ServerAPI.RestrictedMedia> RestrictedMediaQueryAll()
        {
            try
            {
                var result = _serverService.RestrictedMediaQueryAll();
                var serverId = CreateManagementServerServerId(ServerId, ServerUrl);
                // ToList runs the projection at once, so each entry is converted here with the
                // captured serverId and the returned collection does not repeat the conversion on
                // each enumeration.
                return result != null ? result.Select((VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMedia restrictedMedia) => {
                        return new VideoOS.Shared.ServerAPI.RestrictedMedia(serverId, restrictedMedia);
                    }).ToList().AsReadOnly() : new System.Collections.Generic.List<VideoOS.Shared.ServerAPI.RestrictedMedia>().AsReadOnly();
            }
            catch (System.Exception e)
            {
                throw this.HandleException(e);
            }
        }

        /// <summary>
        /// Converts the asynchronous query-all reply through
        /// CreateRestrictedMediaResultCollectionFromApi. Unlike the single-item handlers, it passes
        /// no failure info because the event carries none.
        /// </summary>
        private void _serverService_RestrictedMediaQueryAllCompleted(object sender, VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaQueryAllCompletedEventArgs e)
        {
            this.HandleCompletedEvent(e.Result, new System.Func<System.Collections.ObjectModel.ReadOnlyCollection<VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMedia>, System.Collections.ObjectModel.ReadOnlyCollection<VideoOS.Shared.ServerAPI.RestrictedMedia>>(CreateRestrictedMediaResultCollectionFromApi), e);
        }

        /// <summary>
        /// Asynchronous update. The devices to add and the devices to remove travel as separate
        /// arrays, together with the header, description and time span.
        /// </summary>
        public void AsyncRestrictedMediaUpdate(System.Guid restrictedMediaId, System.Guid[] devicesToAdd, System.Guid[] devicesToRemove, string header, string description, System.DateTime timeStart, System.DateTime timeEnd, System.Object asyncState)
        {
            try
            {
                _serverService.RestrictedMediaUpdateAsync(restrictedMediaId, devicesToAdd, devicesToRemove, header, description, timeStart, timeEnd, new AsyncStateServer(_serverService, asyncState));
            }
            catch (System.Exception e)
            {
                throw this.HandleException(e);
            }
        }

        public VideoOS.Shared.ServerAPI.RestrictedMediaResult RestrictedMediaUpdate(System.Guid restrictedMediaId, System.Guid[] devicesToAdd, System.Guid[] devicesToRemove, string header, string description, System.DateTime timeStart, System.DateTime timeEnd)
        {
            try
            {
                var result = _serverService.RestrictedMediaUpdate(restrictedMediaId, devicesToAdd, devicesToRemove, header, description, timeStart, timeEnd);
                // The id is only built once the server call has returned, as in the create method.
                var serverId = CreateManagementServerServerId(ServerId, ServerUrl);
                // Failure results for an update report every device touched, added ones first and
                // then removed ones. A null devicesToAdd or devicesToRemove is treated as an
                // empty list here.
                var deviceUsed = (devicesToAdd ?? new System.Guid[0]).ToList();
                deviceUsed.AddRange(devicesToRemove ?? new System.Guid[0]);
                // For example, devicesToAdd {A, B} and devicesToRemove {C} give a failure result
                // over {A, B, C}. A non-null reply is wrapped as is, and deviceUsed goes unused in
                // that case.
                return result != null ? new VideoOS.Shared.ServerAPI.RestrictedMediaResult(serverId, result) : CreateRestrictedMediaResultForFailure(serverId, restrictedMediaId, deviceUsed.ToArray());
            }
            catch (System.Exception e)
            {
                throw this.HandleException(e);
            }
        }

        /// <summary>
        /// Completion of an asynchronous update, converted the same way as a create through
        /// CreateRestrictedMediaResultFromApi.
        /// </summary>
        private void _serverService_RestrictedMediaUpdateCompleted(object sender, VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaUpdateCompletedEventArgs e)
        {
            this.HandleCompletedEventWithFailureInfo(e.Result, new System.Func<VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaResult, VideoOS.Shared.ServerAPI.WCF.Interface.IFailedRestrictedMediaResult, VideoOS.Shared.ServerAPI.RestrictedMediaResult>(CreateRestrictedMediaResultFromApi), e, e.FailureInfo);
        }

        /// <summary>
        /// An asynchronous delete needs only the restricted media id besides the caller's state.
        /// </summary>
        public void AsyncRestrictedMediaDelete(System.Guid restrictedMediaId, System.Object asyncState)
        {
            try
            {
                _serverService.RestrictedMediaDeleteAsync(restrictedMediaId, new AsyncStateServer(_serverService, asyncState));
            }
            catch (System.Exception e)
            {
                throw this.HandleException(e);
            }
        }

        public VideoOS.Shared.ServerAPI.RestrictedMediaResult RestrictedMediaDelete(System.Guid restrictedMediaId)
        {
            try
            {
                var result = _serverService.RestrictedMediaDelete(restrictedMediaId);
                var serverId = CreateManagementServerServerId(ServerId, ServerUrl);
                // A delete names no devices, so a null reply yields a failure result with an empty
                // device array.
                return result != null ? new VideoOS.Shared.ServerAPI.RestrictedMediaResult(serverId, result) : CreateRestrictedMediaResultForFailure(serverId, restrictedMediaId, new System.Guid[0]);
            }
            catch (System.Exception e)
            {
                throw this.HandleException(e);
            }
        }

        /// <summary>
        /// Completion of an asynchronous delete, which shares the converter used for create and
        /// update replies.
        /// </summary>
        private void _serverService_RestrictedMediaDeleteCompleted(object sender, VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaDeleteCompletedEventArgs e)
        {
            this.HandleCompletedEventWithFailureInfo(e.Result, new System.Func<VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaResult, VideoOS.Shared.ServerAPI.WCF.Interface.IFailedRestrictedMediaResult, VideoOS.Shared.ServerAPI.RestrictedMediaResult>(CreateRestrictedMediaResultFromApi), e, e.FailureInfo);
        }

        /// <summary>
        /// Enters live restricted mode for the given devices from timeStart. The reply becomes a
        /// RestrictedMediaLiveResult rather than a RestrictedMediaResult.
        /// </summary>
        public VideoOS.Shared.ServerAPI.RestrictedMediaLiveResult RestrictedMediaLiveModeEnter(System.Guid[] devices, System.DateTime timeStart)
        {
            try
            {
                var result = _serverService.RestrictedMediaLiveModeEnter(devices, timeStart);
                var serverId = CreateManagementServerServerId(ServerId, ServerUrl);
                // No restricted media id is passed in here, so the live failure result is built
                // from the devices alone.
                return result != null ? new VideoOS.Shared.ServerAPI.RestrictedMediaLiveResult(serverId, result) : CreateRestrictedMediaLiveResultForFailure(serverId, devices);
            }
            catch (System.Exception e)
            {
                throw this.HandleException(e);
            }
        }

        /// <summary>
        /// Asynchronous form of entering live mode, taking the same devices and start time.
        /// </summary>
        public void AsyncRestrictedMediaLiveModeEnter(System.Guid[] devices, System.DateTime timeStart, System.Object asyncState)
        {
            try
            {
                _serverService.RestrictedMediaLiveModeEnterAsync(devices, timeStart, new AsyncStateServer(_serverService, asyncState));
            }
            catch (System.Exception e)
            {
                throw this.HandleException(e);
            }
        }

        /// <summary>
        /// Live-mode replies use the live converter CreateRestrictedMediaLiveResultFromApi and the
        /// live failure-info type.
        /// </summary>
        private void _serverService_RestrictedMediaLiveModeEnterCompleted(object sender, VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaLiveModeEnterCompletedEventArgs e)
        {
            this.HandleCompletedEventWithFailureInfo(e.Result, new System.Func<VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaLiveResult, VideoOS.Shared.ServerAPI.WCF.Interface.IFailedRestrictedMediaLiveResult, VideoOS.Shared.ServerAPI.RestrictedMediaLiveResult>(CreateRestrictedMediaLiveResultFromApi), e, e.FailureInfo);
        }
     
        /// <summary>
        /// Leaving live mode takes an id, devices, header, description and time span, the same
        /// inputs as a create. Its reply is a stored restricted media result, not a live one.
        /// </summary>
        public void AsyncRestrictedMediaLiveModeExit(System.Guid restrictedMediaId, System.Guid[] devices, string header, string description, System.DateTime timeStart, System.DateTime timeEnd, System.Object asyncState)
        {
            try
            {
                _serverService.RestrictedMediaLiveModeExitAsync(restrictedMediaId, devices, header, description, timeStart, timeEnd, new AsyncStateServer(_serverService, asyncState));
            }
            catch (System.Exception e)
            {
                throw this.HandleException(e);
            }
        }

        public VideoOS.Shared.ServerAPI.RestrictedMediaResult RestrictedMediaLiveModeExit(System.Guid restrictedMediaId, System.Guid[] devices, string header, string description, System.DateTime timeStart, System.DateTime timeEnd)
        {
            try
            {
                var result = _serverService.RestrictedMediaLiveModeExit(restrictedMediaId, devices, header, description, timeStart, timeEnd);
                var serverId = CreateManagementServerServerId(ServerId, ServerUrl);
                // On a null reply, the failure result uses the supplied restricted media id and
                // devices, as create does.
                return result != null ? new VideoOS.Shared.ServerAPI.RestrictedMediaResult(serverId, result) : CreateRestrictedMediaResultForFailure(serverId, restrictedMediaId, devices);
            }
            catch (System.Exception e)
            {
                throw this.HandleException(e);
            }
        }

        /// <summary>
        /// Exit completion uses the stored-media converter, matching the RestrictedMediaResult
        /// returned by the synchronous exit.
        /// </summary>
        private void _serverService_RestrictedMediaLiveModeExitCompleted(object sender, VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaLiveModeExitCompletedEventArgs e)
        {
            this.HandleCompletedEventWithFailureInfo(e.Result, new System.Func<VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaResult, VideoOS.Shared.ServerAPI.WCF.Interface.IFailedRestrictedMediaResult, VideoOS.Shared.ServerAPI.RestrictedMediaResult>(CreateRestrictedMediaResultFromApi), e, e.FailureInfo);
        }

        /// <summary>
        /// Starts the live query without waiting, with the caller's state wrapped as in every other
        /// starter here.
        /// </summary>
        public void AsyncRestrictedMediaLiveQueryAll(System.Object asyncState)
        {
            try
            {
                _serverService.RestrictedMediaLiveQueryAllAsync(new AsyncStateServer(_serverService, asyncState));
            }
            catch (System.Exception e)
            {
                throw this.HandleException(e);
            }
        }

        /// <summary>
        /// Returns each live restricted entry the server reports, tagged with the management server
        /// id. A null reply becomes an empty read-only collection rather than null.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<VideoOS.Shared.ServerAPI.RestrictedMediaLive> RestrictedMediaLiveQueryAll()
        {
            try
            {
                var result = _serverService.RestrictedMediaLiveQueryAll();
                var serverId = CreateManagementServerServerId(ServerId, ServerUrl);
                // ToList forces every conversion now, so later enumeration of the returned
                // collection never calls the server-side objects again.
                return result != null ? result.Select((VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaLive apiRestrictedMediaLive) => {
                        return new VideoOS.Shared.ServerAPI.RestrictedMediaLive(serverId, apiRestrictedMediaLive);
                    }).ToList().AsReadOnly() : new System.Collections.Generic.List<VideoOS.Shared.ServerAPI.RestrictedMediaLive>().AsReadOnly();
            }
            catch (System.Exception e)
            {
                throw this.HandleException(e);
            }
        }
        /// <summary>
        /// The live query-all completion uses the collection converter and, like the stored-media
        /// query, passes no failure info.
        /// </summary>
        private void _serverService_RestrictedMediaLiveQueryAllCompleted(object sender, VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaLiveQueryAllCompletedEventArgs e)
        {
            this.HandleCompletedEvent(e.Result, new System.Func<System.Collections.ObjectModel.ReadOnlyCollection<VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaLive>, System.Collections.ObjectModel.ReadOnlyCollection<VideoOS.Shared.ServerAPI.RestrictedMediaLive>>(CreateRestrictedMediaLiveResultCollectionFromApi), e);
        }

        /// <summary>
        /// An asynchronous live update sends the device array with a new start time and no
        /// restricted media id.
        /// </summary>
        public void AsyncRestrictedMediaLiveUpdate(System.Guid[] devices, System.DateTime timeStart, System.Object asyncState)
        {
            try
            {
                _serverService.RestrictedMediaLiveUpdateAsync(devices, timeStart, new AsyncStateServer(_serverService, asyncState));
            }
            catch (System.Exception e)
            {
                throw this.HandleException(e);
            }
        }

        public VideoOS.Shared.ServerAPI.RestrictedMediaLiveResult RestrictedMediaLiveUpdate(System.Guid[] devices, System.DateTime timeStart)
        {
            try
            {
                var result = _serverService.RestrictedMediaLiveUpdate(devices, timeStart);
                var serverId = CreateManagementServerServerId(ServerId, ServerUrl);
                // Live updates have no id, so a null reply produces a live failure result from the
                // devices only.
                return result != null ? new VideoOS.Shared.ServerAPI.RestrictedMediaLiveResult(serverId, result) : CreateRestrictedMediaLiveResultForFailure(serverId, devices);
            }
            catch (System.Exception e)
            {
                throw this.HandleException(e);
            }
        }

        /// <summary>
        /// Live update completion goes through the live converter with the event's failure info.
        /// </summary>
        private void _serverService_RestrictedMediaLiveUpdateCompleted(object sender, VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaLiveUpdateCompletedEventArgs e)
        {
            this.HandleCompletedEventWithFailureInfo(e.Result, new System.Func<VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaLiveResult, VideoOS.Shared.ServerAPI.WCF.Interface.IFailedRestrictedMediaLiveResult, VideoOS.Shared.ServerAPI.RestrictedMediaLiveResult>(CreateRestrictedMediaLiveResultFromApi), e, e.FailureInfo);
        }

        /// <summary>
        /// An asynchronous live delete identifies its target by device array alone.
        /// </summary>
        public void AsyncRestrictedMediaLiveDelete(System.Guid[] devices, System.Object asyncState)
        {
            try
            {
                _serverService.RestrictedMediaLiveDeleteAsync(devices, new AsyncStateServer(_serverService, asyncState));
            }
            catch (System.Exception e)
            {
                throw this.HandleException(e);
            }
        }

        public VideoOS.Shared.ServerAPI.RestrictedMediaLiveResult RestrictedMediaLiveDelete(System.Guid[] devices)
        {
            try
            {
                var result = _serverService.RestrictedMediaLiveDelete(devices);
                var serverId = CreateManagementServerServerId(ServerId, ServerUrl);
                // A null reply again yields a failure result listing the devices that were sent.
                return result != null ? new VideoOS.Shared.ServerAPI.RestrictedMediaLiveResult(serverId, result) : CreateRestrictedMediaLiveResultForFailure(serverId, devices);
            }
            catch (System.Exception e)
            {
                throw this.HandleException(e);
            }
        }

        /// <summary>
        /// Live delete completion uses the same live converter and failure-info helper as live
        /// enter and live update.
        /// </summary>
        private void _serverService_RestrictedMediaLiveDeleteCompleted(object sender, VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaLiveDeleteCompletedEventArgs e)
        {
            this.HandleCompletedEventWithFailureInfo(e.Result, new System.Func<VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaLiveResult, VideoOS.Shared.ServerAPI.WCF.Interface.IFailedRestrictedMediaLiveResult, VideoOS.Shared.ServerAPI.RestrictedMediaLiveResult>(CreateRestrictedMediaLiveResultFromApi), e, e.FailureInfo);
        }

        /// <summary>
        /// Pairs a recorder command service with the caller's asynchronous state, in the same shape
        /// as AsyncStateServer does for the server service.
        /// </summary>
        private class AsyncStateRecorder
        {
            public VideoOS.Common.Proxy.Recorder.RecorderCommandService RecorderService;
            public object AsyncStateCaller;

            public AsyncStateRecorder(VideoOS.Common.Proxy.Recorder.RecorderCommandService recorderService, System.Object asyncStateCaller)
            {
                RecorderService = recorderService;
                AsyncStateCaller = asyncStateCaller;
            }
        }

        /// <summary>
        /// Pairs the server service that started an asynchronous call with the caller's own state
        /// object. Every Async method in this file creates a new one for each call.
        /// </summary>
        private class AsyncStateServer
        {
            /// <summary>
            /// The service instance the call was started on, stored beside the caller's state.
            /// </summary>
            public VideoOS.Shared.ServerAPI.WCF.Interface.IServerService ServerService;
            /// <summary>
            /// The caller's asyncState, kept unchanged and possibly null.
            /// </summary>
            public object AsyncStateCaller;

            public AsyncStateServer(VideoOS.Shared.ServerAPI.WCF.Interface.IServerService serverService, System.Object asyncStateCaller)
            {
                ServerService = serverService;
                AsyncStateCaller = asyncStateCaller;
            }
        }
    }
}
