using System;
using System.Collections.Generic;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Messaging.Internal;

namespace VideoOS.EventServer.Messages.Domain.Index
{
    /// <summary>
    /// The message broker's index of its registered filters, which tells whether any filter
    /// takes a message.
    /// </summary>
    public interface IFilterIndex
    {
        bool IsMatch(ExternalMessage message);

        bool TryAddFilter(CommunicationFilter filter);

        bool TryRemoveFilter(Guid id);
    }

    /// <summary>
    /// Whether a message id is taken by the keys of the index (message ids with their filter counts).
    /// </summary>
    internal interface IMatcher
    {
        bool Match(string messageId, IDictionary<string, int> messageIdIndex);
    }

    /// <summary>
    /// Adds and removes the keys of the filters of one kind.
    /// </summary>
    internal interface IIndexGenerator
    {
        bool IsAppropriate(CommunicationFilter filter);

        void AddToIndex(CommunicationFilter filter, IDictionary<string, int> messageIdIndex);

        void RemoveFromIndex(CommunicationFilter filter, IDictionary<string, int> messageIdIndex);
    }
}
