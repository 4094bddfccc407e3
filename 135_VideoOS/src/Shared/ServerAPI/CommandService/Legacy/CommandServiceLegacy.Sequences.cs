/*
 * Forwards camera control and recording queries for one device to the recorder that serves it,
 * over that recorder's SOAP command service. Every method follows the same steps. It finds the
 * recorder client from the device id, casts it to RecorderCommandServiceSoap, and calls the
 * matching SOAP operation with the shared LoginToken. Results are turned into interface DTOs with
 * ToDto, and any exception is passed through HandleRecorderException. Each Async variant starts
 * the SOAP task and hands it to HandleAsyncCall or HandleAsyncCallWithResult with the caller's
 * asyncState, together with a converter when there is a result.
 */
using System;
using System.Linq;
using VideoOS.Common.CommandApi;
using VideoOS.Common.Proxy.Recorder;
using VideoOS.RemoteClient.Universal.Recorder.Client;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.Shared.ServerAPI.SOAP;

namespace VideoOS.Shared.ServerAPI.CommandService.Legacy
{
    using TimeDuration = VideoOS.Common.Proxy.Recorder.TimeDuration;
    using ICommandService = VideoOS.Shared.ServerAPI.Interface.ICommandService;
    /// <summary>
    /// Abstract base class for command service operations, providing legacy PTZ, preset, sequence, JPEG,
    /// and smart search access via SOAP recorder client (sync and async).
    /// </summary>
    public abstract partial class CommandServiceLegacy : ICommandService, ICommandServiceCustomSettings, IDisposable, ICommandAPIExceptionConverter
    {
        /// <inheritdoc cref="VideoOS.Shared.ServerAPI.PTZ" />
        public void PTZPausePatrollingSession(Guid deviceId)
        {
            // The try block covers the lookup, the cast and the SOAP call. A device that cannot be
            // resolved, a client of another type, or a failing call all leave through the same
            // catch.
            try
            {
                // The recorder is chosen only by the device id, so a request for a device always
                // goes to the client returned for that id.
                IRecorderCommandServiceClient recorderClient = LookupRecorderFromDeviceId(deviceId, true);
                ((RecorderCommandServiceSoap)recorderClient).PTZExtendedManualSession(LoginToken, deviceId);
            }
            catch (Exception ex)
            {
                // HandleRecorderException returns the exception to raise rather than throwing it.
                // The throw here is what stops the method, and callers see the converted exception
                // in place of the raw one.
                throw HandleRecorderException(ex);
            }
        }

