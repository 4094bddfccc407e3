/*
 * Matches only when the index holds the exact message id with a count above zero, so keys left at
 * 0 by removals count as absent.
 */
namespace VideoOS.Event.Server.DRARIVEL.CommunicationService.Index
{
    using System.Collections.Generic;

    class StrictMatcher : IMatcher
    {
        public bool Match(string messageId, IDictionary<string, int> messageIdIndex)
        {
            var count = 0;
            return messageIdIndex.TryGetValue(messageId, out count) && count > 0;
        }
    }
}
