/*
 * Indexes filters that have a message id and neither wildcard flag under the plain id key, so only
 * an identical message id matches through StrictMatcher. Removal decrements that key.
 */
using System.Collections.Generic;

namespace VideoOS.Platform.Messaging.Internal.Index
{
    internal class StrictMessageIndexGenerator : BaseMessageIndexGenerator
    {
        public override void AddToIndex(CommunicationFilter filter, IDictionary<string, int> messageIdIndex)
        {
            AddIndex(filter, messageIdIndex, @"", @"");
        }

        public override bool IsAppropriate(CommunicationFilter filter)
        {
            return IsExactMessageIdAnySourceFilter(filter);
        }

        public override void RemoveFromIndex(CommunicationFilter filter, IDictionary<string, int> messageIdIndex)
        {
            RemoveIndex(filter, messageIdIndex, @"", @"");
        }
    }
}
