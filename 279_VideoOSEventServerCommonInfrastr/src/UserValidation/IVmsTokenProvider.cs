namespace VideoOS.EventServer.Common.Infrastructure.UserValidation
{
    using System.Threading.Tasks;
    using VideoOS.IdentityServer.Common.Handlers;

    /// <summary>
    /// Token provider interface for retrieval of VMS tokens.
    /// </summary>
    public interface IVmsTokenProvider
    {
        /// <summary>
        /// Starts background service that polls for new token
        /// </summary>
        Task Start();

        /// <summary>
        /// Stops an ongoing token retrieval
        /// </summary>
        void Stop();

        /// <summary>
        /// Returns the token cache if it's initialized
        /// </summary>
        ITokenCache TokenCache { get; }

        /// <summary>
        /// Returns the server logs token cache if it's initialized. Required for variants
        /// of event server that sends log files to management server (subscription endpoints,
        /// event management.)
        /// </summary>
        ITokenCache ServerLogsTokenCache { get; }
    }
}
