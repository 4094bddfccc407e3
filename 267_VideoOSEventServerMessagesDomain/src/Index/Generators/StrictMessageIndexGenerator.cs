/*
 * Adds filters that match one exact message id from any source to the message-id index, and
 * removes them again. It passes two empty strings as the extra arguments of the base class's
 * AddIndex and RemoveIndex, and IsAppropriate decides which filters it takes.
 */
using System.Collections.Generic;
using VideoOS.Platform.Messaging.Internal;

namespace VideoOS.EventServer.Messages.Domain.Index.Generators
{
    /// <summary>
    /// Indexes filters on one exact message id.
    /// </summary>
    internal sealed class StrictMessageIndexGenerator : BaseMessageIndexGenerator
    {
        public override void AddToIndex(CommunicationFilter filter, IDictionary<string, int> messageIdIndex)
        {
            AddIndex(filter, messageIdIndex, "", "");
        }

        public override bool IsAppropriate(CommunicationFilter filter)
        {
            return IsExactMessageIdAnySourceFilter(filter);
        }

        public override void RemoveFromIndex(CommunicationFilter filter, IDictionary<string, int> messageIdIndex)
        {
            RemoveIndex(filter, messageIdIndex, "", "");
        }
    }
}
