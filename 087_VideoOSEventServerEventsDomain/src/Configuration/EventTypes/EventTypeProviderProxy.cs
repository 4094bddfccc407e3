/*
 * Puts a factory-built caching proxy in front of another event type provider. Single-type lookups
 * go through the proxy's dictionary view, while group lookups go straight to the target.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Central.Util;
using System.Collections.Generic;

namespace VideoOS.EventServer.Events.Domain.Configuration.EventTypes
{
    using VideoOS.EventServer.Common.ConfigRestApi.Client;

    public class EventTypeProviderProxy : IEventTypeProvider
    {
        private readonly IDictTryGetValue<Guid, EventTypes> _proxy;
        private readonly IEventTypeProvider _target;

        public EventTypeProviderProxy(IEventTypeProvider target, Action updateTarget, TimeSpan updateTimeout, TimeSpan keyLifeSpan, ILogger logger)
            : this(DictTryGetValueProxy<Guid, EventTypes>.Create, target, updateTarget, updateTimeout, keyLifeSpan, logger)
        {
        }

        public EventTypeProviderProxy(Func<IDictTryGetValue<Guid, EventTypes>, Action, TimeSpan, TimeSpan, ILogger, IDictTryGetValue<Guid, EventTypes>> factory,
            IEventTypeProvider target, Action updateTarget, TimeSpan updateTimeout, TimeSpan keyLifeSpan, ILogger logger)
        {
            _target = target;
            // The target is wrapped as a dictionary so the proxy can fetch misses through it.
            // updateTarget, the timeout and the key life span are passed to the factory unchanged.
            _proxy = factory(new Wrapper(target), updateTarget, updateTimeout, keyLifeSpan, logger);
        }

        public EventTypes GetEventType(Guid id)
        {
            // The TryGetValue result is ignored. On a miss, result is left null, so callers get
            // null for unknown ids.
            _proxy.TryGetValue(id, out var result);
            return result;
        }

        public async Task<IEnumerable<Guid>> GetEventTypesByEventTypeGroupAsync(Guid eventTypeGroup)
        {
            return await _target.GetEventTypesByEventTypeGroupAsync(eventTypeGroup);
        }

        private class Wrapper : IDictTryGetValue<Guid, EventTypes>
        {
            internal IEventTypeProvider _target { get; }

            public Wrapper(IEventTypeProvider target)
            {
                _target = target ?? throw new ArgumentNullException(nameof(target));
            }
            /// <summary>
            /// Reports a hit only when the target returns a non-null type.
            /// </summary>
            public bool TryGetValue(Guid key, out EventTypes value)
            {
                value = _target.GetEventType(key);
                return value != null;
            }
        }
    }
}
