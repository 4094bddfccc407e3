/*
 * Installed client endpoints and configuration elements, management and authorization server
 * addresses (optionally for a given secure state), host name and override flag, plus events that
 * signal changes.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.ServerConfigurator.Interfaces
{
    public interface INonvolatileClientRegistrationQueryModel
    {
        event EventHandler<EventArgs> ClientEndpointsModified;
        event EventHandler<EventArgs> ClientRegistrationServerModified;
        IEnumerable<ClientEndpointConfiguration> ClientEndpointsInstalled { get; }
        IEnumerable<SystemConfigurationElement> ConfigurationElementsInstalled { get; }
        Uri GetManagementServer();
        Uri GetManagementServer(bool secureState);
        Uri GetAuthorizationServer();
        Uri GetAuthorizationServer(bool secureState);
        string HostName { get; }
        bool OverrideLocalManagementServer { get; }
    }
}
