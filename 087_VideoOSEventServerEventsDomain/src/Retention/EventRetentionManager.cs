/*
 * Resolves the number of days each event is kept and forwards configuration changes to an
 * EventRetentionCleaner that it creates and owns. Days resolve in order: a per-event-type setting,
 * then the setting for the group that the config filter manager maps the event's message id to,
 * then the default. Start arms the cleaner's hourly deletion, and Dispose stops it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.EventServer.Events.Domain.Repository;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.Events.Domain.Retention
{
    /// <summary>
    /// The goal of this class is to handle event retention.
    /// </summary>
    /// <remarks>
    /// This class does the following things:
    /// - It decides how long events are kept.
    /// - It can be told when new configuration is provided so that the configuration is
    ///   put into action.
    /// </remarks>
    public sealed class EventRetentionManager : IEventRetentionManager, IDisposable
    {
        private readonly IEventRetentionConfig _eventRetentionConfig;
        private readonly IConfigFilterManager _configFilterManager;
        private readonly EventRetentionCleaner _eventRetentionCleaner;

        public EventRetentionManager(
            IEventRetentionRepository eventRetentionRepository,
            IEventRetentionConfig eventRetentionConfig,
            IConfigFilterManager configFilterManager,
            ILogger logger)
        {
            _eventRetentionConfig = eventRetentionConfig ?? throw new ArgumentNullException(nameof(eventRetentionConfig));
            _configFilterManager = configFilterManager ?? throw new ArgumentNullException(nameof(configFilterManager));

            if (eventRetentionRepository == null)
                throw new ArgumentNullException(nameof(eventRetentionRepository));
            if (logger == null)
                throw new ArgumentNullException(nameof(logger));
            // The cleaner gets the same config and filter manager objects, so group retentions set
            // through this class are used by its expiration updates.
            _eventRetentionCleaner = new EventRetentionCleaner(_eventRetentionConfig, configFilterManager, eventRetentionRepository, logger);
        }

        public void Start()
        {
            _eventRetentionCleaner.Start();
        }

        /// <summary>
        /// A day count below zero leaves the configuration untouched and skips the update, while
        /// zero is accepted. Every listed group gets the same value, and then one expiration update
        /// runs for all of them.
        /// </summary>
        public async Task SetRetentionGroupsAsync(IEnumerable<Guid> eventRetentionGroups, int daysToKeepEvents)
        {
            if (daysToKeepEvents > -1)
            {
                foreach (var groupId in eventRetentionGroups)
                {
                    _eventRetentionConfig.SetEventGroupRetention(groupId, daysToKeepEvents);
                }
                await UpdateExpirationAsync();
            }
        }

        public async Task UpdateExpirationAsync()
        {
            await _eventRetentionCleaner.UpdateEventsExpirationAsync();
        }

        /// <summary>
        /// Example: an event stamped at noon whose type has no setting, but whose group keeps 30
        /// days, expires at noon 30 days later.
        /// </summary>
        public DateTime GetExpirationDate(EventHeader baseEventEventHeader)
        {
            var expireTime = ResolveExpireTime(baseEventEventHeader);
            return baseEventEventHeader.Timestamp.AddDays(expireTime);
        }

        public bool ShouldStoreEvent(EventHeader eventHeader)
        {
            // A resolved value of zero or less means the event is not stored.
            return ResolveExpireTime(eventHeader) > 0;
        }

        /// <summary>
        /// The first match wins, so a type setting overrides its group's setting even when the type
        /// setting is shorter.
        /// </summary>
        private int ResolveExpireTime(EventHeader eventHeader)
        {
            int retentionDays;
            if (_eventRetentionConfig.TryGetEventTypeRetention(eventHeader.MessageId, out retentionDays))
            {
                return retentionDays;
            }

            var groupId = _configFilterManager.LookupGroupId(eventHeader.MessageId);
            if (_eventRetentionConfig.TryGetEventGroupRetention(groupId, out retentionDays))
            {
                return retentionDays;
            }

            return _eventRetentionConfig.DefaultRetention;
        }

        public void Dispose()
        {
            _eventRetentionCleaner.Dispose();
            GC.SuppressFinalize(this);
        }
    }
}
