using System;

namespace VideoOS.UI.PlaybackTimeControl
{
    /// <summary>
    /// time in PlaybackTimeControlSlider change.
    /// </summary>
    public class ChangeTimeEventArgs : EventArgs
    {
        /// <summary>
        /// Set only by the internal constructor, so handlers receive the time as raised and cannot
        /// change it.
        /// </summary>
        private DateTime _time;
        /// <summary>
        /// initializes a new instance of the ChangeTimeEventArgs
        /// </summary>
        /// <param name="time"></param>
        internal ChangeTimeEventArgs(DateTime time)
        {
            _time = time;
        }
        /// <summary>
        /// Has time in PlaybackTimeControlSlider change.
        /// </summary>
        public DateTime Time
        {
            get { return _time; }
        }
    }
}
