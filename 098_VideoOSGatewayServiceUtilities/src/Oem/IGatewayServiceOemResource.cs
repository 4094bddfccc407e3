using VideoOS.Utilities.OemResource;

namespace VideoOS.GatewayService.Utilities.Oem
{
    public interface IGatewayServiceOemResource
    {
        /// <summary>
        /// Used as a registry path segment, so it must not be empty.
        /// </summary>
        string CompanyNameShort { get; }

        /// <summary>
        /// ApiGateway Service Display Name
        /// </summary>
        string ApiGatewayDisplayName { get; }

        /// <summary>
        /// ApiGateway Install directory
        /// </summary>
        string ApiGatewayInstallDir { get; }
    }
}
