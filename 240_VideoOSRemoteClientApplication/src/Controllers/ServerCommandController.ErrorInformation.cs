/*
 * Builds the objects that describe a failed server command: each gives the failure text to show, a
 * message id and whether that text states a specific reason, and each is an IErrorInformation.
 * Device-bound variants keep the server configuration and a device Guid and look up the device and
 * its name each time the text is read, so the text follows the configuration loaded at that
 * moment. The PTZ variant fixes its text when it is built and can replace it later when
 * UpdateError receives a sub-error code; some of those codes also go to a callback. The adapter at
 * the end forwards the UI-common controller interface's marked-data and restricted-media calls to
 * the wrapped controller unchanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Threading.Tasks;

using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.resources;
using VideoOS.RemoteClient.Application.Events;
using VideoOS.RemoteClient.Application.Internal;
using VideoOS.RemoteClient.Common;
using VideoOS.RemoteClient.Common.Util;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.Util;

namespace VideoOS.RemoteClient.Application.Controllers
{
    /// <summary>
    /// Class for handling request/responses (server commands) to server using different communication protocols and interfaces
    /// </summary>
    public partial class ServerCommandController : IServerCommandControllerInterface, IEdgeRetrievalServerCommunication, IViewServerCommunication, ISystemDashboardCommunication, IPtzSessionInfoCommunication
    {
        #region IDs for failure and erro messages

        /// <summary>
        /// Shared base for errors tied to one device. Subclasses only supply FailureText and may
        /// override HasReason and UpdateError; the device lookup and name fallback are done here.
        /// </summary>
        protected abstract class DeviceErrorInformation : IErrorInformation
        {
            /// <summary>
            /// May be null; both lookup properties then skip the configuration and fall back to
            /// what DeviceId alone gives.
            /// </summary>
            private IServerConfiguration _serverConfiguration;
            /// <summary>
            /// Set by each subclass constructor to a fixed string per error type; it is the first
            /// part of MessageId.
            /// </summary>
            private string _typeId;
            public abstract string FailureText { get; }
            /// <summary>
            /// Resolved on every read rather than cached, so a device that appears once the
            /// configuration finishes loading is found on a later read. Yields null when there is
            /// no configuration or DeviceId is Guid.Empty; otherwise it yields whatever GetDevice
            /// returns.
            /// </summary>
            protected Device Device
            {
                get
                {
                    Device device = null;
                    if (_serverConfiguration != null)
                    {
                        // Must protect against the server configuration being "partly" loaded which seems to happen periodically...
                        if (!DeviceId.Equals(Guid.Empty))
                        {
                            device = _serverConfiguration.GetDevice(DeviceId);
                        }
                    }
                    return device;
                }
            }

            /// <summary>
            /// Name used in the formatted failure texts, also resolved on every read.
            /// </summary>
            protected string DeviceName
            {
                get
                {
                    // Starts from the Guid's string form and keeps it unless a device with a
                    // non-empty name is found, so the texts always contain some identifier even
                    // when the configuration is missing or the device is unknown.
                    string deviceName = DeviceId.ToString();
                    if (_serverConfiguration != null)
                    {
                        if (!DeviceId.Equals(Guid.Empty))
                        {
                            Device device = _serverConfiguration.GetDevice(DeviceId);
                            if (device != null && !string.IsNullOrEmpty(device.Name))
                                deviceName = device.Name;
                        }
                    }

                    return deviceName;
                }
            }

            /// <summary>
            /// Only the constructor sets it; every lookup and MessageId depend on it.
            /// </summary>
            public Guid DeviceId { get; private set; }
            /// <summary>
            /// Built from the type id and the device, so two errors of the same type on one device
            /// share an id while the same error on another device gets a different one. For a type
            /// id T and device Guid g the id is "T+g", with g in its default hyphenated form.
            /// </summary>
            public string MessageId { get { return _typeId + "+" + DeviceId.ToString(); } }

            /// <summary>
            /// False unless a subclass overrides it; only the PTZ variant can report true.
            /// </summary>
            public virtual bool HasReason { get { return false; } }

            /// <summary>
            /// Stores the three values as given; nothing is resolved here, so the configuration may
            /// still be partly loaded at construction.
            /// </summary>
            protected DeviceErrorInformation(IServerConfiguration serverConfiguration, Guid deviceId, string typeId)
            {
                _serverConfiguration = serverConfiguration;
                DeviceId = deviceId;
                _typeId = typeId;
            }

            /// <summary>
            /// No-op by default. Error codes matter only to subclasses that override it.
            /// </summary>
            public virtual void UpdateError(int errorNumber, int subErrorNumber)
            {
            }
        }

        /// <summary>
        /// Failure for a matrix command on a device; the text is formatted on every read with the
        /// current device name.
        /// </summary>
        protected class MatrixErrorInformation : DeviceErrorInformation
        {
            public override string FailureText { get { return string.Format(CultureInfo.CurrentCulture, Strings.ErrorInformationMatrix, DeviceName); } }
            public MatrixErrorInformation(IServerConfiguration serverConfiguration, Guid deviceId) : base(serverConfiguration, deviceId, "5B7227FA-5673-4D86-B0FA-5C66F700C3E6")
            {
            }
        }
        /// <summary>
        /// Unlike the other device errors, its text is built once in the constructor and kept in a
        /// field, and UpdateError can overwrite it with a more specific reason.
        /// </summary>
        protected class PTZErrorInformation : DeviceErrorInformation
        {
            /// <summary>
            /// Selects the first text only; later sub-error codes from UpdateError can replace it.
            /// </summary>
            public enum PTZErrorInformationErrorTypeEnum
            {
                ServerError,
                NotSupported,
                NotAllowed
            }

            /// <summary>
            /// Only ever set to true, by the constructor or UpdateError; nothing resets it.
            /// </summary>
            bool _hasReason = false;
            /// <summary>
            /// Callback that receives the device id and a device-specific code for the sub-errors
            /// that report one in UpdateError.
            /// </summary>
            private Action<Guid, DeviceSpecificErrorEventArgs.DeviceSpecificErrorCodes> DeviceSpecificError;
            /// <summary>
            /// Holds the text FailureText returns. Because it is computed once, a device name
            /// resolved later does not change it unless UpdateError runs again.
            /// </summary>
            private string _failureText = "";
            public override string FailureText { get { return _failureText; } }
            public override bool HasReason { get { return _hasReason; } }

            public PTZErrorInformation(IServerConfiguration serverConfiguration, Guid deviceId, PTZErrorInformationErrorTypeEnum ptzErrorInformationErrorType,
                Action<Guid, DeviceSpecificErrorEventArgs.DeviceSpecificErrorCodes> deviceSpecificError)
                : base(serverConfiguration, deviceId, "E8BC7D15-5D8A-4039-B7C3-36E644EC83DD")
            {
                // Common prefix naming the device; the reason cases append a reason to it after a
                // space. For example, a prefix formatted as "A" and a reason text "B" give "A B".
                string failureText = string.Format(CultureInfo.CurrentCulture, Strings.ErrorInformationPTZCommon, DeviceName);
                // NotSupported and NotAllowed produce prefix plus reason and mark HasReason;
                // ServerError and any other value use a standalone server-error text with no
                // reason.
                switch (ptzErrorInformationErrorType)
                {
                    case PTZErrorInformationErrorTypeEnum.NotSupported:
                        _failureText = string.Format(CultureInfo.CurrentCulture, "{0} {1}", failureText, Strings.ErrorInformationPTZNotSupported);
                        _hasReason = true;
                        break;
                    case PTZErrorInformationErrorTypeEnum.NotAllowed:
                        _failureText = string.Format(CultureInfo.CurrentCulture, "{0} {1}", failureText, Strings.ErrorInformationPTZNotAllowed);
                        _hasReason = true;
                        break;
                    case PTZErrorInformationErrorTypeEnum.ServerError:
                    // The server-error text is formatted directly with the device name instead of
                    // the common prefix, and HasReason stays false.
                    default:
                        _failureText = string.Format(CultureInfo.CurrentCulture, Strings.ErrorInformationPTZServerError, DeviceName);
                        break;
                }
                // Stored after the text is built; the constructor itself never calls it.
                DeviceSpecificError = deviceSpecificError;
            }

            /// <summary>
            /// Only subErrorNumber is read; errorNumber is ignored. A sub-error code not listed
            /// below changes nothing, so the text from the constructor or from an earlier call
            /// stays in place. Each listed code rebuilds the prefix from the current device name,
            /// appends its reason and sets HasReason.
            /// </summary>
            public override void UpdateError(int errorNumber, int subErrorNumber)
            {
                string failureText = string.Format(CultureInfo.CurrentCulture, Strings.ErrorInformationPTZCommon, DeviceName);
                // Codes 1, 2, 10 and 11 change only the text; codes 20, 42, 43, 70, 71, 80, 90 and
                // 100 also call the callback with PtzToLowPriority. For example, sub-error 20
                // yields the prefix plus the priority-too-low text and one callback call with this
                // DeviceId.
                switch (subErrorNumber)
                {
                    case 1: // ST_1012_07_DeviceNotLoaded
                        _failureText = string.Format(CultureInfo.CurrentCulture, "{0} {1}", failureText, Strings.ErrorInformationPTZDeviceNotLoaded);
                        _hasReason = true;
                        break;
                    case 2: // ST_1012_07_CannotStartDevice
                        _failureText = string.Format(CultureInfo.CurrentCulture, "{0} {1}", failureText, Strings.ErrorInformationPTZDeviceNotStarted);
                        _hasReason = true;
                        break;
                    case 10: // ST_1012_07_Unsupported_Command
                        _failureText = string.Format(CultureInfo.CurrentCulture, "{0} {1}", failureText, Strings.ErrorInformationPTZNotSupported);
                        _hasReason = true;
                        break;
                    case 11: // ST_1012_07_PTZ_Preset_Not_Supported
                        _failureText = string.Format(CultureInfo.CurrentCulture, "{0} {1}", failureText, Strings.ErrorInformationPTZPresetNotSupported);
                        _hasReason = true;
                        break;
                    case 20: // ST_1012_07_User_PTZ_Priority_Too_Low
                        _failureText = string.Format(CultureInfo.CurrentCulture, "{0} {1}", failureText, Strings.ErrorInformationPTZPriorityTooLow);
                        // The callback runs synchronously before HasReason is set, so code it
                        // triggers still sees the old HasReason value.
                        DeviceSpecificError.Invoke(DeviceId, DeviceSpecificErrorEventArgs.DeviceSpecificErrorCodes.PtzToLowPriority);
                        _hasReason = true;
                        break;
                    case 42: // ST_2400_01_Release_Patrolling
                        _failureText = string.Format(CultureInfo.CurrentCulture, "{0} {1}", failureText, Strings.ErrorInformationPTZReleasePatrolling);
                        DeviceSpecificError.Invoke(DeviceId, DeviceSpecificErrorEventArgs.DeviceSpecificErrorCodes.PtzToLowPriority);
                        _hasReason = true;
                        break;
                    case 43: // ST_2400_01_Patrolling_Has_Higher_Priority
                        _failureText = string.Format(CultureInfo.CurrentCulture, "{0} {1}", failureText, Strings.ErrorInformationPatrollingSessionHasHigherPriority);
                        DeviceSpecificError.Invoke(DeviceId, DeviceSpecificErrorEventArgs.DeviceSpecificErrorCodes.PtzToLowPriority);
                        _hasReason = true;
                        break;
                    case 70: // ST_1010_8_PTZ_Session_Blocked_User 
                        _failureText = string.Format(CultureInfo.CurrentCulture, "{0} {1}", failureText, Strings.ErrorInformationPTZPriorityTooLowExclusive);
                        DeviceSpecificError.Invoke(DeviceId, DeviceSpecificErrorEventArgs.DeviceSpecificErrorCodes.PtzToLowPriority);
                        _hasReason = true;
                        break;
                    // Same callback code as the other priority-related cases; only the appended
                    // reason text differs.
                    case 71: // ST_C002_5_PTZ_Pause_When_Exclusive
                        _failureText = string.Format(CultureInfo.CurrentCulture, "{0} {1}", failureText, Strings.ErrorInformationPTZPauseWhenExclusive);
                        DeviceSpecificError.Invoke(DeviceId, DeviceSpecificErrorEventArgs.DeviceSpecificErrorCodes.PtzToLowPriority);
                        _hasReason = true;
                        break;
                    case 80: // ST_1010_7_PTZ_Priority_Too_Low_Exclusive
                        _failureText = string.Format(CultureInfo.CurrentCulture, "{0} {1}", failureText, Strings.ErrorInformationPTZPriorityTooLowExclusive);
                        DeviceSpecificError.Invoke(DeviceId, DeviceSpecificErrorEventArgs.DeviceSpecificErrorCodes.PtzToLowPriority);
                        _hasReason = true;
                        break;
                    case 90: // ST_1010_9_PTZ_Release_Other_User
                        _failureText = string.Format(CultureInfo.CurrentCulture, "{0} {1}", failureText, Strings.ErrorInformationPTZReleaseOtherUser);
                        DeviceSpecificError.Invoke(DeviceId, DeviceSpecificErrorEventArgs.DeviceSpecificErrorCodes.PtzToLowPriority);
                        _hasReason = true;
                        break;
                    case 100: // ST_1012_28_PTZ_Not_Licensed
                        _failureText = string.Format(CultureInfo.CurrentCulture, "{0} {1}", failureText, Strings.ErrorInformationPTZNotLicensed);
                        DeviceSpecificError.Invoke(DeviceId, DeviceSpecificErrorEventArgs.DeviceSpecificErrorCodes.PtzToLowPriority);
                        _hasReason = true;
                        break;
                }
            }
        }
        /// <summary>
        /// Failure to start recording. The text is chosen on every read from the stored error type
        /// and the kind of device currently resolved.
        /// </summary>
        protected class StartRecordingErrorInformation : DeviceErrorInformation
        {
            public enum StartRecordingErrorInformationErrorTypeEnum
            {
                ServerError,
                NotAllowed
            }

            /// <summary>
            /// Set once in the constructor; it decides between the permission text and the
            /// server-error text.
            /// </summary>
            StartRecordingErrorInformationErrorTypeEnum _startRecordingErrorInformationErrorType;

            /// <summary>
            /// NotAllowed gives a microphone, speaker or camera text depending on the resolved
            /// device type; any other value gives the server-error text.
            /// </summary>
            public override string FailureText
            {
                get
                {
                    switch (_startRecordingErrorInformationErrorType)
                    {
                        case StartRecordingErrorInformationErrorTypeEnum.NotAllowed:
                            // The device is resolved once into a local, so both type checks see
                            // the same lookup.
                            Device device = Device;
                            if (device is Microphone)
                                return string.Format(CultureInfo.CurrentCulture, Strings.ErrorInformationStartRecordingMicrophoneNotAllowed, DeviceName);
                            if (device is Speaker)
                                return string.Format(CultureInfo.CurrentCulture, Strings.ErrorInformationStartRecordingSpeakerNotAllowed, DeviceName);
                            // Also reached when the device cannot be resolved (null), so an
                            // unknown device gets the camera text.
                            return string.Format(CultureInfo.CurrentCulture, Strings.ErrorInformationStartRecordingCameraNotAllowed, DeviceName);
                        // Covers ServerError and any other value of the enum.
                        default:
                            return string.Format(CultureInfo.CurrentCulture, Strings.ErrorInformationStartRecordingServerError, DeviceName);
                    }
                }
            }

            /// <summary>
            /// The device Guid is passed to the base as DeviceId; despite the parameter name it may
            /// identify a microphone or speaker, which the text selection checks for.
            /// </summary>
            public StartRecordingErrorInformation(IServerConfiguration serverConfiguration, Guid cameraId, StartRecordingErrorInformationErrorTypeEnum startRecordingErrorInformationErrorType)
                : base(serverConfiguration, cameraId, "F594FFEA-0DE9-422D-B0BC-B8E6A885E79C")
            {
                _startRecordingErrorInformationErrorType = startRecordingErrorInformationErrorType;
            }
        }
        /// <summary>
        /// Not tied to a device: fixed text, a fixed MessageId, no reason, and UpdateError does
        /// nothing.
        /// </summary>
        protected class RestrictedMediaErrorInformation : IErrorInformation
        {
            protected string _typeId = "75790F43-1948-450B-8585-9F4CA8AC1BAC";
            public bool HasReason { get { return false; } }
            public string FailureText { get { return "Error while performing restricted video operation"; } }
            public string MessageId { get { return _typeId; } }
            public void UpdateError(int errorNumber, int subErrorNumber)
            {
            }
        }

        /// <summary>
        /// Bookmark failure with localized fixed text and a fixed id; the id does not vary by
        /// device, so repeated failures share one MessageId.
        /// </summary>
        protected class BookmarkErrorInformation : IErrorInformation
        {
            protected string _typeId = "C42E9CCF-473D-455C-993D-0CA1C106ACEC";
            public string FailureText { get { return Strings.ErrorInformationBookmark; } }
            public string MessageId { get { return _typeId; } }
            public bool HasReason { get { return false; } }
            public void UpdateError(int errorNumber, int subErrorNumber)
            {
            }
        }
        /// <summary>
        /// Preset failure; fixed text and id, no reason, error codes ignored.
        /// </summary>
        protected class PresetsErrorInformation : IErrorInformation
        {
            public string FailureText { get { return Strings.ErrorInformationPresets; } }
            public string MessageId { get { return "47D30868-5440-4E84-BCC4-DF5AE18AC48A"; } }
            public bool HasReason { get { return false; } }
            public void UpdateError(int errorNumber, int subErrorNumber)
            {
            }
        }
        /// <summary>
        /// Patrolling-profile failure; fixed text and id, no reason, error codes ignored.
        /// </summary>
        protected class PatrollingProfileErrorInformation : IErrorInformation
        {
            public string FailureText { get { return Strings.ErrorInformationPatrollingProfile; } }
            public string MessageId { get { return "AE711FB6-71C7-47AC-A0CF-F35A42102D32"; } }
            public bool HasReason { get { return false; } }
            public void UpdateError(int errorNumber, int subErrorNumber)
            {
            }
        }
        /// <summary>
        /// The text is formatted on each read from the same resource and name as
        /// SmartWallErrorInformation, but it has its own MessageId, so the two are told apart by id
        /// only.
        /// </summary>
        protected class VmoErrorInformation : IErrorInformation
        {
            public string FailureText => string.Format(CultureInfo.CurrentCulture, Strings.ErrorInformationSmartWall, OemResourceController.Instance.SmartWallName);
            public string MessageId { get { return "602F8BFD-090F-4C97-9C53-896E2BD9F9FB"; } }
            public bool HasReason { get { return false; } }
            public void UpdateError(int errorNumber, int subErrorNumber)
            {
            }
        }
        /// <summary>
        /// Configuration failure; fixed text and id, no reason, error codes ignored.
        /// </summary>
        protected class ConfigurationErrorInformation : IErrorInformation
        {
            public string FailureText { get { return Strings.ErrorInformationConfiguration; } }
            public string MessageId { get { return "CE43179F-3713-410E-95C1-C23E99147E01"; } }
            public bool HasReason { get { return false; } }
            public void UpdateError(int errorNumber, int subErrorNumber)
            {
            }
        }
        /// <summary>
        /// Device-update failure; fixed id not combined with any device Guid.
        /// </summary>
        protected class UpdateDeviceErrorInformation : IErrorInformation
        {
            public string FailureText { get { return Strings.ErrorInformationUpdateDevice; } }
            public string MessageId { get { return "D4026E42-74AA-435C-85D3-E98F6E9C0E39"; } }
            public bool HasReason { get { return false; } }
            public void UpdateError(int errorNumber, int subErrorNumber)
            {
            }
        }
        /// <summary>
        /// View-data failure; fixed text and id, no reason, error codes ignored.
        /// </summary>
        protected class ViewdataErrorInformation : IErrorInformation
        {
            public string FailureText { get { return Strings.ErrorInformationViewdata; } }
            public string MessageId { get { return "9698D392-3A84-49F3-9E64-B600071E1EE7"; } }
            public bool HasReason { get { return false; } }
            public void UpdateError(int errorNumber, int subErrorNumber)
            {
            }
        }
        /// <summary>
        /// System-monitor failure; fixed text and id, no reason, error codes ignored.
        /// </summary>
        protected class SystemMonitorErrorInformation : IErrorInformation
        {
            public string FailureText { get { return Strings.ErrorInformationSystemMonitor; } }
            public string MessageId { get { return "B3CD0759-B1C6-4D4C-994C-F23E56ADF187"; } }
            public bool HasReason { get { return false; } }
            public void UpdateError(int errorNumber, int subErrorNumber)
            {
            }
        }

        /// <summary>
        /// Text depends on the name returned by OemResourceController.Instance.SmartWallName when
        /// FailureText is read, not when the object is created.
        /// </summary>
        protected class SmartWallErrorInformation : IErrorInformation
        {
            public string FailureText => string.Format(CultureInfo.CurrentCulture, Strings.ErrorInformationSmartWall, OemResourceController.Instance.SmartWallName);
            public string MessageId { get { return "B02ACF60-B030-4127-91C9-93CC8C920BC0"; } }
            public bool HasReason { get { return false; } }
            public void UpdateError(int errorNumber, int subErrorNumber)
            {
            }
        }

        /// <summary>
        /// Failure to start a sequence; the text is picked on every read from the error type and
        /// the current device type, like the start-recording error.
        /// </summary>
        protected class SequenceErrorInformation : DeviceErrorInformation
        {
            public enum SequenceErrorInformationErrorTypeEnum
            {
                ServerError,
                DeviceNotAllowed
            }

            SequenceErrorInformationErrorTypeEnum _sequenceErrorInformationErrorTypeEnum;

            public override string FailureText
            {
                get
                {
                    // DeviceNotAllowed selects a microphone, speaker or camera text; ServerError
                    // and any other value give the server-error text.
                    switch (_sequenceErrorInformationErrorTypeEnum)
                    {
                        case SequenceErrorInformationErrorTypeEnum.DeviceNotAllowed:
                            // Both type checks read Device, and each read does its own
                            // configuration lookup; when neither matches, including when the
                            // device is not found, the camera text is returned.
                            if (Device is Microphone)
                                return string.Format(CultureInfo.CurrentCulture, Strings.ErrorInformationSequenceMicrophoneNotAllowed, DeviceName);
                            if (Device is Speaker)
                                return string.Format(CultureInfo.CurrentCulture, Strings.ErrorInformationSequenceSpeakerNotAllowed, DeviceName);
                            return string.Format(CultureInfo.CurrentCulture, Strings.ErrorInformationSequenceCameraNotAllowed, DeviceName);
                        default:
                            return string.Format(CultureInfo.CurrentCulture, Strings.ErrorInformationSequenceServerError, DeviceName);
                    }
                }
            }
            /// <summary>
            /// Passes the device Guid to the base as DeviceId and stores the error type used by
            /// FailureText.
            /// </summary>
            public SequenceErrorInformation(IServerConfiguration serverConfiguration, Guid cameraId, SequenceErrorInformationErrorTypeEnum sequenceErrorInformationErrorTypeEnum)
                : base(serverConfiguration, cameraId, "E6D14B35-94D9-45E0-8238-A20B648BEF20")
            {
                _sequenceErrorInformationErrorTypeEnum = sequenceErrorInformationErrorTypeEnum;
            }
        }
        /// <summary>
        /// JPEG failure; fixed text and id, no reason, error codes ignored.
        /// </summary>
        protected class JpegErrorInformation : IErrorInformation
        {
            public string FailureText { get { return Strings.ErrorInformationJpeg; } }
            public string MessageId { get { return "22FB1E40-69C0-40E0-B633-49A264C68E22"; } }
            public bool HasReason { get { return false; } }
            public void UpdateError(int errorNumber, int subErrorNumber)
            {
            }
        }
        /// <summary>
        /// Smart-search failure; fixed text and id, no reason, error codes ignored.
        /// </summary>
        protected class SmartSearchErrorInformation : IErrorInformation
        {
            public string FailureText { get { return Strings.ErrorInformationSmartSearch; } }
            public string MessageId { get { return "7A93CB5C-37D4-425F-BAE2-A14B221DE403"; } }
            public bool HasReason { get { return false; } }
            public void UpdateError(int errorNumber, int subErrorNumber)
            {
            }
        }
        /// <summary>
        /// Timeline failure; fixed text and id, no reason, error codes ignored.
        /// </summary>
        protected class TimelineErrorInformation : IErrorInformation
        {
            public string FailureText { get { return Strings.ErrorInformationTimeline; } }
            public string MessageId { get { return "26AEA353-6A54-4206-9E15-0B45DA4CA431"; } }
            public bool HasReason { get { return false; } }
            public void UpdateError(int errorNumber, int subErrorNumber)
            {
            }
        }
        /// <summary>
        /// Multicast failure; fixed text and id, no reason, error codes ignored.
        /// </summary>
        protected class MulticastErrorInformation : IErrorInformation
        {
            public string FailureText { get { return Strings.ErrorInformationMulticast; } }
            public string MessageId { get { return "02A07660-B9FC-4DCB-8594-3C043E3A64CC"; } }
            public bool HasReason { get { return false; } }
            public void UpdateError(int errorNumber, int subErrorNumber)
            {
            }
        }

        /// <summary>
        /// Failure to get edge retrieval data; fixed text and id, error codes ignored.
        /// </summary>
        protected class GetEdgeRetrievalErrorInformation : IErrorInformation
        {
            public string FailureText { get { return Strings.ErrorInformationGetEdgeRetrieval; } }
            public string MessageId { get { return "C45345B0-A6E1-46C0-A49D-1411BDB44C85"; } }
            public bool HasReason { get { return false; } }
            public void UpdateError(int errorNumber, int subErrorNumber)
            {
            }
        }

        /// <summary>
        /// Failure to create an edge retrieval; fixed text and id, error codes ignored.
        /// </summary>
        protected class CreateEdgeRetrievalErrorInformation : IErrorInformation
        {
            public string FailureText { get { return Strings.ErrorInformationCreateEdgeRetrieval; } }
            public string MessageId { get { return "F37E566F-E879-40F4-8A48-D9B5DA7F8060"; } }
            public bool HasReason { get { return false; } }
            public void UpdateError(int errorNumber, int subErrorNumber)
            {
            }
        }

        /// <summary>
        /// Failure to update an edge retrieval; its text resource is separate from the create
        /// variant's.
        /// </summary>
        protected class UpdateEdgeRetrievalErrorInformation : IErrorInformation
        {
            public string FailureText { get { return Strings.ErrorInformationUpdateEdgeRetrieval; } }
            public string MessageId { get { return "F37E566F-E879-40F4-8A48-D9B5DA7F8060"; } }
            public bool HasReason { get { return false; } }
            public void UpdateError(int errorNumber, int subErrorNumber)
            {
            }
        }

        #endregion
        internal partial class ServerCommandControllerAdapter : VideoOS.UI.Common.Controllers.IServerCommandController
        {
            /// <summary>
            /// Every adapter member forwards to this instance, which is set once in the
            /// constructor.
            /// </summary>
            private readonly ServerCommandController _wrappedController;

            /// <summary>
            /// Keeps the reference as given; the adapter holds no other state.
            /// </summary>
            public ServerCommandControllerAdapter(ServerCommandController wrappedController)
            {
                _wrappedController = wrappedController;
            }

            /// <summary>
            /// Explicit interface implementation, reachable only through a reference typed as the
            /// UI-common interface. It passes all sixteen arguments in the same order and returns
            /// the wrapped controller's task without awaiting it, so results and faults arrive
            /// through that task and an exception thrown before the task is created reaches the
            /// caller directly.
            /// </summary>
            Task<IEnumerable<MarkedData>> VideoOS.UI.Common.Controllers.IServerCommandController.MarkedDataSearchAsync(Guid serverId, IEnumerable<Guid> deviceIds, string searchText, 
                IEnumerable<string> users,
                DateTime createdFromTime, DateTime createdToTime, DateTime markedDataFromTime, DateTime markedDataToTime, DateTime tagTimeFromTime, DateTime tagTimeToTime,
                DateTime retentionExpireFrom, DateTime retentionExpireTo,
                int pageIndex, int pageSize, 
                SortOrderOption sortOrder, bool sortAscending)
            {
                return _wrappedController.MarkedDataSearchAsync(serverId, deviceIds, searchText, users, createdFromTime, createdToTime, markedDataFromTime, 
                                                                markedDataToTime, tagTimeFromTime, tagTimeToTime, retentionExpireFrom, retentionExpireTo, pageIndex, pageSize, sortOrder, sortAscending);
            }
            /// <summary>
            /// Forwards the single-item lookup unchanged and returns the wrapped task as is.
            /// </summary>
            Task<MarkedData> VideoOS.UI.Common.Controllers.IServerCommandController.MarkedDataGetAsync(Guid serverId, Guid markedDataId)
            {
                return _wrappedController.MarkedDataGetAsync(serverId, markedDataId);
            }
            /// <summary>
            /// Forwards the ids for deletion; the per-item results array comes straight from the
            /// wrapped controller.
            /// </summary>
            Task<MarkedDataResult[]> VideoOS.UI.Common.Controllers.IServerCommandController.MarkedDataDeleteAsync(Guid serverId, IEnumerable<Guid> markedDataIds)
            {
                return _wrappedController.MarkedDataDeleteAsync(serverId, markedDataIds);
            }
            /// <summary>
            /// Same argument list and order as the create call below; the wrapped controller alone
            /// decides the update behavior.
            /// </summary>
            Task<MarkedDataResult> VideoOS.UI.Common.Controllers.IServerCommandController.MarkedDataUpdateAsync(Guid serverId, Guid markedDataId, IEnumerable<Guid> deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption)
            {
                return _wrappedController.MarkedDataUpdateAsync(serverId, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, retentionOption);
            }
            /// <summary>
            /// Forwards the caller-supplied marked-data id and all fields unchanged.
            /// </summary>
            Task<MarkedDataResult> VideoOS.UI.Common.Controllers.IServerCommandController.MarkedDataCreateAsync(Guid serverId, Guid markedDataId, IEnumerable<Guid> deviceIds, DateTime timeStart, DateTime timeTag, DateTime timeEnd, string reference, string header, string description, int markedDataType, bool useRetention, DateTime retentionExpire, RetentionOption retentionOption)
            {
                return _wrappedController.MarkedDataCreateAsync(serverId, markedDataId, deviceIds, timeStart, timeTag, timeEnd, reference, header, description, markedDataType, useRetention, retentionExpire, retentionOption);
            }
            /// <summary>
            /// Forwards the device ids and the live flag used to get a new reference.
            /// </summary>
            Task<MarkedDataReference> VideoOS.UI.Common.Controllers.IServerCommandController.MarkedDataGetNewReferenceAsync(Guid serverId, IEnumerable<Guid> deviceIds, bool live)
            {
                return _wrappedController.MarkedDataGetNewReferenceAsync(serverId, deviceIds, live);
            }

            /// <summary>
            /// Restricted-media calls are forwarded in the same way as the marked-data calls: same
            /// arguments, same order, task returned without awaiting.
            /// </summary>
            Task<RestrictedMediaResult> VideoOS.UI.Common.Controllers.IServerCommandController.RestrictedMediaCreateAsync(Guid serverId, Guid restrictedMediaID, IEnumerable<Guid> deviceIds, string header, string description, DateTime timeStart, DateTime timeEnd)
            {
                return _wrappedController.RestrictedMediaCreateAsync(serverId, restrictedMediaID, deviceIds, header, description, timeStart, timeEnd);
            }

            /// <summary>
            /// Forwards the query for all restricted media on the given server.
            /// </summary>
            Task<ReadOnlyCollection<RestrictedMedia>> VideoOS.UI.Common.Controllers.IServerCommandController.RestrictedMediaQueryAllAsync(Guid serverId)
            {
                return _wrappedController.RestrictedMediaQueryAllAsync(serverId);
            }

            /// <summary>
            /// Added and removed devices are passed as two separate sequences, in that order.
            /// </summary>
            Task<RestrictedMediaResult> VideoOS.UI.Common.Controllers.IServerCommandController.RestrictedMediaUpdateAsync(Guid serverId, Guid restrictedMediaId, IEnumerable<Guid> devicesToAdd, IEnumerable<Guid> devicesToRemove, string header, string description, DateTime timeStart, DateTime timeEnd)
            {
                return _wrappedController.RestrictedMediaUpdateAsync(serverId, restrictedMediaId, devicesToAdd, devicesToRemove, header, description, timeStart, timeEnd);
            }

            /// <summary>
            /// Forwards deletion of one restricted-media entry by id.
            /// </summary>
            Task<RestrictedMediaResult> VideoOS.UI.Common.Controllers.IServerCommandController.RestrictedMediaDeleteAsync(Guid serverId, Guid restrictedMediaId)
            {
                return _wrappedController.RestrictedMediaDeleteAsync(serverId, restrictedMediaId);
            }

            /// <summary>
            /// Forwards the devices and start time for entering restricted live mode; the result
            /// comes from the wrapped controller.
            /// </summary>
            Task<RestrictedMediaLiveResult> VideoOS.UI.Common.Controllers.IServerCommandController.RestrictedMediaLiveModeEnterAsync(Guid serverId, IEnumerable<Guid> devices, DateTime timeStart)
            {
                return _wrappedController.RestrictedMediaLiveModeEnterAsync(serverId, devices, timeStart);
            }
        }
    }
}
