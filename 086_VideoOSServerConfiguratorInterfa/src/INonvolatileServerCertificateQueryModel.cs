/*
 * Installed server endpoints and certificate groups, with a check on whether a thumbprint is valid
 * for a given group.
 */
using System.Collections.Generic;

namespace VideoOS.ServerConfigurator.Interfaces
{
    public interface INonvolatileServerCertificateQueryModel
    {
        IEnumerable<ServerEndpointConfiguration> ServerEndpointsInstalled { get; }

        IEnumerable<CertificateGroup> CertificateGroups { get; }

        bool IsValidThumbprint(string thumbprint, System.Guid certificateGroupId);
    }
}
