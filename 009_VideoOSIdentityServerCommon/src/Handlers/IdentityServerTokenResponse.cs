namespace VideoOS.IdentityServer.Common.Handlers
{
    /// <summary>
    /// The identity server token response.
    /// </summary>
    /// <seealso cref="VideoOS.IdentityServer.Common.TokenResponse" />
    public class IdentityServerTokenResponse : TokenResponse
    {
        /// <summary>
        /// Gets or sets a value indicating whether is error.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is error; otherwise, <c>false</c>.
        /// </value>
        public bool IsError { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is an http error.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is HTTP error; otherwise, <c>false</c>.
        /// </value>
        public bool IsHttpError { get; set; }

        /// <summary>
        /// Gets or sets the HTTP status code.
        /// </summary>
        /// <value>
        /// The HTTP status code.
        /// </value>
        public int HttpStatusCode { get; set; }

        /// <summary>
        /// Gets or sets the error.
        /// </summary>
        /// <value>
        /// The error.
        /// </value>
        public string Error { get; set; }

        /// <summary>
        /// Gets or sets the error description.
        /// </summary>
        /// <value>
        /// The error description.
        /// </value>
        public string ErrorDescription { get; set; }
    }
}
