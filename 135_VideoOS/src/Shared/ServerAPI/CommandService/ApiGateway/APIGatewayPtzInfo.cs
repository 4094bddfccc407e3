using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    /// <inheritdoc />
    /// <summary>
    /// Contains various Ptz settings.
    /// </summary>
    public class APIGatewayPtzInfo : IPtzInfo
    {
        /// <summary>Get/set PtzEnabled</summary>
        public bool PtzEnabled { get; set; }

        /// <summary>Get/set EditPreset</summary>
        public bool EditPreset { get; set; }

        /// <summary>Get/set Presets</summary>
        public IPresetInfo[] Presets { get; set; }

        /// <summary>Get/set Capabilites</summary>
        public ICapabilityInfo[] Capabilities { get; set; }

        /// <summary>Get/set Center on position in view supported</summary>
        public bool IsCenterOnPositionInViewSupported { get; set; }

        /// <summary>Get/set Zoom to rectangle supported</summary>
        public bool IsPtzCenterAndZoomToRectangleSupported { get; set; }

        /// <summary>Get/set Home</summary>
        public bool IsPtzHomeSupported { get; set; }

        /// <summary>Get/set Diagonal</summary>
        public bool IsPtzDiagonalSupported { get; set; }
    }
}
