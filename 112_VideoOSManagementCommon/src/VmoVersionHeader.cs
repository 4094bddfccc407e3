namespace VideoOS.Management.Common
{
    /// <summary>
    /// Keys for well known headers send and recieved with each http/https request/response cycle
    /// </summary>
    public static class VmoVersionHeader
    {
        /// <summary>
        /// Changing this value breaks any peer that still sends or reads the old header name.
        /// </summary>
        public const string VERSION_HEADER = "VMO_Client_Version";
    }
}
