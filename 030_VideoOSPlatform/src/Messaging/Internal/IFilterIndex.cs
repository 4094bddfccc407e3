/*
 * Contract for a filter index: add or remove filters by id, and test a message.
 */
using System;

namespace VideoOS.Platform.Messaging.Internal
{
    internal interface IFilterIndex
    {
        bool IsMatch(ExternalMessage message);

        bool TryAddFilter(CommunicationFilter filter);

        bool TryRemoveFilter(Guid id);
    }
}
