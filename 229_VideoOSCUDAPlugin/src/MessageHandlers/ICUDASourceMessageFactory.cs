/*
 * Picks a source message receiver for a grouped message id with its source FQID, for a state with
 * its item, or for an event GUID with its item.
 */
using System;
using VideoOS.Common.State;
using VideoOS.Platform;
using VideoOS.Platform.Data;

namespace VideoOS.CUDAPlugin.MessageHandlers
{
    public interface ICUDASourceMessageFactory
    {
        ISourceMessageReceiver GetGroupReceiver(int messageId, FQID source);

        ISourceMessageReceiver GetReceiver(IState state, Item source);

        ISourceMessageReceiver GetReceiver(Guid eventId, Item source);
    }
}
