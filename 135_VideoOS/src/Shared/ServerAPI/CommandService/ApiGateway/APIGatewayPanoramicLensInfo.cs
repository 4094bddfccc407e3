using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    /// <inheritdoc />
    /// <summary>
    /// Contains various panoramic lens settings.
    /// </summary>
    public class APIGatewayPanoramicLensInfo : IPanoramicLensInfo
    {
        /// <summary>Get/set PanoramicLensEnabled</summary>
        public bool PanoramicLensEnabled { get; set; }

        /// <summary>Get/set PanoramicLensType</summary>
        public string PanoramicLensType { get; set; }

        /// <summary>Get/set CameraMount</summary>
        public string CameraMount { get; set; }

        /// <summary>Get/set ImmerVision settings</summary>
        public IImmerVisionInfo ImmerVision { get; set; }
    }
}
