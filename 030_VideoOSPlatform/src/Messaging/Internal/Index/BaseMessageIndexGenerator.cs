/*
 * Shared base for the index generators. Subclasses decide which filters they take and which keys
 * they touch, while AddIndex and RemoveIndex keep a count per key so that several filters can
 * share one key.
 */
using System.Collections.Generic;

namespace VideoOS.Platform.Messaging.Internal.Index
{
    internal abstract class BaseMessageIndexGenerator : IIndexGenerator
    {
        public abstract void AddToIndex(CommunicationFilter filter, IDictionary<string, int> messageIdIndex);

        public abstract bool IsAppropriate(CommunicationFilter filter);

        public abstract void RemoveFromIndex(CommunicationFilter filter, IDictionary<string, int> messageIdIndex);

        /// <summary>
        /// Only filters with no endpoint, a message id and no event header type qualify; every
        /// generator shown refuses all other filters.
        /// </summary>
        protected static bool IsMessageIdAnySourceFilter(CommunicationFilter filter)
        {
            return filter.EndPoint == null && !string.IsNullOrEmpty(filter.CommunicationIdFilter.MessageId) &&
                   string.IsNullOrEmpty(filter.CommunicationIdFilter.EventHeaderType);
        }

        protected static bool IsExactMessageIdAnySourceFilter(CommunicationFilter filter)
        {
            return IsMessageIdAnySourceFilter(filter) && !filter.CommunicationIdFilter.StartWith &&
                   !filter.CommunicationIdFilter.EndsWith;
        }

        protected static void AddIndex(CommunicationFilter filter, IDictionary<string, int> messageIdIndex, string prefix, string postfix)
        {
            int i;
            // Key example: prefix "*" and id "Alarm" give "*Alarm".
            string messageId = prefix + filter.CommunicationIdFilter.MessageId + postfix;
            if (messageIdIndex.TryGetValue(messageId, out i))
                i ++;
            else
                i = 1;

            // Two filters on "Alarm" give a count of 2; removing one leaves 1, so matching
            // continues.
            messageIdIndex[messageId] = i;
        }

        protected static void RemoveIndex(CommunicationFilter filter, IDictionary<string, int> messageIdIndex, string prefix, string postfix)
        {
            int i;
            string messageId = prefix + filter.CommunicationIdFilter.MessageId + postfix;
            // A missing key or a zero count is stored as zero, never as a negative number; zero
            // entries stay in the dictionary, but StrictMatcher ignores them.
            if (messageIdIndex.TryGetValue(messageId, out i) && i > 0)
                i --;
            
            messageIdIndex[messageId] = i;
        }
    }
}
