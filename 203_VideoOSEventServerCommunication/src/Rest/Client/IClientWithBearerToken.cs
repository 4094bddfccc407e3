namespace VideoOS.EventServer.Communication.Rest.Client
{
    using System;

    /// <summary>
    /// Rest-client with bearer token capabilities
    /// </summary>
    public interface IClientWithBearerToken
    {
        /// <summary>
        /// Bearer token to be used for authentication
        /// </summary>
        string BearerToken { get; set; }

        /// <summary>
        /// Bearer token provider
        /// </summary>
        Func<string> BearerTokenProvider { get; set; }
    }
}
