/*
 * Index of communication filters that tells whether a message matches; adding and removing filters
 * report success as a bool.
 */
using System;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Messaging.Internal;

namespace VideoOS.Event.Server.DRARIVEL.CommunicationService
{
    internal interface IFilterIndex
    {
        bool IsMatch(ExternalMessage message);
        bool TryAddFilter(CommunicationFilter filter);
        bool TryRemoveFilter(Guid id);
    }
}
