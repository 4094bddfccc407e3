using System;
using System.Linq;
using VideoOS.Common.CommandApi;
using VideoOS.Common.Proxy.Recorder;
using VideoOS.RemoteClient.Common;
using VideoOS.RemoteClient.Data;
using VideoOS.RemoteClient.SharedComponent;
using VideoOS.RemoteClient.Universal;
using VideoOS.RemoteClient.Universal.Recorder.Client;
using VideoOS.Shared.ServerAPI.SOAP;
using VideoOS.Shared.ServerAPI.Interface;

namespace VideoOS.Shared.ServerAPI.CommandService.Legacy
{
    using TimeDuration = VideoOS.Common.Proxy.Recorder.TimeDuration;
    using ICommandService = VideoOS.Shared.ServerAPI.Interface.ICommandService;
    /// <summary>
    /// Legacy API for external communication with the recorder server.
    /// </summary>
    public abstract partial class CommandServiceLegacy : ICommandService, ICommandServiceCustomSettings, IDisposable, ICommandAPIExceptionConverter
    {
        #region Smart Search

        /// <summary>
        /// Asynchronously get the status of an earlier requested Smart Search.
        /// </summary>
        /// <param name="deviceId">The requested camera device.</param>
        /// <param name="smartSearchId">The ID of the requested Smart Search instance.</param>
        /// <param name="asyncState">Any arbitrary state information from the caller.</param>
        public void AsyncSmartSearchGetStatus(Guid deviceId, Guid smartSearchId, object asyncState)
        {
            try
            {
                IRecorderCommandServiceClient recorderCommandService = LookupRecorderFromDeviceId(deviceId, true);
                var task = recorderCommandService.SmartSearchGetStatusAsync(LoginToken, smartSearchId);
                // The recorder's async task is handed to HandleAsyncCallWithResult together with
                // the mapping to the DTO, so the conversion happens when the result arrives, not
                // here. Exceptions thrown while looking up the recorder or starting the call are
                // converted by HandleRecorderException and rethrown to the caller.
                HandleAsyncCallWithResult(task, asyncState, RecorderClientMapping.ToDto);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <summary>
        /// Ask for an incremental result.
        /// Each call is stateless in the sense that you have to provide the information how many results you already have.
        /// If you already have some results in your buffer then you have to request the remainder. Only the missing results are returned. For example:
        /// if the initial part of the result is missing then you have to ask for all results and you will get all results back.
        /// </summary>
        /// <param name="deviceId">The requested camera device.</param>
        /// <param name="smartSearchId">The ID of the requested Smart Search instance.</param>
        /// <param name="continueSearch">When true, the requested camera is prioritized before other camera devices and will continue with its current search. When false, then the requested device is prioritized and reset its search to the given brightness and
        /// difference. When you ask for more results then continueSearch shall be true, because otherwise you will always get back the same results (a bit more likely but same results).</param>
        /// <returns>Return Smart Search status and
        /// new search result which were not available when you asked last time. If IsCompleted is returned true in ResultStatus then no more results are available to deliver and you can
        /// stop asking. Please ask to stop Smart Search when you don't need the result anymore, so other search operations can be started.</returns>
        public ISmartSearchResult SmartSearchGetResult(Guid deviceId, Guid smartSearchId, bool continueSearch)
        {
            try
            {
                IRecorderCommandServiceClient recorderCommandService = LookupRecorderFromDeviceId(deviceId, true);
                // The server result is converted to the DTO before it is returned, so callers
                // never see the proxy type.
                return recorderCommandService.SmartSearchGetResult(LoginToken, smartSearchId, continueSearch).ToDto();
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <summary>
        /// Asynchronously ask for an incremental result.
        /// Each call is stateless in the sense that you have to provide the information how many results you already have.
        /// If you already have some results in your buffer then you have to request the remainder. Only the missing results are returned. For example:
        /// if the initial part of the result is missing then you have to ask for all results and you will get all results back.
        /// </summary>
        /// <param name="deviceId">The requested camera device.</param>
        /// <param name="smartSearchId">The ID of the requested Smart Search instance.</param>
        /// <param name="continueSearch">When true, the requested camera is prioritized before other camera devices and will continue with its current search. When false, then the requested device is prioritized and reset its search to the given brightness and
        /// difference. When you ask for more results then continueSearch shall be true, because otherwise you will always get back the same results (a bit more likely but same results).</param>
        /// <param name="asyncState">Any arbitrary state information from the caller.</param>
        public void AsyncSmartSearchGetResult(Guid deviceId, Guid smartSearchId, bool continueSearch, object asyncState)
        {
            try
            {
                IRecorderCommandServiceClient recorderCommandService = LookupRecorderFromDeviceId(deviceId, true);
                // continueSearch is passed through unchanged. When it is false, the recorder
                // resets the search, so repeated calls return the same results.
                var task = recorderCommandService.SmartSearchGetResultAsync(LoginToken, smartSearchId, continueSearch);
                HandleAsyncCallWithResult(task, asyncState, RecorderClientMapping.ToDto);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        #endregion

        #region Timeline specific

        /// <summary>
        /// Request timeline information.
        /// </summary>
        public ITimeLineInformationData[] TimeLineInformationGet(Guid deviceId, Guid[] timeLineInformationTypes, DateTime timeLineInformationBeginTime, ITimeDuration timeLineInformationInterval, int timeLineInformationCount)
        {
            try
            {
                IRecorderCommandServiceClient recorderCommandService = LookupRecorderFromDeviceId(deviceId, true);
                // The interval is converted to the proxy duration type before the call. A null
                // interval is handled by ToProxy, whatever that does.
                TimeDuration timeDuration = timeLineInformationInterval.ToProxy();
                TimeLineInformationData[] timeLineInformation = recorderCommandService.TimeLineInformationGet(LoginToken, deviceId, timeLineInformationTypes, timeLineInformationBeginTime, timeDuration, timeLineInformationCount);
                // Each proxy item is mapped to a DTO one by one. The result array has the same
                // length and order as the one the recorder returned.
                return timeLineInformation.Select(x => x.ToDto()).ToArray();
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <summary>
        /// Asynchronously request timeline information.
        /// </summary>
        public void AsyncTimeLineInformationGet(Guid deviceId, Guid[] timeLineInformationTypes, DateTime timeLineInformationBeginTime, ITimeDuration timeLineInformationInterval, int timeLineInformationCount, object asyncState)
        {
            try
            {
                IRecorderCommandServiceClient recorderCommandService = LookupRecorderFromDeviceId(deviceId, true);
                TimeDuration timeDuration = timeLineInformationInterval.ToProxy();
                var task = recorderCommandService.TimeLineInformationGetAsync(LoginToken, deviceId, timeLineInformationTypes, timeLineInformationBeginTime, timeDuration, timeLineInformationCount);
                // The mapping runs only when the task completes, so a conversion failure shows up
                // in the async result, not as an exception from this method.
                HandleAsyncCallWithResult(task, asyncState, result => result.Select(x => x.ToDto()).ToArray());
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        #endregion

        #region Manual Recording

        /// <summary>
        /// Asynchronously Start manual recordings.
        /// </summary>
        /// <param name="deviceId">DeviceId.</param>
        /// <param name="recordingTimeMicroSeconds">Recording time in micro seconds, for instance 10 seconds has the value 10 000 000.</param>
        /// <param name="asyncState">Any arbitrary state information from the caller.</param>
        public void AsyncStartRecording(Guid deviceId, long recordingTimeMicroSeconds, object asyncState)
        {
            try
            {
                IRecorderCommandServiceClient recorderCommandService = LookupRecorderFromDeviceId(deviceId, true);
                // recordingTimeMicroSeconds is passed straight through. For example, 10 seconds is
                // 10,000,000 microseconds, not TimeSpan ticks.
                var task = recorderCommandService.StartRecordingAsync(LoginToken, deviceId, recordingTimeMicroSeconds);
                // The server returns a bool, but no mapping function is passed. The type argument
                // has to be written out because null gives the compiler nothing to infer it from.
                HandleAsyncCallWithResult<bool>(task, asyncState, null);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <summary>
        /// Asynchronously Check if ongoing manual recordings for a list of devices are enabled.
        /// </summary>
        /// <param name="deviceIds">DeviceIds.</param>
        /// <param name="asyncState">Any arbitrary state information from the caller.</param>
        public void AsyncIsManualRecording(Guid[] deviceIds, object asyncState)
        {
            try
            {
                // Only the first device ID is used to find the recorder, and the whole array goes
                // to that one recorder. So every device in the list is assumed to live on the same
                // recorder as deviceIds[0]. An empty array throws IndexOutOfRangeException here,
                // and HandleRecorderException converts it like any other error.
                IRecorderCommandServiceClient recorderCommandService = LookupRecorderFromDeviceId(deviceIds[0], true);
                var task = recorderCommandService.IsManualRecordingAsync(LoginToken, deviceIds);
                HandleAsyncCallWithResult(task, asyncState, result => result.Select(x => x.ToDto()).ToArray());
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <summary>
        /// Asynchronously Stop manual recording for a list of devices.
        /// </summary>
        /// <param name="deviceIds">DeviceIds.</param>
        /// <param name="asyncState">Any arbitrary state information from the caller.</param>
        public void AsyncStopManualRecording(Guid[] deviceIds, object asyncState)
        {
            try
            {
                // As in AsyncIsManualRecording, deviceIds[0] alone picks the recorder that
                // receives the whole list. Devices on other recorders are still sent to it, and an
                // empty array fails before any request goes out.
                IRecorderCommandServiceClient recorderCommandService = LookupRecorderFromDeviceId(deviceIds[0], true);
                var task = recorderCommandService.StopManualRecordingAsync(LoginToken, deviceIds);
                HandleAsyncCallWithResult(task, asyncState, result => result.Select(x => x.ToDto()).ToArray());
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <summary>
        /// Asynchronously Start permanent manual recording for a list of devices.
        /// </summary>
        /// <param name="deviceIds">DeviceIds.</param>
        /// <param name="asyncState">Any arbitrary state information from the caller.</param>
        public void AsyncStartManualRecording(Guid[] deviceIds, object asyncState)
        {
            try
            {
                // The recorder is chosen from deviceIds[0] only, and the full list is sent to it.
                // An empty array throws here rather than being sent.
                IRecorderCommandServiceClient recorderCommandService = LookupRecorderFromDeviceId(deviceIds[0], true);
                var task = recorderCommandService.StartManualRecordingAsync(LoginToken, deviceIds);
                HandleAsyncCallWithResult(task, asyncState, result => result.Select(x => x.ToDto()).ToArray());
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        #endregion

        #region Multicast

        /// <summary>
        /// Asynchronously start multicast connections to multiple devices.
        /// </summary>
        /// <param name="deviceIds">DeviceIds.</param>
        /// <param name="asyncState">Any arbitrary state information from the caller.</param>
        public void AsyncMulticastStart(Guid[] deviceIds, object asyncState)
        {
            try
            {
                // The recorder is chosen from deviceIds[0] only. An empty array fails before the
                // capabilities are converted or any request is made.
                IRecorderCommandServiceClient recorderCommandService = LookupRecorderFromDeviceId(deviceIds[0], true);
                // The client capabilities travel with the start request, so they are converted to
                // the proxy type on every call. That means changes to CapabilitiesDto take effect
                // on the next start.
                ClientCapabilities caps = CapabilitiesDto.ToProxy();
                var task = recorderCommandService.MulticastStartAsync(LoginToken, deviceIds, caps);
                HandleAsyncCallWithResult(task, asyncState, result => result.Select(x => x.ToDto()).ToArray());
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <summary>
        /// Asynchronously continue multicast connections to multiple devices
        /// </summary>
        /// <param name="deviceIds">DeviceIds.</param>
        /// <param name="sessionIds">SessionIds.</param>
        /// <param name="asyncState">Any arbitrary state information from the caller.</param>
        public void AsyncMulticastContinue(Guid[] deviceIds, Guid[] sessionIds, object asyncState)
        {
            try
            {
                // deviceIds is used only to find the recorder from its first element and is not
                // sent. The request itself carries just the session IDs, so they should come from
                // sessions started on that same recorder.
                IRecorderCommandServiceClient recorderCommandService = LookupRecorderFromDeviceId(deviceIds[0], true);
                // Only the session IDs are sent. The recorder identifies the multicast sessions by
                // these IDs, not by the devices.
                var task = recorderCommandService.MulticastContinueAsync(LoginToken, sessionIds);
                // Continue returns no value, so the result-less HandleAsyncCall is used instead of
                // HandleAsyncCallWithResult.
                HandleAsyncCall(task, asyncState);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <summary>
        /// Asynchronously Stop multicast connections to multiple devices
        /// </summary>
        /// <param name="deviceIds">DeviceIds.</param>
        /// <param name="sessionIds">SessionIds.</param>
        /// <param name="asyncState">Any arbitrary state information from the caller.</param>
        public void AsyncMulticastStop(Guid[] deviceIds, Guid[] sessionIds, object asyncState)
        {
            try
            {
                // As with continue, deviceIds serves only to locate the recorder through its first
                // element. Only sessionIds is sent, and an empty deviceIds throws before the stop
                // request is made.
                IRecorderCommandServiceClient recorderCommandService = LookupRecorderFromDeviceId(deviceIds[0], true);
                var task = recorderCommandService.MulticastStopAsync(LoginToken, sessionIds);
                HandleAsyncCall(task, asyncState);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        #endregion
        
        /// <summary>
        /// Converts a TimeSpan to microseconds. A tick is 100 ns, so dividing by 10 gives
        /// microseconds, and integer division drops any leftover ticks. For example, 1.5 s is
        /// 15,000,000 ticks, which becomes 1,500,000 µs, and 25 ticks becomes 2 µs.
        /// </summary>
        private TimeDurationDto ConvertToRecorderTimeDuration(TimeSpan timeSpan)
        {
            TimeDurationDto timeDuration = new TimeDurationDto
            {
                MicroSeconds = timeSpan.Ticks / 10
            };
            return timeDuration;
        }

        #region Private class
        /// <summary>
        /// Pairs a server service with the caller's own async state, so both can be carried through
        /// a single state object.
        /// </summary>
        private class AsyncStateServer
        {
            public VideoOS.Shared.ServerAPI.WCF.Interface.IServerService ServerService;
            public object AsyncStateCaller;

            public AsyncStateServer(VideoOS.Shared.ServerAPI.WCF.Interface.IServerService serverService, object asyncStateCaller)
            {
                ServerService = serverService;
                AsyncStateCaller = asyncStateCaller;
            }
        }

        #endregion
    }
}
