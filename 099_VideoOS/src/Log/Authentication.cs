namespace VideoOS.Log
{
    /// <summary>
    /// Defines possible values for the specific authentication mechanism to be used by the log writer service.
    /// </summary>
    public enum Authentication
    {
        /// <summary>
        /// Specifies that the request is sent anonymously.
        /// </summary>
        NoAuthentication = 0,

        /// <summary>
        /// Specifies that the username and password form is used to identify a user and authorize access.
        /// </summary>
        BasicAuthentication,

        /// <summary>
        /// Specifies that the NTLM (NT LAN Manager) challenge-handshake mechanism is used by the authenticating server.
        /// </summary>
        NTLMAuthentication
    }
}
