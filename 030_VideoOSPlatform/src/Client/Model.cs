/*
 * Holds a time span in minutes that is snapped to a fixed ladder of steps whenever it is set, then
 * notifies bindings of the change. The setter sends each value through GetNearbyTimeSpanInMinutes.
 * That method picks a band (weeks, days, 40 minutes to a day, or under 40 minutes) and rounds
 * within it to 1, 2, 5, 10 or 20 minutes; 1, 2, 4, 8, 12, 16 or 20 hours; 1, 2 or 4 days; or 1, 2
 * or 4 weeks.
 */
using System;
using System.ComponentModel;

namespace VideoOS.Platform.Client
{
    class Model : INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Starts at 60, which is already one of the steps, so no snapping is needed.
        /// </summary>
        private int _timeSpanInMinutes = 60;

        #endregion

        #region Public Properties

        public int TimeSpanInMinutes
        {
            get
            {
                return _timeSpanInMinutes;
            }
            set
            {
                // Every step is a whole number of minutes, so the cast loses nothing. The change
                // event fires even when the snapped value equals the old one.
                _timeSpanInMinutes = (int)GetNearbyTimeSpanInMinutes(value);
                OnPropertyChanged("TimeSpanInMinutes");
            }
        }
        #endregion

        private static double GetNearbyTimeSpanInMinutes(int value)
        {
            var timeSpan = new TimeSpan(0, value, 0);

            // Example: 20 days is 20/7 ≈ 2.86 weeks, which is below 3, so it becomes 2 weeks
            // (20160 minutes).
            if (timeSpan.TotalDays >= 7)
            {
                var i = timeSpan.TotalDays / 7;
                if (i >= 3) timeSpan = new TimeSpan(4 * 7, 0, 0, 0);
                else if (i >= 1.5) timeSpan = new TimeSpan(2 * 7, 0, 0, 0);
                else timeSpan = new TimeSpan(7, 0, 0, 0);
            }
            else if (timeSpan.TotalDays >= 1)
            {
                var i = timeSpan.TotalDays;
                if (i >= 7 / 2.0) timeSpan = new TimeSpan(4, 0, 0, 0);
                else if (i >= 1.5) timeSpan = new TimeSpan(2, 0, 0, 0);
                else timeSpan = new TimeSpan(1, 0, 0, 0);
            }
            else if (timeSpan.TotalMinutes >= 40)
            {
                // Example: 90 minutes is 1.5 hours and becomes 2 hours; 5 hours clears the 3-hour
                // threshold and becomes 4 hours.
                var i = timeSpan.TotalHours;
                if (i >= 24 - 6) timeSpan = new TimeSpan(0, 20, 0, 0);
                else if (i >= 24 - 10) timeSpan = new TimeSpan(0, 16, 0, 0);
                else if (i >= 24 - 14) timeSpan = new TimeSpan(0, 12, 0, 0);
                else if (i >= 24 - 18) timeSpan = new TimeSpan(0, 8, 0, 0);
                else if (i >= 24 - 21) timeSpan = new TimeSpan(0, 4, 0, 0);
                else if (i >= 1.5) timeSpan = new TimeSpan(0, 2, 0, 0);
                else timeSpan = new TimeSpan(0, 1, 0, 0);
            }
            else if (timeSpan.TotalMinutes > 0)
            {
                var i = timeSpan.TotalMinutes;
                // Example: 12 minutes is at least 7.5, so it becomes 10 minutes.
                if (i >= 15) timeSpan = new TimeSpan(0, 0, 20, 0);
                else if (i >= 7.5) timeSpan = new TimeSpan(0, 0, 10, 0);
                else if (i >= 2.5) timeSpan = new TimeSpan(0, 0, 5, 0);
                else if (i >= 1.5) timeSpan = new TimeSpan(0, 0, 2, 0);
                else timeSpan = new TimeSpan(0, 0, 1, 0);
            }

            // Zero or negative input matches no branch and comes back unchanged.
            return timeSpan.TotalMinutes;
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
