namespace VideoOS.Event.Server.WebService.InterCommunication.Client
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Security.Principal;
    using Microsoft.Extensions.Logging;
    using VideoOS.Common.CommandApi;
    using VideoOS.EventServer.Maps.Infrastructure.InterCommunication;
    using VideoOS.RemoteClient.Common.Login;
    using VideoOS.Shared.ServerAPI;

    /// <summary>
    /// The XpcoTokenRetriever is responsible for obtaining a token from the provided management server address.
    /// Neither the address scheme nor port matter, only the host name. The management server service will be well known and always
    /// reside port (80 or 443)
    /// </summary>
    public class XpcoTokenRetriever : IXpcoTokenRetriever
    {
        private readonly CommandService _commandService;

        /// <summary>
        /// Gets a Management Server Tokens
        /// </summary>
        /// <param name="uri">Network address to a management server</param>
        /// <param name="logger">An ILogger</param>
        /// <exception cref="ArgumentNullException"><paramref name="uri"/> is <see langword="null" /></exception>
        /// <exception cref="ArgumentNullException"><paramref name="logger"/> is <see langword="null" /></exception>
        public XpcoTokenRetriever(Uri uri, ILogger logger)
        {
            // Both arguments are checked before the try block, so these exceptions reach the
            // caller rather than being logged.
            if (uri == null)
                throw new ArgumentNullException(nameof(uri));
            if (logger == null)
                throw new ArgumentNullException(nameof(logger));

            // Connection or login failures are logged, not thrown. The instance then stays usable,
            // and GetToken returns null.
            try
            {
                var host = uri.Host;
                var port = uri.Scheme == Uri.UriSchemeHttps ? 80 : uri.Port; // port is only applicable for http connections

                // Logs in with the service process's own Windows credentials, which is why the
                // warning names the current identity.
                var address = new UriBuilder(Uri.UriSchemeHttp, host, port).Uri;
                _commandService = new CommandService(false, new ClientCredentials(AuthenticationType.Windows, CredentialCache.DefaultNetworkCredentials), null)
                {
                    ServerUrl = new Uri(address, "ManagementServer/ServerCommandService.svc"),
                    ServerAddress = address
                };
                // A fresh Guid is passed on every login attempt.
                _commandService.Login(Guid.NewGuid());
            }
            catch (Exception e)
            {
                logger.LogWarning(
                    "Unable to log in to management server {Uri} as {Account}. Error: {Error}",
                    uri,
                    WindowsIdentity.GetCurrent()?.Name,
                    e.Message);

                //clean up
                _commandService?.Dispose();
                // Clearing the field makes GetToken return null and Close do nothing on a
                // retriever whose login failed.
                _commandService = null;
            }
        }

        /// <summary>
        /// Closes the connection to the management server.
        /// </summary>
        public void Close()
        {
            _commandService?.Dispose();
        }

        /// <summary>
        /// Gets the Command Service Token.
        /// </summary>
        /// <returns>A token, or null if one cannot be generated</returns>
        public string GetToken() => _commandService?.LoginToken;
    }

    /// <summary>
    /// The XpcoTokenRetrieverFactory is responsible for obtaining a token from one of the provided management server addresses.
    /// </summary>
    public class XpcoTokenRetrieverFactory : IXpcoTokenRetrieverFactory
    {
        private readonly ILogger _logger;

        /// <summary>
        /// Gets a Management Server Tokens
        /// </summary>
        /// <param name="logger">An ILogger</param>
        public XpcoTokenRetrieverFactory(ILogger logger)
        {
            // Every retriever created here logs to this one logger.
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// Gets an <see cref="IXpcoTokenRetriever"/> for the first management server address available.
        /// The addresses will be tried in the provided order.
        /// Null or empty list of addresses are acceptable, but will produce a warning.
        /// </summary>
        /// <param name="addresses">Management Server Addresses</param>
        /// <returns>A <see cref="XpcoTokenRetriever"/>, or <see langword="null" /> if no token can be received from any management server address</returns>
        public IXpcoTokenRetriever Create(IEnumerable<Uri> addresses)
        {
            // A null sequence is treated as empty. It is materialized once so the final warning
            // can list the addresses that were tried.
            var uris = addresses?.ToList() ?? new List<Uri>();

            foreach (var uri in uris)
            {
                var retrieverCandidate = new XpcoTokenRetriever(uri, _logger);
                // A whitespace-only token counts as a failure, just like a null one.
                if (!string.IsNullOrWhiteSpace(retrieverCandidate.GetToken()))
                {
                    return retrieverCandidate;
                }

                // Candidates that are not returned get closed here. The caller owns and closes the
                // one that is returned.
                retrieverCandidate.Close();
            }

            // Reached when the list is empty or every address fails. An empty list logs an empty
            // address string.
            _logger.LogWarning("Unable to get a token from any management server address: {Addresses}", string.Join(", ", uris));
            return null;
        }
    }
}
