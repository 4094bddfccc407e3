using System;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Platform.Primitives;

namespace VideoOS.Recorder.ObjectModel
{
    /// <summary>
    /// The speaker handler's side towards the device: frames of the holder of the reservation go to
    /// the driver's speaker.
    /// </summary>
    internal sealed partial class SpeakerHandler
    {
        /// <summary>
        /// True when the speaker can take frames: the device is started, its connection is up and
        /// its driver is a speaker.
        /// </summary>
        public bool EnsureConnected()
        {
            lock (_device.InternalDeviceSync)
            {
                return _device.IsStarted && !_device.IsConnectionBroken && _device.InternalDevice is ISpeaker;
            }
        }

        /// <summary>
        /// Sends the frame to the driver's speaker when the reservation is the one held.
        /// </summary>
        public SpeakResult SendFrame(Guid reservationId, IReadOnlyBuffer frame)
        {
            lock (_device)
            {
                if (_reservationId == Guid.Empty || _reservationId != reservationId)
                {
                    return SpeakResult.NoReservation;
                }
            }
            lock (_device.InternalDeviceSync)
            {
                return _device.InternalDevice is ISpeaker speaker && speaker.PutFrame(frame)
                    ? SpeakResult.Ok
                    : SpeakResult.DeviceRejected;
            }
        }
    }
}
