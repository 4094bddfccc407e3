/*
 * Converts Status2 proxy status records into the event-args types raised to subscribers, one
 * static method per record kind. Each method reads the record's properties and passes them
 * straight into the matching constructor, with no checks or defaults. A null record therefore
 * throws on its first property read.
 */
using VideoOS.Platform.SDK.Proxy.Status2.Net;

namespace VideoOS.Platform.SDK.StatusClient.StatusEventArgs
{
    class EventArgsMapper
    {
        public static CameraStateChangedEventArgs MapToCameraStateEventArgs(CameraDeviceStatus cameraDeviceStatus)
        {
            // All constructor arguments after the id are positional bools in a fixed order.
            // Swapping two still compiles but silently reports one flag as another, so keep this
            // list aligned with the constructor signature.
            return new CameraStateChangedEventArgs(cameraDeviceStatus.Time, cameraDeviceStatus.DeviceId, cameraDeviceStatus.Enabled, cameraDeviceStatus.Started, cameraDeviceStatus.IsChange, cameraDeviceStatus.Error, cameraDeviceStatus.ErrorNoConnection, cameraDeviceStatus.ErrorNotLicensed, cameraDeviceStatus.Recording, cameraDeviceStatus.DbMoveInProgress, cameraDeviceStatus.ErrorOverflow, cameraDeviceStatus.ErrorWritingGop, cameraDeviceStatus.DbRepairInProgress, cameraDeviceStatus.Motion);
        }

        public static EventFiredEventArgs MapToEventFiredEventArgs(EventStatus eventStatus)
        {
            return new EventFiredEventArgs(eventStatus.Time, eventStatus.SourceId, eventStatus.EventId, eventStatus.Metadata);
        }

        public static IODeviceStateChangedEventArgs MapToIODeviceStateChangedEventArgs(IODeviceStatusBase ioDeviceStatus)
        {
            // The IO state reaches the event args only as the text from its ToString, via
            // MapIOState.
            return new IODeviceStateChangedEventArgs(ioDeviceStatus.Time, ioDeviceStatus.DeviceId, ioDeviceStatus.Enabled, ioDeviceStatus.Started, ioDeviceStatus.IsChange, ioDeviceStatus.Error, ioDeviceStatus.ErrorNoConnection, ioDeviceStatus.ErrorNotLicensed, MapIOState(ioDeviceStatus.State));
        }

        public static MediaStreamDeviceStateChangedEventArgs ToMediaStreamDeviceStateChangedEventArgs(MediaStreamDeviceStatusBase mediaStreamDeviceStatus)
        {
            return new MediaStreamDeviceStateChangedEventArgs(mediaStreamDeviceStatus.Time, mediaStreamDeviceStatus.DeviceId, mediaStreamDeviceStatus.Enabled, mediaStreamDeviceStatus.Started, mediaStreamDeviceStatus.IsChange, mediaStreamDeviceStatus.Error, mediaStreamDeviceStatus.ErrorNoConnection, mediaStreamDeviceStatus.ErrorNotLicensed, mediaStreamDeviceStatus.Recording, mediaStreamDeviceStatus.DbMoveInProgress, mediaStreamDeviceStatus.ErrorOverflow, mediaStreamDeviceStatus.ErrorWritingGop, mediaStreamDeviceStatus.DbRepairInProgress);
        }

        public static StatusApiEventArgs MapToStatusApiEventArgs(StatusBase configurationChangedStatus)
        {
            // Only Time is kept, so the resulting unique key is just the type name plus the time.
            // Configuration-change dedupe in the status client relies on that key.
            return new StatusApiEventArgs(configurationChangedStatus.Time);
        }

        private static string MapIOState(IOState state)
        {
            return state.ToString();
        }

        public static HardwareStateChangedEventArgs ToHardwareStateChangedEventArgs(HardwareStatus hardwareStatus)
        {
            // Hardware records carry HardwareId instead of DeviceId and have none of the
            // media-stream flags.
            return new HardwareStateChangedEventArgs(hardwareStatus.Time, hardwareStatus.HardwareId, hardwareStatus.Enabled,
                hardwareStatus.Started, hardwareStatus.IsChange, hardwareStatus.Error, hardwareStatus.ErrorNoConnection,
                hardwareStatus.ErrorNotLicensed);
        }
    }
}
