using System.Collections.Generic;
using System;
using VideoOS.Platform.Messaging;

namespace VideoOS.UI.Common.WPF
{
    /// <summary>
    /// Describes an event subscription, either by event types from all sources or by sources for
    /// all event types.
    /// </summary>
    public class ServerSubscription : IServerSubscription
    {
        /// <summary>
        /// Defines the subsription except the part of supplying events.
        /// </summary>
        public int SubscriptionType { get; set; }

        /// <summary>
        /// Specifies the requested event types to receive - from all sources.
        /// </summary>
        public IEnumerable<int> EventTypes { get; set; }

        /// <summary>
        /// Specifies the sources - from all event types.
        /// </summary>
        public IEnumerable<Guid> Sources { get; set; }
    }
}
