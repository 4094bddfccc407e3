using System;
using System.Globalization;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// Class used to define a service endpoint in .NET services hosted in a provided host context.
    /// </summary>
    public class EndpointDefinition
    {
        #region Properties

        /// <summary>
        /// Get or set the path part of the service URL. Will be combined with the host part by <see cref="GetEndpointUri(Uri)"/> and <see cref="GetEndpointUri(ServerAddress)"/>.
        /// </summary>
        public string ServicePath { get; set; }

        /// <summary>
        /// Get or set the type of authentication required to authenticate with the endpoint. Used on the client side to authenticate calls.
        /// </summary>
        public AuthenticationType AuthenticationType { get; set; }

        /// <summary>
        /// Get or set the service name, used for syntactic checks.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Get or set a human readable description of the service, used for syntactic checks.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Get or set the scheme used when connecting to the service.
        /// </summary>
        public string Scheme { get; set; }

        /// <summary>
        /// Build the endpoint Uri based on the provided <see cref="ServerAddress"/>. <see cref="ServicePath"/> will be combined with <see cref="ServerAddress.URL"/>.
        /// </summary>
        /// <param name="address">ServerAddress containing client. See <see cref="GetEndpointUri(Uri)"/>.</param>
        /// <returns>The endpoint URI for the server.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="address"/> is null.</exception>
        /// <exception cref="UriFormatException">Thrown if the combined URI is malformed.</exception>
        public string GetEndpointUri(ServerAddress address)
        {
            if (address == null)
                throw new ArgumentNullException("address");

            // A malformed ServerAddress.URL throws UriFormatException here, before the endpoint is
            // built.
            return GetEndpointUri(new Uri(address.URL));
        }

        /// <summary>
        /// Build the endpoint Uri based on the provided <see cref="Uri"/>.
        /// </summary>
        /// <remarks>
        /// For backward compatibility reasons the server part of the URL (<paramref name="uri"/>.Host) might be used instead of the authority if the scheme used to connect
        /// is not changed from the recommended scheme for the service endpoint.
        /// </remarks>
        /// <param name="uri">The URI of an existing server endpoint.</param>
        /// <returns>The combined endpoint URI for the server.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="uri"/> is null.</exception>
        /// <exception cref="UriFormatException">Thrown if the combined URI is malformed.</exception>
        public string GetEndpointUri(Uri uri)
        {
            if (uri == null)
                throw new ArgumentNullException("uri");

            if (string.Compare(Scheme, uri.Scheme, StringComparison.OrdinalIgnoreCase) == 0)
                return string.Format(CultureInfo.InvariantCulture, "{0}://{1}/{2}", Scheme, uri.Authority, ServicePath);
            else
                return string.Format(CultureInfo.InvariantCulture, "{0}://{1}/{2}", Scheme, uri.Host, ServicePath);
        }

        #endregion

        /// <summary>
        /// Construct an empty endpoint definition.
        /// </summary>
        public EndpointDefinition()
        {
        }

        /// <summary>
        /// Construct an <see cref="EndpointDefinition"/> with the provided parameters.
        /// </summary>
        /// <param name="servicePath">Path part of the service - combined with the location part of the scheme. Example: "myService.svc"</param>
        /// <param name="authenticationType">Authentication type to use when authenticating against the service.</param>
        /// <param name="name">Descriptive name of the service. Example: "MyService"</param>
        /// <param name="description">Descriptive description of the service. Example: "MyFancy service"</param>
        /// <param name="scheme">Scheme that will be used to connect to the service. Example "http"</param>
        public EndpointDefinition(string servicePath, AuthenticationType authenticationType, string name, string description, string scheme)
        {
            ServicePath = servicePath;
            AuthenticationType = authenticationType;
            Name = name;
            Description = description;
            Scheme = scheme;
        }
    }
}