        /// <inheritdoc cref="VideoOS.Shared.ServerAPI.PTZ" />
        public void AsyncPTZPausePatrollingSession(Guid deviceId, object asyncState)
        {
            try
            {
                // The lookup and the cast run synchronously on the calling thread. A bad device id
                // or client type therefore fails at once, before any asynchronous work starts.
                IRecorderCommandServiceClient recorderClient = LookupRecorderFromDeviceId(deviceId, true);
                // The catch below only sees exceptions raised while the task is being created and
                // handed over. How a later failure of the pending SOAP operation is reported, and
                // how asyncState reaches the caller, is decided inside HandleAsyncCall.
                HandleAsyncCall(((RecorderCommandServiceSoap)recorderClient).PTZExtendedManualSessionAsync(LoginToken, deviceId), asyncState);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <inheritdoc cref="VideoOS.Shared.ServerAPI.PTZ" />
        public void PTZReleaseSession(Guid deviceId)
        {
            try
            {
                IRecorderCommandServiceClient recorderClient = LookupRecorderFromDeviceId(deviceId, true);
                ((RecorderCommandServiceSoap)recorderClient).PTZReleaseSession(LoginToken, deviceId);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <inheritdoc cref="VideoOS.Shared.ServerAPI.PTZ" />
        public void AsyncPTZReleaseSession(Guid deviceId, object asyncState)
        {
            try
            {
                IRecorderCommandServiceClient recorderClient = LookupRecorderFromDeviceId(deviceId, true);
                // Same flow as the synchronous release, except that no result is expected, so
                // HandleAsyncCall is used without a converter.
                HandleAsyncCall(((RecorderCommandServiceSoap)recorderClient).PTZReleaseSessionAsync(LoginToken, deviceId), asyncState);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <inheritdoc cref="VideoOS.Shared.ServerAPI.PTZ" />
        public IPtzSessionInfo PTZGetSessionInfo(Guid deviceId)
        {
            try
            {
                IRecorderCommandServiceClient recorderClient = LookupRecorderFromDeviceId(deviceId, true);
                // The recorder's PtzSessionInfo proxy is mapped to IPtzSessionInfo with ToDto, so
                // callers never depend on the SOAP proxy types.
                return ((RecorderCommandServiceSoap)recorderClient).PTZGetSessionInfo(LoginToken, deviceId).ToDto();
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <inheritdoc cref="VideoOS.Shared.ServerAPI.PTZ" />
        public void AsyncPTZGetSessionInfo(Guid deviceId, object asyncState)
        {
            try
            {
                IRecorderCommandServiceClient recorderClient = LookupRecorderFromDeviceId(deviceId, true);
                // The converter receives the completed result and casts it to PtzSessionInfo
                // before mapping. The async caller then gets the same IPtzSessionInfo shape as the
                // synchronous method.
                HandleAsyncCallWithResult(((RecorderCommandServiceSoap)recorderClient).PTZGetSessionInfoAsync(LoginToken, deviceId), asyncState, (result) => ((PtzSessionInfo)result).ToDto());
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <inheritdoc cref="VideoOS.Shared.ServerAPI.PTZ" />
        public void PTZStartPatrollingProfile(Guid deviceId, Guid patrollingProfileId)
        {
            try
            {
                IRecorderCommandServiceClient recorderClient = LookupRecorderFromDeviceId(deviceId, true);
                ((RecorderCommandServiceSoap)recorderClient).PTZActivatePatrollingSchema(LoginToken, deviceId, patrollingProfileId);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <inheritdoc cref="VideoOS.Shared.ServerAPI.PTZ" />
        public void AsyncPTZStartPatrollingProfile(Guid deviceId, Guid patrollingProfileId, object asyncState)
        {
            try
            {
                IRecorderCommandServiceClient recorderClient = LookupRecorderFromDeviceId(deviceId, true);
                HandleAsyncCall(((RecorderCommandServiceSoap)recorderClient).PTZActivatePatrollingSchemaAsync(LoginToken, deviceId, patrollingProfileId), asyncState);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <inheritdoc cref="VideoOS.Shared.ServerAPI.PTZ" />
        public void PTZStopManualPatrollingProfile(Guid deviceId, Guid patrollingProfileId)
        {
            try
            {
                IRecorderCommandServiceClient recorderClient = LookupRecorderFromDeviceId(deviceId, true);
                ((RecorderCommandServiceSoap)recorderClient).PTZDeactivatePatrollingSchema(LoginToken, deviceId, patrollingProfileId);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <inheritdoc cref="VideoOS.Shared.ServerAPI.PTZ" />
        public void AsyncPTZStopManualPatrollingProfile(Guid deviceId, Guid patrollingProfileId, object asyncState)
        {
            try
            {
                IRecorderCommandServiceClient recorderClient = LookupRecorderFromDeviceId(deviceId, true);
                HandleAsyncCall(((RecorderCommandServiceSoap)recorderClient).PTZDeactivatePatrollingSchemaAsync(LoginToken, deviceId, patrollingProfileId), asyncState);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <inheritdoc cref="VideoOS.Shared.ServerAPI.Preset" />
        public string[] PresetGetList(Guid deviceId)
        {
            try
            {
                IRecorderCommandServiceClient recorderClient = LookupRecorderFromDeviceId(deviceId, true);
                // The preset names come back as a plain string array and are returned unconverted,
                // since no proxy type is involved.
                return ((RecorderCommandServiceSoap)recorderClient).PresetGetList(LoginToken, deviceId);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <inheritdoc cref="VideoOS.Shared.ServerAPI.Preset" />
        public void AsyncPresetGetList(Guid deviceId, object asyncState)
        {
            try
            {
                IRecorderCommandServiceClient recorderClient = LookupRecorderFromDeviceId(deviceId, true);
                // A null converter is passed because the string array needs no mapping; the
                // completed result is delivered as the recorder returns it.
                HandleAsyncCallWithResult(((RecorderCommandServiceSoap)recorderClient).PresetGetListAsync(LoginToken, deviceId), asyncState, null);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <inheritdoc cref="VideoOS.Shared.ServerAPI.Preset" />
        public void PresetMoveTo(Guid deviceId, string presetName)
        {
            try
            {
                IRecorderCommandServiceClient recorderClient = LookupRecorderFromDeviceId(deviceId, true);
                ((RecorderCommandServiceSoap)recorderClient).PresetMoveTo(LoginToken, deviceId, presetName);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <inheritdoc cref="VideoOS.Shared.ServerAPI.Preset" />
        public void AsyncPresetMoveTo(Guid deviceId, string presetName, object asyncState)
        {
            try
            {
                IRecorderCommandServiceClient recorderClient = LookupRecorderFromDeviceId(deviceId, true);
                HandleAsyncCall(((RecorderCommandServiceSoap)recorderClient).PresetMoveToAsync(LoginToken, deviceId, presetName), asyncState);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <inheritdoc cref="VideoOS.Shared.ServerAPI.Preset" />
        public void PresetSet(Guid deviceId, string presetName)
        {
            try
            {
                IRecorderCommandServiceClient recorderClient = LookupRecorderFromDeviceId(deviceId, true);
                ((RecorderCommandServiceSoap)recorderClient).PresetSet(LoginToken, deviceId, presetName);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <inheritdoc cref="VideoOS.Shared.ServerAPI.Preset" />
        public void AsyncPresetSet(Guid deviceId, string presetName, object asyncState)
        {
            try
            {
                IRecorderCommandServiceClient recorderClient = LookupRecorderFromDeviceId(deviceId, true);
                HandleAsyncCall(((RecorderCommandServiceSoap)recorderClient).PresetSetAsync(LoginToken, deviceId, presetName), asyncState);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <inheritdoc cref="VideoOS.Shared.ServerAPI.MultimediaStorage" />
        public ISequenceType[] SequencesGetTypes(Guid deviceId)
        {
            try
            {
                IRecorderCommandServiceClient recorderClient = LookupRecorderFromDeviceId(deviceId, true);
                // Each SequenceType proxy is mapped with ToDto and collected into a new array. An
                // empty reply gives an empty array. A null reply would make Select throw, and that
                // exception also goes through HandleRecorderException.
                return ((RecorderCommandServiceSoap)recorderClient).SequencesGetTypes(LoginToken, deviceId).Select((dto) => dto.ToDto()).ToArray();
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <inheritdoc cref="VideoOS.Shared.ServerAPI.MultimediaStorage" />
        public void AsyncSequencesGetTypes(Guid deviceId, object asyncState)
        {
            try
            {
                IRecorderCommandServiceClient recorderClient = LookupRecorderFromDeviceId(deviceId, true);
                // The converter parameter is typed SequenceType[], so the completed result is
                // mapped element by element exactly as in the synchronous version.
                HandleAsyncCallWithResult(((RecorderCommandServiceSoap)recorderClient).SequencesGetTypesAsync(LoginToken, deviceId), asyncState, (SequenceType[] result) => result.Select((dto) => dto.ToDto()).ToArray());
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <inheritdoc cref="VideoOS.Shared.ServerAPI.MultimediaStorage" />
        public ISequenceEntry[] SequencesGet(Guid deviceId, Guid sequenceType, DateTime minTime, DateTime maxTime, int maxCount)
        {
            try
            {
                IRecorderCommandServiceClient recorderClient = LookupRecorderFromDeviceId(deviceId, true);
                // sequenceType, the time window and maxCount are passed to the recorder unchecked,
                // so range and count limits are applied by the recorder, not here. For example,
                // maxCount 10 over a window holding 25 sequences leaves the cut to the server.
                return ((RecorderCommandServiceSoap)recorderClient).SequencesGet(LoginToken, deviceId, sequenceType, minTime, maxTime, maxCount).Select((dto) => dto.ToDto()).ToArray();
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <inheritdoc cref="VideoOS.Shared.ServerAPI.MultimediaStorage" />
        public void AsyncSequencesGet(Guid deviceId, object asyncState, Guid sequenceType, DateTime minTime, DateTime maxTime, int maxCount)
        {
            try
            {
                IRecorderCommandServiceClient recorderClient = LookupRecorderFromDeviceId(deviceId, true);
                HandleAsyncCallWithResult(((RecorderCommandServiceSoap)recorderClient).SequencesGetAsync(LoginToken, deviceId, sequenceType, minTime, maxTime, maxCount), asyncState, (SequenceEntry[] result) => result.Select((dto) => dto.ToDto()).ToArray());
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <inheritdoc cref="VideoOS.Shared.ServerAPI.MultimediaStorage" />
        public ISequenceEntry[] SequencesGetAround(Guid deviceId, Guid sequenceType, DateTime centerTime, int maxCountBefore, int maxCountAfter)
        {
            try
            {
                IRecorderCommandServiceClient recorderClient = LookupRecorderFromDeviceId(deviceId, true);
                // Asks for up to maxCountBefore entries before centerTime and up to maxCountAfter
                // after it. For example, 5 and 5 can give at most 10 entries, mapped in the order
                // the recorder returns them.
                return ((RecorderCommandServiceSoap)recorderClient).SequencesGetAround(LoginToken, deviceId, sequenceType, centerTime, maxCountBefore, maxCountAfter).Select((dto) => dto.ToDto()).ToArray();
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <inheritdoc cref="VideoOS.Shared.ServerAPI.MultimediaStorage" />
        public void AsyncSequencesGetAround(Guid deviceId, object asyncState, Guid sequenceType, DateTime centerTime, int maxCountBefore, int maxCountAfter)
        {
            try
            {
                IRecorderCommandServiceClient recorderClient = LookupRecorderFromDeviceId(deviceId, true);
                HandleAsyncCallWithResult(((RecorderCommandServiceSoap)recorderClient).SequencesGetAroundAsync(LoginToken, deviceId, sequenceType, centerTime, maxCountBefore, maxCountAfter), asyncState, (SequenceEntry[] result) => result.Select((dto) => dto.ToDto()).ToArray());
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <inheritdoc cref="VideoOS.Shared.ServerAPI.MultimediaStorage" />
        public ISequenceEntry[] SequencesGetAroundWithSpan(Guid deviceId, Guid sequenceType, DateTime centerTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter)
        {
            try
            {
                IRecorderCommandServiceClient recorderClient = LookupRecorderFromDeviceId(deviceId, true);
                // The TimeSpan limits go through two conversions before the call.
                // ConvertToRecorderTimeDuration builds the recorder's duration value, and ToProxy
                // turns it into the SOAP TimeDuration aliased at the top of the namespace.
                TimeDuration _maxTimeBefore = ConvertToRecorderTimeDuration(maxTimeBefore).ToProxy();
                // The after-limit is converted the same way, so both bounds reach the recorder in
                // the same representation. Count and time limits are sent together, and the
                // recorder applies both.
                TimeDuration _maxTimeAfter = ConvertToRecorderTimeDuration(maxTimeAfter).ToProxy();
                return ((RecorderCommandServiceSoap)recorderClient).SequencesGetAroundWithSpan(LoginToken, deviceId, sequenceType, centerTime, _maxTimeBefore, maxCountBefore, _maxTimeAfter, maxCountAfter).Select((dto) => dto.ToDto()).ToArray();
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <inheritdoc cref="VideoOS.Shared.ServerAPI.MultimediaStorage" />
        public void AsyncSequencesGetAroundWithSpan(Guid deviceId, object asyncState, Guid sequenceType, DateTime centerTime, TimeSpan maxTimeBefore, int maxCountBefore, TimeSpan maxTimeAfter, int maxCountAfter)
        {
            try
            {
                IRecorderCommandServiceClient recorderClient = LookupRecorderFromDeviceId(deviceId, true);
                TimeDuration _maxTimeBefore = ConvertToRecorderTimeDuration(maxTimeBefore).ToProxy();
                TimeDuration _maxTimeAfter = ConvertToRecorderTimeDuration(maxTimeAfter).ToProxy();
                // The durations are converted before the SOAP task is created. A conversion error
                // is therefore thrown synchronously from this method and not through the async
                // path.
                HandleAsyncCallWithResult(((RecorderCommandServiceSoap)recorderClient).SequencesGetAroundWithSpanAsync(LoginToken, deviceId, sequenceType, centerTime, _maxTimeBefore, maxCountBefore, _maxTimeAfter, maxCountAfter), asyncState, (SequenceEntry[] result) => result.Select((dto) => dto.ToDto()).ToArray());
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <inheritdoc cref="VideoOS.Shared.ServerAPI.MultimediaStorage" />
        public IJPEGData JPEGGetAt(Guid deviceId, DateTime time)
        {
            try
            {
                IRecorderCommandServiceClient recorderClient = LookupRecorderFromDeviceId(deviceId, true);
                // Fetches a single JPEG frame for the device at the exact given time. The JPEGData
                // proxy is mapped to IJPEGData.
                return ((RecorderCommandServiceSoap)recorderClient).JPEGGetAt(LoginToken, deviceId, time).ToDto();
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <inheritdoc cref="VideoOS.Shared.ServerAPI.MultimediaStorage" />
        public void AsyncJPEGGetAt(Guid deviceId, DateTime time, object asyncState)
        {
            try
            {
                IRecorderCommandServiceClient recorderClient = LookupRecorderFromDeviceId(deviceId, true);
                // The converter casts the completed result to JPEGData before mapping, the same
                // shape as the synchronous JPEGGetAt.
                HandleAsyncCallWithResult(((RecorderCommandServiceSoap)recorderClient).JPEGGetAtAsync(LoginToken, deviceId, time), asyncState, (result) => ((JPEGData)result).ToDto());
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <inheritdoc cref="VideoOS.Shared.ServerAPI.MultimediaStorage" />
        public IJPEGData JPEGGetAtOrBefore(Guid deviceId, DateTime time)
        {
            try
            {
                IRecorderCommandServiceClient recorderClient = LookupRecorderFromDeviceId(deviceId, true);
                // Differs from JPEGGetAt only in the recorder operation called, which is the
                // variant for a frame at or before the requested time.
                return ((RecorderCommandServiceSoap)recorderClient).JPEGGetAtOrBefore(LoginToken, deviceId, time).ToDto();
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <inheritdoc cref="VideoOS.Shared.ServerAPI.MultimediaStorage" />
        public void AsyncJPEGGetAtOrBefore(Guid deviceId, DateTime time, object asyncState)
        {
            try
            {
                IRecorderCommandServiceClient recorderClient = LookupRecorderFromDeviceId(deviceId, true);
                HandleAsyncCallWithResult(((RecorderCommandServiceSoap)recorderClient).JPEGGetAtOrBeforeAsync(LoginToken, deviceId, time), asyncState, (result) => ((JPEGData)result).ToDto());
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <inheritdoc cref="VideoOS.Shared.ServerAPI.MultimediaStorage" />
        public IJPEGData JPEGGetAtOrAfter(Guid deviceId, DateTime time)
        {
            try
            {
                IRecorderCommandServiceClient recorderClient = LookupRecorderFromDeviceId(deviceId, true);
                // Mirror of JPEGGetAtOrBefore, calling the recorder's at-or-after variant with the
                // same arguments.
                return ((RecorderCommandServiceSoap)recorderClient).JPEGGetAtOrAfter(LoginToken, deviceId, time).ToDto();
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <inheritdoc cref="VideoOS.Shared.ServerAPI.MultimediaStorage" />
        public void AsyncJPEGGetAtOrAfter(Guid deviceId, DateTime time, object asyncState)
        {
            try
            {
                IRecorderCommandServiceClient recorderClient = LookupRecorderFromDeviceId(deviceId, true);
                HandleAsyncCallWithResult(((RecorderCommandServiceSoap)recorderClient).JPEGGetAtOrAfterAsync(LoginToken, deviceId, time), asyncState, (result) => ((JPEGData)result).ToDto());
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <inheritdoc cref="VideoOS.Shared.ServerAPI.SmartSearch" />
        public Guid SmartSearchStart(Guid deviceId, DateTime searchBeginTime, DateTime searchEndTime, int sensitivity, ITimeDuration searchInterval, IImageMask searchMask, bool ignoreInitialMotion, ISize resultMotionMaskSize)
        {
            try
            {
                IRecorderCommandServiceClient recorderClient = LookupRecorderFromDeviceId(deviceId, true);
                // Interface arguments are converted to SOAP proxies with ToProxy before the call:
                // the search interval here, then the mask and the result mask size.
                TimeDuration _searchInterval = searchInterval.ToProxy();
                ImageMask _searchMask = searchMask.ToProxy();
                Size _resultMotionMaskSize = resultMotionMaskSize.ToProxy();
                // The recorder returns a Guid naming the started search. Callers pass it back to
                // SmartSearchGetStatus and SmartSearchCancel.
                return ((RecorderCommandServiceSoap)recorderClient).SmartSearchStart(LoginToken, deviceId, searchBeginTime, searchEndTime, sensitivity, _searchInterval, _searchMask, ignoreInitialMotion, _resultMotionMaskSize);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <inheritdoc cref="VideoOS.Shared.ServerAPI.SmartSearch" />
        public void AsyncSmartSearchStart(Guid deviceId, DateTime searchBeginTime, DateTime searchEndTime, int sensitivity, ITimeDuration searchInterval, IImageMask searchMask, bool ignoreInitialMotion, ISize resultMotionMaskSize, object asyncState)
        {
            try
            {
                IRecorderCommandServiceClient recorderClient = LookupRecorderFromDeviceId(deviceId, true);
                TimeDuration _searchInterval = searchInterval.ToProxy();
                ImageMask _searchMask = searchMask.ToProxy();
                Size _resultMotionMaskSize = resultMotionMaskSize.ToProxy();
                // The search id Guid needs no mapping, so no converter is given and the raw result
                // is delivered through asyncState.
                HandleAsyncCallWithResult(((RecorderCommandServiceSoap)recorderClient).SmartSearchStartAsync(LoginToken, deviceId, searchBeginTime, searchEndTime, sensitivity, _searchInterval, _searchMask, ignoreInitialMotion, _resultMotionMaskSize), asyncState, null);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <inheritdoc cref="VideoOS.Shared.ServerAPI.SmartSearch" />
        public void SmartSearchCancel(Guid deviceId, Guid smartSearchId)
        {
            try
            {
                // Only the search id is sent to the recorder. deviceId decides which recorder
                // receives the cancel, so it should be the device the search was started on.
                IRecorderCommandServiceClient recorderClient = LookupRecorderFromDeviceId(deviceId, true);
                ((RecorderCommandServiceSoap)recorderClient).SmartSearchCancel(LoginToken, smartSearchId);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <inheritdoc cref="VideoOS.Shared.ServerAPI.SmartSearch" />
        public void AsyncSmartSearchCancel(Guid deviceId, Guid smartSearchId, object asyncState)
        {
            try
            {
                IRecorderCommandServiceClient recorderClient = LookupRecorderFromDeviceId(deviceId, true);
                // Same routing as the synchronous cancel: the device id picks the recorder and the
                // search id picks the search on it.
                HandleAsyncCall(((RecorderCommandServiceSoap)recorderClient).SmartSearchCancelAsync(LoginToken, smartSearchId), asyncState);
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }

        /// <inheritdoc cref="VideoOS.Shared.ServerAPI.SmartSearch" />
        public ISmartSearchStatus SmartSearchGetStatus(Guid deviceId, Guid smartSearchId)
        {
            try
            {
                IRecorderCommandServiceClient recorderClient = LookupRecorderFromDeviceId(deviceId, true);
                // Status is queried by search id on the recorder resolved from deviceId. The proxy
                // reply is mapped to ISmartSearchStatus with ToDto, the same as the other
                // single-result calls.
                return ((RecorderCommandServiceSoap)recorderClient).SmartSearchGetStatus(LoginToken, smartSearchId).ToDto();
            }
            catch (Exception ex)
            {
                throw HandleRecorderException(ex);
            }
        }
    }
}
