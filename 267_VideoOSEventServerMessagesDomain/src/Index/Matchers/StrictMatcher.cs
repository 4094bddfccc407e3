/*
 * Matches only a key present with a count above zero, so keys left at 0 after removal no longer
 * match.
 */
using System.Collections.Generic;

namespace VideoOS.EventServer.Messages.Domain.Index.Matchers
{
    internal sealed class StrictMatcher : IMatcher
    {
        public bool Match(string messageId, IDictionary<string, int> messageIdIndex)
        {
            int count = 0;
            return messageIdIndex.TryGetValue(messageId, out count) && count > 0;
        }
    }
}
