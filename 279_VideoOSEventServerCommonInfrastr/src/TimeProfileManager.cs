/*
 * Keeps in-memory time profile evaluators mirrored from a management server and answers whether a
 * profile is active at the current UTC time. Start acts only for an XP server host: it opens a
 * management client and a timer that refreshes soon after start and then once a minute. Each
 * refresh runs under a lock, reconnects when needed, refreshes the server's profile list and
 * re-adds only profiles that are new or modified since their recorded time. IsActiveNow reads the
 * evaluators directly and never waits for a refresh. Close and Dispose stop the timer and release
 * the client.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Common.SharedTimeProfile;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.TimeProfiles;
using VideoOS.Management.VmoClient;

namespace VideoOS.EventServer.Common.Infrastructure
{
    /// <inheritdoc cref="ITimeProfileManager" />
    public sealed class TimeProfileManager : ITimeProfileManager, IDisposable
    {
        private readonly ConfigHost _configHost;
        private readonly ILogger _logger;
        private VmoClient _vmoClient;
        private Timer _refreshTimer;
        private readonly VideoOS.Common.SharedTimeProfile.TimeProfileManager _timeProfileEvaluators = new VideoOS.Common.SharedTimeProfile.TimeProfileManager();
        /// <summary>
        /// Holds the last-modified time of each profile as last loaded into the evaluators, and a
        /// profile is reloaded only when the server reports a later time. The entry is written only
        /// after a successful add, so a profile that failed to load is tried again on the next
        /// refresh.
        /// </summary>
        private readonly Dictionary<Guid, DateTime> _vmoTimeProfileLastModified = new Dictionary<Guid, DateTime>();
        private readonly object _vmoLock = new object();

        public TimeProfileManager(ConfigHost configHost, ILogger logger)
        {
            _configHost = configHost ?? throw new ArgumentNullException(nameof(configHost));
            _logger = logger;
        }

        /// <inheritdoc />
        public void Start()
        {
            if (_configHost.Type.Equals(ConfigHost.ServerType.XPServer))
            {
                _vmoClient = new VmoClient(new ServerConnection(_configHost.Address) { ServerPort = _configHost.Port });
                // A due time of 1 ms runs the first refresh almost at once, and the 60000 ms
                // period repeats it every minute.
                _refreshTimer = new Timer(RefreshTimerElapsed, null, 1, 60000);
            }
        }

        /// <inheritdoc />
        public void Close()
        {
            if (_vmoClient != null)
            {
                _vmoClient.ServerConnection.Disconnect();
                _vmoClient.Dispose();
                _vmoClient = null;
            }
            if (_refreshTimer != null)
            {
                // The timer is stopped before disposal so that no new refresh is started.
                _refreshTimer.Change(Timeout.Infinite, Timeout.Infinite);
                _refreshTimer.Dispose();
                _refreshTimer = null;
            }
        }

        /// <summary>
        /// Refreshing time profile lists from management server
        /// </summary>
        /// <param name="state">current state, within this method the state is always null</param>
        private void RefreshTimerElapsed(object state)
        {
            try
            {
                if (_vmoClient != null)
                {
                    // Refreshes are serialized so that a slow refresh overlapping the next timer
                    // tick cannot update the dictionary and the evaluators at the same time.
                    lock (_vmoLock)
                    {
                        if (!_vmoClient.ServerConnection.IsOpen)
                        {
                            _vmoClient.ServerConnection.Connect();
                        }

                        var management = _vmoClient.ManagementServer;
                        management?.TimeProfiles.Refresh(true);
                        foreach (var tpVmo in management.TimeProfiles)
                        {
                            if (!_vmoTimeProfileLastModified.TryGetValue(tpVmo.Id, out var time) || time < tpVmo.LastModified)
                            {
                                // Sun-clock profiles are evaluated as sun-clock profiles, and
                                // every other profile type is treated as a calendar profile.
                                var tpType = tpVmo is SunClockTimeProfile ? TimeProfileType.SunclockProfile : TimeProfileType.CalendarProfile;
                                // A definition the evaluator rejects with ArgumentException is
                                // logged and skipped, so the remaining profiles still load.
                                try
                                {
                                    _timeProfileEvaluators.AddTimeProfile(tpVmo.Id, tpVmo.DefinitionXml, tpType);
                                    _vmoTimeProfileLastModified[tpVmo.Id] = tpVmo.LastModified;
                                }
                                catch (ArgumentException e)
                                {
                                    const string msg = "Error adding or updating time profile";
                                    _logger.LogError(msg, e);
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception e)
            {
                const string msg = "Error opening VMO connection";
                _logger.LogError(msg, e);
            }
        }

        // ----------------------- ITimeProfileManager ----------------------

        /// <inheritdoc />
        public bool IsActiveNow(Guid id)
        {
            return _timeProfileEvaluators.EvaluateTimeProfile(id, DateTime.UtcNow);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_refreshTimer != null)
                {
                    _refreshTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    _refreshTimer.Dispose();
                }
                if (_vmoClient != null)
                {
                    _vmoClient.Dispose();
                }
            }
        }
    }
}
