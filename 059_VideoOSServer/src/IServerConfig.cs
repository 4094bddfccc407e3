/*
 * Declares the server configuration. It holds activation delays in seconds, move-hardware
 * concurrency and timeout, and folder and file paths. It also holds nested setting groups for
 * logging, recorder and VMO communication, rules, web API, log queues and evidence lock. Failover
 * cluster details and a file storage quota in megabytes round it out, and Initialize comes in two
 * forms.
 */
using System;

namespace VideoOS.Server
{
    public interface IServerConfig
    {
        int AutomaticActivationDelaySec { get; }
        int AutomaticActivationRetryDelaySec { get; }

        int MoveHardwareSimultaneousTasks { get; }
        TimeSpan MoveHardwarePrepareMoveHardwareTimeout { get; }

        string OfflineFolder { get; }
        string ConfigFilePath { get; }

        ILogConfig LogConfiguration { get; }
        IRecorderCommunicationConfig RecorderCommunicationConfiguration { get; }
        IVmoCommunicationConfig VmoCommunicationConfiguration { get; }
        IRulesConfig RulesConfiguration { get; }
        IWebApiConfig WebApiConfig { get; }
        ILogDataQueueManagerConfig LogDataQueueManagerConfig { get; }
        IEvidenceLockUpdateConfig EvidenceLockUpdateConfig { get; }
        IEvidenceLockOldRecorderConfig EvidenceLockOldRecorderConfig { get; }


        Guid ClientRegistrationId { get; }

        /// <summary>
        /// The quota is in megabytes and is unsigned, so it cannot hold a negative value.
        /// </summary>
        uint FileStorageQuotaMBLimit { get; }

        bool IsFailoverClusterMember { get; }
        string EncodedClusterPassword { get; }
        string ClusterModuleName { get; }
        string VirtualAddress { get; }
        Uri ClusterLocalWebserverUri { get; }
        int TrayControllerPort { get; }

        /// <summary>
        /// One overload takes a VMO port and the other takes none.
        /// </summary>
        void Initialize(int vmoPort);
        void Initialize();
    }
}
