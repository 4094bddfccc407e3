/*
 * Indexes message-id filters that have a wildcard on one side only. With isStart true it accepts
 * filters with EndsWith set and StartWith clear, and adds the keys "id" and "*id". With isStart
 * false it accepts StartWith without EndsWith, and adds "id" and "id*". Removal decrements the
 * same two keys. A filter with both flags set is accepted by neither instance.
 */
using System.Collections.Generic;

namespace VideoOS.Platform.Messaging.Internal.Index
{
    internal class AsterixMessageIndexGenerator : BaseMessageIndexGenerator
    {
        private readonly bool _isStart;

        public AsterixMessageIndexGenerator(bool isStart)
        {
            _isStart = isStart;
        }

        public override void AddToIndex(CommunicationFilter filter, IDictionary<string, int> messageIdIndex)
        {
            AddIndex(filter, messageIdIndex, @"", @"");
            AddIndex(filter, messageIdIndex, _isStart ? @"*" : @"", _isStart ? @"" : @"*");
        }

        public override bool IsAppropriate(CommunicationFilter filter)
        {
            return IsMessageIdAnySourceFilter(filter) &&
                   (_isStart ^ filter.CommunicationIdFilter.StartWith) &&
                   (!_isStart ^ filter.CommunicationIdFilter.EndsWith);
        }

        public override void RemoveFromIndex(CommunicationFilter filter, IDictionary<string, int> messageIdIndex)
        {
            RemoveIndex(filter, messageIdIndex, @"", @"");
            RemoveIndex(filter, messageIdIndex, _isStart ? @"*" : @"", _isStart ? @"" : @"*");
        }
    }
}
