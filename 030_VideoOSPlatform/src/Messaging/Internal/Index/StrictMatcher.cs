/*
 * Exact lookup: a message id matches only when its key exists with a count above zero.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Platform.Messaging.Internal.Index
{
    internal class StrictMatcher : IMatcher
    {
        public bool Match(string messageId, IDictionary<string, int> messageIdIndex)
        {
            int numberOfFilters = 0;

            return messageIdIndex.TryGetValue(messageId, out numberOfFilters) && numberOfFilters > 0;
        }
    }
}
