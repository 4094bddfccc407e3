using System;
using VideoOS.RemoteClient.Application.Controllers;

namespace VideoOS.RemoteClient.API.Event
{
    /// <summary>
    /// Provides data for the browse time changed event
    /// </summary>
    public class BrowseTimeChangedEventArgs : EventArgs
    {
        private DateTime _time;

        /// <summary>
        /// Internal, so only this API creates these arguments, from the browse controller's time.
        /// </summary>
        internal BrowseTimeChangedEventArgs(DateTime time)
        {
            _time = time;
        }

        /// <summary>
        /// Gets the time for the new location in browse
        /// </summary>
        public virtual DateTime Time
        {
            get { return _time; }
        }

    }
}
