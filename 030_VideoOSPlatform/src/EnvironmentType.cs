namespace VideoOS.Platform
{
    /// <summary>
    /// The kind of environment the code is running in.
    /// </summary>
    public enum EnvironmentType
    {
        /// <summary>Running in the administration client.</summary>
        Administration,
        /// <summary>Running in the Smart Client.</summary>
        SmartClient,
        /// <summary>Running as a standalone application.</summary>
        Standalone,
        /// <summary>Running as a service.</summary>
        Service,
        /// <summary>Running in the management server.</summary>
        ManagementServer,
        /// <summary>Running in a Smart Wall.</summary>
        SmartWall,
        /// <summary>Running in the mobile server's client environment.</summary>
        MobileClient,
        /// <summary>Running in the event server (026 uses it).</summary>
        EventServer,
    }
}
