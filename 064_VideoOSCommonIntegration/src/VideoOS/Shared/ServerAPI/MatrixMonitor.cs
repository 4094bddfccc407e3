using System;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// MatrixMonitor - For more information see <see href="../../understanding_videoos_platform/drarivel_server_custom_device_properties.htm" />.
    /// </summary>
    public sealed class MatrixMonitor : ConfigurationItem
    {
        #region Private fields

        /// <summary>
        /// Holds the service data this wrapper reads from; nothing in this class changes it after
        /// construction.
        /// </summary>
        private VideoOS.WebService.Common.ServerCommandService.MatrixMonitorInfo _matrixMonitorInfo;

        #endregion

        #region Public properties

        /// <summary>
        /// Unique Id of the MatrixMonitor
        /// </summary>
        public Guid MatrixMonitorId
        {
            // This class does not override Equals, so two MatrixMonitor wrappers with the same id
            // compare by reference, not by this id.
            get { return _matrixMonitorInfo.MatrixMonitorId; }
        }

        /// <summary>
        /// Name of the matrix monitor
        /// </summary>
        public string Name
        {
            // Exposed as Name but read from DisplayName in the service data.
            get { return _matrixMonitorInfo.DisplayName; }
        }
        #endregion

        #region Internal constructor

        /// <summary>
        /// Only the configuration reaches the base class; the monitor info is kept here alone.
        /// </summary>
        internal MatrixMonitor(ServerConfiguration serverConfiguration, VideoOS.WebService.Common.ServerCommandService.MatrixMonitorInfo matrixMonitorInfo)
            :base(serverConfiguration)
        {
            _matrixMonitorInfo = matrixMonitorInfo;
        }
        #endregion
    }
}
