/*
 * Answers version questions about the servers behind the map and reports datagram fields the
 * client could not read. ReportUnsupportedData shows one warning message and logs each unsupported
 * item when a response carries any. Device position support is decided from a server's product
 * version. The master server comes from the constructor, and other servers are looked up by id
 * through the application's server configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Unsupported;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.GisMapData.resources;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.GisMapData.Utilities
{
    public class VersionHelper
    {
        private readonly IServerInfo _masterServerInfo;
        private readonly IClientMessageController _messageController;
        private readonly ILogger _logger;

        /// <summary>
        /// Leaves all three fields null, so ReportUnsupportedData and the master-server members
        /// need the other constructor or an override.
        /// </summary>
        public VersionHelper() { }

        public VersionHelper([NotNull] IClientMessageController messageController,
            [NotNull] IServerInfo masterServerInfo,
            [NotNull] ILogger logger)
        {
            _messageController = messageController ?? throw new ArgumentNullException(nameof(messageController));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _masterServerInfo = masterServerInfo ?? throw new ArgumentNullException(nameof(masterServerInfo));
        }

        internal void ReportUnsupportedData([NotNull] Type sourceType,
            [NotNull] string operation, [NotNull] UnsupportedRespBase response)
        {
            _ = operation ?? throw new ArgumentNullException(nameof(operation));
            _ = response ?? throw new ArgumentNullException(nameof(response));
            // A null or empty UnsupportedData list reports nothing. Otherwise one warning with an
            // empty Guid is added, whatever the number of items.
            if (response.UnsupportedData?.Any() == true)
            {
                _messageController.AddMessage(Strings.ErrorClientServerDatagramVersionMismatch,
                    ClientMessagePriority.High,
                    default(Guid),
                    MessageType.Warning
                    );

                ReportUnknownProperties(sourceType.Name, operation,
                    response.UnsupportedData,
                    _logger
                    );
            }
        }

        private static void ReportUnknownProperties(string sourceTypeName, string operation,
            IEnumerable<UnsupportedData> unsupportedData, ILogger logger)
        {
            // Logs the header line first, then one error line per item with its runtime type, name
            // and data type.
            logger.LogError("Failed to deserialize properties into the instance of '{Name}' during '{Operation}':",
                sourceTypeName,
                operation);
            LogProperties(unsupportedData, logger);
        }

        private static void LogProperties(IEnumerable<UnsupportedData> unsupportedData, ILogger logger)
        {
            foreach (var d in unsupportedData)
            {
                logger.LogError("{TypeName} {DataName}:{DataType}", d.GetType().Name, d.Name, d.DataType);
            }
        }

        /// <summary>
        /// Gets whether the VMS that given <see cref="IGisMapsModel"/> is hosting supports
        /// device position information
        /// </summary>
        public virtual bool DoesMasterServerSupportDevicePositionInfo
        {
            get { return DoesServerSupportDevicePositionInfo(_masterServerInfo); }
        }

        /// <summary>
        /// Tells whether given <see cref="IServerInfo"/> supports device position information
        /// </summary>
        /// <param name="serverInfo">server info to check for</param>
        public virtual bool DoesServerSupportDevicePositionInfo(IServerInfo serverInfo)
        {
            var masterMajorVersion = 0;
            var masterMinorVersion = 0;
            // Only a mobile server's product version is parsed; any other server type keeps 0.0
            // and is reported as unsupported.
            if (serverInfo.ServerType == ServerTypes.MobileServer)
            {
                if (serverInfo.ServerProductInfo != null)
                {
                    // A TryParse failure leaves 0, so an unreadable version is reported as
                    // unsupported; missing product info has the same result.
                    int.TryParse(serverInfo.ServerProductInfo.MajorVersion, out masterMajorVersion);
                    int.TryParse(serverInfo.ServerProductInfo.MinorVersion, out masterMinorVersion);
                }
            }

            // Support starts at 11.2: for example, 11.1 gives false, 11.2 and 11.9 give true, and
            // 12.0 gives true whatever the minor part.
            bool isDevicePositionSupported = (masterMajorVersion == 11 && masterMinorVersion >= 2) ||
                                             masterMajorVersion >= 12;
            return isDevicePositionSupported;
        }

        /// <summary>
        /// Tells whether the given serverid is VMS Server's. If not * has to be MS.
        /// </summary>
        public virtual bool IsMasterServerId(Guid serverId) => serverId == _masterServerInfo.Id;

        public virtual bool DoesServerSupportDevicePositionInfo(Guid serverId)
        {
            // Uses the global application controller rather than constructor state, then judges
            // the looked-up info by the same version rule.
            return DoesServerSupportDevicePositionInfo(Application.Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetServerInfo(serverId));
        }
    }
}
