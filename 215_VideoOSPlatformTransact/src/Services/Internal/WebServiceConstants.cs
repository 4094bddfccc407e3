#region File summary...

// Contains constants used in the web service.

#endregion File summary...

namespace VideoOS.Platform.Transact.Services.Internal
{
    /// <summary>
    /// Constants, enumerations and error messages used in the web service.
    /// </summary>
    public static class WebServiceConstants
    {
        #region Public constants...

        /// <summary>
		/// Integration Services namespace.
		/// </summary>
		public const string Namespace = "http://videoos.net/2/TransactService";

        /// <summary>
        /// Query service SPN name.
        /// </summary>
        public const string QueryServiceSpnName = "TransactQueryService";

        /// <summary>
        /// Query service token SPN name.
        /// </summary>
        public const string QueryServiceTokenSpnName = "TransactTokenQueryService";

        #endregion Public constants...

        #region Internal constants...

        /// <summary>
        /// Query service path for the service using client credentials.
        /// </summary>
        public const string QueryServicePathCredentials = "Transact/QueryServiceCredentials";

        /// <summary>
        /// Query service path for the service using client token.
        /// </summary>
        public const string QueryServicePathToken = "Transact/QueryServiceToken";

        #endregion Internal constants...
    }
}
