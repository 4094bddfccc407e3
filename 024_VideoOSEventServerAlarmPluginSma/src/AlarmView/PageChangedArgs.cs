using System;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// Events for page update
    /// </summary>
    public class PageChangedArgs : EventArgs
    {
        /// <summary>
        /// Immutable. PageNumber is the page after the move, and Up gives the direction of the
        /// move.
        /// </summary>
        private bool _up;

        private int _pageNumber;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pageNumber">The number of the page after change</param>
        /// <param name="up">true if upwards, false if down</param>
        public PageChangedArgs(int pageNumber, bool up)
        {
            _up = up;
            _pageNumber = pageNumber;
        }

        /// <summary>
        /// true if upwards, false if down
        /// </summary>
        public bool Up => _up;

        /// <summary>
        /// The number of the page after change
        /// </summary>
        public int PageNumber => _pageNumber;
    }
}
