using System;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// Interface for receiving events
    /// </summary>
    public interface IEventReceiver
    {
        /// <summary>
        /// An event has been triggered
        /// </summary>
        event EventHandler<TriggerEventEventArgs> TriggerEventReceived;
    }
}
