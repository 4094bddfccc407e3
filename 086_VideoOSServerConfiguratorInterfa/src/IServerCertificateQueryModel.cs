/*
 * Adds pending server endpoints, and events for changes to groups and endpoints, to the
 * installed-state queries.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.ServerConfigurator.Interfaces
{
    public interface IServerCertificateQueryModel : INonvolatileServerCertificateQueryModel
    {
        event EventHandler<EventArgs> CertificateGroupsModified;
        event EventHandler<EventArgs> ServerEndpointsModified;
        IEnumerable<ServerEndpointConfiguration> ServerEndpointsToBeInstalled { get; }
    }
}
