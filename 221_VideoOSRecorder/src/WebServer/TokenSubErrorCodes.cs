namespace VideoOS.Recorder.WebServer
{
    /// <summary>
    /// Token sub error codes
    /// </summary>
    internal static class TokenSubErrorCodes
    {
        /// <summary>
        /// No token was found in the request.
        /// </summary>
        public static readonly int NoToken = 1;

        /// <summary>
        /// The received token was not valid.
        /// </summary>
        public static readonly int TokenInvalid = 2;

        /// <summary>
        /// The received token has expired.
        /// </summary>
        public static readonly int TokenExpired = 3;

        /// <summary>
        /// Recording server was not able to retrieve public key from Authority controller.
        /// </summary>
        public static readonly int TokenUnavailable = 4;
    }
}
