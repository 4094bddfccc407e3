using System.Collections.Generic;
using System.Threading.Tasks;

namespace VideoOS.Platform.EventsAndState
{
    /// <summary>
    /// This interface is used to react on new events and state changes.
    /// </summary>
    public interface IEventReceiver
    {
        /// <summary>
        /// Called when new events (or state changes) have been received by the <see cref="IEventsAndStateSession"/>.
        /// </summary>
        /// <param name="events">The events that have been received</param>
        /// <returns><see cref="Task"/> which completion indicates the method has handled the event</returns>
        Task OnEventsReceivedAsync(IEnumerable<Event> events);

        /// <summary>
        /// Called when the connection state of the <see cref="IEventsAndStateSession"/> session has changed.
        /// </summary>
        /// <param name="newState">The new connection state.</param>
        ///  <returns><see cref="Task"/> which completion indicates that the methods has handled the state change.</returns>
        Task OnConnectionStateChangedAsync(ConnectionState newState);
    }
}
