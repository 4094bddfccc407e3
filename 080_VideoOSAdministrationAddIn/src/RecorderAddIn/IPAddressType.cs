namespace VideoOS.Administration.AddIn.RecorderAddIn
{
    /// <summary>
    /// The type of address the user entered.
    /// </summary>
    enum IPAddressType
    {
        /// <summary>
        /// IPv4. The IP address type will be IPv4.
        /// </summary>
        IPv4,
        /// <summary>
        /// IPv6. The IP address type will be IPv6.
        /// </summary>
        IPv6,
        /// <summary>
        /// URL or DNS name or some other text input.
        /// </summary>
        Other
    }
}
