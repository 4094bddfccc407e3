#region File summary...

// Integration Services query service fault error codes

#endregion File summary...

namespace VideoOS.Platform.Transact.Services.DataContracts
{
    /// <summary>
    /// Query service fault error codes.
    /// </summary>
    public static class QueryServiceFaultErrorCodes
    {
        /// <summary>
        /// Unclassified.
        /// </summary>
        public const int Unclassified = 0;

        /// <summary>
        /// Authentication is not valid.
        /// </summary>
        public const int InvalidAuthentication = 1;

        /// <summary>
        /// The session id is not valid.
        /// </summary>
        public const int InvalidSessionId = 2;

        /// <summary>
        /// Generic database exception.
        /// </summary>
        public const int GenericDatabaseException = 5;

        /// <summary>
        /// Unknown source.
        /// </summary>
        public const int UnknownSource = 6;

        /// <summary>
        /// Unlicensed source.
        /// </summary>
        public const int UnlicensedSource = 7;
    }
}
