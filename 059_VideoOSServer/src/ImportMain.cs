using System;
using System.Collections.Generic;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Server
{
    /// <summary>
    /// The names are kept as they stand; their meaning depends on the code that uses them.
    /// </summary>
    internal enum ForceType
    {
        Below,
        Specific
    }
}

namespace VideoOS.Server
{
    #region DotNetChannel
    /// <summary>
    /// Interface for command response queues
    /// </summary>
    public interface ILocalResponseCollector
    {
        /// <summary>
        /// Wait for a response for the specified amount of time
        /// </summary>
        /// <param name="timeout">The maximum timeout to wait for the response to arrive.</param>
        /// <returns>The response if a response was received within the specified timeout. 
        /// Otherwise, the return value is <c>null</c>.</returns>
        ResponseBase GetNextResponse(TimeSpan timeout);

        /// <summary>
        /// Process a command response received from the remote server
        /// </summary>
        /// <param name="command">the command for which the response has arrived.</param>
        /// <param name="response">the response.</param>
        void ProcessCommandCallback(CommandBase command, ResponseBase response);
    }
    #endregion DotNetChannel
}

namespace VideoOS.Import.ServiceController
{

    /// <summary>
    /// Registry helper to be used to read and install the Recorder URI string
    /// </summary>
    static class SharedRegistry
    {
        /// <summary>
        /// The registry path to the Recorder installation information
        /// </summary>
        public const string RecorderInstallationKey = "SOFTWARE\\VideoOS\\Recorder\\Installation";

        /// <summary>
        /// The Recorder URI value name which is updated during startup of the Recorder service.
        /// </summary>
        public const string RecorderURIValueName = "ServerURI";   

    }
}  

namespace VideoOS.Server.AutoDiscovery
{
    /// <summary>
    /// Receives the devices found by automatic scanning so they can be processed.
    /// </summary>
    internal interface IAutoDiscoveryCommandExecutor
    {
        void ProcessAutoDiscoveredDevices (IEnumerable<AutomaticScanResult> discoveredDevices);
    }

    /// <summary>
    /// This enumeration is used to represent the type of automatic device scanning performed on the server.
    /// <list type="bullet">
    /// <item><description><see cref="None"/> - Scanning is disabled on the server.</description></item>
    /// <item><description><see cref="Semiautomatic"/> - The server listens for announcements of network devices, 
    /// and can be used to administer the list of devices physically connected to the server which should be added
    /// to the recorder's hardware configuration.</description></item>
    /// <item><description><see cref="Automatic"/> - The server listens for announcements of network devices, 
    /// and is configured to automatically add found device to the physically connected devices list.</description></item>
    /// </list>
    /// </summary>
    public enum AutoDiscoveryMode
    {
        /// <summary>
        /// Automatic discovery is disabled or is not being performed on the server.
        /// </summary>
        None = 0,

        /// <summary>
        /// The server listens for network device announcements, and users may decide which
        /// found devices should be added to the physically connected devices list.
        /// </summary>
        Semiautomatic = 1,

        /// <summary>
        /// The server listens for network device announcements, and automatically adds
        /// found devices to the physically connected devices list.
        /// </summary>
        Automatic = 2
    }

    /// <summary>
    /// Interface class to abstract how/when detected devices are persisted.
    /// </summary>
    public interface IDetectedDevicePersister
    {
        /// <summary>
        /// Persist the set of discovered devices to the database, if not already persisted.
        /// </summary>
        /// <param name="scanResults">The set of discovered devices to persist.</param>
        void Persist(IEnumerable<AutomaticScanResult> scanResults);
    }

}
