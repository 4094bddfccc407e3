using System;

namespace VideoOS.EventServer.Common.Domain.FetchSession
{
    /// <summary>
    /// Interface defining event to listen to recieve line update notification and common method to start or stop the line fetching.
    /// </summary>
    public interface ILineFetchUpdateController<T>
    {
        /// <summary>
        /// Subscribers receive typed line updates. The event holds a reference to each handler, so
        /// unsubscribe to let a subscriber be collected.
        /// </summary>
        event EventHandler<LineFetchUpdateEventArgs<T>> LineFetchUpdateEvent;
    }
}
