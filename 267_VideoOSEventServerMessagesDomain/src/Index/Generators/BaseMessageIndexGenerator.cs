/*
 * Shared base for index generators, which turn a CommunicationFilter into keys of a
 * string-to-count map. The helper checks accept only filters with no EndPoint, a non-empty
 * MessageId and no EventHeaderType. Each key is built as prefix + MessageId + postfix, so several
 * filters that give the same key share one reference count.
 */
using System.Collections.Generic;
using VideoOS.Platform.Messaging.Internal;

namespace VideoOS.EventServer.Messages.Domain.Index.Generators
{
    internal abstract class BaseMessageIndexGenerator : IIndexGenerator
    {
        public abstract void AddToIndex(CommunicationFilter filter, IDictionary<string, int> messageIdIndex);

        public abstract bool IsAppropriate(CommunicationFilter filter);

        public abstract void RemoveFromIndex(CommunicationFilter filter, IDictionary<string, int> messageIdIndex);

        protected static bool IsMessageIdAnySourceFilter(CommunicationFilter filter)
        {
            return filter.EndPoint == null &&
                   !string.IsNullOrEmpty(filter.CommunicationIdFilter.MessageId) &&
                   string.IsNullOrEmpty(filter.CommunicationIdFilter.EventHeaderType);
        }

        /// <summary>
        /// Exact means neither wildcard flag is set, which is the case the asterisk generators
        /// never accept.
        /// </summary>
        protected static bool IsExactMessageIdAnySourceFilter(CommunicationFilter filter)
        {
            return IsMessageIdAnySourceFilter(filter) &&
                   !filter.CommunicationIdFilter.StartWith &&
                   !filter.CommunicationIdFilter.EndsWith;
        }

        /// <summary>
        /// The map holds counts rather than flags: two filters on "X" store 2, and one removal
        /// leaves 1, so the key still matches.
        /// </summary>
        protected static void AddIndex(CommunicationFilter filter, IDictionary<string, int> messageIdIndex, string prefix, string postfix)
        {
            int count;
            var key = prefix + filter.CommunicationIdFilter.MessageId + postfix;
            if (messageIdIndex.TryGetValue(key, out count))
                count++;
            else
                count = 1;

            messageIdIndex[key] = count;
        }

        /// <summary>
        /// The count never drops below 0. A key not yet present is written with 0, so removed keys
        /// stay in the map with a zero count.
        /// </summary>
        protected static void RemoveIndex(CommunicationFilter filter, IDictionary<string, int> messageIdIndex, string prefix, string postfix)
        {
            int count;
            var key = prefix + filter.CommunicationIdFilter.MessageId + postfix;
            if (messageIdIndex.TryGetValue(key, out count) && count > 0)
                count--;
            messageIdIndex[key] = count;
        }
    }
}
