using System;
using System.Globalization;
using Newtonsoft.Json;
using System.Net;

// Open IDP discovery endpoint will return the information for the authorization server

namespace VideoOS.IdentityServer.Common.Model.Responses
{
    /// <summary>
    /// IDP Discovery response for XPAM Authorization Server
    /// </summary>
    public class DiscoveryResponse : DiscoveryResponseBase
    {
        /// <summary>
        /// Major Version of the XPAM Authorization Server
        /// </summary>
        /// <value></value>
        public int ServerMajorVersion { get; }

        /// <summary>
        /// Minor Version of the XPAM Authorization Server
        /// </summary>
        /// <value></value>
        public int ServerMinorVersion { get; }

        /// <summary>
        /// XPAM Authorization Server version
        /// </summary>
        /// <value>String representation of the form "major.minor"</value>
        public string ServerVersion => string.Format("{0}.{1}", ServerMajorVersion, ServerMinorVersion);

        /// <summary>
        /// Error responses carry -1 for both version parts, so callers can tell a failed discovery
        /// from any real version.
        /// </summary>
        public DiscoveryResponse(HttpStatusCode statusCode, string reason) : base(statusCode, reason)
        {
            ServerMajorVersion = -1;
            ServerMinorVersion = -1;
        }

        public DiscoveryResponse(Exception exception, string reason) : base(exception, reason)
        {
            ServerMajorVersion = -1;
            ServerMinorVersion = -1;
        }

        public DiscoveryResponse(string reason, DiscoveryResponseBase[] errorResponses) : base(reason, errorResponses)
        {
            ServerMajorVersion = -1;
            ServerMinorVersion = -1;
        }

        // Constructor used when the response is good
        public DiscoveryResponse(Uri identityProviderUri, string httpContent) : base(identityProviderUri, httpContent)
        {
            try
            {
                // The body is parsed without a schema; only server_version is read here, the base
                // keeps the rest of the response out of this class.
                object content = JsonConvert.DeserializeObject(httpContent);

                // A missing server_version yields null and the Split below throws, which lands in
                // the catch and is rethrown to the caller.
                string serverVersion = ((dynamic)content).server_version;
                string[] versionSplit = serverVersion.Split('.');
                ServerMajorVersion = Convert.ToInt32(versionSplit[0], CultureInfo.InvariantCulture);
                // A version without a dot, such as "7", reads as 7.0; parts after the second dot
                // are ignored, so "7.2.1" reads as 7.2.
                ServerMinorVersion = Convert.ToInt32(versionSplit.Length > 1 ? versionSplit[1] : "0", CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                // The fields are reset before rethrowing, but the object is not returned to the
                // caller, since the exception leaves the constructor.
                ServerMajorVersion = -1;
                ServerMinorVersion = -1;
                throw;
            }
        }
    }
}
