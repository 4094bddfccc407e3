using System;
using System.Collections.Generic;
using VideoOS.Shared.ServerAPI.Interface;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// What is known of one server (management server or slave) after login: its address, type,
    /// version, configuration and service registrations, as ServerInfo holds it.
    /// </summary>
    public interface IServerInfo
    {
        bool HasConfiguration { get; }
        Interface.ServerAPI.IConfigurationInfo ConfigurationInfo { get; set; }
        IConfigurationHelper ConfigurationHelper { get; set; }
        Version ServerVersion { get; }
        ServerProductInfo ServerProductInfo { get; set; }
        ServiceRegistrations ServiceRegistrations { get; }
        int ProtocolVersion { get; set; }
        Uri Uri { get; set; }
        string Name { get; set; }
        Guid Id { get; set; }
        List<IServerInfo> Slaves { get; }
        ServerTypes ServerType { get; }
        bool MasterSlaveAllowed { get; }
        int MasterSlaveVersion { get; }
        ServerInfo.ErrorTypes Error { get; set; }
        Dictionary<Guid, IServerInfo> Flatten();
    }
}
