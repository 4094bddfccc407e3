/*
 * Carries out the recorder side of SOAP commands: reading and setting device IO state, making JPEG
 * snapshots from recorded or live video, PTZ moves, presets, sessions and patrols, sequence
 * listings and a timeline string of recorded steps. Each handler first resolves the device through
 * the recorder environment's device provider, then hands the work to the device's own handlers,
 * the PTZ provider, the edge storage manager or a media storage reader. Successful user actions
 * and some denials are written twice, once to RecorderLogManager and once to the environment's
 * AuditAndSystemLogger. IO handlers wrap unexpected failures in MethodHandlingException, while PTZ
 * handlers audit selected PtzException details and rethrow them unchanged. The only instance state
 * is the environment and logger given to the constructor, and it is never reassigned afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using System.Security.Principal;
using System.Xml.Linq;
using Microsoft.Extensions.Logging;

using VideoOS.Common.SOAPCommandLibrary;
using VideoOS.Common.Media;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Media;
using VideoOS.Common.Integration.Security;
using VideoOS.Common.Integration.Authentication;

using VideoOS.IO.Drivers;
using VideoOS.RemoteClient.WebServer;
using VideoOS.Recorder.ObjectModel;
using VideoOS.Recorder.WebService.Shared;
using VideoOS.Recorder.Properties;

using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Properties;
using VideoOS.Recorder.EdgeStorage;
using VideoOS.Recorder.WebService.Shared.ADHandling;

using VideoOS.Common.ServerLog;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace VideoOS.Recorder.WebServer
{
    /// <summary>
    /// Summary description for RequestHandlerExecuter.
    /// </summary>
    internal sealed class SOAPCommandRequestHandlerExecuter : ISOAPCommandRequestHandlerExecuter
    {
        // Reference to the recorder environment instance, i.e. global environment data and methods.
        private IRecorderEnvironment _recorderEnvironment;
        /// <summary>
        /// Used only for the debug-level sequence dumps; callers check IsEnabled(LogLevel.Debug)
        /// before building the strings, so nothing is formatted when debug logging is off.
        /// </summary>
        private ILogger _logger;


        /// <summary>
        /// Constructs a new RequestHandlerExecuter object.
        /// </summary>
        /// <param name="recorderEnvironment">Reference to the recorder environment instance.</param>
        public SOAPCommandRequestHandlerExecuter(IRecorderEnvironment recorderEnvironment, ILogger logger)
        {
            // Both references are stored as given with no null check, and every handler
            // dereferences _recorderEnvironment, so a null environment only shows up at the first
            // command.
            _recorderEnvironment = recorderEnvironment;
            _logger = logger;
        }

        #region Input

        /// <summary>
        /// Looks up only started devices, so an unknown or stopped device raises
        /// MethodHandlingException. The value returned is the device's CachedIOState property as it
        /// stands; no input or output handler is called here.
        /// </summary>
        public IOState DoInputGetState(Guid deviceId)
        {
            Device device;
            device = _recorderEnvironment.DeviceProvider.GetStartedDevice(deviceId);
            if (device == null)
                throw new SOAPRequestHandlerBase.MethodHandlingException("Device " + deviceId.ToString() + " not found.");

            return device.CachedIOState;
        }

        #endregion

        #region Output

        /// <summary>
        /// Sets an output's state under a lock on the Device object. DoOutputTrigger and
        /// DoPresetGetList lock the same object, so these calls are serialized per device. The
        /// device must be started, must have an OutputHandler and that handler must report
        /// SetStateSupported, or a MethodHandlingException naming the device is thrown.
        /// </summary>
        public void DoOutputSetState(Guid deviceId, IOState ioState)
        {
            Device device;
            device = _recorderEnvironment.DeviceProvider.GetStartedDevice(deviceId);
            if (device == null)
                throw new SOAPRequestHandlerBase.MethodHandlingException("Device " + deviceId.ToString() + " not found.");

            // The lock is taken on the Device instance from the provider. Any other code that
            // locks that instance will wait on, or hold up, this output call.
            lock (device)
            {
                // MethodHandlingExceptions from the checks below and OutOfMemoryException leave
                // unchanged. Every other exception from the handler is wrapped in a
                // MethodHandlingException that names the device and keeps the original as inner
                // exception.
                try
                {
                    if (device.OutputHandler == null)
                        throw new SOAPRequestHandlerBase.MethodHandlingException("Device " + deviceId.ToString() + " does not support setting the state (invalid interface).");

                    if (device.OutputHandler.SetStateSupported == false)
                        throw new SOAPRequestHandlerBase.MethodHandlingException("Device " + deviceId.ToString() + " does not support setting the state.");
                    device.OutputHandler.SetState(ioState);
                }
                catch (SOAPRequestHandlerBase.MethodHandlingException)
                {
                    throw;
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception exception)
                {
                    throw new SOAPRequestHandlerBase.MethodHandlingException("Failed to set output state on device " + deviceId.ToString() + ".", exception);
                }
            }
        }

        /// <summary>
        /// Triggers a device output, optionally for a duration, then writes the activation audit.
        /// The audit steps run only when the trigger returned normally, because every failure
        /// leaves through the catch blocks first. The identity must be non-null, since its
        /// DomainAccountName is read for both audit records.
        /// </summary>
        public void DoOutputTrigger(Guid deviceId, TimeDuration duration, VideoOS.Management.Common.Identity identity, string remoteIPAddress)
        {
            Device device;
            device = _recorderEnvironment.DeviceProvider.GetStartedDevice(deviceId);
            if (device == null)
                throw new SOAPRequestHandlerBase.MethodHandlingException("Device " + deviceId.ToString() + " not found.");

            lock (device)
            {
                try
                {
                    if (device.OutputHandler == null)
                        throw new SOAPRequestHandlerBase.MethodHandlingException("Device " + deviceId.ToString() + " does not support triggering (invalid interface).");

                    if (device.OutputHandler.TriggerSupported == false)
                        throw new SOAPRequestHandlerBase.MethodHandlingException("Device " + deviceId.ToString() + " does not support triggering.");

                    // A zero duration selects the handler's parameterless Trigger, whose duration
                    // is left to the output handler.
                    if (duration.MicroSeconds == 0)
                    {
                        device.OutputHandler.Trigger();
                    }
                    else
                    {
                        // The duration arrives in microseconds and the handler takes milliseconds.
                        // Integer division truncates, and anything under 1000 µs is raised to 1 ms
                        // so a short nonzero request never becomes a zero-length trigger. For
                        // example, 500 µs gives 1 ms and 2500 µs gives 2 ms.
                        long durationMSec = duration.MicroSeconds < 1000 ? 1 : (duration.MicroSeconds / 1000);
                        device.OutputHandler.Trigger(durationMSec);
                    }
                }
                catch (SOAPRequestHandlerBase.MethodHandlingException)
                {
                    throw;
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception exception)
                {
                    throw new SOAPRequestHandlerBase.MethodHandlingException("Failed to trigger output on device " + deviceId.ToString() + ".", exception);
                }

                // Audit entries are written while still holding the device lock, after the trigger
                // succeeded; both logs get the device name, recorder display name, user account
                // and remote address.
                var logEntry = VideoOS.Common.Integration.LogEntryAuditFactory.AuditOutputActivated(deviceId,
                                                                                                    device.Name,
                                                                                                    Recorder.Instance.DisplayName,
                                                                                                    identity.DomainAccountName,
                                                                                                    remoteIPAddress);
                RecorderLogManager.Instance.AddLogEntry(logEntry);

                // For Auditlog
                _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditOutputActivated, deviceId, device.Name, Recorder.Instance.DisplayName,
                    ResourceType.Device, SourceType.Recorder, remoteIPAddress, identity.DomainAccountName,
                    AuditType.EventBased, AccessGranted.Granted, () => LogDefinitions.AuditOutputActivated, device.Name);
            }
        }

        #endregion

        #region JPEG

        /// <summary>
        /// Builds a JPEG of one recorded frame near the requested time. The search criterion is
        /// first mapped to a GOP criterion. Then a GOP is read from media storage, a frame is
        /// picked inside it, access is checked against that frame's timestamp, and the frame is
        /// transcoded with the privacy mask valid at that time. The base64 string, frame time and
        /// access flag all come back through out parameters.
        /// </summary>
        public void DoGetJPEG(Guid deviceId, SecurityToken securityToken, DateTime time, RequestMediaSearchCriteria searchCriteria,
            out bool isAllowed, out DateTime jpegTime, out string base64Data)
        {
            // The out parameters are set first, so every early exit returns isAllowed true with an
            // empty string and DateTime.MinValue. Callers tell "no image" apart by the empty
            // base64Data, not by isAllowed.
            isAllowed = true;
            jpegTime = DateTime.MinValue;
            base64Data = "";

            GopMediaSearchCriteria gopSearchCriteria;
            // Only the three single-sample criteria are mapped. Any other value returns at once
            // with the defaults set above and never touches storage.
            switch (searchCriteria)
            {
                case RequestMediaSearchCriteria.MediaSample:
                    gopSearchCriteria = GopMediaSearchCriteria.Exact;
                    break;
                case RequestMediaSearchCriteria.FirstMediaSampleAfter:
                    gopSearchCriteria = GopMediaSearchCriteria.After;
                    break;
                case RequestMediaSearchCriteria.FirstMediaSampleBefore:
                    gopSearchCriteria = GopMediaSearchCriteria.Before;
                    break;
                default:
                    // only a subset of options are allowed by this command (restriction of previous GOP SDK API), the rest are ignored
                    return;
            }

            // Uses GetDevice, not GetStartedDevice, so recorded data can be read for a stopped
            // device; the device must still be Enabled.
            IDevice device = _recorderEnvironment.DeviceProvider.GetDevice(deviceId);
            if ((device != null) && device.Enabled)
            {
                // The reader is disposed when the block ends. The GOP fetched from it is released
                // separately by DecrementReferenceCount further down.
                using (IMediaStorageReader mediaReader = device.BrowseMediaFactory.GetMediaStorageReader(default(RequestMediaDataType)))
                {
                    GenericGop sourceGop = null;
                    // try to find a GOP to generate the jpeg from
                    if (mediaReader.MoveTo(time, searchCriteria))
                    {
                        sourceGop = mediaReader.GetGop();
                    }

                    // if there is a GOP, generate jpeg
                    if (sourceGop != null)
                    {
                        // The chosen frame's own timestamp, not the requested time, is what the
                        // access checks, privacy-mask lookup and returned jpegTime use.
                        var frameToUseIdx = sourceGop.FindFrameIndex(time, gopSearchCriteria, true);
                        var frameTime = sourceGop.GetFrameTime(frameToUseIdx);

                        // A data security extension is created per request for this device and is
                        // opened and closed around a single check. The same frameTime is passed as
                        // both ends of the browse range because only one frame is involved.
                        VideoOS.Common.Interfaces.Recorder.IDataSecurityExtension dataSecurityExtension =
                            Recorder.Instance.Engine.PluginFactory.CreateDataSecurityExtension(device.Id);
                        dataSecurityExtension.ConnectionEstablished();
                        isAllowed = dataSecurityExtension.IsAllowedBrowse(securityToken.Identity.MemberOfRoles, frameTime, frameTime); // only using frameTime once since this is only for single frames
                        dataSecurityExtension.ConnectionTerminated();

                        if (isAllowed)
                        {
                            // The restricted-playback check runs only when the extension allowed
                            // access. When the frame time falls in a restricted period, the result
                            // is replaced by the security provider's browse check for the named
                            // permission on this device.
                            if (device.RestrictedMediaHandler.IsPlaybackRestricted(frameTime))
                            {
                                isAllowed = _recorderEnvironment.SecurityProvider.IsAllowedOnDeviceBrowseOnly(securityToken, "DEVICERECORDEDBROWSERESTRICTED", deviceId, frameTime);
                            }
                        }

                        // get privacy mask configuration
                        PrivacyMaskConfiguration privacyMaskConfiguration;
                        // The mask is looked up for the frame's time, so a recorded image gets the
                        // mask that was configured when it was recorded, unlike the live path
                        // which uses the active mask.
                        privacyMaskConfiguration = device.PrivacyMaskHandler.FindMaskForTime(frameTime);

                        // Whether the named license feature is present is passed to the factory,
                        // which decides the kind of transcoder; it is disposed after the
                        // conversion.
                        using (IBrowseTranscoder browseTranscoder = MediaProcessingFactory.Instance.CreateBrowseTranscoder(RecorderEnvironment.Instance.LicenseFeatureProvider.IsFeatureLicensed("NvidiaVMD")))
                        {
                            // find black bars to be used with jpeg transcoding
                            ISimpleJpegAnalysis simpleJpegAnalysisSolution = MediaProcessingFactory.Instance.CreateSimpleJpegAnalysis();
                            // Black-bar information is worked out from frame 0 of the GOP, while
                            // the frame converted is the one at frameToUseIdx. A null result
                            // leaves base64Data empty and jpegTime at MinValue.
                            VideoOS.Platform.Primitives.ReadOnlySharedBuffer jpegData = browseTranscoder.ConvertToJpeg(sourceGop, frameToUseIdx, 100, 1.0, privacyMaskConfiguration, simpleJpegAnalysisSolution.FindVideoFrameJpegInfo(sourceGop.GetFrame(0)));

                            if (jpegData != null)
                            {
                                // The shared buffer is copied into a managed array because
                                // Convert.ToBase64String needs a byte[]; the buffer is disposed
                                // right after the copy.
                                using (jpegData)
                                {
                                    byte[] localjpegData = new byte[jpegData.Length];
                                    jpegData.CopyTo(0, localjpegData, 0, (ulong)localjpegData.Length);
                                    base64Data = Convert.ToBase64String(localjpegData, 0, localjpegData.Length);
                                }

                                jpegTime = sourceGop.GetFrameTime(frameToUseIdx);
                            }
                        }

                        // Balances the reference taken by GetGop after all use of the GOP,
                        // including the transcoding above, is finished.
                        sourceGop.DecrementReferenceCount();
                    }
                }
            }
        }

        /// <summary>
        /// Builds a JPEG from the latest keyframe of the live feed. deviceFound is false only when
        /// no started device matches. A started device whose feed is not running, whose connection
        /// is broken, or whose keyframe cannot be fetched in time returns an empty image with
        /// isAllowed still true.
        /// </summary>
        public void DoGetJPEGLive(Guid deviceId, SecurityToken securityToken, int maxWidth, int maxHeight, out DateTime jpegTime,
            out string base64Data, out bool isAllowed, out bool deviceFound)
        {
            isAllowed = true;
            deviceFound = true;
            jpegTime = DateTime.MinValue;
            base64Data = "";

            Device device;
            device = _recorderEnvironment.DeviceProvider.GetStartedDevice(deviceId);
            if (device == null)
            {
                deviceFound = false;
                return;

            }

            // Both conditions must hold to touch the live feed; otherwise the defaults set above
            // are returned.
            if (device.IsFeedStarted && !device.IsConnectionBroken)
            {

                // FindLastKeyframe's comment notes it keeps the GOP alive, so every path that got
                // a non-null frame below must call refFrame.DecrementReferenceCount.
                GenericFrame refFrame = null;
                try
                {
                    // use live feed
                    refFrame = device.GetMediaFeedHandler(Guid.Empty, TimeSpan.FromSeconds(2)).FindLastKeyframe(); // this keeps the GOP alive
                }
                catch (TimeoutException)
                {
                    // we fail here if preview not supported, so no need to report this to user
                }

                // Reaching here with null means the two-second wait on the media feed handler
                // timed out, or no keyframe was found.
                if (refFrame != null)
                {
                    // Live access is judged on the keyframe's timestamp through a per-request data
                    // security extension that is opened and closed around the single check.
                    VideoOS.Common.Interfaces.Recorder.IDataSecurityExtension dataSecurityExtension =
                        Recorder.Instance.Engine.PluginFactory.CreateDataSecurityExtension(deviceId);
                    dataSecurityExtension.ConnectionEstablished();
                    isAllowed = dataSecurityExtension.IsAllowedLive(securityToken.Identity.MemberOfRoles, refFrame.Timestamp);
                    dataSecurityExtension.ConnectionTerminated();

                    if (isAllowed)
                    {
                        // A live-restricted device also needs the security provider's live-only
                        // permission check for the named permission, which replaces the
                        // extension's answer.
                        if (device.RestrictedMediaHandler.IsLiveRestricted)
                        {
                            isAllowed = _recorderEnvironment.SecurityProvider.IsAllowedOnDeviceLiveOnly(securityToken, "DEVICELIVEVIEWRESTRICTED", deviceId);
                        }
                    }

                    if (!isAllowed)
                    {
                        // The frame reference is released before the early return so a denied
                        // request does not keep the GOP referenced.
                        refFrame.DecrementReferenceCount();
                        return;
                    }

                    // get privacy mask configuration, to be used with jpeg transcoding
                    PrivacyMaskConfiguration privacyMaskConfiguration;
                    // Live snapshots use the currently active privacy mask rather than one looked
                    // up by time.
                    privacyMaskConfiguration = device.PrivacyMaskHandler.ActivePrivacyMask;

                    // As in DoGetJPEG, the license check only selects how the transcoder is
                    // created.
                    using (ILiveTranscoder liveTranscoder = MediaProcessingFactory.Instance.CreateLiveTranscoder(RecorderEnvironment.Instance.LicenseFeatureProvider.IsFeatureLicensed("NvidiaVMD")))
                    {
                        // find black bars to be used with jpeg transcoding (it is found and sent inside ConvertToJpeg method)
                        using (VideoOS.Common.Media.JpegWithTime jpegData = liveTranscoder.ConvertToJpeg(refFrame.ParentGop, 0, maxWidth, maxHeight,
                                                                                                        true, false, privacyMaskConfiguration, true))
                        {
                            // The converter is given the keyframe's parent GOP at index 0, scaled
                            // within maxWidth and maxHeight. The returned jpegTime is the
                            // timestamp carried by the converted image, not refFrame.Timestamp.
                            if (jpegData != null)
                            {
                                VideoOS.Platform.Primitives.IReadOnlyBuffer imageBuffer = jpegData.JpegData;

                                // Convert the jpeg image to base64 string
                                byte[] localjpegData = new byte[imageBuffer.Length];
                                imageBuffer.CopyTo(0, localjpegData, 0, (ulong)localjpegData.Length);
                                base64Data = Convert.ToBase64String(localjpegData, 0, localjpegData.Length);

                                jpegTime = jpegData.Timestamp;
                            }
                        }
                    }

                    // Final release of the keyframe reference on the success path, after the
                    // converted image has been disposed.
                    refFrame.DecrementReferenceCount();
                }
            }
        }

        #endregion

        #region Output (used by jpeg)

        /// <summary>
        /// Returns the same CachedIOState property as DoInputGetState; no distinction is made here
        /// between input and output devices.
        /// </summary>
        public IOState DoOutputGetState(Guid deviceId)
        {
            Device device;
            device = _recorderEnvironment.DeviceProvider.GetStartedDevice(deviceId);
            if (device == null)
                throw new SOAPRequestHandlerBase.MethodHandlingException("Device " + deviceId.ToString() + " not found.");

            return device.CachedIOState;
        }

        #endregion

        #region PTZ

        /// <summary>
        /// Centers the PTZ camera on a point in a reference view, optionally with a zoom. The PTZ
        /// provider does the movement and its own session handling. The audit is written only if
        /// the device is still found as started afterwards. Note the provider takes centerX and
        /// centerY before refWidth and refHeight, unlike this method's signature.
        /// </summary>
        public void DoPtzCenter(Guid deviceId, double refWidth, double refHeight, double centerX, double centerY, double zoom, int priority, VideoOS.Management.Common.Identity identity, string remoteIPAddress)
        {
            try
            {
                _recorderEnvironment.PtzProvider.CenterOnPositionInView(deviceId, priority, centerX, centerY, refWidth, refHeight, zoom, identity, remoteIPAddress);

                Device device;
                device = _recorderEnvironment.DeviceProvider.GetStartedDevice(deviceId);
                if (device != null)
                {
                    // A negative zoom means no zoom was requested and is logged as a resource text
                    // instead of a number; zero and positive values are logged as given.
                    string zoomString = zoom < 0 ? Resources.PtzZoomLevelNotSpecified : zoom.ToString(CultureInfo.InvariantCulture);

                    // All doubles are formatted with the invariant culture so audit text uses the
                    // same decimal separator on every server locale.
                    var logEntry = VideoOS.Common.Integration.LogEntryAuditFactory.AuditPtzMoveCenterZoomAbsolutePositioned(deviceId, device.Name, refWidth.ToString(CultureInfo.InvariantCulture), refHeight.ToString(CultureInfo.InvariantCulture), centerX.ToString(CultureInfo.InvariantCulture), centerY.ToString(CultureInfo.InvariantCulture), zoomString, Recorder.Instance.DisplayName, identity.DomainAccountName, remoteIPAddress);
                    RecorderLogManager.Instance.AddLogEntry(logEntry);

                    // For Auditlog
                    _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditPtzMoveCenterZoomAbsolutePositioned, deviceId, device.Name, Recorder.Instance.DisplayName,
                        ResourceType.Device, SourceType.Recorder, remoteIPAddress, identity.DomainAccountName,
                        AuditType.UserInitiated, AccessGranted.Granted, () => LogDefinitions.AuditPTZMoveCenterZoomAbsolutePositioned, refWidth.ToString(CultureInfo.InvariantCulture), refHeight.ToString(CultureInfo.InvariantCulture), centerX.ToString(CultureInfo.InvariantCulture), centerY.ToString(CultureInfo.InvariantCulture), zoomString);
                }


            }
            catch (PtzException ptze)
            {
                // exceptions below are placed in the PTZ queue so they cannot be matched to a specific user or role when they happen
                if (ptze.ErrorDetail == PtzErrorDetail.SessionLockedBySystem || ptze.ErrorDetail == PtzErrorDetail.ReleaseNonExistingSession || ptze.ErrorDetail == PtzErrorDetail.InsufficientRoleRights)
                {
                    // Only these three error details produce a session-denied audit. Other
                    // PtzExceptions, and any non-PTZ exception, leave the method without an audit
                    // entry.
                    Device device;
                    device = _recorderEnvironment.DeviceProvider.GetStartedDevice(deviceId);
                    if (device != null)
                    {
                        var logEntry = VideoOS.Common.Integration.LogEntryAuditFactory.AuditPtzNewSessionDenied(deviceId, device.Name, Recorder.Instance.DisplayName, identity.DisplayName, identity.DomainAccountName, remoteIPAddress);
                        RecorderLogManager.Instance.AddLogEntry(logEntry);

                        // For Auditlog
                        _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditPtzNewSessionDenied, deviceId, device.Name, Recorder.Instance.DisplayName,
                            ResourceType.Device, SourceType.Recorder, remoteIPAddress, identity.DomainAccountName,
                            AuditType.UserInitiated, AccessGranted.Denied, () => LogDefinitions.AuditPtzNewSessionDenied, identity.DisplayName);
                    }
                }

                // The bare throw rethrows the original PtzException with its stack, so the caller
                // sees the same error detail the provider raised.
                throw;
            }
        }

        /// <summary>
        /// Pure pass-through to the PTZ provider: no device lookup, no audit and no exception
        /// translation.
        /// </summary>
        public PtzArgs DoPtzGetAbsolutePosition(Guid deviceId)
        {
            return _recorderEnvironment.PtzProvider.GetAbsolutePosition(deviceId);
        }

        /// <summary>
        /// Moves to absolute pan, tilt and zoom values, then audits them. Axes whose Available flag
        /// is false are logged as "-". For example, Pan 0.5 with no tilt and Zoom 1 logs "0.5",
        /// "-", "1". Denials for the three session-related details are audited before rethrowing.
        /// </summary>
        public void DoPtzMoveAbsolute(Guid deviceId, PtzArgs ptzArgs, int priority, VideoOS.Management.Common.Identity identity, string remoteIpAddress)
        {
            try
            {
                _recorderEnvironment.PtzProvider.MoveAbsolute(deviceId, priority, ptzArgs, identity, remoteIpAddress);

                Device device;
                device = _recorderEnvironment.DeviceProvider.GetStartedDevice(deviceId);
                if (device != null)
                {
                    string panString = ptzArgs.PanAvailable ? ptzArgs.Pan.ToString(CultureInfo.InvariantCulture) : "-";
                    string tiltString = ptzArgs.TiltAvailable ? ptzArgs.Tilt.ToString(CultureInfo.InvariantCulture) :
                    "-";
                    string zoomString = ptzArgs.ZoomAvailable ? ptzArgs.Zoom.ToString(CultureInfo.InvariantCulture) : "-";
                    var logEntry = VideoOS.Common.Integration.LogEntryAuditFactory.AuditPtzMoveAbsolute(deviceId, device.Name, panString, tiltString, zoomString, Recorder.Instance.DisplayName, identity.DomainAccountName, remoteIpAddress);
                    RecorderLogManager.Instance.AddLogEntry(logEntry);

                    // For Auditlog
                    _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditPtzMoveAbsolute, deviceId, device.Name, Recorder.Instance.DisplayName,
                        ResourceType.Device, SourceType.Recorder, remoteIpAddress, identity.DomainAccountName,
                        AuditType.UserInitiated, AccessGranted.Granted, () => LogDefinitions.AuditPTZMoveAbsolute, panString, tiltString, zoomString);
                }
            }
            catch (PtzException ptze)
            {
                // exceptions below are placed in the PTZ queue so they cannot be matched to a specific user or role when they happen
                if (ptze.ErrorDetail == PtzErrorDetail.SessionLockedBySystem || ptze.ErrorDetail == PtzErrorDetail.ReleaseNonExistingSession || ptze.ErrorDetail == PtzErrorDetail.InsufficientRoleRights)
                {
                    Device device;
                    device = _recorderEnvironment.DeviceProvider.GetStartedDevice(deviceId);
                    if (device != null)
                    {
                        var logEntry = VideoOS.Common.Integration.LogEntryAuditFactory.AuditPtzNewSessionDenied(deviceId, device.Name, Recorder.Instance.DisplayName, identity.DisplayName, identity.DomainAccountName, remoteIpAddress);
                        RecorderLogManager.Instance.AddLogEntry(logEntry);

                        // For Auditlog
                        _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditPtzNewSessionDenied, deviceId, device.Name, Recorder.Instance.DisplayName,
                            ResourceType.Device, SourceType.Recorder, remoteIpAddress, identity.DomainAccountName,
                            AuditType.UserInitiated, AccessGranted.Denied, () => LogDefinitions.AuditPtzNewSessionDenied, identity.DisplayName);
                    }
                }

                throw;
            }
        }

        /// <summary>
        /// Sends the camera to its home position and audits it when the device is started. Failure
        /// handling matches the other PTZ movement handlers.
        /// </summary>
        public void DoPtzMoveHome(Guid deviceId, int priority, VideoOS.Management.Common.Identity identity, string remoteIPAddress)
        {
            try
            {
                _recorderEnvironment.PtzProvider.MoveHome(deviceId, priority, identity, remoteIPAddress);

                Device device;
                device = _recorderEnvironment.DeviceProvider.GetStartedDevice(deviceId);
                if (device != null)
                {

                    var logEntry = VideoOS.Common.Integration.LogEntryAuditFactory.AuditPtzMoveHome(deviceId, device.Name, Recorder.Instance.DisplayName, identity.DomainAccountName, remoteIPAddress);
                    RecorderLogManager.Instance.AddLogEntry(logEntry);

                    // For Auditlog
                    _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditPtzMoveHome, deviceId, device.Name, Recorder.Instance.DisplayName,
                        ResourceType.Device, SourceType.Recorder, remoteIPAddress, identity.DomainAccountName,
                        AuditType.UserInitiated, AccessGranted.Granted, () => LogDefinitions.AuditPTZMoveHome);
                }
            }
            catch (PtzException ptze)
            {
                // exceptions below are placed in the PTZ queue so they cannot be matched to a specific user or role when they happen
                if (ptze.ErrorDetail == PtzErrorDetail.SessionLockedBySystem || ptze.ErrorDetail == PtzErrorDetail.ReleaseNonExistingSession || ptze.ErrorDetail == PtzErrorDetail.InsufficientRoleRights)
                {
                    Device device;
                    device = _recorderEnvironment.DeviceProvider.GetStartedDevice(deviceId);
                    if (device != null)
                    {
                        var logEntry = VideoOS.Common.Integration.LogEntryAuditFactory.AuditPtzNewSessionDenied(deviceId, device.Name, Recorder.Instance.DisplayName, identity.DisplayName, identity.DomainAccountName, remoteIPAddress);
                        RecorderLogManager.Instance.AddLogEntry(logEntry);

                        // For Auditlog
                        _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditPtzNewSessionDenied, deviceId, device.Name, Recorder.Instance.DisplayName,
                            ResourceType.Device, SourceType.Recorder, remoteIPAddress, identity.DomainAccountName,
                            AuditType.UserInitiated, AccessGranted.Denied, () => LogDefinitions.AuditPtzNewSessionDenied, identity.DisplayName);
                    }
                }

                throw;
            }
        }


        /// <summary>
        /// Performs a relative move and audits it as a direction. The audit is skipped when
        /// CreatePtzMoveLogInformation returns None, even though the move itself was sent. For
        /// example, Pan 0.5 and Tilt -0.2 log RightUp, while Pan 0 and Tilt 0 log nothing.
        /// </summary>
        public void DoPtzMoveRelative(Guid deviceId, PtzArgs ptzArgs, int priority, VideoOS.Management.Common.Identity identity, string remoteIPAddress)
        {
            try
            {
                _recorderEnvironment.PtzProvider.MoveRelative(deviceId, priority, ptzArgs, identity, remoteIPAddress);

                Device device;
                device = _recorderEnvironment.DeviceProvider.GetStartedDevice(deviceId);
                if (device != null)
                {
                    // The direction is turned into a resource string twice, once for each of the
                    // two log sinks.
                    MoveDirection direction = CreatePtzMoveLogInformation(ptzArgs);
                    if (direction != MoveDirection.None)
                    {
                        var logEntry = VideoOS.Common.Integration.LogEntryAuditFactory.AuditPtzMoveRelative(deviceId, device.Name, VideoOS.Common.Integration.LogManagerBase.CreatePtzMoveDirectionResourceString(direction), Recorder.Instance.DisplayName, identity.DomainAccountName, remoteIPAddress);
                        RecorderLogManager.Instance.AddLogEntry(logEntry);

                        // For Auditlog
                        _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditPtzMoveRelative, deviceId, device.Name, Recorder.Instance.DisplayName,
                            ResourceType.Device, SourceType.Recorder, remoteIPAddress, identity.DomainAccountName,
                            AuditType.UserInitiated, AccessGranted.Granted, () => LogDefinitions.AuditPTZMoveRelative, VideoOS.Common.Integration.LogManagerBase.CreatePtzMoveDirectionResourceString(direction));
                    }
                }
            }
            catch (PtzException ptze)
            {
                // exceptions below are placed in the PTZ queue so they cannot be matched to a specific user or role when they happen
                if (ptze.ErrorDetail == PtzErrorDetail.SessionLockedBySystem || ptze.ErrorDetail == PtzErrorDetail.ReleaseNonExistingSession || ptze.ErrorDetail == PtzErrorDetail.InsufficientRoleRights)
                {
                    Device device;
                    device = _recorderEnvironment.DeviceProvider.GetStartedDevice(deviceId);
                    if (device != null)
                    {
                        var logEntry = VideoOS.Common.Integration.LogEntryAuditFactory.AuditPtzNewSessionDenied(deviceId, device.Name, Recorder.Instance.DisplayName, identity.DisplayName, identity.DomainAccountName, remoteIPAddress);
                        RecorderLogManager.Instance.AddLogEntry(logEntry);

                        // For Auditlog
                        _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditPtzNewSessionDenied, deviceId, device.Name, Recorder.Instance.DisplayName,
                            ResourceType.Device, SourceType.Recorder, remoteIPAddress, identity.DomainAccountName,
                            AuditType.UserInitiated, AccessGranted.Denied, () => LogDefinitions.AuditPtzNewSessionDenied, identity.DisplayName);
                    }
                }

                throw;
            }
        }

        /// <summary>
        /// Starts a continuous move. Unlike the other movement handlers, no audit entry is written
        /// here; instead the session details are registered with the PtzSessionLogger singleton
        /// together with the recorder environment.
        /// </summary>
        public void DoPtzMoveStart(Guid deviceId, PtzArgs ptzArgs, int priority, VideoOS.Management.Common.Identity identity, string remoteIPAddress)
        {
            try
            {
                _recorderEnvironment.PtzProvider.Move(deviceId, priority, ptzArgs, identity, remoteIPAddress);

                Device device;
                device = _recorderEnvironment.DeviceProvider.GetStartedDevice(deviceId);
                if (device != null)
                {
                    PtzSessionLogger.Instance.RegisterPtzSessionInfo(_recorderEnvironment, identity.DomainAccountName, deviceId, priority, remoteIPAddress, device.Name, Recorder.Instance.DisplayName);
                }
            }
            catch (PtzException ptze)
            {
                // exceptions below are placed in the PTZ queue so they cannot be matched to a specific user or role when they happen
                if (ptze.ErrorDetail == PtzErrorDetail.SessionLockedBySystem || ptze.ErrorDetail == PtzErrorDetail.ReleaseNonExistingSession || ptze.ErrorDetail == PtzErrorDetail.InsufficientRoleRights)
                {
                    Device device;
                    device = _recorderEnvironment.DeviceProvider.GetStartedDevice(deviceId);
                    if (device != null)
                    {
                        var logEntry = VideoOS.Common.Integration.LogEntryAuditFactory.AuditPtzNewSessionDenied(deviceId, device.Name, Recorder.Instance.DisplayName, identity.DisplayName, identity.DomainAccountName, remoteIPAddress);
                        RecorderLogManager.Instance.AddLogEntry(logEntry);

                        // For Auditlog
                        _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditPtzNewSessionDenied, deviceId, device.Name, Recorder.Instance.DisplayName,
                            ResourceType.Device, SourceType.Recorder, remoteIPAddress, identity.DomainAccountName,
                            AuditType.UserInitiated, AccessGranted.Denied, () => LogDefinitions.AuditPtzNewSessionDenied, identity.DisplayName);
                    }
                }

                throw;
            }
        }

        /// <summary>
        /// Stops continuous movement and audits the stop; denials for the three session details are
        /// audited before rethrowing.
        /// </summary>
        public void DoPtzMoveStop(Guid deviceId, int priority, VideoOS.Management.Common.Identity identity, string remoteIPAddress)
        {
            try
            {
                _recorderEnvironment.PtzProvider.MoveStop(deviceId, priority, identity, remoteIPAddress);
                Device device;
                device = _recorderEnvironment.DeviceProvider.GetStartedDevice(deviceId);
                if (device != null)
                {
                    var logEntry = VideoOS.Common.Integration.LogEntryAuditFactory.AuditPtzMoveStop(deviceId, device.Name, Recorder.Instance.DisplayName, identity.DomainAccountName, remoteIPAddress);
                    RecorderLogManager.Instance.AddLogEntry(logEntry);

                    // For Auditlog
                    _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditPtzMoveStop, deviceId, device.Name, Recorder.Instance.DisplayName,
                        ResourceType.Device, SourceType.Recorder, remoteIPAddress, identity.DomainAccountName,
                        AuditType.UserInitiated, AccessGranted.Granted, () => LogDefinitions.AuditPTZMoveStop);
                }
            }
            catch (PtzException ptze)
            {
                // exceptions below are placed in the PTZ queue so they cannot be matched to a specific user or role when they happen
                if (ptze.ErrorDetail == PtzErrorDetail.SessionLockedBySystem || ptze.ErrorDetail == PtzErrorDetail.ReleaseNonExistingSession || ptze.ErrorDetail == PtzErrorDetail.InsufficientRoleRights)
                {
                    Device device;
                    device = _recorderEnvironment.DeviceProvider.GetStartedDevice(deviceId);
                    if (device != null)
                    {
                        var logEntry = VideoOS.Common.Integration.LogEntryAuditFactory.AuditPtzNewSessionDenied(deviceId, device.Name, Recorder.Instance.DisplayName, identity.DisplayName, identity.DomainAccountName, remoteIPAddress);
                        RecorderLogManager.Instance.AddLogEntry(logEntry);

                        // For Auditlog
                        _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditPtzNewSessionDenied, deviceId, device.Name, Recorder.Instance.DisplayName,
                            ResourceType.Device, SourceType.Recorder, remoteIPAddress, identity.DomainAccountName,
                            AuditType.UserInitiated, AccessGranted.Denied, () => LogDefinitions.AuditPtzNewSessionDenied, identity.DisplayName);
                    }
                }

                throw;
            }
        }

        /// <summary>
        /// Zooms to a rectangle within a reference view. The signature lists bottom before right,
        /// while the provider call takes right before bottom. Both audit records list the edges as
        /// left, right, top, bottom.
        /// </summary>
        public void DoPtzRectangle(Guid deviceId, double refWidth, double refHeight, double left, double top, double bottom, double right, int priority, VideoOS.Management.Common.Identity identity, string remoteIPAddress)
        {
            try
            {
                _recorderEnvironment.PtzProvider.CenterAndZoomToRectangle(deviceId, priority, left, top, right, bottom, refWidth, refHeight, identity, remoteIPAddress);
                Device device;
                device = _recorderEnvironment.DeviceProvider.GetStartedDevice(deviceId);
                if (device != null)
                {
                    var logEntry = VideoOS.Common.Integration.LogEntryAuditFactory.AuditPtzRectangleZoom(deviceId, device.Name, refWidth.ToString(CultureInfo.InvariantCulture), refHeight.ToString(CultureInfo.InvariantCulture), left.ToString(CultureInfo.InvariantCulture), right.ToString(CultureInfo.InvariantCulture), top.ToString(CultureInfo.InvariantCulture), bottom.ToString(CultureInfo.InvariantCulture), Recorder.Instance.DisplayName, identity.DomainAccountName, remoteIPAddress);
                    RecorderLogManager.Instance.AddLogEntry(logEntry);

                    // For Auditlog
                    _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditPtzRectangleZoom, deviceId, device.Name, Recorder.Instance.DisplayName,
                        ResourceType.Device, SourceType.Recorder, remoteIPAddress, identity.DomainAccountName,
                        AuditType.UserInitiated, AccessGranted.Granted, () => LogDefinitions.AuditPTZRectangleZoom, refWidth.ToString(CultureInfo.InvariantCulture), refHeight.ToString(CultureInfo.InvariantCulture), left.ToString(CultureInfo.InvariantCulture), right.ToString(CultureInfo.InvariantCulture), top.ToString(CultureInfo.InvariantCulture), bottom.ToString(CultureInfo.InvariantCulture));
                }
            }
            catch (PtzException ptze)
            {
                // exceptions below are placed in the PTZ queue so they cannot be matched to a specific user or role when they happen
                if (ptze.ErrorDetail == PtzErrorDetail.SessionLockedBySystem || ptze.ErrorDetail == PtzErrorDetail.ReleaseNonExistingSession || ptze.ErrorDetail == PtzErrorDetail.InsufficientRoleRights)
                {
                    Device device;
                    device = _recorderEnvironment.DeviceProvider.GetStartedDevice(deviceId);
                    if (device != null)
                    {
                        var logEntry = VideoOS.Common.Integration.LogEntryAuditFactory.AuditPtzNewSessionDenied(deviceId, device.Name, Recorder.Instance.DisplayName, identity.DisplayName, identity.DomainAccountName, remoteIPAddress);
                        RecorderLogManager.Instance.AddLogEntry(logEntry);

                        // For Auditlog
                        _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditPtzNewSessionDenied, deviceId, device.Name, Recorder.Instance.DisplayName,
                            ResourceType.Device, SourceType.Recorder, remoteIPAddress, identity.DomainAccountName,
                            AuditType.UserInitiated, AccessGranted.Denied, () => LogDefinitions.AuditPtzNewSessionDenied, identity.DisplayName);
                    }
                }

                throw;
            }
        }

        /// <summary>
        /// Uses GetEnabledDevice rather than GetStartedDevice. If the device or its
        /// CustomCommandHandler is missing, nothing happens and no error is reported.
        /// </summary>
        public void DoSendDriverCommand(Guid deviceId, string command)
        {
            Device device = _recorderEnvironment.DeviceProvider.GetEnabledDevice(deviceId);

            if (device != null)
            {
                CustomCommandHandler cch = device.CustomCommandHandler;
                cch?.SendCustomCommand(command);
            }
        }

        /// <summary>
        /// An unknown or disabled device raises CustomCommandFailedException with a fixed message.
        /// A device without a CustomCommandHandler returns null instead of a response string.
        /// </summary>
        public string DoSendDriverCommandWithResponse(Guid deviceId, string command, string parameter)
        {
            Device device = _recorderEnvironment.DeviceProvider.GetEnabledDevice(deviceId);

            if (device == null)
                throw new CustomCommandFailedException("ERROR: 404 Unknown device");

            string response = null;
            CustomCommandHandler cch = device.CustomCommandHandler;
            if (cch != null)
                response = cch.SendCustomCommandWithResponse(command, parameter);

            return response;
        }

        /// <summary>
        /// Lists a started device's presets as display strings under the device lock. The device
        /// must be a preset device with a handler that has presets enabled, otherwise a
        /// MethodHandlingException explains which check failed. Unlike the output handlers, other
        /// exceptions are rethrown unwrapped.
        /// </summary>
        public string[] DoPresetGetList(Guid deviceId)
        {
            Device device;
            device = _recorderEnvironment.DeviceProvider.GetStartedDevice(deviceId);
            if (device == null)
                throw new SOAPRequestHandlerBase.MethodHandlingException("Device " + deviceId.ToString() + " not found.");

            lock (device)
            {
                try
                {
                    if (!(device.IsPresetDevice && device.PresetHandler != null))
                        throw new SOAPRequestHandlerBase.MethodHandlingException("Device " + deviceId.ToString() + " does not support presets.");

                    if (device.PresetHandler.IsPresetEnabled == false)
                        throw new SOAPRequestHandlerBase.MethodHandlingException("Device " + deviceId.ToString() + " does not have presets enabled.");

                    List<string> result = new List<string>();
                    PtzPreset[] presetArr = device.PresetHandler.GetPresets();

                    foreach (PtzPreset preset in presetArr)
                    {
                        // Numbered presets get their number appended. For example, Number 3 with
                        // Name "Door" becomes "Door [#3]", while an unnumbered preset appears as
                        // its bare name. Order follows GetPresets.
                        if (preset.IsNumbered)
                            result.Add(string.Format(CultureInfo.InvariantCulture, "{1} [#{0}]", preset.Number, preset.Name));
                        else
                            result.Add(preset.Name);
                    }

                    return result.ToArray();
                }
                catch (SOAPRequestHandlerBase.MethodHandlingException)
                {
                    throw;
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Moves to a preset through the PTZ provider, then audits using the preset's name for
        /// preset devices, or the raw key otherwise. There is no catch here, so a PtzException from
        /// GotoPreset propagates without the session-denied audit the other PTZ handlers write.
        /// </summary>
        public void DoPresetMoveTo(Guid deviceId, string presetKey, int priority, VideoOS.Management.Common.Identity identity, string remoteIPAddress)
        {
            _recorderEnvironment.PtzProvider.GotoPreset(deviceId, priority, presetKey, identity, remoteIPAddress);
            Device device;
            device = _recorderEnvironment.DeviceProvider.GetStartedDevice(deviceId);
            if (device != null)
            {
                string presetString = presetKey;
                if (device.IsPresetDevice)
                {
                    // GetPreset's result is dereferenced directly, so this relies on the key
                    // having resolved to a preset when the device is a preset device.
                    PtzPreset preset = device.PresetHandler.GetPreset(presetKey);
                    presetString = preset.Name;
                }
                var logEntry = VideoOS.Common.Integration.LogEntryAuditFactory.AuditPtzMoveToPresetPosition(deviceId, device.Name, presetString, Recorder.Instance.DisplayName, identity.DomainAccountName, remoteIPAddress);
                RecorderLogManager.Instance.AddLogEntry(logEntry);

                // For Auditlog
                _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditPtzMoveToPresetPosition, deviceId, device.Name, Recorder.Instance.DisplayName,
                    ResourceType.Device, SourceType.Recorder, remoteIPAddress, identity.DomainAccountName,
                    AuditType.UserInitiated, AccessGranted.Granted, () => LogDefinitions.AuditPTZMoveToPresetPosition, presetString);
            }
        }
        #endregion

        #region Sequences

        /// <summary>
        /// Same as DoSequencesGetAroundWithSpan with no outer time limits: the search runs from
        /// DateTime.MinValue to DateTime.MaxValue around centerTime.
        /// </summary>
        public List<SequenceEntry> DoSequencesGetAround(Guid deviceId, Guid sequenceType, DateTime centerTime, int maxCountBefore, int maxCountAfter, VideoOS.Management.Common.Identity identity, string remoteIPAddress)
        {
            return DoSequencesGetAroundWithSpan(deviceId, sequenceType, centerTime, DateTime.MinValue, maxCountBefore, DateTime.MaxValue, maxCountAfter, identity, remoteIPAddress);
        }

        /// <summary>
        /// Returns up to maxCountBefore sequences before centerTime and up to maxCountAfter after
        /// it, within minTime and maxTime. It runs two queries, merges and sorts their results and
        /// collapses entries with equal start times. For recording-with-trigger and unrecognized
        /// types it also fills in trigger times. Recording types with results are audited, and a
        /// debug dump follows when enabled.
        /// </summary>
        public List<SequenceEntry> DoSequencesGetAroundWithSpan(Guid deviceId, Guid sequenceType, DateTime centerTime, DateTime minTime, int maxCountBefore, DateTime maxTime, int maxCountAfter, VideoOS.Management.Common.Identity identity, string remoteIPAddress)
        {
            List<SequenceEntry> sequenceEntryList = new List<SequenceEntry>();

            IDevice device;
            device = _recorderEnvironment.DeviceProvider.GetDevice(deviceId);
            if (device != null)
            {
                using (IMediaStorageReader mediaReader = device.BrowseMediaFactory.GetMediaStorageReader(default(RequestMediaDataType)))
                {
                    List<SequenceEntry> sequenceEntryListAfter = null;
                    bool hasTriggerData = false;
                    // hasTriggerData marks the types whose entries get TriggerTime filled from
                    // motion metadata later. Plain RecordingSequence and MotionSequence keep
                    // whatever TriggerTime the reader supplied.
                    if (sequenceType == CommandApiIDs.SequenceTypeGuids.RecordingWithTriggerSequence)
                    {
                        sequenceEntryList = mediaReader.GetSequences(RequestMediaDataType.Video, RequestMediaSearchCriteria.FirstMediaSampleBefore, minTime, centerTime, maxCountBefore);
                        sequenceEntryListAfter = mediaReader.GetSequences(RequestMediaDataType.Video, RequestMediaSearchCriteria.FirstMediaSampleAfter, centerTime, maxTime, maxCountAfter);
                        hasTriggerData = true;
                    }
                    else if (sequenceType == CommandApiIDs.SequenceTypeGuids.RecordingSequence)
                    {
                        sequenceEntryList = mediaReader.GetSequences(RequestMediaDataType.Video, RequestMediaSearchCriteria.FirstMediaSampleBefore, minTime, centerTime, maxCountBefore);
                        sequenceEntryListAfter = mediaReader.GetSequences(RequestMediaDataType.Video, RequestMediaSearchCriteria.FirstMediaSampleAfter, centerTime, maxTime, maxCountAfter);
                    }
                    else if (sequenceType == CommandApiIDs.SequenceTypeGuids.MotionSequence)
                    {
                        sequenceEntryList = mediaReader.GetSequences(RequestMediaDataType.Metadata, RequestMediaSearchCriteria.FirstMediaSampleBefore, minTime, centerTime, maxCountBefore);
                        sequenceEntryListAfter = mediaReader.GetSequences(RequestMediaDataType.Metadata, RequestMediaSearchCriteria.FirstMediaSampleAfter, centerTime, maxTime, maxCountAfter);
                    }
                    else if (sequenceType == CommandApiIDs.SequenceTypeGuids.EdgeJobsInProcess)
                    {
                        // Edge job lists come from EdgeStorageManager only when the device is not
                        // using edge storage playback and its storage is online. Otherwise the
                        // result stays empty.
                        if (!device.EdgeStoragePlayback && _recorderEnvironment.MediaDbManager.IsStorageOnlineForDevice(deviceId))
                        {
                            sequenceEntryList = new List<SequenceEntry>(EdgeStorageManager.Instance.GetPendingRunningSequences(deviceId, RequestMediaSearchCriteria.FirstMediaSampleBefore, minTime, centerTime, maxCountBefore));
                            sequenceEntryListAfter = new List<SequenceEntry>(EdgeStorageManager.Instance.GetPendingRunningSequences(deviceId, RequestMediaSearchCriteria.FirstMediaSampleAfter, centerTime, maxTime, maxCountAfter));
                        }
                        else
                        {
                            // The after-list must be non-null for the AddRange below; the
                            // before-list is still the empty list created at the start of the
                            // method.
                            sequenceEntryListAfter = new List<SequenceEntry>();
                        }
                    }
                    else if (sequenceType == CommandApiIDs.SequenceTypeGuids.EdgeJobsProcessed)
                    {
                        if (!device.EdgeStoragePlayback && _recorderEnvironment.MediaDbManager.IsStorageOnlineForDevice(deviceId))
                        {
                            sequenceEntryList = new List<SequenceEntry>(EdgeStorageManager.Instance.GetFinishedSequences(deviceId, RequestMediaSearchCriteria.FirstMediaSampleBefore, minTime, centerTime, maxCountBefore));
                            sequenceEntryListAfter = new List<SequenceEntry>(EdgeStorageManager.Instance.GetFinishedSequences(deviceId, RequestMediaSearchCriteria.FirstMediaSampleAfter, centerTime, maxTime, maxCountAfter));
                        }
                        else
                        {
                            sequenceEntryListAfter = new List<SequenceEntry>();
                        }
                    }
                    else
                    {
                        // Any sequence type GUID not matched above is handled like
                        // RecordingWithTriggerSequence: video sequences with trigger times.
                        sequenceEntryList = mediaReader.GetSequences(RequestMediaDataType.Video, RequestMediaSearchCriteria.FirstMediaSampleBefore, minTime, centerTime, maxCountBefore);
                        sequenceEntryListAfter = mediaReader.GetSequences(RequestMediaDataType.Video, RequestMediaSearchCriteria.FirstMediaSampleAfter, centerTime, maxTime, maxCountAfter);
                        hasTriggerData = true;
                    }
                    // Merging then sorting with SequenceEntryComparer puts equal-start entries
                    // next to each other, which RemoveDuplicateSequences needs, since it compares
                    // only neighbouring entries.
                    sequenceEntryList.AddRange(sequenceEntryListAfter);
                    sequenceEntryList.Sort(new SequenceEntryComparer());

                    // remove duplicates
                    RemoveDuplicateSequences(sequenceEntryList);

                    if (hasTriggerData && sequenceEntryList.Count > 0)
                    {
                        UpdateSequenceEntriesWithTriggerTime(sequenceEntryList, mediaReader);
                    }
                }

                // The audit span runs from the first entry's StartTime to the last entry's
                // EndTime, so it depends on the order left by the sort and duplicate removal.
                int resultCount = sequenceEntryList.Count;
                if (resultCount > 0)
                {
                    if (sequenceType == CommandApiIDs.SequenceTypeGuids.RecordingSequence ||
                        sequenceType == CommandApiIDs.SequenceTypeGuids.RecordingWithTriggerSequence)
                    {
                        DateTime firstDateTime = sequenceEntryList.First().StartTime;
                        DateTime lastDateTime = sequenceEntryList.Last().EndTime;

                        LogEntryAudit logEntry = LogEntryAuditFactory.AuditRecordingSequencesRequested(deviceId,
                        device.Name, resultCount, firstDateTime, lastDateTime, Recorder.Instance.DisplayName, identity.DomainAccountName, remoteIPAddress);

                        RecorderLogManager.Instance.AddLogEntry(logEntry);

                        // For Auditlog
                        _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditRecordingSequencesRequested, deviceId, device.Name, Recorder.Instance.DisplayName,
                            ResourceType.Device, SourceType.Recorder, remoteIPAddress, identity.DomainAccountName,
                            AuditType.DataAccessed, AccessGranted.Granted, () => LogDefinitions.AuditRecordingSequencesRequested, resultCount, firstDateTime, lastDateTime);
                    }
                }
            }

            // The device may be null here, so a placeholder name is logged. The list is logged
            // after trigger times were filled in.
            if (_logger.IsEnabled(LogLevel.Debug))
            {
                string deviceName = (device != null) ? device.Name : "(device not found)";
                string paramString = string.Format(CultureInfo.InvariantCulture, "minTime:{0:yyyy/MM/dd HH:mm:ss.fff}, centerTime:{1:yyyy/MM/dd HH:mm:ss.fff}, maxTime:{2:yyyy/MM/dd HH:mm:ss.fff}, maxCountBefore: {3}, maxCountAfter: {4}", minTime, centerTime, maxTime, maxCountBefore, maxCountAfter);
                DoSequenceLogging("DoSequencesGetAroundWithSpan", deviceId, deviceName, sequenceType, paramString, sequenceEntryList);

            }
            return sequenceEntryList;
        }

        /// <summary>
        /// Sets TriggerTime of each entry to its StartTime, then asks storage for the first
        /// metadata sequence starting within that entry. If one starts inside the entry's bounds,
        /// its start becomes the trigger. For example, recording 10:00–10:05 with motion from 10:02
        /// gets trigger 10:02; motion beginning at 10:07 leaves 10:00. Each entry costs one storage
        /// query.
        /// </summary>
        private static void UpdateSequenceEntriesWithTriggerTime(List<SequenceEntry> seqList, IMediaStorageReader mediaStorageReader)
        {
            foreach (SequenceEntry item in seqList)
            {
                item.TriggerTime = item.StartTime;

                SequenceEntry tempSequenceEntry = mediaStorageReader.GetSequences(RequestMediaDataType.Metadata, RequestMediaSearchCriteria.FirstMediaSampleAfter, item.StartTime, item.EndTime, 1).FirstOrDefault();
                if (tempSequenceEntry != null && item.StartTime <= tempSequenceEntry.StartTime && tempSequenceEntry.StartTime <= item.EndTime)
                {
                    item.TriggerTime = tempSequenceEntry.StartTime;
                }

            }
        }

        /// <summary>
        /// Walks neighbouring pairs and, where start times match, marks the one with the earlier
        /// EndTime for removal, or the second entry when EndTimes are equal. The longer entry is
        /// kept. For example, A 10:00–10:01 and B 10:00–10:03 leave only B. Removal is deferred to
        /// a second pass so indexes stay valid during the scan.
        /// </summary>
        private static void RemoveDuplicateSequences(List<SequenceEntry> seqList)
        {
            List<SequenceEntry> sequenceEntriesToRemove = new List<SequenceEntry>();

            for (int index = 0; index < seqList.Count - 1; index++)
            {
                if (seqList[index].StartTime == seqList[index + 1].StartTime)
                {
                    // add the one with the "shortest" duration
                    if (seqList[index].EndTime < seqList[index + 1].EndTime)
                    {
                        sequenceEntriesToRemove.Add(seqList[index]);
                    }
                    else
                    {
                        sequenceEntriesToRemove.Add(seqList[index + 1]);
                    }

                }
            }

            if (sequenceEntriesToRemove.Count > 0)
            {
                foreach (SequenceEntry item in sequenceEntriesToRemove)
                {
                    seqList.Remove(item);
                }
            }
        }

        /// <summary>
        /// Returns up to maxCount sequences starting after minTime and within maxTime from a single
        /// forward query, so no duplicate removal is needed. Type handling, trigger-time filling,
        /// auditing and debug logging follow DoSequencesGetAroundWithSpan.
        /// </summary>
        public List<SequenceEntry> DoSequencesGet(Guid deviceId, Guid sequenceType, DateTime minTime, DateTime maxTime, int maxCount, VideoOS.Management.Common.Identity identity, string remoteIPAddress)
        {
            List<SequenceEntry> sequenceEntryList = new List<SequenceEntry>();

            IDevice device;
            device = _recorderEnvironment.DeviceProvider.GetDevice(deviceId);
            if (device != null)
            {
                using (IMediaStorageReader mediaReader = device.BrowseMediaFactory.GetMediaStorageReader(default(RequestMediaDataType)))
                {
                    bool hasTriggerData = false;

                    if (sequenceType == CommandApiIDs.SequenceTypeGuids.RecordingWithTriggerSequence)
                    {
                        sequenceEntryList = mediaReader.GetSequences(RequestMediaDataType.Video, RequestMediaSearchCriteria.FirstMediaSampleAfter, minTime, maxTime, maxCount);
                        hasTriggerData = true;
                    }
                    else if (sequenceType == CommandApiIDs.SequenceTypeGuids.RecordingSequence)
                    {
                        sequenceEntryList = mediaReader.GetSequences(RequestMediaDataType.Video, RequestMediaSearchCriteria.FirstMediaSampleAfter, minTime, maxTime, maxCount);
                    }
                    else if (sequenceType == CommandApiIDs.SequenceTypeGuids.MotionSequence)
                    {
                        sequenceEntryList = mediaReader.GetSequences(RequestMediaDataType.Metadata, RequestMediaSearchCriteria.FirstMediaSampleAfter, minTime, maxTime, maxCount);
                    }
                    else if (sequenceType == CommandApiIDs.SequenceTypeGuids.EdgeJobsInProcess)
                    {
                        // When the edge conditions fail, the empty list created at the start of
                        // the method is returned.
                        if (!device.EdgeStoragePlayback && _recorderEnvironment.MediaDbManager.IsStorageOnlineForDevice(deviceId))
                        {
                            sequenceEntryList = new List<SequenceEntry>(EdgeStorageManager.Instance.GetPendingRunningSequences(deviceId, RequestMediaSearchCriteria.FirstMediaSampleAfter, minTime, maxTime, maxCount));
                        }
                    }
                    else if (sequenceType == CommandApiIDs.SequenceTypeGuids.EdgeJobsProcessed)
                    {
                        if (!device.EdgeStoragePlayback && _recorderEnvironment.MediaDbManager.IsStorageOnlineForDevice(deviceId))
                        {
                            sequenceEntryList = new List<SequenceEntry>(EdgeStorageManager.Instance.GetFinishedSequences(deviceId, RequestMediaSearchCriteria.FirstMediaSampleAfter, minTime, maxTime, maxCount));
                        }
                    }
                    else
                    {
                        sequenceEntryList = mediaReader.GetSequences(RequestMediaDataType.Video, RequestMediaSearchCriteria.FirstMediaSampleAfter, minTime, maxTime, maxCount);
                        hasTriggerData = true;
                    }

                    // Sorting happens before trigger times are filled and before the first/last
                    // span is taken for the audit entry.
                    sequenceEntryList.Sort(new SequenceEntryComparer());
                    if (hasTriggerData && sequenceEntryList.Count > 0)
                    {
                        UpdateSequenceEntriesWithTriggerTime(sequenceEntryList, mediaReader);
                    }
                }

                int resultCount = sequenceEntryList.Count;
                if (resultCount > 0)
                {
                    if (sequenceType == CommandApiIDs.SequenceTypeGuids.RecordingSequence ||
                        sequenceType == CommandApiIDs.SequenceTypeGuids.RecordingWithTriggerSequence)
                    {
                        DateTime firstDateTime = sequenceEntryList.First().StartTime;
                        DateTime lastDateTime = sequenceEntryList.Last().EndTime;

                        LogEntryAudit logEntry = LogEntryAuditFactory.AuditRecordingSequencesRequested(deviceId,
                        device.Name, resultCount, firstDateTime, lastDateTime, Recorder.Instance.DisplayName, identity.DomainAccountName, remoteIPAddress);

                        RecorderLogManager.Instance.AddLogEntry(logEntry);

                        // For Auditlog
                        _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditRecordingSequencesRequested, deviceId, device.Name, Recorder.Instance.DisplayName,
                            ResourceType.Device, SourceType.Recorder, remoteIPAddress, identity.DomainAccountName,
                            AuditType.DataAccessed, AccessGranted.Granted, () => LogDefinitions.AuditRecordingSequencesRequested, resultCount, firstDateTime, lastDateTime);
                    }
                }
            }

            if (_logger.IsEnabled(LogLevel.Debug))
            {
                string deviceName = (device != null) ? device.Name : "(device not found)";
                string paramString = string.Format(CultureInfo.InvariantCulture, "minTime:{0:yyyy/MM/dd HH:mm:ss.fff}, maxTime:{1:yyyy/MM/dd HH:mm:ss.fff}, maxCount: {2}", minTime, maxTime, maxCount);
                DoSequenceLogging("DoSequencesGet", deviceId, deviceName, sequenceType, paramString, sequenceEntryList);

            }
            return sequenceEntryList;
        }

        /// <summary>
        /// Writes one debug message. Its first line holds the method, the readable type and the
        /// count, for example "DoSequencesGet: MotionSequence (resultCount: 2)". An indented device
        /// line follows, then the parameter string, then one line per entry with millisecond
        /// timestamps. seqList is enumerated twice, for Count and for the entry lines.
        /// </summary>
        public void DoSequenceLogging(string methodName, Guid deviceId, string deviceName, Guid sequenceType, string paramString, IEnumerable<SequenceEntry> seqList)
        {
            string sequenceTypeText = GetSequenceTypeText(sequenceType);
            string resultLine = string.Format(CultureInfo.InvariantCulture, "{0}: {1} (resultCount: {2})", methodName, sequenceTypeText, seqList.Count());
            string deviceLine = string.Format(CultureInfo.InvariantCulture, "  {0} {1}", deviceId, deviceName);

            var seqListStr = new StringBuilder();

            seqListStr.AppendLine(resultLine);
            seqListStr.AppendLine(deviceLine);
            seqListStr.Append("  ");
            seqListStr.Append(paramString);

            foreach (SequenceEntry item in seqList)
            {
                seqListStr.AppendFormat(CultureInfo.InvariantCulture, "{0}  StartTime:{1:yyyy/MM/dd HH:mm:ss.fff}, EndTime :{2:yyyy/MM/dd HH:mm:ss.fff}, TriggerTime:{3:yyyy/MM/dd HH:mm:ss.fff}", Environment.NewLine, item.StartTime, item.EndTime, item.TriggerTime);

            }

            // The whole text goes in as a single structured-log argument so its braces and
            // newlines are not treated as a template.
            _logger.LogDebug("{LogMessage}", seqListStr.ToString());
        }

        #endregion

        #region Private Methods PTZ

        /// <summary>
        /// Creates an extended manual PTZ session after checking permissions here. The token must
        /// be non-null and allow either the presets permission or the control permission on the
        /// device, otherwise a PtzException with InsufficientRoleRights is raised. The method's own
        /// catch then audits that as a session denial. Audit names come from the configuration
        /// dataset rather than the Device object.
        /// </summary>
        public void DoExtendedManualSession(Guid deviceId, int priority, SecurityToken token, string remoteIPAddress)
        {
            Device device = _recorderEnvironment.DeviceProvider.GetStartedDevice(deviceId);
            try
            {
                // Short-circuit evaluation means a null token throws before either permission
                // check, and the presets permission is tried first.
                if (token == null || !(_recorderEnvironment.SecurityProvider.IsAllowedOnDevice(token, "DEVICEPTZPRESETS", deviceId) || _recorderEnvironment.SecurityProvider.IsAllowedOnDevice(token, "DEVICEPTZCONTROL", deviceId)))
                    throw new PtzException("Insufficient permission", PtzErrorDetail.InsufficientRoleRights);

                _recorderEnvironment.PtzProvider.MakeExtendedManualPtzSession(deviceId, priority, token.Identity);
            }
            catch (PtzException ptze)
            {
                if (ptze.ErrorDetail == PtzErrorDetail.SessionLockedBySystem || ptze.ErrorDetail == PtzErrorDetail.ReleaseNonExistingSession || ptze.ErrorDetail == PtzErrorDetail.InsufficientRoleRights)
                {
                    if (device != null)
                    {
                        string deviceDisplayname = Recorder.Instance.ConfigurationDatasetHolder.FindDeviceDisplayName(deviceId);

                        var logEntry = VideoOS.Common.Integration.LogEntryAuditFactory.AuditPtzNewSessionDenied(deviceId, deviceDisplayname, Recorder.Instance.DisplayName, token.Identity.DisplayName, token.Identity.DomainAccountName, remoteIPAddress);
                        RecorderLogManager.Instance.AddLogEntry(logEntry);

                        // For Auditlog
                        _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditPtzNewSessionDenied, deviceId, deviceDisplayname, Recorder.Instance.DisplayName,
                            ResourceType.Device, SourceType.Recorder, remoteIPAddress, token.Identity.DomainAccountName,
                            AuditType.UserInitiated, AccessGranted.Denied, () => LogDefinitions.AuditPtzNewSessionDenied, token.Identity.DisplayName);
                    }
                }

                throw;
            }
        }

        /// <summary>
        /// Ends the caller's PTZ session. A successful release is not audited. Only
        /// SessionNotReservedByUser and ReleaseNonExistingSession produce a release-denied entry,
        /// and only for a started device.
        /// </summary>
        public void DoPtzRelease(Guid deviceId, VideoOS.Management.Common.Identity identity, string remoteIPAddress)
        {
            Device device = _recorderEnvironment.DeviceProvider.GetStartedDevice(deviceId);
            try
            {
                _recorderEnvironment.PtzProvider.StopPtzSession(deviceId, identity);
            }
            catch (PtzException ptze)
            {
                if (ptze.ErrorDetail == PtzErrorDetail.SessionNotReservedByUser || ptze.ErrorDetail == PtzErrorDetail.ReleaseNonExistingSession)
                {
                    if (device != null)
                    {
                        var logEntry = VideoOS.Common.Integration.LogEntryAuditFactory.AuditPtzReleaseDenied(deviceId, device.Name, Recorder.Instance.DisplayName, identity.DomainAccountName, remoteIPAddress);
                        RecorderLogManager.Instance.AddLogEntry(logEntry);

                        // For Auditlog
                        _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditPtzReleaseDenied, deviceId, device.Name, Recorder.Instance.DisplayName,
                            ResourceType.Device, SourceType.Recorder, remoteIPAddress, identity.DomainAccountName,
                            AuditType.UserInitiated, AccessGranted.Denied, () => LogDefinitions.AuditPtzReleaseDenied);
                    }
                }

                throw;
            }
        }

        /// <summary>
        /// Activates a patrolling schema and audits the result by profile name. Success is audited
        /// whether or not the device is started. On any PtzException a started device gets a
        /// profile-denied entry, and the three session-related details add a session-denied entry,
        /// before the exception is rethrown.
        /// </summary>
        public void DoPtzActivatePatrollingSchema(Guid deviceId, Guid patrollingSchemaId, int priority, VideoOS.Management.Common.Identity identity, string remoteIPAddress)
        {
            Device device = _recorderEnvironment.DeviceProvider.GetStartedDevice(deviceId);
            try
            {
                _recorderEnvironment.PtzProvider.ActivatePatrollingSchema(deviceId, patrollingSchemaId, identity, priority, remoteIPAddress);
                // Both names are looked up in the configuration dataset by ID, so they reflect
                // configuration rather than the live Device object.
                string deviceDisplayname = Recorder.Instance.ConfigurationDatasetHolder.FindDeviceDisplayName(deviceId);
                string profileName = Recorder.Instance.ConfigurationDatasetHolder.FindPatrollingProfileNameFromPatrollingSchemaId(patrollingSchemaId);

                var logEntry = VideoOS.Common.Integration.LogEntryAuditFactory.AuditPtzActivatePatrollingProfileGranted(deviceId, deviceDisplayname, Recorder.Instance.DisplayName, profileName, identity.DomainAccountName, remoteIPAddress);
                RecorderLogManager.Instance.AddLogEntry(logEntry);

                // For Auditlog
                _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditPtzActivatePatrollingProfileGranted, deviceId, deviceDisplayname, Recorder.Instance.DisplayName,
                    ResourceType.Device, SourceType.Recorder, remoteIPAddress, identity.DomainAccountName,
                    AuditType.UserInitiated, AccessGranted.Granted, () => LogDefinitions.AuditPtzActivatePatrollingProfileGranted, profileName);
            }
            catch (PtzException ptze)
            {
                if (device != null)
                {
                    string deviceDisplayname = Recorder.Instance.ConfigurationDatasetHolder.FindDeviceDisplayName(deviceId);
                    string profileName = Recorder.Instance.ConfigurationDatasetHolder.FindPatrollingProfileNameFromPatrollingSchemaId(patrollingSchemaId);

                    var logEntry = VideoOS.Common.Integration.LogEntryAuditFactory.AuditPtzActivatePatrollingProfileDenied(deviceId, deviceDisplayname, Recorder.Instance.DisplayName, profileName, identity.DomainAccountName, remoteIPAddress);
                    RecorderLogManager.Instance.AddLogEntry(logEntry);

                    // For Auditlog
                    _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditPtzActivatePatrollingProfileDenied, deviceId, deviceDisplayname, Recorder.Instance.DisplayName,
                        ResourceType.Device, SourceType.Recorder, remoteIPAddress, identity.DomainAccountName,
                        AuditType.UserInitiated, AccessGranted.Denied, () => LogDefinitions.AuditPtzActivatePatrollingProfileDenied, profileName);

                    // exceptions below are placed in the PTZ queue so they cannot be matched to a specific user or role when they happen
                    if (ptze.ErrorDetail == PtzErrorDetail.SessionLockedBySystem || ptze.ErrorDetail == PtzErrorDetail.ReleaseNonExistingSession || ptze.ErrorDetail == PtzErrorDetail.InsufficientRoleRights)
                    {
                        logEntry = VideoOS.Common.Integration.LogEntryAuditFactory.AuditPtzNewSessionDenied(deviceId, deviceDisplayname, Recorder.Instance.DisplayName, identity.DisplayName, identity.DomainAccountName, remoteIPAddress);
                        RecorderLogManager.Instance.AddLogEntry(logEntry);

                        // For Auditlog
                        _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditPtzNewSessionDenied, deviceId, deviceDisplayname, Recorder.Instance.DisplayName,
                            ResourceType.Device, SourceType.Recorder, remoteIPAddress, identity.DomainAccountName,
                            AuditType.UserInitiated, AccessGranted.Denied, () => LogDefinitions.AuditPtzNewSessionDenied, identity.DisplayName);
                    }
                }

                throw;
            }
        }

        /// <summary>
        /// Reserves a PTZ session and audits success for started devices. Five error details
        /// produce a reserve-denied entry. The three session-related details among them also
        /// produce a session-denied entry using the configured display name.
        /// </summary>
        public void DoPtzReserve(Guid deviceId, int priority, VideoOS.Management.Common.Identity identity, string remoteIPAddress)
        {
            Device device = _recorderEnvironment.DeviceProvider.GetStartedDevice(deviceId);
            try
            {
                _recorderEnvironment.PtzProvider.MakeReservedPtzSession(deviceId, identity, priority, remoteIPAddress);
                if (device != null)
                {
                    var logEntry = VideoOS.Common.Integration.LogEntryAuditFactory.AuditPtzReserveGranted(deviceId, device.Name, Recorder.Instance.DisplayName, identity.DomainAccountName, remoteIPAddress);
                    RecorderLogManager.Instance.AddLogEntry(logEntry);

                    // For Auditlog
                    _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditPtzReserveGranted, deviceId, device.Name, Recorder.Instance.DisplayName,
                        ResourceType.Device, SourceType.Recorder, remoteIPAddress, identity.DomainAccountName,
                        AuditType.UserInitiated, AccessGranted.Granted, () => LogDefinitions.AuditPtzReserveGranted);
                }
            }
            catch (PtzException ptze)
            {
                // exceptions below are placed in the PTZ queue so they cannot be matched to a specific user or role when they happen
                if (ptze.ErrorDetail == PtzErrorDetail.PtzLicenseMissing || ptze.ErrorDetail == PtzErrorDetail.SessionLockedBySystem || ptze.ErrorDetail == PtzErrorDetail.ReleaseNonExistingSession || ptze.ErrorDetail == PtzErrorDetail.InsufficientRoleRights || ptze.ErrorDetail == PtzErrorDetail.OtherEndSessionIsActive)
                {
                    if (device != null)
                    {
                        var logEntry = VideoOS.Common.Integration.LogEntryAuditFactory.AuditPtzReserveDenied(deviceId, device.Name, Recorder.Instance.DisplayName, identity.DomainAccountName, remoteIPAddress);
                        RecorderLogManager.Instance.AddLogEntry(logEntry);

                        // For Auditlog
                        _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditPtzReserveDenied, deviceId, device.Name, Recorder.Instance.DisplayName,
                            ResourceType.Device, SourceType.Recorder, remoteIPAddress, identity.DomainAccountName,
                            AuditType.UserInitiated, AccessGranted.Denied, () => LogDefinitions.AuditPtzReserveDenied);

                        if (ptze.ErrorDetail == PtzErrorDetail.SessionLockedBySystem || ptze.ErrorDetail == PtzErrorDetail.ReleaseNonExistingSession || ptze.ErrorDetail == PtzErrorDetail.InsufficientRoleRights)
                        {
                            string deviceDisplayname = Recorder.Instance.ConfigurationDatasetHolder.FindDeviceDisplayName(deviceId);

                            logEntry = VideoOS.Common.Integration.LogEntryAuditFactory.AuditPtzNewSessionDenied(deviceId, deviceDisplayname, Recorder.Instance.DisplayName, identity.DisplayName, identity.DomainAccountName, remoteIPAddress);
                            RecorderLogManager.Instance.AddLogEntry(logEntry);

                            // For Auditlog
                            _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditPtzNewSessionDenied, deviceId, deviceDisplayname, Recorder.Instance.DisplayName,
                                ResourceType.Device, SourceType.Recorder, remoteIPAddress, identity.DomainAccountName,
                                AuditType.UserInitiated, AccessGranted.Denied, () => LogDefinitions.AuditPtzNewSessionDenied, identity.DisplayName);
                        }
                    }
                }

                throw;
            }
        }
        #endregion

        #region Other

        /// <summary>
        /// Returns list of time positions where there is recording over the time span
        /// </summary>
        public SOAPCommandRequestHandler.TimeLineInformationData DoGetTimeLineData(Guid deviceId, Guid type, DateTime beginTime, long interval, int count, DateTime timeNow)
        {
            // Video is both the default and the RecordedDataAvailable choice; an unrecognized type
            // GUID is treated as recorded video.
            RequestMediaDataType mediaType = RequestMediaDataType.Video;

            if (type == CommandApiIDs.TimeLineInformationTypeGuids.RecordedDataAvailable)
            {
                mediaType = RequestMediaDataType.Video;
            }
            else if (type == CommandApiIDs.TimeLineInformationTypeGuids.ActivitiesDetected)
            {
                mediaType = RequestMediaDataType.Metadata;
            }

            // This default, with count 0 and an empty string, is what comes back when the device
            // is unknown or no data exists in or after the range.
            SOAPCommandRequestHandler.TimeLineInformationData result = new SOAPCommandRequestHandler.TimeLineInformationData(deviceId, type, beginTime, interval, 0, "");

            IDevice device = _recorderEnvironment.DeviceProvider.GetDevice(deviceId);
            if (device != null)
            {
                using (IMediaStorageReader mediaReader = device.BrowseMediaFactory.GetMediaStorageReader(default(RequestMediaDataType)))
                {
                    StringBuilder sequenceInfo = new StringBuilder();

                    // One tick is 100 ns, so interval*10 ticks makes the interval a length in
                    // microseconds. For example, interval 1,000,000 gives one-second steps, and
                    // count 60 spans one minute.
                    TimeSpan timeline_timespan = TimeSpan.FromTicks(interval * 10);

                    // find sequences in interval
                    DateTime endTime = beginTime + TimeSpan.FromTicks(interval * 10 * count);
                    // The span is clipped to timeNow, rounded down to a whole number of steps. For
                    // example, begin 10:00:00, 1 s steps, count 60 and now 10:00:30.5 give 30
                    // steps and an end time of 10:00:30.
                    if (endTime > timeNow)
                    {
                        long steps = (timeNow.Ticks - beginTime.Ticks) / timeline_timespan.Ticks;
                        endTime = beginTime + TimeSpan.FromTicks(interval * 10 * steps);
                    }
                    // All sequences in the span are fetched (count Int32.MaxValue), then the first
                    // and last are clipped to the span. Clipping the last one flags that recording
                    // continues past the end, which suppresses the trailing-zero check.
                    List<SequenceEntry> sequenceEntryList = mediaReader.GetSequences(mediaType, RequestMediaSearchCriteria.FirstMediaSampleAfter, beginTime, endTime, Int32.MaxValue);

                    if (sequenceEntryList.Count > 0)
                    {
                        bool endPositionIsInRecording = false;
                        if (sequenceEntryList[0].StartTime < beginTime)
                        {
                            sequenceEntryList[0].StartTime = beginTime;
                        }
                        if (sequenceEntryList[sequenceEntryList.Count - 1].EndTime > endTime)
                        {
                            sequenceEntryList[sequenceEntryList.Count - 1].EndTime = endTime;
                            endPositionIsInRecording = true;
                        }

                        DateTime currentTime = beginTime;

                        for (int index = 0; index < sequenceEntryList.Count; index++)
                        {
                            SequenceEntry seqEntry = sequenceEntryList[index];

                            // Builds one character per step: '0' for the whole empty steps before
                            // a sequence, rounded down, then '1' for the steps up to its end,
                            // rounded up. For example, with 1 s steps from 10:00:00, a sequence
                            // 10:00:02.5–10:00:04.2 adds "00", then 2.2 s rounds up to 3, giving
                            // "00111" and moving currentTime to 10:00:05.
                            if (currentTime < seqEntry.EndTime)
                            {
                                long startSteps = (seqEntry.StartTime.Ticks - currentTime.Ticks) / timeline_timespan.Ticks;
                                if (startSteps > 0)
                                {
                                    sequenceInfo.Append('0', (int)startSteps);
                                    currentTime = currentTime.AddTicks(startSteps * timeline_timespan.Ticks);
                                }

                                long recordedSteps = (seqEntry.EndTime.Ticks - currentTime.Ticks) / timeline_timespan.Ticks;
                                if (((seqEntry.EndTime.Ticks - currentTime.Ticks) % timeline_timespan.Ticks) > 0)
                                {
                                    recordedSteps++;
                                }
                                if (recordedSteps > 0)
                                {
                                    sequenceInfo.Append('1', (int)recordedSteps);
                                    currentTime = currentTime.AddTicks(recordedSteps * timeline_timespan.Ticks);
                                }
                            }
                        }

                        // Trailing zeros up to endTime are added only when storage holds a sample
                        // after endTime. Otherwise the string stops at the last recorded step and
                        // can be shorter than the step count.
                        if (endPositionIsInRecording == false)
                        {
                            // check for more sequences after end time
                            List<SequenceEntry> morelist = mediaReader.GetSequences(mediaType, RequestMediaSearchCriteria.MediaSampleAfter, endTime, DateTime.MaxValue, 1);

                            if (morelist.Count > 0)
                            {
                                // Division rounds down, so a partial trailing step is not
                                // reported.
                                long emptySteps = (endTime.Ticks - currentTime.Ticks) / timeline_timespan.Ticks;
                                if (emptySteps > 0)
                                {
                                    sequenceInfo.Append('0', (int)emptySteps);
                                }
                            }

                        }
                        string info = sequenceInfo.ToString();

                        // The count field is the string length, not the requested count.
                        result = new SOAPCommandRequestHandler.TimeLineInformationData(deviceId, type, beginTime, interval, info.Length, info);

                    }
                    else
                    {
                        // no sequences, but is there a new sequence after the endTime (not found in interval)?
                        List<SequenceEntry> emptyList = mediaReader.GetSequences(mediaType, RequestMediaSearchCriteria.MediaSampleAfter, endTime, DateTime.MaxValue, 1);

                        // With nothing in range, an all-'0' string for the clipped span is
                        // returned only if later data exists; otherwise the default empty result
                        // stands.
                        if (emptyList.Count > 0)
                        {
                            long steps = (endTime.Ticks - beginTime.Ticks) / timeline_timespan.Ticks;
                            sequenceInfo.Append('0', (int)steps);

                            string info = sequenceInfo.ToString();

                            result = new SOAPCommandRequestHandler.TimeLineInformationData(deviceId, type, beginTime, interval, info.Length, info);
                        }
                    }
                }
            }

            return result;
        }

        #endregion

        #region Private Methods Logging

        /// <summary>
        /// Maps the five known sequence-type GUIDs to readable names for logging; any other GUID is
        /// logged in its string form.
        /// </summary>
        private static string GetSequenceTypeText(Guid sequenceType)
        {
            string sequenceTypeText = sequenceType.ToString();
            if (sequenceType == CommandApiIDs.SequenceTypeGuids.RecordingWithTriggerSequence)
            {
                sequenceTypeText = "RecordingWithTriggerSequence";
            }
            else if (sequenceType == CommandApiIDs.SequenceTypeGuids.RecordingSequence)
            {
                sequenceTypeText = "RecordingSequence";
            }
            else if (sequenceType == CommandApiIDs.SequenceTypeGuids.MotionSequence)
            {
                sequenceTypeText = "MotionSequence";
            }
            else if (sequenceType == CommandApiIDs.SequenceTypeGuids.EdgeJobsInProcess)
            {
                sequenceTypeText = "EdgeJobsInProcess";
            }
            else if (sequenceType == CommandApiIDs.SequenceTypeGuids.EdgeJobsProcessed)
            {
                sequenceTypeText = "EdgeJobsProcessed";
            }

            return sequenceTypeText;
        }

        /// <summary>
        /// Reduces PTZ arguments to one direction for the relative-move audit. Pan-and-tilt wins
        /// over pan only, then tilt only, then zoom, and only the first matching Available branch
        /// is tested. So Pan 0.3 with Tilt 0 and both available returns None, and zoom is looked at
        /// only when neither pan nor tilt is available. Negative tilt means Up and positive means
        /// Down.
        /// </summary>
        internal static MoveDirection CreatePtzMoveLogInformation(PtzArgs ptzArgs)
        {
            if (ptzArgs.PanAvailable && ptzArgs.TiltAvailable)
            {
                if (ptzArgs.Pan < 0.0 && ptzArgs.Tilt < 0.0) return MoveDirection.LeftUp;
                if (ptzArgs.Pan > 0.0 && ptzArgs.Tilt < 0.0) return MoveDirection.RightUp;
                if (ptzArgs.Pan < 0.0 && ptzArgs.Tilt > 0.0) return MoveDirection.LeftDown;
                if (ptzArgs.Pan > 0.0 && ptzArgs.Tilt > 0.0) return MoveDirection.RightDown;
            }
            else if (ptzArgs.PanAvailable)
            {
                if (ptzArgs.Pan > 0.0) return MoveDirection.Right;
                if (ptzArgs.Pan < 0.0) return MoveDirection.Left;
            }
            else if (ptzArgs.TiltAvailable)
            {
                if (ptzArgs.Tilt > 0.0) return MoveDirection.Down;
                if (ptzArgs.Tilt < 0.0) return MoveDirection.Up;
            }
            else if (ptzArgs.ZoomAvailable)
            {
                if (ptzArgs.Zoom > 0.0) return MoveDirection.ZoomIn;
                if (ptzArgs.Zoom < 0.0) return MoveDirection.ZoomOut;
            }

            return MoveDirection.None;
        }

        #endregion

    }
}
