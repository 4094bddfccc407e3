using System;
using System.Globalization;

namespace VideoOS.Platform.SDK.StatusClient.StatusEventArgs
{
    /// <summary>
    /// Base class for event arguments that are used in the SystemStatusClient.
    /// </summary>
    public class StatusApiEventArgs : EventArgs
    {
        /// <summary>
        /// Base of every status args class. The time feeds the default dedupe key.
        /// </summary>
        private readonly DateTime _time;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="time">The time of the event</param>
        public StatusApiEventArgs(DateTime time)
        {
            _time = time;
        }

        /// <summary>
        /// Get the time the event was generated. 
        /// The time is reported from the recording server generating the event (UTC time)
        /// </summary>
        public DateTime Time
        {
            get { return _time; }
        }

        /// <summary>
        /// Creates a key suitable for deduplicating events.
        /// </summary>
        /// <returns></returns>
        public virtual string GetUniqueKey()
        {
            // The invariant culture keeps the key the same whatever the thread culture. The
            // default DateTime format has whole-second resolution, so events of one type within
            // the same second share a key.
            return GetType().FullName + _time.ToString(CultureInfo.InvariantCulture);
        }
    }
}
