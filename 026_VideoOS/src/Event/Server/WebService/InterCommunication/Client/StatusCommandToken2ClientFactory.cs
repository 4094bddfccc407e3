/*
 * Creates a status service client by adding the fixed service path to the address when it is
 * missing and choosing transport security from the resulting scheme.
 */
using VideoOS.EventServer.Maps.Infrastructure.InterCommunication.Client;
using System;
using System.ServiceModel;

namespace VideoOS.Event.Server.WebService.InterCommunication.Client
{
        internal sealed class StatusCommandToken2ClientFactory : IStatusCommandToken2ClientFactory
    {
#region Fields

        private const string Path = "Central/StatusServiceToken2";
        #endregion

#region Public methods

        public StatusCommandToken2Client Create(string serverAddress)
        {
            if (!serverAddress.Contains(Path))
            {
                serverAddress += Path;
            }

            var serverUri = new Uri(serverAddress);
            return new StatusCommandToken2Client(
                Configuration.BindingFactory.CreateBasicHttpBindingToken(serverUri.Scheme == Uri.UriSchemeHttps),
                new EndpointAddress(serverUri));
        }

#endregion
    }
}
