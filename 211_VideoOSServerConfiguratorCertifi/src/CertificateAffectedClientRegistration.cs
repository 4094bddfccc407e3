/*
 * Builds a client registration limited to the client endpoints that depend on a certificate group
 * used by the given server endpoints. The filtering runs in a static helper inside the
 * constructor's base call, so the base class only receives the filtered list, while the
 * credentials, registration server, loggers and inner registration pass through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using VideoOS.ServerConfigurator.CertificateRegistration;
using VideoOS.ServerConfigurator.Interfaces;
using ILogger = VideoOS.ServerConfigurator.CertificateRegistration.ILogger;

namespace VideoOS.ServerConfigurator.CertificateConfigurator
{
    class CertificateAffectedClientRegistration : ClientRegistration
    {
        public CertificateAffectedClientRegistration(IEnumerable<ServerEndpointConfiguration> serverEndpoints,
            IEnumerable<ClientEndpointConfiguration> clientEndpoints, NetworkCredential credentials,
            Uri clientRegistrationServer, ILogger registrationLogger, Interfaces.ILogger logger, IInnerRegistration innerRegistration) :
            base(GetAffectedClients(serverEndpoints, clientEndpoints), credentials, clientRegistrationServer, registrationLogger, logger, innerRegistration)
        {
        }

        private static IEnumerable<ClientEndpointConfiguration> GetAffectedClients(IEnumerable<ServerEndpointConfiguration> serverEndpoints, IEnumerable<ClientEndpointConfiguration> clientEndpoints)
        {
            // Empty group ids are dropped, so a server without a certificate group affects no
            // clients; Distinct keeps a group shared by several servers from adding its clients
            // twice.
            var affectedCertificateGroups =
                serverEndpoints.Select(x => x.CertificateGroupId).Distinct().Where(y => y != Guid.Empty);
            List<ClientEndpointConfiguration> ret = new List<ClientEndpointConfiguration>();
            foreach (var groupId in affectedCertificateGroups)
            {
                ret.AddRange(clientEndpoints.Where(x => x.ServerGroupDependency == groupId));
            }

            // Each client has a single ServerGroupDependency and the group ids are distinct, so a
            // client appears in the result at most once.
            return ret;
        }
    }
}
