/*
 * Handles filters for one exact message id from any source, with neither StartWith nor EndsWith
 * set. It adds or removes a single count under the bare id key, and sits first in the factory's
 * generator list.
 */
namespace VideoOS.Event.Server.DRARIVEL.CommunicationService.Index
{
    using System.Collections.Generic;
    using VideoOS.Platform.Messaging.Internal;

    class StrictMessageIndexGenerator : BaseMessageIndexGenerator
    {
        public override void AddToIndex(CommunicationFilter filter, IDictionary<string, int> messageIdIndex)
        {
            BaseMessageIndexGenerator.AddIndex(filter, messageIdIndex, string.Empty, string.Empty);
        }

        public override bool IsAppropriate(CommunicationFilter filter)
        {
            return BaseMessageIndexGenerator.IsExactMessageIdAnySourceFilter(filter);
        }

        public override void RemoveFromIndex(CommunicationFilter filter, IDictionary<string, int> messageIdIndex)
        {
            BaseMessageIndexGenerator.RemoveIndex(filter, messageIdIndex, string.Empty, string.Empty);
        }
    }
}
