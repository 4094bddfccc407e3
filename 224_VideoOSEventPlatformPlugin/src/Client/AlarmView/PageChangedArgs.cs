/*
 * Event data for a page change, giving the new page number and a flag for the direction of the
 * move.
 */
using System;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmView
{
    public class PageChangedArgs : EventArgs
    {
        /// <summary>
        /// Set once by the constructor and exposed only through read-only properties.
        /// </summary>
        bool _up;
        int _pageNumber;

        public PageChangedArgs(int pageNumber, bool up)
        {
            _up = up;
            _pageNumber = pageNumber;
        }

        public bool Up
        {
            get {
                return _up;
            }
        }

        public int PageNumber
        {
            get {
                return _pageNumber;
            }
        }
    }
}
