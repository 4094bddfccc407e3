using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    /// <inheritdoc />
    /// <summary>
    /// Contains various Ipix settings.
    /// </summary>
    public class APIGatewayIpixInfo : IIpixInfo
    {
        /// <summary>Get/set IpixEnabled</summary>
        public bool IpixEnabled { get; set; }

        /// <summary>Get/set Hemisphere</summary>
        public IHemisphereInfo Hemisphere { get; set; }

        /// <summary>Get/set Home position</summary>
        public IPositionInfo Homeposition { get; set; }

        /// <summary>Get/set Flag indicating that device is ceiling/roof mounted </summary>
        public bool CeilingMounted { get; set; }
    }
}
