using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Referenece point for pan/tilt/zoom devices (PTZ)
    /// </summary>
    public sealed class Position : ConfigurationItem
    {
        /// <summary>
        /// Holds the descriptor whose pan, tilt and zoom values are passed through unchanged, with
        /// no scaling or range check here.
        /// </summary>
        IPositionInfo _positionInfo;

        /// <summary>
        /// Pan value of position
        /// </summary>
        public double Pan => _positionInfo.Pan;

        /// <summary>
        /// Tilt value of position
        /// </summary>
        public double Tilt => _positionInfo.Tilt;

        /// <summary>
        /// Zoom value of position
        /// </summary>
        public double Zoom => _positionInfo.Zoom;

        /// <summary>
        /// Built by Preset on each Position read, sharing the preset's server configuration.
        /// </summary>
        internal Position(IServerConfiguration serverConfiguration, IPositionInfo positionInfo) : base(serverConfiguration)
        {
            _positionInfo = positionInfo;
        }
    }
}
