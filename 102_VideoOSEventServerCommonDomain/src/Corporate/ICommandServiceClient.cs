using System;
using System.Collections.Generic;

namespace VideoOS.EventServer.Common.Domain.Corporate
{
    /// <summary>
    /// Interface to allow call back into EventServerPlugin from Corporate Command Service Skill
    /// </summary>
    public interface ICommandServiceClient
    {
        /// <summary>
        /// To send Event trigger to event server
        /// </summary>
        /// <param name="eventId">Event id for which trigger needs to sent</param>
        /// <param name="metadata">Optional metadata to trigger event.</param>
        void EventTriggerWithMetadata(System.Guid eventId, IReadOnlyDictionary<string, string> metadata);
    }
}
