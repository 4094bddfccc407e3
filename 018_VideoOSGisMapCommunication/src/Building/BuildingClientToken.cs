using System;
using System.ServiceModel;
using VideoOS.GisMapCommunication.Building.Client;
using VideoOS.Platform;

namespace VideoOS.GisMapCommunication.Building
{
    /// <summary>
    /// A client class to be used by plugins who wants to access the building service API
    /// </summary>
    public class BuildingClientToken : BuildingClientBase
    {
        /// <summary>
        /// Creates a new building client
        /// </summary>
        /// <param name="serverId">Current used ManagementServer identification</param>
        /// <param name="requestTimeout">Timeout value used for http request</param>
        /// <param name="uri">Point to URI for the service.</param>
        public BuildingClientToken(ServerId serverId, TimeSpan requestTimeout, Uri uri) : base(serverId, requestTimeout, uri)
        {
        }

        /// <summary>
        /// Gets the current <see cref="SecurityMode" />
        /// </summary>
        protected override SecurityMode CurrentSecurityMode
        {
            get
            {
                // Any scheme other than https, including plain http, gets no transport security,
                // so the binding must not demand a certificate for that endpoint.
                if (!(Uri.Scheme == Uri.UriSchemeHttps))
                {
                    return SecurityMode.None;
                }
                // Transport mode requires the https scheme; pairing it with an http address would
                // make channel creation fail.
                return SecurityMode.Transport;
            }
        }

        /// <summary>
        /// Gets the current message encoding format
        /// </summary>
        protected override WSMessageEncoding CurrentMessageEncoding => WSMessageEncoding.Text;

        /// <summary>
        /// Create inner client
        /// </summary>
        /// <returns>A new created client</returns>
        protected override GisBuildingCommandClient CreateClient()
        {
            // The endpoint identity is built from Name, so the service must run under a matching
            // principal or the handshake rejects the call.
            GisBuildingCommandClient gisBuildingCommandClient = new GisBuildingCommandClient(CreateWSHttpBindingCredentials(), new EndpointAddress(FinalUri, CreateSpnIdentity(Name)));
            AddClientHeaderBehavior(gisBuildingCommandClient);
            // Without this, large responses such as big level or layer lists can exceed the
            // serializer's default object limit.
            EnsureLargeObjectGraphsAllowed(gisBuildingCommandClient);
            return gisBuildingCommandClient;
        }
    }
}
