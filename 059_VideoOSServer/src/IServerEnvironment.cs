/*
 * Gathers the server's shared parts behind one interface. Through it a component reaches
 * configuration, lookups, the data loader, the data set components, communication managers,
 * licensing, logging, task handling, file storage and client factories from a single object. Every
 * member is a read-only property.
 */
using VideoOS.Common.Integration;
using VideoOS.Common.ServerLog;
using VideoOS.Server.CommandHandler;
using VideoOS.Server.DataComponents;

namespace VideoOS.Server
{
    interface IServerEnvironment
    {
        IServerConfig ServerConfig { get; }
        IServer Server { get; }
        IServerConfigurationLookup ServerConfigurationLookup { get; }
        Rules.Interfaces.IRuleEngine RuleEngine { get; }
        IDataComponentFactory DataComponentFactory { get; }
        IConfigurationDataLoader ConfigurationDataLoader { get; }
        /// <summary>
        /// Both the configuration data set component and the license data set component expose
        /// their own ReaderWriterLockSlim.
        /// </summary>
        IConfigurationDataSetComponent ConfigurationDataSetComponent { get; }
        ILicenseDataSetComponent LicenseDataSetComponent { get; }
        RecorderCommunication.IRecorderCommManager RecorderCommManager { get; }
        IMessageManager MessageManager { get; }
        ServiceChannel.IServiceChannelManager ServiceChannelManager { get; }
        Common.Interfaces.Licensing.ILicenseManager LicenseManager { get; }
        IIdpAdminClient IdpAdminClient { get; }
        VideoOS.SNMPCOMCommBridge.ISNMPManager SnmpManager { get; }
        IServerLogManager ServerLogManager { get; }
        /// <summary>
        /// Logging is reached three ways: the server log manager, an audit logger, and a combined
        /// audit and system logger.
        /// </summary>
        ILogAuditLogger AuditLogger { get; }
        Common.Integration.Command.ILocalCommandProcessor LocalCommandProcessor { get; }
        ISqlLogFactory SqlLogFactory { get; }
        ITaskHandling TaskHandling { get; }
        IServerFileStorage ServerFileStorage { get; }
        IFileUploadSynchronizer FileUploadSynchronizer { get; }
        IVmoClientFactory VmoClientFactory { get; }
        ILocalizedLogger AuditAndSystemLogger { get; }
    }
}
