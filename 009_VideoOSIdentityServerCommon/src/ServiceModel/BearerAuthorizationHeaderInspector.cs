/*
 * Adds a bearer Authorization header to outgoing WCF client messages. BeforeSendRequest runs once
 * per request and asks FormatToken for the header value. FormatToken blocks on the token cache's
 * RefreshToken and turns token failures into WCF exception types. Bad credentials become
 * MessageSecurityException, unreachable hosts become EndpointNotFoundException, and the other
 * handled failures become CommunicationException. Nothing is done to replies.
 */
using System;
using System.Net;
using System.Net.Http;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Security;
using System.Threading.Tasks;
using VideoOS.IdentityServer.Common.Exceptions;
using VideoOS.IdentityServer.Common.Handlers;
using static System.FormattableString;

namespace VideoOS.IdentityServer.Common.ServiceModel
{
    internal class BearerAuthorizationHeaderInspector : IClientMessageInspector
    {
        /// <summary>
        /// Used with the header collection indexer and Add, so the header name comes from the enum
        /// rather than a string.
        /// </summary>
        private const HttpRequestHeader AuthorizationHeader = HttpRequestHeader.Authorization;

        private readonly ITokenCache _tokenCache;

        /// <summary>
        /// Initializes an instance of <see cref="BearerAuthorizationHeaderInspector"/>.
        /// </summary>
        /// <param name="tokenCache">The token cache.</param>
        /// <exception cref="ArgumentNullException"><paramref name="tokenCache"/> is <see langword="null"/>.</exception>
        public BearerAuthorizationHeaderInspector(ITokenCache tokenCache)
        {
            if (tokenCache is null)
            {
                throw new ArgumentNullException(nameof(tokenCache));
            }

            _tokenCache = tokenCache;
        }

        /// <inheritdoc />
        public object BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            // When the message already carries an HTTP request property, the token is only written
            // if the Authorization header is empty or missing. A header the caller set is kept as
            // it is.
            if (request.Properties.TryGetValue(HttpRequestMessageProperty.Name, out object httpRequestMessagePropertyValue))
            {
                var httpRequestMessageProperty = httpRequestMessagePropertyValue as HttpRequestMessageProperty;
                if (string.IsNullOrEmpty(httpRequestMessageProperty.Headers[AuthorizationHeader]))
                {
                    httpRequestMessageProperty.Headers[AuthorizationHeader] = FormatToken();
                }
            }
            else
            {
                // With no HTTP request property, a new one holding only the Authorization header
                // is created and attached under the standard property name, so the HTTP transport
                // sends it.
                var httpRequestMessageProperty =
                    new HttpRequestMessageProperty();
                httpRequestMessageProperty.Headers.Add(AuthorizationHeader, FormatToken());
                request.Properties.Add(HttpRequestMessageProperty.Name, httpRequestMessageProperty);
            }

            // No correlation state is needed, because AfterReceiveReply does nothing.
            return null;
        }

        private string FormatToken()
        {
            try
            {
                // Waits synchronously on the async refresh, because the inspector interface is
                // synchronous. The result is "Bearer " followed by the token's RawData, formatted
                // with the invariant culture. Exception types not caught below pass through
                // unchanged.
                return Invariant($"Bearer {_tokenCache.RefreshToken().ConfigureAwait(false).GetAwaiter().GetResult().RawData}");
            }
            catch (IdentityServerTokenException e)
            {
                // Transient error.
                throw new CommunicationException("Failed to receive token from IDP", e);
            }
            catch (UnauthorizedException e)
            {
                // will not resolve without new username/password.
                throw new MessageSecurityException("The credentials used to get a token is invalid.", e);
            }
            catch (IdpException e)
            {
                // will typically not resolve without calling update token
                throw new CommunicationException("Failed to receive token from IDP", e);
            }
            catch (HttpRequestException e)
            {
                // Only a WebException wrapped in an HttpRequestException is sorted by its status.
                // Any other HttpRequestException is reported as a CommunicationException.
                if (e.InnerException is WebException exception)
                {
                    // A refused connection or a failed DNS lookup means the token endpoint cannot
                    // be reached, so the caller gets EndpointNotFoundException instead of a
                    // general communication error.
                    if (exception.Status == WebExceptionStatus.ConnectFailure || exception.Status == WebExceptionStatus.NameResolutionFailure)
                    {
                        // Likely to happen if the service or the machine is unreachable.
                        throw new EndpointNotFoundException("Could not find the token endpoint.", exception);
                    }

                    // Any other web status, such as a timeout or a protocol error, is wrapped with
                    // the WebException as the inner exception.
                    throw new CommunicationException("Failed to receive token from IDP.", exception);
                }

                // Transient error.
                throw new CommunicationException("Failed to receive token from IDP.", e);
            }
            catch (System.Threading.Tasks.TaskCanceledException e)
            {
                // Transient error.
                throw new CommunicationException("The request to get a token timed out.", e);
            }
            catch (TimeoutException e)
            {
                // Transient error.
                throw new CommunicationException("The request to get a token timed out.", e);
            }
            catch (NullReferenceException e)
            {
                // A null exception was thrown back so lack of an authorization header.
                throw new CommunicationException("Failed to receive token from IDP. Null was returned.", e);
            }
        }

        /// <inheritdoc />
        public void AfterReceiveReply(ref Message reply, object correlationState)
        {
        }
    }
}
