/*
 * Carries one DateTime as event data; the internal constructor sets it once and the Time property
 * only reads it back.
 */
using System;

namespace VideoOS.Central.Client.Windows.VideoView
{
    class ChangeTimeEventArgs : EventArgs
    {
        private DateTime _time;

        internal ChangeTimeEventArgs(DateTime time)
        {
            _time = time;
        }

        public DateTime Time
        {
            get { return _time; }
        }
    }
}
