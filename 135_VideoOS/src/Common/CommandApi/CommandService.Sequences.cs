/*
 * Forwards PTZ session, patrolling, preset, sequence, JPEG snapshot and smart search requests for
 * a device to the recorder proxy that serves it, each in a blocking form and a callback form. Each
 * forwarding method resolves the recorder with LookupRecorderFromDeviceId, throws if none is
 * found, calls the recorder with the shared LoginToken, and rethrows any failure through
 * HandleException. Each Async method starts the recorder's matching Async call with an
 * AsyncStateRecorder that wraps the recorder and the caller's state. The paired private Completed
 * handler drops the outcome when _isloggedIn is false. Otherwise it validates the response and
 * passes either the result or the handled exception to FireAsyncResult, along with the caller's
 * original state.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ServiceModel;
using VideoOS.Common.Proxy;
using VideoOS.Common.Proxy.Server;
using VideoOS.IdentityServer.EC.Client.ServerAPI;
using VideoOS.Platform;
using VideoOS.RemoteClient.Data;
using VideoOS.RemoteClient.Data.PTZ;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.Shared.ServerAPI.SOAP;
using VideoOS.Shared.ServerAPI.SOAP.Converters;
using VideoOS.WebCommon;

namespace VideoOS.Common.CommandApi
{
    public partial class CommandService
    {
        #region PTZ getSessionInfo

        /// <summary>
        /// Gets PTZ session info for a camera from its recorder and converts the proxy object to
        /// IPtzSessionInfo with ToDto before returning it. The later blocking methods follow the
        /// same lookup, guard and error path.
        /// </summary>
        public IPtzSessionInfo PTZGetSessionInfo(Guid deviceId)
        {
            try
            {
                Proxy.Recorder.RecorderCommandService recorder = LookupRecorderFromDeviceId(deviceId);

                if (recorder == null)
                {
                    // This exception is raised inside the try, so the catch below also catches it.
                    // Callers therefore receive whatever HandleException makes of it, just as they
                    // would for a recorder fault.
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());
                }

                return recorder.PTZGetSessionInfo(LoginToken, deviceId).ToDto();
            }
            catch (Exception ex)
            {
                // HandleException returns the exception object that is thrown here. Every failure
                // in this method, including the missing-recorder case and proxy faults, leaves
                // through this one line.
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Failures that happen before the request goes out, such as a failed lookup or an error
        /// while starting the call, are thrown straight back to this caller. Only failures reported
        /// in the completion reach the caller through FireAsyncResult.
        /// </summary>
        public void AsyncPTZGetSessionInfo(Guid deviceId, object asyncState)
        {
            try
            {
                Proxy.Recorder.RecorderCommandService recorder = LookupRecorderFromDeviceId(deviceId);

                if (recorder == null)
                {
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());
                }

                // The AsyncStateRecorder becomes the user state of the proxy call. This lets the
                // completion handler recover the caller's own asyncState through AsyncStateCaller,
                // while the caller never sees the wrapper.
                recorder.PTZGetSessionInfoAsync(LoginToken, deviceId, new AsyncStateRecorder(recorder, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Completion handler for PTZGetSessionInfoAsync, identified by the AsyncStateRecorder it
        /// unwraps from e.UserState. The handler pattern shown here is repeated for every async
        /// operation below.
        /// </summary>
        private void recorderService_PTZGetSessionInfoCompleted(object sender, Proxy.Recorder.PTZGetSessionInfoCompletedEventArgs e)
        {
            // After logout the outcome is discarded and FireAsyncResult is not called, so a
            // request still in flight at logout produces no callback at all, neither a result nor
            // an error.
            if (!_isloggedIn)
                return;

            // This unwrapping is done outside the try, so asyncState is available in both branches
            // below to route the outcome back to the original caller's state.
            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                // Any exception from ValidateAsyncResponse, or from reading e.Result, goes to the
                // catch and is delivered to listeners in place of a result.
                ValidateAsyncResponse(e);

                // e.Result is passed on in its proxy form here. It is not run through ToDto the
                // way the blocking PTZGetSessionInfo result is.
                FireAsyncResult(e.Result, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                // On failure the handled exception object takes the place of the result. Listeners
                // tell success from failure by the type of the value they receive with their
                // state.
                FireAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }

        #endregion

        #region GetPatrollingProfiles

        /// <summary>
        /// In this class, this method and the three that follow return null or do nothing. They are
        /// virtual so that a derived class can provide patrolling profile storage.
        /// </summary>
        public virtual ReadOnlyCollection<IPatrollingProfile> GetPatrollingProfiles(Guid deviceId)
        {
            return null;
        }

        public virtual IPatrollingProfile CreatePatrollingProfile(IPatrollingProfile patrollingProfile)
        {
            return null;
        }
        /// <summary>
        /// Has no effect in this class. A derived class must override it to delete anything.
        /// </summary>
        public virtual void DeletePatrollingProfile(Guid patrollingProfileId)
        {
        }
        public virtual IPatrollingProfile UpdatePatrollingProfile(IPatrollingProfile patrollingProfile)
        {
            return null;
        }

        #endregion

        #region PTZ patrolling profiles

        /// <summary>
        /// Starting a patrolling profile is sent to the recorder as PTZActivatePatrollingSchema,
        /// with the camera id and the profile id passed unchanged.
        /// </summary>
        public void PTZStartPatrollingProfile(Guid deviceId, Guid patrollingProfileId)
        {
            try
            {
                Proxy.Recorder.RecorderCommandService recorder = LookupRecorderFromDeviceId(deviceId);

                if (recorder == null)
                {
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());
                }

                recorder.PTZActivatePatrollingSchema(LoginToken, deviceId, patrollingProfileId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// This is the callback form of PTZStartPatrollingProfile. Its completion arrives in
        /// recorderService_PTZActivatePatrollingSchemaCompleted.
        /// </summary>
        public void AsyncPTZStartPatrollingProfile(Guid deviceId, Guid patrollingProfileId, object asyncState)
        {
            try
            {
                Proxy.Recorder.RecorderCommandService recorder = LookupRecorderFromDeviceId(deviceId);

                if (recorder == null)
                {
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());
                }

                recorder.PTZActivatePatrollingSchemaAsync(LoginToken, deviceId, patrollingProfileId, new AsyncStateRecorder(recorder, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// The recorder call has no return value, so the plain AsyncCompletedEventArgs carries only
        /// the error or cancel status and the user state.
        /// </summary>
        private void recorderService_PTZActivatePatrollingSchemaCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (!_isloggedIn)
                return;

            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                ValidateAsyncResponse(e);
                // For this void operation, a null result tells listeners the activation succeeded.
                // A failure delivers the handled exception instead.
                FireAsyncResult(null, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Stopping a patrolling profile is sent to the recorder as PTZDeactivatePatrollingSchema,
        /// using the same camera id and profile id that were passed when it was started.
        /// </summary>
        public void PTZStopManualPatrollingProfile(Guid deviceId, Guid patrollingProfileId)
        {
            try
            {
                Proxy.Recorder.RecorderCommandService recorder = LookupRecorderFromDeviceId(deviceId);

                if (recorder == null)
                {
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());
                }

                recorder.PTZDeactivatePatrollingSchema(LoginToken, deviceId, patrollingProfileId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// This is the callback form of PTZStopManualPatrollingProfile. Its completion arrives in
        /// recorderService_PTZDeactivatePatrollingSchemaCompleted.
        /// </summary>
        public void AsyncPTZStopManualPatrollingProfile(Guid deviceId, Guid patrollingProfileId, object asyncState)
        {
            try
            {
                Proxy.Recorder.RecorderCommandService recorder = LookupRecorderFromDeviceId(deviceId);

                if (recorder == null)
                {
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());
                }

                recorder.PTZDeactivatePatrollingSchemaAsync(LoginToken, deviceId, patrollingProfileId, new AsyncStateRecorder(recorder, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        private void recorderService_PTZDeactivatePatrollingSchemaCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (!_isloggedIn)
                return;

            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                ValidateAsyncResponse(e);
                // As with activation, a null result signals that the deactivation succeeded.
                FireAsyncResult(null, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }
        #endregion

        #region Preset API
        /// <summary>
        /// Returns the preset names exactly as the recorder sends them, with no conversion or
        /// filtering. Whether the array is empty or null depends only on the recorder.
        /// </summary>
        public string[] PresetGetList(Guid deviceId)
        {
            try
            {
                Proxy.Recorder.RecorderCommandService recorder = LookupRecorderFromDeviceId(deviceId);

                if (recorder == null)
                {
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());
                }

                return recorder.PresetGetList(LoginToken, deviceId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// This is the callback form of PresetGetList. Listeners receive the same string array
        /// through FireAsyncResult.
        /// </summary>
        public void AsyncPresetGetList(Guid deviceId, object asyncState)
        {
            try
            {
                Proxy.Recorder.RecorderCommandService recorder = LookupRecorderFromDeviceId(deviceId);

                if (recorder == null)
                {
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());
                }

                recorder.PresetGetListAsync(LoginToken, deviceId, new AsyncStateRecorder(recorder, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        private void recorderService_PresetGetListCompleted(object sender, Proxy.Recorder.PresetGetListCompletedEventArgs e)
        {
            if (!_isloggedIn)
                return;

            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                ValidateAsyncResponse(e);

                FireAsyncResult(e.Result, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Forwards presetName unchanged. There is no check for a null or empty name here, so any
        /// such value reaches the recorder as given.
        /// </summary>
        public void PresetMoveTo(Guid deviceId, string presetName)
        {
            try
            {
                Proxy.Recorder.RecorderCommandService recorder = LookupRecorderFromDeviceId(deviceId);

                if (recorder == null)
                {
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());
                }

                recorder.PresetMoveTo(LoginToken, deviceId, presetName);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// This is the callback form of PresetMoveTo. It completes in
        /// recorderService_PresetMoveToCompleted with a null result on success.
        /// </summary>
        public void AsyncPresetMoveTo(Guid deviceId, string presetName, object asyncState)
        {
            try
            {
                Proxy.Recorder.RecorderCommandService recorder = LookupRecorderFromDeviceId(deviceId);

                if (recorder == null)
                {
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());
                }

                recorder.PresetMoveToAsync(LoginToken, deviceId, presetName, new AsyncStateRecorder(recorder, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        private void recorderService_PresetMoveToCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (!_isloggedIn)
                return;

            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                ValidateAsyncResponse(e);

                FireAsyncResult(null, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }


        /// <summary>
        /// Forwards presetName unchanged to the recorder's PresetSet, using the same routing and
        /// error path as PresetMoveTo.
        /// </summary>
        public void PresetSet(Guid deviceId, string presetName)
        {
            try
            {
                Proxy.Recorder.RecorderCommandService recorder = LookupRecorderFromDeviceId(deviceId);

                if (recorder == null)
                {
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());
                }

                recorder.PresetSet(LoginToken, deviceId, presetName);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// This is the callback form of PresetSet. It completes in
        /// recorderService_PresetSetCompleted with a null result on success.
        /// </summary>
        public void AsyncPresetSet(Guid deviceId, string presetName, object asyncState)
        {
            try
            {
                Proxy.Recorder.RecorderCommandService recorder = LookupRecorderFromDeviceId(deviceId);

                if (recorder == null)
                {
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());
                }

                recorder.PresetSetAsync(LoginToken, deviceId, presetName, new AsyncStateRecorder(recorder, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        private void recorderService_PresetSetCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (!_isloggedIn)
                return;

            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                ValidateAsyncResponse(e);

                FireAsyncResult(null, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }
        #endregion

        #region Sequences
        public ISequenceType[] SequencesGetTypes(Guid deviceId)
        {
            try
            {
                Proxy.Recorder.RecorderCommandService recorder = LookupRecorderFromDeviceId(deviceId);

                if (recorder == null)
                {
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());
                }

                // Array.ConvertAll converts each proxy type with ToDto, so the output has the same
                // length and order as the recorder's array. If the recorder returns null,
                // ConvertAll throws ArgumentNullException, and that exception is routed through
                // HandleException.
                return Array.ConvertAll(recorder.SequencesGetTypes(LoginToken, deviceId), (type) => type.ToDto());
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// This is the callback form of SequencesGetTypes. The completion delivers the array
        /// without the ToDto conversion.
        /// </summary>
        public void AsyncSequencesGetTypes(Guid deviceId, object asyncState)
        {
            try
            {
                Proxy.Recorder.RecorderCommandService recorder = LookupRecorderFromDeviceId(deviceId);

                if (recorder == null)
                {
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());
                }

                recorder.SequencesGetTypesAsync(LoginToken, deviceId, new AsyncStateRecorder(recorder, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        private void recorderService_SequencesGetTypesCompleted(object sender, Proxy.Recorder.SequencesGetTypesCompletedEventArgs e)
        {
            if (!_isloggedIn)
                return;

            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                ValidateAsyncResponse(e);

                // e.Result is the recorder's array of proxy sequence types, passed on without the
                // per-element ToDto step that SequencesGetTypes applies.
                FireAsyncResult(e.Result, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Passes the time window and maxCount to the recorder unchanged. No range check is made
        /// here, for example for minTime later than maxTime or for a zero or negative maxCount.
        /// </summary>
        public ISequenceEntry[] SequencesGet(Guid deviceId, Guid sequenceType, DateTime minTime, DateTime maxTime, int maxCount)
        {
            try
            {
                Proxy.Recorder.RecorderCommandService recorder = LookupRecorderFromDeviceId(deviceId);

                if (recorder == null)
                {
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());
                }

                return recorder.SequencesGet(LoginToken, deviceId, sequenceType, minTime, maxTime, maxCount);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// In this method and the other sequence query Async methods, asyncState comes second,
        /// before the query arguments. The PTZ, preset, JPEG and smart search Async methods take it
        /// last.
        /// </summary>
        public void AsyncSequencesGet(Guid deviceId, object asyncState, Guid sequenceType, DateTime minTime, DateTime maxTime, int maxCount)
        {
            try
            {
                Proxy.Recorder.RecorderCommandService recorder = LookupRecorderFromDeviceId(deviceId);

                if (recorder == null)
                {
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());
                }

                recorder.SequencesGetAsync(LoginToken, deviceId, sequenceType, minTime, maxTime, maxCount, new AsyncStateRecorder(recorder, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        private void recorderService_SequencesGetCompleted(object sender, Proxy.Recorder.SequencesGetCompletedEventArgs e)
        {
            if (!_isloggedIn)
                return;

            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                ValidateAsyncResponse(e);

                FireAsyncResult(e.Result, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Asks the recorder for entries around centerTime, limited separately by maxCountBefore
        /// and maxCountAfter. Both counts are forwarded as given.
        /// </summary>
        public ISequenceEntry[] SequencesGetAround(Guid deviceId, Guid sequenceType, DateTime centerTime, int maxCountBefore, int maxCountAfter)
        {
            try
            {
                Proxy.Recorder.RecorderCommandService recorder = LookupRecorderFromDeviceId(deviceId);

                if (recorder == null)
                {
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());
                }

                return recorder.SequencesGetAround(LoginToken, deviceId, sequenceType, centerTime, maxCountBefore, maxCountAfter);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// This is the callback form of SequencesGetAround. Its completion arrives in
        /// recorderService_SequencesGetAroundCompleted.
        /// </summary>
        public void AsyncSequencesGetAround(Guid deviceId, object asyncState, Guid sequenceType, DateTime centerTime, int maxCountBefore, int maxCountAfter)
        {
            try
            {
                Proxy.Recorder.RecorderCommandService recorder = LookupRecorderFromDeviceId(deviceId);

                if (recorder == null)
                {
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());
                }

                recorder.SequencesGetAroundAsync(LoginToken, deviceId, sequenceType, centerTime, maxCountBefore, maxCountAfter, new AsyncStateRecorder(recorder, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        private void recorderService_SequencesGetAroundCompleted(object sender, Proxy.Recorder.SequencesGetAroundCompletedEventArgs e)
        {
            if (!_isloggedIn)
                return;

            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                ValidateAsyncResponse(e);

                FireAsyncResult(e.Result, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Same as SequencesGetAround, except that each side is also limited by a TimeSpan. The
        /// TimeSpans are converted to the recorder's duration type, and the counts are forwarded
        /// unchanged.
        /// </summary>
        public ISequenceEntry[] SequencesGetAroundWithSpan(Guid deviceId, Guid sequenceType, DateTime centerTime,
            TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter)
        {
            try
            {
                Proxy.Recorder.RecorderCommandService recorder = LookupRecorderFromDeviceId(deviceId);

                if (recorder == null)
                {
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());
                }

                // Both conversions run inside the try, so a failure in
                // ConvertToRecorderTimeDuration is also rethrown through HandleException.
                return recorder.SequencesGetAroundWithSpan(LoginToken, deviceId, sequenceType, centerTime, 
                    ConvertToRecorderTimeDuration(maxTimeBefore), maxCountBefore, ConvertToRecorderTimeDuration(maxTimeAfter), maxCountAfter);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Applies the same TimeSpan conversions as the blocking SequencesGetAroundWithSpan before
        /// it starts the async call.
        /// </summary>
        public void AsyncSequencesGetAroundWithSpan(Guid deviceId, object asyncState, Guid sequenceType, DateTime centerTime,
            TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter)
        {
            try
            {
                Proxy.Recorder.RecorderCommandService recorder = LookupRecorderFromDeviceId(deviceId);

                if (recorder == null)
                {
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());
                }

                recorder.SequencesGetAroundWithSpanAsync(LoginToken, deviceId, sequenceType, centerTime, 
                    ConvertToRecorderTimeDuration(maxTimeBefore), maxCountBefore, ConvertToRecorderTimeDuration(maxTimeAfter), maxCountAfter,
                    new AsyncStateRecorder(recorder, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        private void recorderService_SequencesGetAroundWithSpanCompleted(object sender, Proxy.Recorder.SequencesGetAroundWithSpanCompletedEventArgs e)
        {
            if (!_isloggedIn)
                return;

            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                ValidateAsyncResponse(e);

                FireAsyncResult(e.Result, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }
        #endregion

        #region JPEG
        /// <summary>
        /// Returns the recorder's snapshot object directly as IJPEGData, with no conversion step,
        /// for the given camera and time.
        /// </summary>
        public IJPEGData JPEGGetAt(Guid deviceId, DateTime time)
        {
            try
            {
                Proxy.Recorder.RecorderCommandService recorder = LookupRecorderFromDeviceId(deviceId);

                if (recorder == null)
                {
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());
                }

                return recorder.JPEGGetAt(LoginToken, deviceId, time);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// This is the callback form of JPEGGetAt. Its completion arrives in
        /// recorderService_JPEGGetAtCompleted.
        /// </summary>
        public void AsyncJPEGGetAt(Guid deviceId, DateTime time, object asyncState)
        {
            try
            {
                Proxy.Recorder.RecorderCommandService recorder = LookupRecorderFromDeviceId(deviceId);

                if (recorder == null)
                {
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());
                }

                recorder.JPEGGetAtAsync(LoginToken, deviceId, time, new AsyncStateRecorder(recorder, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        private void recorderService_JPEGGetAtCompleted(object sender, Proxy.Recorder.JPEGGetAtCompletedEventArgs e)
        {
            if (!_isloggedIn)
                return;

            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                ValidateAsyncResponse(e);

                FireAsyncResult(e.Result, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Forwards the time to the recorder's JPEGGetAtOrBefore. The result is returned as
        /// IJPEGData without conversion.
        /// </summary>
        public IJPEGData JPEGGetAtOrBefore(Guid deviceId, DateTime time)
        {
            try
            {
                Proxy.Recorder.RecorderCommandService recorder = LookupRecorderFromDeviceId(deviceId);

                if (recorder == null)
                {
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());
                }

                return recorder.JPEGGetAtOrBefore(LoginToken, deviceId, time);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// This is the callback form of JPEGGetAtOrBefore, with the usual lookup and state
        /// wrapping.
        /// </summary>
        public void AsyncJPEGGetAtOrBefore(Guid deviceId, DateTime time, object asyncState)
        {
            try
            {
                Proxy.Recorder.RecorderCommandService recorder = LookupRecorderFromDeviceId(deviceId);

                if (recorder == null)
                {
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());
                }

                recorder.JPEGGetAtOrBeforeAsync(LoginToken, deviceId, time, new AsyncStateRecorder(recorder, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        private void recorderService_JPEGGetAtOrBeforeCompleted(object sender, Proxy.Recorder.JPEGGetAtOrBeforeCompletedEventArgs e)
        {
            if (!_isloggedIn)
                return;

            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                ValidateAsyncResponse(e);

                FireAsyncResult(e.Result, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }


        /// <summary>
        /// Forwards the time to the recorder's JPEGGetAtOrAfter. The result is returned as
        /// IJPEGData without conversion.
        /// </summary>
        public IJPEGData JPEGGetAtOrAfter(Guid deviceId, DateTime time)
        {
            try
            {
                Proxy.Recorder.RecorderCommandService recorder = LookupRecorderFromDeviceId(deviceId);

                if (recorder == null)
                {
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());
                }

                return recorder.JPEGGetAtOrAfter(LoginToken, deviceId, time);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// This is the callback form of JPEGGetAtOrAfter, with the usual lookup and state wrapping.
        /// </summary>
        public void AsyncJPEGGetAtOrAfter(Guid deviceId, DateTime time, object asyncState)
        {
            try
            {
                Proxy.Recorder.RecorderCommandService recorder = LookupRecorderFromDeviceId(deviceId);

                if (recorder == null)
                {
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());
                }

                recorder.JPEGGetAtOrAfterAsync(LoginToken, deviceId, time, new AsyncStateRecorder(recorder, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        private void recorderService_JPEGGetAtOrAfterCompleted(object sender, Proxy.Recorder.JPEGGetAtOrAfterCompletedEventArgs e)
        {
            if (!_isloggedIn)
                return;

            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                ValidateAsyncResponse(e);

                FireAsyncResult(e.Result, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }

        #endregion

        #region SmartSearch
        /// <summary>
        /// Starts a motion search on the recorder of the camera within the given time interval and search mask.
        /// </summary>
        /// <param name="deviceId">camera id</param>
        public Guid SmartSearchStart(Guid deviceId, DateTime searchBeginTime, DateTime searchEndTime, int sensitivity, ITimeDuration searchInterval, IImageMask searchMask, bool ignoreInitialMotion, ISize resultMotionMaskSize)
        {
            try
            {
                Proxy.Recorder.RecorderCommandService recorder = LookupRecorderFromDeviceId(deviceId);

                if (recorder == null)
                {
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());
                }

                // The search interval, mask and result mask size are converted to the recorder's
                // proxy types inside the try, so a converter failure is also rethrown through
                // HandleException.
                Proxy.Recorder.TimeDuration timeDuration = TimeDurationConverter.ConvertToRecorderWsdl(searchInterval);
                Proxy.Recorder.ImageMask imageMask = ImageMaskConverter.ConvertToRecorderWsdl(searchMask);
                Proxy.Recorder.Size size = SizeConverter.ConvertToRecorderWsdl(resultMotionMaskSize);

                // The returned Guid identifies the search. SmartSearchCancel, SmartSearchGetStatus
                // and SmartSearchGetResult take it together with the same camera id.
                return recorder.SmartSearchStart(LoginToken, deviceId, searchBeginTime, searchEndTime, sensitivity, timeDuration, imageMask, ignoreInitialMotion, size);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Applies the same three conversions as SmartSearchStart. The search id arrives later as
        /// the result passed to FireAsyncResult.
        /// </summary>
        public void AsyncSmartSearchStart(Guid deviceId, DateTime searchBeginTime, DateTime searchEndTime, int sensitivity, ITimeDuration searchInterval, IImageMask searchMask, bool ignoreInitialMotion, ISize resultMotionMaskSize, object asyncState)
        {
            try
            {
                Proxy.Recorder.RecorderCommandService recorder = LookupRecorderFromDeviceId(deviceId);

                if (recorder == null)
                {
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());
                }

                Proxy.Recorder.TimeDuration timeDuration = TimeDurationConverter.ConvertToRecorderWsdl(searchInterval);
                Proxy.Recorder.ImageMask imageMask = ImageMaskConverter.ConvertToRecorderWsdl(searchMask);
                Proxy.Recorder.Size size = SizeConverter.ConvertToRecorderWsdl(resultMotionMaskSize);

                recorder.SmartSearchStartAsync(LoginToken, deviceId, searchBeginTime, searchEndTime, sensitivity, timeDuration, imageMask, ignoreInitialMotion, size, new AsyncStateRecorder(recorder, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        private void recorderService_SmartSearchStartCompleted(object sender, Proxy.Recorder.SmartSearchStartCompletedEventArgs e)
        {
            if (!_isloggedIn)
                return;

            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                ValidateAsyncResponse(e);

                // Here e.Result is the Guid of the started search, delivered to listeners as an
                // object.
                FireAsyncResult(e.Result, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// deviceId is used only to pick the recorder, and the recorder call itself carries only
        /// smartSearchId. Passing the camera given to SmartSearchStart sends the cancel to the
        /// recorder that issued that id.
        /// </summary>
        public void SmartSearchCancel(Guid deviceId, Guid smartSearchId)
        {
            try
            {
                Proxy.Recorder.RecorderCommandService recorder = LookupRecorderFromDeviceId(deviceId);

                if (recorder == null)
                {
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());
                }

                recorder.SmartSearchCancel(LoginToken, smartSearchId);
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// This is the callback form of SmartSearchCancel. The same routing rule for deviceId
        /// applies.
        /// </summary>
        public void AsyncSmartSearchCancel(Guid deviceId, Guid smartSearchId, object asyncState)
        {
            try
            {
                Proxy.Recorder.RecorderCommandService recorder = LookupRecorderFromDeviceId(deviceId);

                if (recorder == null)
                {
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());
                }

                recorder.SmartSearchCancelAsync(LoginToken, smartSearchId, new AsyncStateRecorder(recorder, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        private void recorderService_SmartSearchCancelCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (!_isloggedIn)
                return;

            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                ValidateAsyncResponse(e);
                // A null result signals that the cancel succeeded.
                FireAsyncResult(null, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Routes by deviceId as SmartSearchCancel does, then converts the recorder's status object
        /// to ISmartSearchStatus with ToDto.
        /// </summary>
        public ISmartSearchStatus SmartSearchGetStatus(Guid deviceId, Guid smartSearchId)
        {
            try
            {
                Proxy.Recorder.RecorderCommandService recorder = LookupRecorderFromDeviceId(deviceId);

                if (recorder == null)
                {
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());
                }

                return recorder.SmartSearchGetStatus(LoginToken, smartSearchId).ToDto();
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// This is the callback form of SmartSearchGetStatus. The completion delivers the
        /// recorder's status in proxy form.
        /// </summary>
        public void AsyncSmartSearchGetStatus(Guid deviceId, Guid smartSearchId, object asyncState)
        {
            try
            {
                Proxy.Recorder.RecorderCommandService recorder = LookupRecorderFromDeviceId(deviceId);

                if (recorder == null)
                {
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());
                }

                recorder.SmartSearchGetStatusAsync(LoginToken, smartSearchId, new AsyncStateRecorder(recorder, asyncState));
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        private void recorderService_SmartSearchGetStatusCompleted(object sender, Proxy.Recorder.SmartSearchGetStatusCompletedEventArgs e)
        {
            if (!_isloggedIn)
                return;

            AsyncStateRecorder asyncState = e.UserState as AsyncStateRecorder;
            try
            {
                ValidateAsyncResponse(e);

                // The status is passed on as received, without the ToDto conversion that
                // SmartSearchGetStatus applies.
                FireAsyncResult(e.Result, asyncState.AsyncStateCaller);
            }
            catch (Exception ex)
            {
                FireAsyncResult(HandleException(ex), asyncState.AsyncStateCaller);
            }
        }

        /// <summary>
        /// Routes by deviceId as SmartSearchCancel does, forwards continueSearch unchanged, and
        /// converts the recorder's result to ISmartSearchResult with ToDto.
        /// </summary>
        public ISmartSearchResult SmartSearchGetResult(Guid deviceId, Guid smartSearchId, bool continueSearch)
        {
            try
            {
                Proxy.Recorder.RecorderCommandService recorder = LookupRecorderFromDeviceId(deviceId);

                if (recorder == null)
                {
                    throw new Exception("No recorder found for deviceID=" + deviceId.ToString());
                }

                return recorder.SmartSearchGetResult(LoginToken, smartSearchId, continueSearch).ToDto();
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
        #endregion
    }
}
