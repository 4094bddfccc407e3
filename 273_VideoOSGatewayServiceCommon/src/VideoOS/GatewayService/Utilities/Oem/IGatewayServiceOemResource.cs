namespace VideoOS.GatewayService.Utilities.Oem
{
    /// <summary>
    /// Gateway OEM resources
    /// </summary>
    public interface IGatewayServiceOemResource
    {       
        /// <summary>
        /// Gets company name short
        /// </summary>
        string CompanyNameShort { get; }

        /// <summary>
        /// Gets the API Gateway display name
        /// </summary>
        string ApiGatewayDisplayName { get; }

        /// <summary>
        /// Gets Api Gateway install directory
        /// </summary>
        string ApiGatewayInstallDir { get; }
    }
}
