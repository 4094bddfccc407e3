using System;

namespace VideoOS.Platform.SDK.StatusClient.StatusEventArgs
{
    /// <summary>
    /// Event arguments that describes the current state for camera devices associated with one recording server.
    /// </summary>
    public class CameraStateChangedEventArgs : MediaStreamDeviceStateChangedEventArgs
    {
        /// <summary>
        /// Only camera state carries motion; the other media stream devices do not.
        /// </summary>
        private readonly bool _motion;

        /// <inheritdoc />
        public CameraStateChangedEventArgs(DateTime time, Guid deviceId, bool enabled, bool started, bool isChange, bool error, bool errorNoConnection, bool errorNotLicensed, bool recording, bool dbMoveInProgress, bool errorOverflow, bool errorWritingGop, bool dbRepairInProgress, bool motion) : base(time, deviceId, enabled, started, isChange, error, errorNoConnection, errorNotLicensed, recording, dbMoveInProgress, errorOverflow, errorWritingGop, dbRepairInProgress)
        {
            _motion = motion;
        }

        /// <summary>
        /// Gets if there is motion on the camera.
        /// </summary>
        public bool Motion
        {
            get { return _motion; }
        }
    }
}
