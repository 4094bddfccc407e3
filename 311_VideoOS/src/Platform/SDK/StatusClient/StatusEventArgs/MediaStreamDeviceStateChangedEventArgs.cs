using System;

namespace VideoOS.Platform.SDK.StatusClient.StatusEventArgs
{
    /// <summary>
    /// Event arguments that describes the current state for media stream devices associated with one recording server.
    /// </summary>
    public class MediaStreamDeviceStateChangedEventArgs : DeviceStateChangedEventArgs
    {
        /// <summary>
        /// Adds recording and storage state to the common device flags. Cameras, microphones,
        /// speakers and metadata devices all share this class.
        /// </summary>
        private readonly bool _recording;
        private readonly bool _dbMoveInProgress;
        private readonly bool _errorOverflow;
        private readonly bool _errorWritingGop;
        private readonly bool _dbRepairInProgress;

        /// <inheritdoc />
        public MediaStreamDeviceStateChangedEventArgs(DateTime time, Guid deviceId, bool enabled, bool started, bool isChange, bool error, bool errorNoConnection, bool errorNotLicensed, bool recording, bool dbMoveInProgress, bool errorOverflow, bool errorWritingGop, bool dbRepairInProgress) : base(time, deviceId, enabled, started, isChange, error, errorNoConnection, errorNotLicensed)
        {
            // Each flag is stored independently, so more than one database or error state can be
            // set at the same time.
            _recording = recording;
            _dbMoveInProgress = dbMoveInProgress;
            _errorOverflow = errorOverflow;
            _errorWritingGop = errorWritingGop;
            _dbRepairInProgress = dbRepairInProgress;
        }

        /// <summary>
        /// Gets if device is in recording mode triggered by metionprofile/ruleengine.
        /// </summary>
        public bool Recording
        {
            get { return _recording; }
        }
        /// <summary>
        /// Gets if the device is in the DbMove mode.
        /// </summary>
        public bool DbMoveInProgress
        {
            get { return _dbMoveInProgress; }
        }
        /// <summary>
        /// Gets error overflow - storage to slow.
        /// </summary>
        public bool ErrorOverflow
        {
            get { return _errorOverflow; }
        }
        /// <summary>
        /// Gets error writing gop.
        /// </summary>
        public bool ErrorWritingGop
        {
            get { return _errorWritingGop; }
        }
        /// <summary>
        /// Gets if the device is in the DbRepair mode.
        /// </summary>
        public bool DbRepairInProgress
        {
            get { return _dbRepairInProgress; }
        }
    }
}
