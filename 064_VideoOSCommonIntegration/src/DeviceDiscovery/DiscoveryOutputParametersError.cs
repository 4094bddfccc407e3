namespace VideoOS.Common.Integration.DeviceDiscovery
{
    /// <summary>
    /// The errors that a driver's discovery reports in its output parameters. Unknown is the
    /// default, so an error text that matches none of the known ones reads as Unknown.
    /// </summary>
    public enum DiscoveryOutputParametersError
    {
        Unknown = 0,
        NoUser,
        NoDefaultPassword,
        ResultTooLong,
        GetInfo2NotSupported,
        HttpsPortInParameterNotSupported,
        AuthenticationFailed,
        SecureNotSupported,
        TooManyAttempts,
        PortMessedUp
    }
}
