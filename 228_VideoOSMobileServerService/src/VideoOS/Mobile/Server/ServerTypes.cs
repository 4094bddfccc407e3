namespace VideoOS.Mobile.Server
{
    /// <summary>
    /// Types of MeltaLioCOMPLETE Servers
    /// </summary>
    internal enum ServerTypes
    {
        /// <summary>
        /// Enterprise Server
        /// </summary>
        ENTERPRISE,
        /// <summary>
        /// Corporate Server
        /// </summary>
        CORPORATE,
        /// <summary>
        /// Unknown Server
        /// </summary>
        UNKNOWN
    }
}
