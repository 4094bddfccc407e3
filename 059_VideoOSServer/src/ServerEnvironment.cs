/*
 * Gives one facade over the server's singletons. Each property reads a static Instance when it is
 * called, with no caching, so callers always see the current object. Most members go through
 * Server.Instance and throw InvalidDomainException while it is still null, so they may only be
 * used after the server is set up. ServerConfig, the two log manager views, LocalCommandProcessor
 * and TaskHandling come from their own singletons without that check. The three data properties
 * return the same Server.Instance.Data object behind different interfaces.
 */
using VideoOS.Common.Integration.Command;
using VideoOS.Server.CommandHandler;
using VideoOS.Server.DataComponents;
using VideoOS.Server.RecorderCommunication;
using VideoOS.Server.ServiceChannel;
using VideoOS.Common.ServerLog;
using VideoOS.Common.Integration;
using VideoOS.SNMPCOMCommBridge;
using ServerLicenseManager = VideoOS.Common.Interfaces.Licensing.ILicenseManager;

namespace VideoOS.Server
{
    // Inside the namespace, so that it comes before the VideoOS.Rules namespace.
    using Rules = VideoOS.Rules.Interfaces;

    internal sealed class ServerEnvironment : IServerEnvironment
    {
        public IServerConfig ServerConfig
        {
            get { return VideoOS.Server.ServerConfig.Instance; }
        }

        public IServer Server
        {
            // The ?? throw turns a null server into an InvalidDomainException with a fixed
            // message, so a call made too early fails here and not with a NullReferenceException
            // somewhere later.
            get => VideoOS.Server.Server.Instance ?? throw new InvalidDomainException("Use of server environment property before server is initialized");
        }

        public IServerConfigurationLookup ServerConfigurationLookup
        {
            // The null-conditional makes two cases throw the same exception: the server has not
            // been created yet, or the server exists but its ConfigurationLookup is still null.
            // Every later member written as Instance?.X ?? throw behaves the same way.
            get => VideoOS.Server.Server.Instance?.ConfigurationLookup ?? throw new InvalidDomainException("Use of server environment property before server is initialized");
        }

        public Rules.IRuleEngine RuleEngine
        {
            get => VideoOS.Server.Server.Instance?.RuleEngine ?? throw new InvalidDomainException("Use of server environment property before server is initialized");
        }

        public IDataComponentFactory DataComponentFactory
        {
            get => VideoOS.Server.Server.Instance?.DataComponentFactory ?? throw new InvalidDomainException("Use of server environment property before server is initialized");
        }

        public IConfigurationDataLoader ConfigurationDataLoader
        {
            // ConfigurationDataLoader, ConfigurationDataSetComponent and LicenseDataSetComponent
            // all return Server.Instance.Data, so that one object serves all three interfaces.
            get => VideoOS.Server.Server.Instance?.Data ?? throw new InvalidDomainException("Use of server environment property before server is initialized");
        }

        public IConfigurationDataSetComponent ConfigurationDataSetComponent
        {
            get => VideoOS.Server.Server.Instance?.Data ?? throw new InvalidDomainException("Use of server environment property before server is initialized");
        }

        public ILicenseDataSetComponent LicenseDataSetComponent
        {
            get => VideoOS.Server.Server.Instance?.Data ?? throw new InvalidDomainException("Use of server environment property before server is initialized");
        }

        public IRecorderCommManager RecorderCommManager
        {
            get => VideoOS.Server.Server.Instance?.RecorderCommManager ?? throw new InvalidDomainException("Use of server environment property before server is initialized");
        }

        public IMessageManager MessageManager
        {
            get => VideoOS.Server.Server.Instance?.MessageManager ?? throw new InvalidDomainException("Use of server environment property before server is initialized");
        }

        public IServiceChannelManager ServiceChannelManager
        {
            get => VideoOS.Server.Server.Instance?.ServiceChannelManager ?? throw new InvalidDomainException("Use of server environment property before server is initialized");
        }

        public ServerLicenseManager LicenseManager
        {
            get => VideoOS.Server.Server.Instance?.LicenseManager ?? throw new InvalidDomainException("Use of server environment property before server is initialized");
        }

        public IIdpAdminClient IdpAdminClient
        {
            get => VideoOS.Server.Server.Instance?.IdpAdminClient ?? throw new InvalidDomainException("Use of server environment property before server is initialized");
        }

        public ISNMPManager SnmpManager
        {
            get => VideoOS.Server.Server.Instance?.SNMPManager ?? throw new InvalidDomainException("Use of server environment property before server is initialized");
        }

        public ILogAuditLogger AuditLogger
        {
            // AuditLogger and ServerLogManager are the same ServerLogManager.Instance seen through
            // two interfaces, and neither goes through the server-initialized check.
            get { return VideoOS.Server.ServerLogManager.Instance; }
        }

        public IServerLogManager ServerLogManager
        {
            get { return VideoOS.Server.ServerLogManager.Instance; }
        }

        public ILocalCommandProcessor LocalCommandProcessor
        {
            // Comes from a singleton in the common integration library, not from the server, so it
            // has no initialization guard.
            get { return VideoOS.Common.Integration.Command.LocalCommandProcessor.Instance; }
        }

        public ISqlLogFactory SqlLogFactory
        {
            get { return VideoOS.Server.Server.Instance.SqlLogFactory; }
        }

        public ITaskHandling TaskHandling
        {
            get { return VideoOS.Server.TaskHandling.Instance; }
        }

        public IVmoClientFactory VmoClientFactory
        {
            // Here the guard wraps Server.Instance itself, not the result, so only a missing
            // server throws and a null VmoClientFactory is passed back to the caller as null. The
            // next three properties use the same form.
            get { return (VideoOS.Server.Server.Instance ?? throw new InvalidDomainException("Use of server environment property before server is initialized")).VmoClientFactory; }
        }

        public IServerFileStorage ServerFileStorage
        {
            get { return (VideoOS.Server.Server.Instance ?? throw new InvalidDomainException("Use of server environment property before server is initialized")).ServerFileStorage; }
        }

        public IFileUploadSynchronizer FileUploadSynchronizer
        {
            get { return (VideoOS.Server.Server.Instance ?? throw new InvalidDomainException("Use of server environment property before server is initialized")).FileUploadSynchronizer; }
        }

        public ILocalizedLogger AuditAndSystemLogger
        {
            get { return (VideoOS.Server.Server.Instance ?? throw new InvalidDomainException("Use of server environment property before server is initialized")).AuditAndSystemLogger; }
        }
    }
}
