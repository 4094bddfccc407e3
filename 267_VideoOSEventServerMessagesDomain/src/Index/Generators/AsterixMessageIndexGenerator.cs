/*
 * Indexes message-id filters for any source that carry exactly one wildcard flag. Each filter adds
 * to or removes from the shared count map both its bare id and a starred key. With isStart true
 * the filter must have EndsWith set and StartWith clear, and gets key *X; with false it is the
 * reverse, giving X*.
 */
using System.Collections.Generic;
using VideoOS.Platform.Messaging.Internal;

namespace VideoOS.EventServer.Messages.Domain.Index.Generators
{
    internal sealed class AsterixMessageIndexGenerator : BaseMessageIndexGenerator
    {
        private readonly bool _isStart;

        public AsterixMessageIndexGenerator(bool isStart)
        {
            _isStart = isStart;
        }

        public override void AddToIndex(CommunicationFilter filter, IDictionary<string, int> messageIdIndex)
        {
            AddIndex(filter, messageIdIndex, "", ""); // Always add Strict
            // Example: with isStart false and MessageId "Alarm.", this adds counts for "Alarm."
            // and "Alarm.*".
            AddIndex(filter, messageIdIndex, _isStart ? "*" : "", _isStart ? "" : "*"); // Add either X* or *X
        }

        public override bool IsAppropriate(CommunicationFilter filter)
        {
            // ^ binds tighter than &&, so with isStart true this needs StartWith false and
            // EndsWith true. A filter with both flags set is accepted by neither instance.
            return IsMessageIdAnySourceFilter(filter) &&
                   _isStart ^ filter.CommunicationIdFilter.StartWith.Equals(true) &&
                   !_isStart ^ filter.CommunicationIdFilter.EndsWith.Equals(true);
        }

        public override void RemoveFromIndex(CommunicationFilter filter, IDictionary<string, int> messageIdIndex)
        {
            RemoveIndex(filter, messageIdIndex, "", ""); // Always remove Strict
            RemoveIndex(filter, messageIdIndex, _isStart ? "*" : "", _isStart ? "" : "*"); // Remove either X* or *X
        }
    }
}
