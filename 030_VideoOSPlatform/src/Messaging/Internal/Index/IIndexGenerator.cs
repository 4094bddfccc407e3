/*
 * Pairs a filter test with the add and remove steps that keep the shared key-count dictionary up
 * to date.
 */
using System.Collections.Generic;

namespace VideoOS.Platform.Messaging.Internal.Index
{
    internal interface IIndexGenerator
    {
        bool IsAppropriate(CommunicationFilter filter);

        void AddToIndex(CommunicationFilter filter, IDictionary<string, int> messageIdIndex);

        void RemoveFromIndex(CommunicationFilter filter, IDictionary<string, int> messageIdIndex);
    }
}
