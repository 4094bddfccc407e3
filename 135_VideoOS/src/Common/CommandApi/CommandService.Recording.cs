using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.Platform.Util;
using VideoOS.Shared;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.Shared.ServerAPI.SOAP;
using VideoOS.Shared.ServerAPI.SOAP.Converters;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.Common.CommandApi
{
    using IAsyncCompletedEventArgs = VideoOS.Shared.ServerAPI.WCF.Interface.IAsyncCompletedEventArgs;
    using IFailedRestrictedMediaResult = VideoOS.Shared.ServerAPI.WCF.Interface.IFailedRestrictedMediaResult;
    using IRestrictedMediaResult = VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaResult;
    using IFailedRestrictedMediaLiveResult = VideoOS.Shared.ServerAPI.WCF.Interface.IFailedRestrictedMediaLiveResult;
    using IRestrictedMediaLiveResult = VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaLiveResult;
    using IRestrictedMedia = VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMedia;
    using IRestrictedMediaLive = VideoOS.Shared.ServerAPI.WCF.Interface.IRestrictedMediaLive;
    using ICommandService = VideoOS.Shared.ServerAPI.ICommandService;
    using ServiceInfo = VideoOS.Shared.ServerAPI.ServiceInfo;
    using SmartWallActionPermissionToken = VideoOS.Shared.ServerAPI.SmartWallActionPermissionToken;

    /// <summary>
    /// This is the main handler for the .NET assembly/dll. The dll contains the WCF-interface that can communicate and fetch data from the VideoOS server. 
    /// Class to communicate with server including things done on the Recoding server through the server. 
    /// Extension and helper routines can be added using the partial class definition.
    /// </summary>
    public partial class CommandService : ICommandService, IDisposable
    {
        /// <summary>
        /// Call this routine to start a standard search. A maximum time to search is specified and when the callback
        /// to the delegate is called back you have to retrieve the actual result by calling SmartSearchSearchDone.
        /// The callback is invoked when the search on the recorder has completed, but there is no guarantee that 
        /// the background search within the specified time actually found any results.
        /// 
        /// The search continues until the configured time has expired. This function returns a identifier that can be used 
        /// in calls to other functions.
        /// 
        /// When the search has completed this method will call the TSmartSearchEventsMessage handler on the plugin 
        /// to indicate to the plugin that results are now available.
        /// 
        /// </summary>
        /// <param name="deviceId">Device Id to search in.</param>
        /// <param name="smartSearchId">Use session id from the smart search plugin to identifiy the search. Ensures there is no overlaping usages.</param>
        /// <param name="continueSearch">False to start a new recording the requested parameters. True to continue a started search.</param>
        /// <param name="asyncState"> </param>
        public void AsyncSmartSearchGetResult(Guid deviceId, Guid smartSearchId, bool continueSearch, object asyncState)
        {
            try
            {
                // The search runs on the recorder that owns the device. smartSearchId identifies
                // the search session on that recorder.
                var recorderService = LookupRecorderFromDeviceId(deviceId);
                // A device id with no recorder mapping fails before any network call is made.
                if (recorderService == null)
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());
                // The recorder proxy and the caller's state are packed together so the completion
                // handler can hand the original asyncState back to the caller.
                recorderService.SmartSearchGetResultAsync(LoginToken, smartSearchId, continueSearch, new AsyncStateRecorder(recorderService, asyncState));
            }
            catch (Exception exception)
            {
                // HandleException returns an exception instead of throwing one. That exception is
                // rethrown here, so "no recorder" errors and transport errors reach the caller in
                // the same form.
                throw HandleException(exception);
            }
        }

        private void recorderService_SmartSearchGetResultCompleted(object sender, Proxy.Recorder.SmartSearchGetResultCompletedEventArgs e)
        {
            // Completions that arrive after logout are dropped here, so the caller's callback is
            // never invoked for a request still pending at logout. Every completion handler in
            // this class starts with the same check.
            if (!_isloggedIn)
                return;
            // UserState is the AsyncStateRecorder created when the call was started. It returns
            // the caller's own asyncState object through AsyncStateCaller.
            AsyncStateRecorder state = e.UserState as AsyncStateRecorder;
            try
            {
                ValidateAsyncResponse(e);

                FireAsyncResult(e.Result, state.AsyncStateCaller);
            }
            catch (Exception exception)
            {
                // An error inside a completion handler has no caller stack to propagate to. It is
                // therefore delivered as the result object of the same callback, and consumers
                // must check whether the result is an exception.
                FireAsyncResult(HandleException(exception), state.AsyncStateCaller);
            }
        }


        /// <summary>
        /// Synchronized version of AsyncTimeLineInformationGet.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="timeLineInformationTypes"></param>
        /// <param name="timeLineInformationBeginTime"></param>
        /// <param name="timeLineInformationInterval"></param>
        /// <param name="timeLineInformationCount"></param>
        /// <returns></returns>
        public ITimeLineInformationData[] TimeLineInformationGet(Guid deviceId, Guid[] timeLineInformationTypes, DateTime timeLineInformationBeginTime, ITimeDuration timeLineInformationInterval, int timeLineInformationCount)
        {
            try
            {
                // The recorder is looked up from the device, and the same id is also sent as the
                // device to query.
                var recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());
                // The interval is converted to the recorder service's own duration type before it
                // is sent. The count limits how many timeline items the recorder returns.
                var result = recorderService.TimeLineInformationGet(LoginToken, deviceId, timeLineInformationTypes, timeLineInformationBeginTime, TimeDurationConverter.ConvertToRecorderWsdl(timeLineInformationInterval), timeLineInformationCount);
                return Array.ConvertAll(result, (data) => data.ToDto());
            }
            catch (Exception exception)
            {
                throw HandleException(exception);
            }
        }

        /// <summary>
        /// Start a background retrieval of timeline items. Order of items not guaranteed. TimeLineInformationGetDone should be 
        /// called when this method returns. It will immediately return the result in the current thread. The parameters define the starting point for the 
        /// timeline items needed, with a maximum amount of items and then optionally a step to move and get the following items (or preceding if step is negative).
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="timeLineInformationTypes"></param>
        /// <param name="timeLineInformationBeginTime"></param>
        /// <param name="timeLineInformationInterval"></param>
        /// <param name="timeLineInformationCount"></param>
        /// <param name="asyncState"></param>
        public void AsyncTimeLineInformationGet(Guid deviceId, Guid[] timeLineInformationTypes, DateTime timeLineInformationBeginTime, ITimeDuration timeLineInformationInterval, int timeLineInformationCount, object asyncState)
        {
            try
            {
                // The recorder is looked up from the device, and the same id is also sent as the
                // device to query.
                var recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());
                // The same conversion is applied as in the synchronous TimeLineInformationGet, so
                // both paths send identical parameters.
                recorderService.TimeLineInformationGetAsync(LoginToken, deviceId, timeLineInformationTypes, timeLineInformationBeginTime, TimeDurationConverter.ConvertToRecorderWsdl(timeLineInformationInterval), timeLineInformationCount, new AsyncStateRecorder(recorderService, asyncState));
            }
            catch (Exception exception)
            {
                throw HandleException(exception);
            }
        }

        private void recorderService_TimeLineInformationGetCompleted(object sender, Proxy.Recorder.TimeLineInformationGetCompletedEventArgs e)
        {
            if (!_isloggedIn)
                return;
            AsyncStateRecorder state = e.UserState as AsyncStateRecorder;
            try
            {
                ValidateAsyncResponse(e);

                FireAsyncResult(e.Result, state.AsyncStateCaller);
            }
            catch (Exception exception)
            {
                FireAsyncResult(HandleException(exception), state.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Activate camera on a specific location on the smartwall. 
        /// </summary>
        /// <param name="matrixMonitorId">MonitorId of MonitorItem belonging to the video layout in Smart Client.</param>
        /// <param name="deviceId">The camera that the new video should come from.</param>
        public void MatrixMonitorActivateCamera(Guid matrixMonitorId, Guid deviceId)
        {
            try
            {
                // This is a blocking call to the management server. Errors reach the caller
                // through HandleException.
                _serverService.MatrixMonitorActivateCamera(LoginToken, matrixMonitorId, deviceId);
            }
            catch (Exception exception)
            {
                throw HandleException(exception);
            }
        }

        /// <summary>
        /// Activate camera on a specific location on the smartwall. 
        /// </summary>
        /// <param name="matrixMonitorId">MonitorId of MonitorItem belonging to the video layout in Smart Client.</param>
        /// <param name="deviceId">The camera that the new video should come from.</param>
        /// <param name="asyncState">Asynchronous call. Call supplied callback method to propagate answer.</param>
        public void AsyncMatrixMonitorActivateCamera(Guid matrixMonitorId, Guid deviceId, object asyncState)
        {
            try
            {
                // A matrix monitor call goes to the management server, not a recorder, so it
                // carries an AsyncStateServer.
                _serverService.MatrixMonitorActivateCameraAsync(LoginToken, matrixMonitorId, deviceId, new AsyncStateServer(_serverService, asyncState));
            }
            catch (Exception exception)
            {
                throw HandleException(exception);
            }
        }

        /// <summary>
        /// Continue recording.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="recordingTimeMicroSeconds"></param>
        /// <param name="asyncState"></param>
        public void AsyncStartRecording(Guid deviceId, long recordingTimeMicroSeconds, object asyncState)
        {
            try
            {
                // The recorder is looked up from the device, and the same id is also sent as the
                // device to record.
                var recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());
                // The recording time is given in microseconds. For example, 10 seconds is
                // 10,000,000.
                recorderService.StartRecordingAsync(LoginToken, deviceId, recordingTimeMicroSeconds, new AsyncStateRecorder(recorderService, asyncState));
            }
            catch (Exception exception)
            {
                throw HandleException(exception);
            }
        }

        /// <summary>
        /// Start recording for the duration and wait for the recorder's answer.
        /// </summary>
        public bool StartRecording(Guid deviceId, TimeSpan duration)
        {
            try
            {
                var recorderService = LookupRecorderFromDeviceId(deviceId);
                if (recorderService == null)
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());
                // A TimeSpan tick is 0.1 microsecond.
                return recorderService.StartRecording(LoginToken, deviceId, duration.Ticks / 10);
            }
            catch (Exception exception)
            {
                throw HandleException(exception);
            }
        }

        private void recorderService_StartRecordingCompleted(object sender, Proxy.Recorder.StartRecordingCompletedEventArgs e)
        {
            if (!_isloggedIn)
                return;
            AsyncStateRecorder state = e.UserState as AsyncStateRecorder;
            try
            {
                ValidateAsyncResponse(e);

                FireAsyncResult(e.Result, state.AsyncStateCaller);
            }
            catch (Exception exception)
            {
                FireAsyncResult(HandleException(exception), state.AsyncStateCaller);
            }
        }


        /// <summary>
        /// Check if cameras are under manual recording.
        /// </summary>
        /// <param name="deviceIds"></param>
        /// <param name="asyncState"></param>
        public void AsyncIsManualRecording(Guid[] deviceIds, object asyncState)
        {
            try
            {
                // The whole batch goes to the recorder that owns the first device, so all ids in
                // deviceIds must belong to that one recorder. An empty array throws
                // IndexOutOfRangeException here, which the catch below passes through
                // HandleException like any other error.
                var recorderService = LookupRecorderFromDeviceId(deviceIds[0]);
                if (recorderService == null)
                    throw new Exception("No recorder found for deviceID=" + deviceIds[0].ToString());
                recorderService.IsManualRecordingAsync(LoginToken, deviceIds, new AsyncStateRecorder(recorderService, asyncState));
            }
            catch (Exception exception)
            {
                throw HandleException(exception);
            }
        }

        private void recorderService_IsManualRecordingCompleted(object sender, Proxy.Recorder.IsManualRecordingCompletedEventArgs e)
        {
            if (!_isloggedIn)
                return;
            AsyncStateRecorder state = e.UserState as AsyncStateRecorder;
            try
            {
                ValidateAsyncResponse(e);

                FireAsyncResult(e.Result, state.AsyncStateCaller);
            }
            catch (Exception exception)
            {
                FireAsyncResult(HandleException(exception), state.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Set cameras to exit manual recording mode.
        /// </summary>
        /// <param name="deviceIds"></param>
        /// <param name="asyncState"></param>
        public void AsyncStopManualRecording(Guid[] deviceIds, object asyncState)
        {
            try
            {
                // The first device picks the recorder for the whole batch. An empty array throws
                // here and is passed through HandleException.
                var recorderService = LookupRecorderFromDeviceId(deviceIds[0]);
                if (recorderService == null)
                    throw new Exception("No recorder found for deviceID=" + deviceIds[0].ToString());
                recorderService.StopManualRecordingAsync(LoginToken, deviceIds, new AsyncStateRecorder(recorderService, asyncState));
            }
            catch (Exception exception)
            {
                throw HandleException(exception);
            }
        }

        private void recorderService_StopManualRecordingCompleted(object sender, Proxy.Recorder.StopManualRecordingCompletedEventArgs e)
        {
            if (!_isloggedIn)
                return;
            AsyncStateRecorder state = e.UserState as AsyncStateRecorder;
            try
            {
                ValidateAsyncResponse(e);

                FireAsyncResult(e.Result, state.AsyncStateCaller);
            }
            catch (Exception exception)
            {
                FireAsyncResult(HandleException(exception), state.AsyncStateCaller);
            }
        }


        /// <summary>
        /// Set cameras to enter manual recording mode.
        /// </summary>
        /// <param name="deviceIds"></param>
        /// <param name="asyncState"></param>
        public void AsyncStartManualRecording(Guid[] deviceIds, object asyncState)
        {
            try
            {
                // The first device picks the recorder for the whole batch. An empty array throws
                // here and is passed through HandleException.
                var recorderService = LookupRecorderFromDeviceId(deviceIds[0]);
                if (recorderService == null)
                    throw new Exception("No recorder found for deviceID=" + deviceIds[0].ToString());
                // This sends the same batch that the stop and status calls take, and the same
                // single-recorder rule applies.
                recorderService.StartManualRecordingAsync(LoginToken, deviceIds, new AsyncStateRecorder(recorderService, asyncState));
            }
            catch (Exception exception)
            {
                throw HandleException(exception);
            }
        }

        private void recorderService_StartManualRecordingCompleted(object sender, Proxy.Recorder.StartManualRecordingCompletedEventArgs e)
        {
            if (!_isloggedIn)
                return;
            AsyncStateRecorder state = e.UserState as AsyncStateRecorder;
            try
            {
                ValidateAsyncResponse(e);

                FireAsyncResult(e.Result, state.AsyncStateCaller);
            }
            catch (Exception exception)
            {
                FireAsyncResult(HandleException(exception), state.AsyncStateCaller);
            }
        }

        private void _serverService_MatrixMonitorActivateCameraCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (!_isloggedIn)
                return;
            // UserState must be the AsyncStateServer created in AsyncMatrixMonitorActivateCamera.
            AsyncStateServer state = e.UserState as AsyncStateServer;
            try
            {
                ValidateAsyncResponse(e);

                // This operation returns no data, so success is reported to the caller as a null
                // result.
                FireAsyncResult(null, state.AsyncStateCaller);
            }
            catch (Exception exception)
            {
                FireAsyncResult(HandleException(exception), state.AsyncStateCaller);
            }
        }


        /// <summary>
        /// Start multicast session for specific devices.
        /// </summary>
        /// <param name="deviceIds"></param>
        /// <param name="asyncState"></param>
        public void AsyncMulticastStart(Guid[] deviceIds, object asyncState)
        {
            try
            {
                // The first device picks the recorder that hosts the multicast sessions for all
                // listed devices.
                var recorderService = LookupRecorderFromDeviceId(deviceIds[0]);
                if (recorderService == null)
                    throw new Exception("No recorder found for deviceID=" + deviceIds[0].ToString());
                // Capabilities is sent with the start request, so the recorder sees the client's
                // capabilities when the session opens.
                recorderService.MulticastStartAsync(LoginToken, deviceIds, Capabilities, new AsyncStateRecorder(recorderService, asyncState));
            }
            catch (Exception exception)
            {
                throw HandleException(exception);
            }
        }

        private void recorderService_MulticastStartCompleted(object sender, Proxy.Recorder.MulticastStartCompletedEventArgs e)
        {
            if (!_isloggedIn)
                return;
            AsyncStateRecorder state = e.UserState as AsyncStateRecorder;
            try
            {
                ValidateAsyncResponse(e);

                FireAsyncResult(e.Result, state.AsyncStateCaller);
            }
            catch (Exception exception)
            {
                FireAsyncResult(HandleException(exception), state.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Continue an earlier multicast session.
        /// </summary>
        /// <param name="deviceIds"></param>
        /// <param name="sessionIds"></param>
        /// <param name="asyncState"></param>
        public void AsyncMulticastContinue(Guid[] deviceIds, Guid[] sessionIds, object asyncState)
        {
            try
            {
                // deviceIds is used only to pick the recorder. The server call receives only
                // sessionIds, so the sessions must live on the recorder that owns deviceIds[0].
                var recorderService = LookupRecorderFromDeviceId(deviceIds[0]);
                if (recorderService == null)
                    throw new Exception("No recorder found for deviceID=" + deviceIds[0].ToString());
                recorderService.MulticastContinueAsync(LoginToken, sessionIds, new AsyncStateRecorder(recorderService, asyncState));
            }
            catch (Exception exception)
            {
                throw HandleException(exception);
            }
        }

        private void recorderService_MulticastContinueCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (!_isloggedIn)
                return;
            AsyncStateRecorder state = e.UserState as AsyncStateRecorder;
            try
            {
                ValidateAsyncResponse(e);

                // This operation returns no data, so success is reported to the caller as a null
                // result.
                FireAsyncResult(null, state.AsyncStateCaller);
            }
            catch (Exception exception)
            {
                FireAsyncResult(HandleException(exception), state.AsyncStateCaller);
            }
        }


        /// <summary>
        /// Stop an earlier multicast session.
        /// </summary>
        /// <param name="deviceIds"></param>
        /// <param name="sessionIds"></param>
        /// <param name="asyncState"></param>
        public void AsyncMulticastStop(Guid[] deviceIds, Guid[] sessionIds, object asyncState)
        {
            try
            {
                // As in AsyncMulticastContinue, deviceIds[0] only selects the recorder. The stop
                // request itself carries only the session ids.
                var recorderService = LookupRecorderFromDeviceId(deviceIds[0]);
                if (recorderService == null)
                    throw new Exception("No recorder found for deviceID=" + deviceIds[0].ToString());
                // The count is formatted with the invariant culture so the log text is the same on
                // every machine locale.
                Logger?.LogDebug("CommandAPI - AsyncMulticastStop. Count: " + sessionIds.Length.ToString(System.Globalization.CultureInfo.InvariantCulture));
                recorderService.MulticastStopAsync(LoginToken, sessionIds, new AsyncStateRecorder(recorderService, asyncState));
            }
            catch (Exception exception)
            {
                throw HandleException(exception);
            }
        }

        private void recorderService_MulticastStopCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (!_isloggedIn)
                return;
            AsyncStateRecorder state = e.UserState as AsyncStateRecorder;
            try
            {
                ValidateAsyncResponse(e);

                // This operation returns no data, so success is reported to the caller as a null
                // result.
                FireAsyncResult(null, state.AsyncStateCaller);
            }
            catch (Exception exception)
            {
                FireAsyncResult(HandleException(exception), state.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Query changes in the system. Changes for a maximum age of the passed datetime and forward.
        /// </summary>
        /// <param name="changesFrom">The earliest date and time for the request.</param>
        /// <returns>List of changes.</returns>
        public Change[] QueryChanges(DateTime changesFrom)
        {
            try
            {
                var changes = _serverService.QueryChanges(LoginToken, changesFrom);
                // The output array has the same length and order as the server result. An empty
                // server result gives an empty array.
                var changesOut = new Change[changes.Length];
                for (int i = 0; i < changes.Length; i++)
                {
                    // Each raw change is wrapped one to one. No filtering or merging takes place
                    // here.
                    changesOut[i] = new Change(changes[i]);
                }
                return changesOut;
            }
            catch (Exception exception)
            {
                throw HandleException(exception);
            }
        }

        /// <summary>
        /// This functions queries a list of recorders and find out if they failover is being serviced by 
        /// any other recorders, and who might be advising the other recorders for a failover service.
        /// </summary>
        /// <param name="recorderID"></param>
        /// <returns></returns>
        public RecorderFailoverInfo QueryRecorderInfo(Guid recorderID)
        {
            try
            {
                var recorderInfo = _serverService.QueryRecorderInfo(LoginToken, recorderID);
                // The raw server info is wrapped without checks. Whatever the server returns for
                // an unknown id is passed on as it is.
                return new RecorderFailoverInfo(recorderInfo);
            }
            catch (Exception exception)
            {
                throw HandleException(exception);
            }
        }

        /// <summary>
        /// Access data for a single specific Video Wall defined in the MeltaLio VMS.
        /// </summary>
        /// <param name="id">Id of the specific video wall to be fetched.</param>
        public virtual RemoteClient.Data.VideoWall.VideoWall GetVideoWall(Guid id)
        {
            // The base class returns null, meaning no video wall. A subclass overrides this to
            // supply real data.
            return null;
        }

        /// <summary>
        /// Save changes made to a specific video wall.
        /// </summary>
        /// <param name="videoWall">Video wall to save all data for. Not all properties may be saved.</param>
        public virtual void UpdateVideoWall(RemoteClient.Data.VideoWall.VideoWall videoWall)
        {

        }


        /// <summary>
        /// Access data for a single specific monitor on a specified Video Wall.
        /// </summary>
        /// <param name="videoWallId">Id of the video wall the monitor is part of.</param>
        /// <param name="monitorId">Id of the monitor to fetch data for.</param>
        public virtual RemoteClient.Data.VideoWall.Monitor GetVideoWallMonitor(Guid videoWallId, Guid monitorId)
        {
            // The base class returns null. Callers must handle a missing monitor unless a subclass
            // overrides this.
            return null;
        }

        /// <summary>
        /// Save changes made to a specific monitor.
        /// </summary>
        /// <param name="videoWallId">Id of the video wall the monitor is part of.</param>
        /// <param name="monitor">Monitor to save all data for. Not all properties may be saved.</param>
        public virtual void UpdateMonitor(Guid videoWallId, RemoteClient.Data.VideoWall.Monitor monitor)
        {

        }

        /// <summary>
        /// Access data for a single specific preset of a video wall.
        /// </summary>
        /// <param name="videoWall">Video wall of the specific preset to be fetched.</param>
        /// <param name="presetId">Id of the preset to be fetched.</param>
        public virtual RemoteClient.Data.VideoWall.Preset GetVideoWallPreset(RemoteClient.Data.VideoWall.VideoWall videoWall, Guid presetId)
        {
            // The base class returns null. Callers must handle a missing preset unless a subclass
            // overrides this.
            return null;
        }

        /// <summary>
        /// Save changes made to a specific preset.
        /// </summary>
        /// <param name="videoWallId">Video wall of the specific preset to be saved.</param>
        /// <param name="preset">Preset to save all data for. Not all properties may be saved.</param>
        public virtual void UpdateVideoWallPreset(Guid videoWallId, RemoteClient.Data.VideoWall.Preset preset)
        {

        }

        /// <summary>
        /// Save changes made to the view of a specific monitor. 
        /// If creating a new monitor, the script has to call GetVideoWallMonitor first, which will create the new monitor
        /// </summary>
        /// <param name="videoWallId">Id of video wall to update.</param>
        /// <param name="monitor">Monitor to save all data for. Not all properties may be saved.</param>
        public virtual void UpdateMonitorView(Guid videoWallId, RemoteClient.Data.VideoWall.Monitor monitor)
        {

        }

        /// <summary>
        /// Activate a specific preset that is defined for a video wall.
        /// All monitors within the video wall are updated with data from the preset.
        /// </summary>
        /// <param name="videoWallId">Id of the video wall to activate preset on.</param>
        /// <param name="presetId">Id of the preset to activate.</param>
        public virtual void ActivatePreset(Guid videoWallId, Guid presetId)
        {

        }

        /// <summary>
        /// Set a single view item on a specific monitor.
        /// </summary>
        /// <param name="videoWallId">Id of video wall to set state on.</param>
        /// <param name="monitorId">Id of monitor to set state on.</param>
        /// <param name="viewItemXml">Xml of a single viewitem.</param>
        /// <param name="position">Position to set the ViewItem on a specific monitor.</param>
        public virtual void SetViewItemOnMonitor(Guid videoWallId, Guid monitorId, string viewItemXml, int position)
        {

        }

        /// <summary>
        /// Activate a specific view on a specific monitor.
        /// </summary>
        /// <param name="videoWallId">Id of the video wall.</param>
        /// <param name="monitorId">Id of the monitor.</param>
        /// <param name="viewId">Id of a view to activate.</param>
        public virtual void SetView(Guid videoWallId, Guid monitorId, Guid viewId)
        {

        }

        /// <summary>
        /// Change layout of a view on a specific monitor.
        /// </summary>
        /// <param name="videoWallId">Id of the video wall.</param>
        /// <param name="monitorId">Id of the monitor.</param>
        /// <param name="layoutId">Id of a layout to set for the view. The layout must fit the size of the cameras in the similar position of a current view..</param>
        public virtual void ChangeViewLayout(Guid videoWallId, Guid monitorId, Guid layoutId)
        {

        }

        /// <summary>
        /// Clear a view on a specific monitor. 
        /// </summary>
        /// <param name="videoWallId">Id of the video wall.</param>
        /// <param name="monitorId">Id of the monitor.</param>
        public virtual void ClearView(Guid videoWallId, Guid monitorId)
        {

        }

        /// <summary>
        /// Clear a single view item on a specific monitor. 
        /// </summary>
        /// <param name="videoWallId">Id of the video wall.</param>
        /// <param name="monitorId">Id of the monitor.</param>
        /// <param name="position">Position to clear</param>
        public virtual void ClearViewItem(Guid videoWallId, Guid monitorId, int position)
        {

        }

        /// <param name="videoWallId">Id of video wall to set state on.</param>
        /// <param name="monitorId">Id of monitor to set state on.</param>
        /// <param name="xmlState">Version string. Will only be set on screen when date is more recent than episod for change to any required.</param>
        public virtual void SetMonitorState(Guid videoWallId, Guid monitorId, string xmlState)
        {

        }

        /// <summary>
        /// Determine if a given permission action is permitted for a given time interval for a given Smart wall.
        /// </summary>
        /// <param name="videoWallObjectId">Object ID of the Smart wall to check.</param>
        /// <param name="action">The action token for which permissions should be checked.</param>
        /// <returns><c>true</c> if and only if the access is permitted.</returns>
        /// <remarks>
        /// The calendar type for which the permissions are checked is fixed to Simple.
        /// </remarks>
        /// <seealso cref="VideoOS.Shared.ServerAPI.SmartWallActionPermissionToken"/>
        public virtual bool IsPermittedTimeBasedAction(Guid videoWallObjectId, SmartWallActionPermissionToken action)
        {
            // The base class permits every action. A subclass that needs real time-based checks
            // overrides this.
            return true;
        }


        /// <summary>
        /// Gets information about the services currently registered on the server. 
        /// Service registration information is managed internally in the background in the middle tier, so there is no need (and no method) to change what it contains. 
        /// Information can be fetched from the server via calls to GetServiceRegistrationServices and GetServiceRegistrationServiceData.
        /// Please notice that this function is only available with "OPEN" protocol. Other protocols will return null.
        /// </summary>
        /// <returns></returns>
		public ServiceInfo[] GetServiceRegistrationServices()
        {
            try
            {
                var infos = _serviceRegistrationService.GetServices();
                // The raw service infos are converted before being returned, so callers never see
                // the proxy types.
                return ConvertServiceInfos(infos);
            }
            catch (Exception exception)
            {
                throw HandleException(exception);
            }
        }

        /// <summary>
        /// Gets the internal data for a service referenced by its info. 
        /// Normally this is the localized display name but it could also contain other information, if defined and needed by the service. 
        /// Please notice that this function is only available with "OPEN" protocol. Other protocols will return null.
        /// </summary>
        /// <param name="serviceInfo"></param>
        /// <returns></returns>
        public string GetServiceRegistrationServiceData(ServiceInfo serviceInfo)
        {
            try
            {
                // The null check sits inside the try block, so ArgumentNullException is also
                // passed through HandleException.
                if (serviceInfo == null)
                {
                    throw new ArgumentNullException(nameof(serviceInfo), @"serviceInfo cannot be null");
                }
                // Only the Instance of the service info is sent to the server. Other fields of
                // serviceInfo do not affect the lookup.
                return _serviceRegistrationService.GetServiceData(serviceInfo.Instance);
            }
            catch (Exception exception)
            {
                throw HandleException(exception);
            }
        }

        /// <summary>
        /// Creates a task to retrieve recordings from remote edge storage for a specific device and time interval.
        /// </summary>
        /// <param name="deviceId">The device that has a local recorder on the same host as the XPCO server that is used to retrieve.</param>
        /// <param name="recorderId">The recorder ID of the recording server on the edge device.</param>
        /// <param name="startTime">Start time of the recordings that should be retrieved.</param>
        /// <param name="endTime">End time of the recordings that should be retrieved.</param>
        /// <param name="metadata">Customized metadata for the edge retrieval task.</param>
        /// <returns>The newly configured edge device retrieval task.</returns>
        public virtual IEdgeRetrievalTask CreateEdgeRetrievalTask(Guid deviceId, Guid recorderId, DateTime startTime, DateTime endTime, string metadata)
        {
            // The base class returns null, since the default of an interface type is null, and
            // creates no task.
            return default;
        }

        /// <summary>
        /// Assuming the plugin has extended the base server to allow opening for edge `retrivals over the network.
        /// Returns all active `IEdgeRetrievalTask` instances from the server.
        /// 
        /// Returns a list of `EdgeRetrievalTask` instances retrieved from the base server.
        /// </summary>
        /// <returns>Returns a list of `EdgeRetrievalTask` instances retrieved from the base server.</returns>
        public virtual IEnumerable<IEdgeRetrievalTask> GetAllEdgeRetrievalTasks()
        {
            // The base class returns an empty list, never null, so callers can enumerate the
            // result directly.
            return new List<EdgeRetrievalTask>();
        }

        /// <summary>
        /// Assuming the plugin has extended the base server to allow opening for edge retrievals over the network.
        /// Returns the active `IEdgeRetrievalTask` corresponding to the given ID.
        /// </summary>
        /// <param name="taskId">The ID of the task to be retrieved.</param>
        /// <returns>The `IEdgeRetrievalTask` instance corresponding to the given ID.</returns>
        public virtual IEdgeRetrievalTask GetEdgeRetrievalTask(long taskId)
        {
            // The base class returns null for every task id.
            return default;
        }

        /// <summary>
        /// Assuming the plugin has extended the base server to allow opening for edge retrievals over the network.
        /// Stops a task running against the given camera on the base server.
        /// </summary>
        /// <param name="taskId">The ID of the edge retrieval task.</param>
        public virtual void StopEdgeRetrievalTask(long taskId)
        {
            //do nothing
        }


        /// <summary>
        /// This method belongs to the Smart Client part of the Map editor functionality.
        /// Updates the microphone position in the Configuration database.
        /// </summary>
        /// <param name="microphoneId">Microphone object ID of the microphone to update</param>
        /// <param name="gisPoint">The new position that will be accepted by gis point converter</param>
        public virtual void UpdateMicrophonePosition(Guid microphoneId, string gisPoint)
        {
            // do nothing
        }

        /// <summary>
        /// This method belongs to the Smart Client part of the Map editor functionality.
        /// Updates the microphone icon in the Configuration database.
        /// </summary>
        /// <param name="microphoneId">Microphone object ID of the microphone to update</param>
        /// <param name="icon">The new icon of the microphone</param>
        public virtual void UpdateMicrophoneIcon(Guid microphoneId, int icon)
        {
            // do nothing
        }

        /// <summary>
        /// This method belongs to the Smart Client part of the Map editor functionality.
        /// Updates the input position in the Configuration database.
        /// </summary>
        /// <param name="inputId">Input object ID of the input to update</param>
        /// <param name="gisPoint">The new position that will be accepted by gis point converter</param>
        public virtual void UpdateInputPosition(Guid inputId, string gisPoint)
        {
            // do nothing
        }

        /// <summary>
        /// This method belongs to the Smart Client part of the Map editor functionality.
        /// Updates the input icon in the Configuration database.
        /// </summary>
        /// <param name="inputId">input object ID of the input to update</param>
        /// <param name="icon">The new icon of the input</param>
        public virtual void UpdateInputIcon(Guid inputId, int icon)
        {
            // do nothing
        }

        /// <summary>
        /// This method belongs to the Smart Client part of the Map editor functionality.
        /// Updates the camera position in the Configuration database.
        /// </summary>
        /// <param name="cameraId">Camera object ID of the camera to update</param>
        /// <param name="gisPoint">The new GIS position</param>
        public virtual void UpdateCameraPosition(Guid cameraId, string gisPoint)
        {
            // do nothing
        }

        /// <summary>
        /// This method belongs to the Smart Client part of the Map editor functionality.
        /// Updates the camera short name in the Configuration database.
        /// </summary>
        /// <param name="cameraId">Camera object ID of the camera to update</param>
        /// <param name="shortName">The new camera short name</param>
        public virtual void UpdateCameraShortName(Guid cameraId, string shortName)
        {
            // do nothing
        }

        /// <summary>
        /// This method belongs to the Smart Client part of the Map editor functionality.
        /// Updates the camera icon in the Configuration database.
        /// </summary>
        /// <param name="cameraId">Camera object ID of the camera to update</param>
        /// <param name="icon">The new camera icon</param>
        public virtual void UpdateCameraIcon(Guid cameraId, int icon)
        {
            // do nothing
        }

        /// <summary>
        /// This method belongs to the Smart Client part of the Map editor functionality.
        /// Updates the camera viewing direction in the Configuration database.
        /// </summary>
        /// <param name="cameraId">Camera object ID of the camera to update</param>
        /// <param name="coverageDirection">The new camera viewing direction</param>
        public virtual void UpdateCameraCoverageDirection(Guid cameraId, double coverageDirection)
        {
            // do nothing
        }

        /// <summary>
        /// This method belongs to the Smart Client part of the Map editor functionality.
        /// Updates the camera viewing depth in the Configuration database.
        /// </summary>
        /// <param name="cameraId">Camera object ID of the camera to update</param>
        /// <param name="coverageDepth">The new camera viewing depth</param>
        public virtual void UpdateCameraCoverageDepth(Guid cameraId, double coverageDepth)
        {
            // do nothing
        }

        /// <summary>
        /// This method belongs to the Smart Client part of the Map editor functionality.
        /// Updates the camera field of view in the Configuration database.
        /// </summary>
        /// <param name="cameraId">Camera object ID of the camera to update</param>
        /// <param name="coverageFieldOfView">The new camera field of view</param>
        public virtual void UpdateCameraCoverageFieldOfView(Guid cameraId, double coverageFieldOfView)
        {
            // do nothing
        }

        /// <summary>
        /// This method belongs to the Smart Client part of the Map editor functionality.
        /// Updates the camera viewing direction, depth and field of view in the Configuration database.
        /// </summary>
        /// <param name="cameraId">Camera object ID of the camera to update</param>
        /// <param name="direction">The new camera viewing direction</param>
        /// <param name="depth">The new camera viewing depth</param>
        /// <param name="fieldOfView">The new camera field of view</param>
        public virtual void UpdateCameraCoverage(Guid cameraId, double direction, double depth, double fieldOfView)
        {
            // do nothing
        }

        /// <summary>
        /// This methods belongs to the Smart Client part of the Privacy masks functionality
        /// This method will check the user rights for "Lift Privacy Mask" Management Client functional capability for 
        /// the user that's logged into the Management Server, using the .PRIBEZO.
        /// </summary>
        /// <returns>Return TRUE if the post client user also has the "Lift Privacy Mask" permissions or FALSE if doesn't</returns>
        public virtual bool HasLiftPrivacyMaskPermission()
        {
            // The base class always denies the permission.
            return false;
        }

        /// <summary>
        /// This methods belongs to the Smart Client part of the Privacy masks functionality
        /// This method will check the user rights for "Lift Privacy Mask" Management Client functional capability for
        /// the user that's logged into the Management Server, using the .PRIBEZO.
        /// </summary>
        /// <param name="userName>Username of the basic user.</param>
        /// <returns>Return TRUE if the post client user also has the "Lift Privacy Mask" permissions or FALSE if doesn't</returns>
        public virtual bool HasLiftPrivacyMaskPermission(string userName, SecureString password)
        {
            // The base class always denies the permission, whatever credentials are given.
            return false;
        }

        /// <summary>
        /// This methods belongs to the Smart Client part of the Privacy masks functionality
        /// This method will check the user rights for "Lift Privacy Mask" Management Client functional capability for
        /// the user that's logged into the Management Server, using the .PRIBEZO.
        /// </summary>
        /// <param name="useHttps">Enable or disable the use of https.</param>
        /// <param name="tokenCache">Optional. IToken cache callback. Can be set to null, but for better performance is should be implemented.</param>
        /// <returns>Return TRUE if the post client user also has the "Lift Privacy Mask" permissions or FALSE if doesn't</returns>
        public virtual bool HasLiftPrivacyMaskPermission(bool useHttps, ITokenCache tokenCache)
        {
            // The base class always denies the permission, and tokenCache is not used.
            return false;
        }

        /// <inheritdoc />
        public bool HasOverallPermission(Guid securityNamespace, string securityAction)
        {
            // The namespace Guid is sent as a string. The check is made against the management
            // server id built from ServerId and ServerUrl.
            return SecurityAccess.HasOverallPermission(CreateManagementServerServerId(ServerId, ServerUrl), securityNamespace.ToString(), securityAction);
        }


        /// <summary>
        /// The returned object is never null. A success result and a built failure result share the
        /// same type.
        /// </summary>
        [NotNull]
        private RestrictedMediaResult CreateRestrictedMediaResultFromApi( [CanBeNull] IRestrictedMediaResult apiRestrictedMediaResult, [NotNull] IFailedRestrictedMediaResult failedResultInfo)
        {
            // A null API result is treated as a failure, and the failure is built from
            // failedResultInfo. That is why failedResultInfo must not be null even when the call
            // is expected to succeed.
            Platform.ServerId managementServerServerId = CreateManagementServerServerId(ServerId, ServerUrl);
            if (apiRestrictedMediaResult != null)
            {
                return new RestrictedMediaResult(managementServerServerId, apiRestrictedMediaResult);
            }
            return CreateRestrictedMediaResultForFailure(managementServerServerId, failedResultInfo.RestrictedMediaId, failedResultInfo.Devices);
        }

        /// <summary>
        /// The returned object is never null. A null API result becomes a Failed live result.
        /// </summary>
        [NotNull]
        private RestrictedMediaLiveResult CreateRestrictedMediaLiveResultFromApi([CanBeNull] IRestrictedMediaLiveResult apiRestrictedMediaLiveResult, [NotNull] IFailedRestrictedMediaLiveResult failedResultInfo)
        {
            Platform.ServerId managementServerServerId = CreateManagementServerServerId(ServerId, ServerUrl);
            if (apiRestrictedMediaLiveResult != null)
            {
                return new RestrictedMediaLiveResult(managementServerServerId, apiRestrictedMediaLiveResult);
            }
            return CreateRestrictedMediaLiveResultForFailure(managementServerServerId, failedResultInfo.Devices);
        }

        /// <summary>
        /// The returned collection is never null.
        /// </summary>
        [NotNull]
        private ReadOnlyCollection<RestrictedMedia> CreateRestrictedMediaResultCollectionFromApi([CanBeNull] ReadOnlyCollection<IRestrictedMedia> apiAllRestrictedMedia)
        {
            Platform.ServerId managementServerServerId = CreateManagementServerServerId(ServerId, ServerUrl);
            if (apiAllRestrictedMedia != null)
            {
                // ToList copies the items at call time, so later changes to the source collection
                // do not appear in the returned read-only list.
                return (from apiResMedia in apiAllRestrictedMedia select new RestrictedMedia(managementServerServerId, apiResMedia)).ToList().AsReadOnly();
            }
            // A null source yields an empty read-only collection, so callers never receive null
            // from this method.
            return new List<RestrictedMedia>().AsReadOnly();
        }

        /// <summary>
        /// The returned collection is never null.
        /// </summary>
        [NotNull]
        private ReadOnlyCollection<RestrictedMediaLive> CreateRestrictedMediaLiveResultCollectionFromApi([CanBeNull] ReadOnlyCollection<IRestrictedMediaLive> apiAllRestrictedMediaLive)
        {
            Platform.ServerId managementServerServerId = CreateManagementServerServerId(ServerId, ServerUrl);
            if (apiAllRestrictedMediaLive != null)
            {
                // Each API item is wrapped with the same management server id, computed once
                // before the query runs.
                return (from apiResMediaLive in apiAllRestrictedMediaLive select new RestrictedMediaLive(managementServerServerId, apiResMediaLive)).ToList().AsReadOnly();
            }
            // A null source yields an empty read-only collection, never null.
            return new List<RestrictedMediaLive>().AsReadOnly();
        }

        /// <summary>
        /// The user context comes from the current platform configuration, so permission checks run
        /// under the logged-in user rather than a new context.
        /// </summary>
        [NotNull]
        private static Platform.ServerId CreateManagementServerServerId(Guid serverId, Uri serverUrl)
        {
            // The id is typed "XPCO" and built from the server URL. DnsSafeHost gives the host in
            // a form usable for DNS lookup, for example an IPv6 literal without brackets. Uri.Port
            // falls back to the scheme default when the URL has none, so an https URL with no port
            // yields 443.
            return new Platform.ServerId("XPCO", serverUrl.DnsSafeHost, serverUrl.Port, serverId)
            {
                UserContext = Platform.Configuration.Instance.ServerFQID.ServerId.UserContext
            };
        }

        /// <summary>
        /// This is a shared completion path for management server calls whose result needs extra
        /// failure details. failureInfo is passed through unchanged to createResult.
        /// </summary>
        private void HandleCompletedEventWithFailureInfo<TReturn, TInput, TFailureInfo>(TInput input, Func<TInput, TFailureInfo, TReturn> createResult, IAsyncCompletedEventArgs asyncCompletedEventArgs, TFailureInfo failureInfo)
        {
            if (!_isloggedIn)
                return;
            // The cast assumes the call was started with an AsyncStateServer.
            AsyncStateServer state = asyncCompletedEventArgs.UserState as AsyncStateServer;
            try
            {
                ValidateAsyncResponse(asyncCompletedEventArgs);

                // createResult runs inside the try block. Any exception thrown while building the
                // result is delivered to the caller as an exception result rather than escaping
                // the event thread.
                var result = createResult(input, failureInfo);
                FireAsyncResult(result, state.AsyncStateCaller);
            }
            catch (Exception exception)
            {
                FireAsyncResult(HandleException(exception), state.AsyncStateCaller);
            }
        }

        /// <summary>
        /// This is the same completion path without failure details. The user state must be an
        /// AsyncStateServer, not an AsyncStateRecorder.
        /// </summary>
        private void HandleCompletedEvent<TResult, TInput>(TInput input, Func<TInput, TResult> createResult, IAsyncCompletedEventArgs asyncCompletedEventArgs)
        {
            if (!_isloggedIn)
                return;
            // The cast assumes the call was started with an AsyncStateServer.
            AsyncStateServer state = asyncCompletedEventArgs.UserState as AsyncStateServer;
            try
            {
                ValidateAsyncResponse(asyncCompletedEventArgs);

                // Building the result runs inside the try block, for the same reason as in
                // HandleCompletedEventWithFailureInfo.
                var result = createResult(input);
                FireAsyncResult(result, state.AsyncStateCaller);
            }
            catch (Exception exception)
            {
                FireAsyncResult(HandleException(exception), state.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Method to generate a restricted media result for a failed result.
        /// </summary>
        /// <param name="serverId"> ServerId of the recording server for the device failures</param>
        /// <param name="restrictedMediaId"> Gis file Id for the failed media save result</param>
        /// <param name="deviceIds"> Device Ids for failed devices</param>
        /// <returns></returns>
        [NotNull]
        private static RestrictedMediaResult CreateRestrictedMediaResultForFailure([NotNull] Platform.ServerId serverId, [NotNull] Guid restrictedMediaId, [NotNull] Guid[] deviceIds)
        {
            // One FaultDevice is made per requested device, in input order. Three device ids give
            // three fault entries, all with ErrorCode 0 and the same localized message. An empty
            // array gives a Failed result with no fault entries.
            Proxy.Server.WCF.FaultDevice[] failedDevices = deviceIds.Select(deviceId => new Proxy.Server.WCF.FaultDevice
            {
                DeviceId = deviceId,
                ErrorCode = 0,
                Message = VideoOS.Shared.Properties.Resources.RestrictedMediaFailedDeviceError
            }).ToArray();
            // Only the Id is set on the media object. Header, description and times are left at
            // their defaults in a failure result.
            var restrictedMedia = new Proxy.Server.WCF.RestrictedMedia
            {
                Id = restrictedMediaId
            };

            var restrictedMediaResult = new Proxy.Server.WCF.RestrictedMediaResult
            {
                Status = Proxy.Server.WCF.RestrictedMediaResultStatus.Failed,
                FaultDevices = failedDevices,
                RestrictedMedia = restrictedMedia,
                WarningDevices = Array.Empty<Proxy.Server.WCF.WarningDevice>()
            };
            // The wrapper gets the management server id passed in by the caller, which is the same
            // id used for successful results.
            return new RestrictedMediaResult(serverId, restrictedMediaResult);
        }

        /// <summary>
        /// Method to generate a restricted media live result for a failed result.
        /// </summary>
        /// <param name="serverId"> ServerId of the recording server for the device failures</param>
        /// <param name="deviceIds"> Device Ids for failed devices</param>
        [NotNull]
        private static RestrictedMediaLiveResult CreateRestrictedMediaLiveResultForFailure([NotNull] Platform.ServerId serverId, [NotNull] Guid[] deviceIds)
        {
            // One fault entry is made per device, in input order, with ErrorCode 0 and the shared
            // localized message.
            Proxy.Server.WCF.FaultDevice[] failedDevices = deviceIds.Select(deviceId => new Proxy.Server.WCF.FaultDevice
            {
                DeviceId = deviceId,
                ErrorCode = 0,
                Message = VideoOS.Shared.Properties.Resources.RestrictedMediaFailedDeviceError
            }).ToArray();

            // The Status is always Failed here. Only the device list varies with the input.
            var restrictedMediaLiveResult = new Proxy.Server.WCF.RestrictedMediaLiveResult
            {
                Status = Proxy.Server.WCF.RestrictedMediaResultStatus.Failed,
                FaultDevices = failedDevices,
                RestrictedMedia = Array.Empty<Proxy.Server.WCF.RestrictedMediaLive>(),
                WarningDevices = Array.Empty<Proxy.Server.WCF.WarningDevice>()
            };

            // The failed live result is wrapped the same way as a successful one, so consumers
            // tell them apart only by Status.
            return new RestrictedMediaLiveResult(serverId, restrictedMediaLiveResult);
        }
        /// <summary>
        /// Start retrieving all video/audio from recorders.
        /// </summary>
        /// <param name="restrictedMediaId"></param>
        /// <param name="deviceIds"></param>
        /// <param name="header"></param>
        /// <param name="description"></param>
        /// <param name="timeStart"></param>
        /// <param name="timeEnd"></param>
        /// <param name="asyncState"></param>
        public void AsyncRestrictedMediaCreate(Guid restrictedMediaId, Guid[] deviceIds, string header, string description, DateTime timeStart, DateTime timeEnd, object asyncState)
        {
            try
            {
                // Like other management server calls, this one uses AsyncStateServer, so its
                // completion must go through a handler that expects that state type.
                _serverService.RestrictedMediaCreateAsync(restrictedMediaId, deviceIds, header, description, timeStart, timeEnd, new AsyncStateServer(_serverService, asyncState));
            }
            catch (Exception exception)
            {
                throw HandleException(exception);
            }
        }
    }
}
