/*
 * Holds, immutably, the body of one GET response and whether the server's certificate validated
 * with no policy errors; HttpGet fills both from a single request.
 */
namespace VideoOS.IdentityServer.Common
{
    public sealed class HttpGetResult : IHttpGetResult
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="HttpGetResult"/> class.
        /// </summary>
        public HttpGetResult(string response, bool validCertificate)
        {
            Response = response;
            IsValidCertificate = validCertificate;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the response in string format.
        /// </summary>
        /// <value>The response.</value>
        public string Response { get; }

        /// <summary>
        /// Also false when the request used plain http, because no certificate check ran.
        /// </summary>
        public bool IsValidCertificate { get; }

        #endregion Public Properties
    }
}
