/*
 * Shared rules for turning filters into reference counts keyed by message-id pattern. A filter
 * qualifies only when it names no endpoint, has a non-empty message id and has no event header
 * type. The exact variant also needs both StartWith and EndsWith to be clear. Keys are prefix + id
 * + postfix, and each count records how many filters share that key.
 */
namespace VideoOS.Event.Server.DRARIVEL.CommunicationService.Index
{
    using System.Collections.Generic;
    using VideoOS.Platform;
    using VideoOS.Platform.Messaging.Internal;

    abstract class BaseMessageIndexGenerator : IIndexGenerator
    {
        public abstract void AddToIndex(CommunicationFilter filter, IDictionary<string, int> messageIdIndex);

        public abstract bool IsAppropriate(CommunicationFilter filter);

        public abstract void RemoveFromIndex(CommunicationFilter filter, IDictionary<string, int> messageIdIndex);

        protected static bool IsMessageIdAnySourceFilter(CommunicationFilter filter)
        {
            return filter.EndPoint == null && !string.IsNullOrEmpty(filter.CommunicationIdFilter.MessageId) && string.IsNullOrEmpty(filter.CommunicationIdFilter.EventHeaderType);
        }

        protected static bool IsExactMessageIdAnySourceFilter(CommunicationFilter filter)
        {
            return IsMessageIdAnySourceFilter(filter) && !filter.CommunicationIdFilter.StartWith && !filter.CommunicationIdFilter.EndsWith;
        }

        protected static void AddIndex(CommunicationFilter filter, IDictionary<string, int> messageIdIndex, string prefix, string postfix)
        {
            int count;
            var key = prefix + filter.CommunicationIdFilter.MessageId + postfix;
            if (messageIdIndex.TryGetValue(key, out count))
            {
                count++;
            }
            else
            {
                count = 1;
            }
            // Counting lets several filters share a key. Two filters on the same id give a count
            // of 2, and one removal leaves 1, so the key still matches.
            messageIdIndex[key] = count;
        }

        protected static void RemoveIndex(CommunicationFilter filter, IDictionary<string, int> messageIdIndex, string prefix, string postfix)
        {
            int count;
            var key = prefix + filter.CommunicationIdFilter.MessageId + postfix;
            // The count never goes below zero. A key that was missing is written back as 0, which
            // StrictMatcher treats as no match.
            if (messageIdIndex.TryGetValue(key, out count) && count > 0)
            {
                count--;
            }
            messageIdIndex[key] = count;
        }
    }
}
