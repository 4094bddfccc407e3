namespace VideoOS.Server.Licensing
{
    /// <summary>
    /// Type of licensed integration.
    /// </summary>
    internal enum IntegrationType
    {
        /// <summary>
        /// Each member names the kind of integration that a license covers.
        /// </summary>
        Client,
        Administration,
        EventServer,
        Standalone,
        DeviceDriver
    }
}
