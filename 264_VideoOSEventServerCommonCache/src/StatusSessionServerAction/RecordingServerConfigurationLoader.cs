/*
 * Polls the command service for changes newer than a kept watermark, at most once every 20
 * seconds, and updates the address and name of changed recorders that the given configuration
 * knows. When a changed recorder is missing from that configuration, Update returns true so the
 * caller reloads the whole configuration, and it rolls the watermark back to where it stood before
 * the call.
 */
extern alias Integration;
using System;
using System.Globalization;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.Common.Infrastructure.Communication;
using VideoOS.EventServer.Common.Infrastructure.Communication.Data;
using Integration::VideoOS.Shared.ServerAPI;
using VideoOS.WebService.Common.ServerCommandService;
using System.Linq;
using VideoOS.EventServer.Common.Domain;

namespace VideoOS.EventServer.Common.Cache.StatusSessionServerAction
{
    internal sealed class RecordingServerConfigurationLoader
    {
        private DateTime _lastQueryChangesCheck = DateTime.MinValue;
        /// <summary>
        /// Watermark passed to QueryChanges; it moves forward only while no full reload is pending.
        /// </summary>
        private DateTime _latestRecorderModified = new DateTime(1753, 1, 2);
        private readonly ServerSessionInfo _serverSessionInfo;
        private readonly IServerController _serverController;
        private readonly Guid _managementServerId;
        private readonly Domain.ConfigHost _configHost;
        private readonly Microsoft.Extensions.Logging.ILogger _logger;
        private const int QUERY_CHANGES_INTERVAL = 20000;
        public RecordingServerConfigurationLoader(Guid managementServerId, IServerController serverController, Domain.ConfigHost configHost, Microsoft.Extensions.Logging.ILogger logger)
        {
            _serverController = serverController;
            _managementServerId = managementServerId;
            _configHost = configHost;
            _logger = logger;
            _serverSessionInfo = serverController.GetServerSessionInfo(managementServerId);
        }

        /// <summary>
        /// True once 20 000 ms have passed since the last query.
        /// </summary>
        private bool ShouldUpdate => _lastQueryChangesCheck.AddMilliseconds(QUERY_CHANGES_INTERVAL).CompareTo(DateTime.UtcNow) < 0;

        public bool Update(ConfigurationInfo configurationInfo, bool checkConfig)
        {
            if (!ShouldUpdate)
                return checkConfig;

            // Set before the remote calls, so a call that throws still waits another 20 s before
            // querying again.
            _lastQueryChangesCheck = DateTime.UtcNow;

            var previousModified = _latestRecorderModified;
            var config = new ServerConfiguration(configurationInfo);
            var changes = _serverSessionInfo.CommandService.QueryChanges(_latestRecorderModified);
            foreach (var change in changes.Where(c => c.ChangeType.Recorder))
            {
                if (Guid.TryParse(change.Id, out var recorderId))
                {
                    var recorderInfo = _serverSessionInfo.CommandService.QueryRecorderInfo(recorderId);
                    if(recorderInfo != null)
                    {
                        if (config.GetRecorder(recorderId) != null)
                        {
                            // While a reload is pending, the watermark is not raised.
                            if (!checkConfig && _latestRecorderModified < recorderInfo.LastModified)
                                _latestRecorderModified = recorderInfo.LastModified;
                            _serverController.UpdateCorporateRecorder(_managementServerId, recorderId, new[] { new Uri(recorderInfo.WebServerUri) }, recorderInfo.Name);
                        }
                        else
                        {
                            checkConfig = true;
                            // Rolled back so the same changes are queried again after the full
                            // reload.
                            _latestRecorderModified = previousModified;
                            _logger.LogInformation(string.Format(CultureInfo.InvariantCulture, "Configuration for Recording Server '{0}' is unknown. Preparing to reload entire VMS configuration.", recorderInfo.Name));
                        }
                    }
                }
                else
                {
                    // An id that is not a Guid throws and ends this call.
                    throw new Exception(string.Format(CultureInfo.InvariantCulture, "Invalid recorderid '{0}' returned by QueryChanges: {1}", change.Id, _configHost.URIs.Default.Authority));
                }
            }

            // With no reload pending, the watermark moves to the newest change time of any change
            // type. Example: change times 10:00 and 10:05 give 10:05.
            if (!checkConfig)
            {
                foreach (var change in changes)
                {
                    if (change.Time > _latestRecorderModified)
                        _latestRecorderModified = change.Time;
                }
            }
            return checkConfig;
        }
    }
}
