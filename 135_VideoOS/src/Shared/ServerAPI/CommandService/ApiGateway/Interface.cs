/*
 * Data holders for the gateway: a retention option, a key and value pair, and an internal
 * IServerInfo implementation. APIGatewayServerInfo takes its id, server version, master and slave
 * settings, VMOServerInfo and slave list through its constructor. Apart from Id, those values are
 * get-only afterwards. Flatten can turn its tree of servers into a dictionary keyed by Guid.
 */
using System;
using System.Collections.Generic;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    using RetentionOptionType = VideoOS.Shared.ServerAPI.Interface.ServerAPI.RetentionOptionType;
    using IRetentionOption = VideoOS.Shared.ServerAPI.Interface.ServerAPI.IRetentionOption;

    public class APIGatewayRetentionOption : IRetentionOption
    {
        public RetentionOptionType RetentionOptionType { get; set; }

        public int RetentionUnits { get; set; }
    }

    public class APIGatewayKeyValue : IKeyValue
    {
        public string Key { get; set; } = null!;
        public string Value { get; set; } = null!;
    }

    internal class APIGatewayServerInfo : IServerInfo
    {
        #region Properties

        public IConfigurationHelper? ConfigurationHelper { get; set; }
        public IConfigurationInfo? ConfigurationInfo { get; set; }
        public ServerInfo.ErrorTypes Error { get; set; }

        /// <summary>
        /// This looks only at ConfigurationInfo, so ConfigurationHelper may still be null when it
        /// returns true.
        /// </summary>
        public bool HasConfiguration => ConfigurationInfo != null;

        public Guid Id { get; set; }
        public bool MasterSlaveAllowed { get; }
        public int MasterSlaveVersion { get; }
        public string Name { get; set; } = null!;
        public int ProtocolVersion { get; set; }

        public Version ServerVersion { get; }
        public ServerProductInfo? ServerProductInfo { get; set; }
        /// <summary>
        /// ServerType has no setter and returns Corporate for every instance.
        /// </summary>
        public ServerTypes ServerType => ServerTypes.Corporate;
        public List<IServerInfo>? Slaves { get; }

        public Uri? Uri { get; set; }

        public System.Collections.ObjectModel.ReadOnlyCollection<Uri>? UriCollection { get; }
        internal IServerInfo? VMOServerInfo { get; }

        /// <summary>
        /// A new ServiceRegistrations is created for each instance, and the property itself can't
        /// be reassigned.
        /// </summary>
        public ServiceRegistrations ServiceRegistrations { get; } = new ServiceRegistrations();
        #endregion Properties

        #region Methods

        /// <summary>
        /// Starts at this server and walks Slaves recursively, returning each visited server keyed
        /// by its Id.
        /// </summary>
        public Dictionary<Guid, IServerInfo> Flatten()
        {
            var serverInfos = new Dictionary<Guid, IServerInfo>();
            Flatten(this, ref serverInfos);
            return serverInfos;
        }
        #endregion Methods

        #region Constructor

        public APIGatewayServerInfo(Guid id, Version serverVersion, bool masterSlaveAllowed, int masterSlaveVersion, IServerInfo vmoServerInfo, List<IServerInfo> slaves)
        {
            Id = id;
            ServerVersion = serverVersion;
            MasterSlaveAllowed = masterSlaveAllowed;
            MasterSlaveVersion = masterSlaveVersion;
            VMOServerInfo = vmoServerInfo;
            Slaves = slaves;
        }

        /// <summary>
        /// A server is added only when its Slaves list is non-null, so a server whose Slaves is
        /// null is skipped. For example, a root whose Slaves holds A, where A has null Slaves,
        /// yields only the root. Dictionary.Add throws ArgumentException if two visited servers
        /// share an Id.
        /// </summary>
        private void Flatten(IServerInfo? serverStructure, ref Dictionary<Guid, IServerInfo> serverInfos)
        {
            if (serverStructure != null && serverStructure.Slaves != null)
            {
                serverInfos.Add(serverStructure.Id, serverStructure);
                foreach (var slave in serverStructure.Slaves)
                {
                    Flatten(slave, ref serverInfos);
                }
            }
        }
        #endregion Constructor
    }
}
