/*
 * Decides whether a message id hits any key with a positive count.
 */
using System.Collections.Generic;

namespace VideoOS.Platform.Messaging.Internal.Index
{
    internal interface IMatcher
    {
        bool Match(string messageId, IDictionary<string, int> messageIdIndex);
    }
}
