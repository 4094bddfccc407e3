namespace VideoOS.Shared.ServerAPI.Interface
{
    /// <summary>
    /// Result of verifying an API gateway url
    /// </summary>
    public enum VerifyApiGatewayUrlResult
    {
        /// <summary>
        /// The url was verified
        /// </summary>
        Success = 0,

        /// <summary>
        /// The url is not supported
        /// </summary>
        NotSupported = 1
    }
}
