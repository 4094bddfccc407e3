/*
 * Indexes message-id filters that match by prefix or suffix. With isStart false, it takes filters
 * with StartWith set and EndsWith clear and records the key id*. With isStart true, it takes
 * EndsWith-only filters and records *id. Both variants also add the plain id, so the exact id
 * matches as well.
 */
namespace VideoOS.Event.Server.DRARIVEL.CommunicationService.Index
{
    using System.Collections.Generic;
    using VideoOS.Platform;
    using VideoOS.Platform.Messaging.Internal;

    class AsterixMessageIndexGenerator : BaseMessageIndexGenerator
    {
        private readonly bool _isStart;

        public AsterixMessageIndexGenerator(bool isStart)
        {
            _isStart = isStart;
        }

        public override void AddToIndex(CommunicationFilter filter, IDictionary<string, int> messageIdIndex)
        {
            BaseMessageIndexGenerator.AddIndex(filter, messageIdIndex, string.Empty, string.Empty);
            BaseMessageIndexGenerator.AddIndex(filter, messageIdIndex, _isStart ? "*" : string.Empty, (_isStart) ? string.Empty : "*");
        }

        public override bool IsAppropriate(CommunicationFilter filter)
        {
            return
                BaseMessageIndexGenerator.IsMessageIdAnySourceFilter(filter)
                &&
                (_isStart != filter.CommunicationIdFilter.StartWith)
                &&
                (!_isStart != filter.CommunicationIdFilter.EndsWith);
        }

        public override void RemoveFromIndex(CommunicationFilter filter, IDictionary<string, int> messageIdIndex)
        {
            BaseMessageIndexGenerator.RemoveIndex(filter, messageIdIndex, string.Empty, string.Empty);
            // Removal mirrors AddToIndex key for key, so both counts drop together.
            BaseMessageIndexGenerator.RemoveIndex(filter, messageIdIndex, _isStart ? "*" : string.Empty, (_isStart) ? string.Empty : "*");
        }
    }
}
