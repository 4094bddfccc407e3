namespace VideoOS.Management.Server
{
    /// <summary>
    /// The kind of client a client profile applies to.
    /// </summary>
    public enum ClientProfileType
    {
        /// <summary>
        /// Explicit values. The client profile component filters its id queries and active-profile
        /// lookups by this type.
        /// </summary>
        SmartClientProfile = 0,
        ManagementClientProfile = 1,
    }
}
