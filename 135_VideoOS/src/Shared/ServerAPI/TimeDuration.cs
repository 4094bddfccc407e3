/*
 * Wraps an ITimeDuration and exposes its length in microseconds, read from the wrapped object on
 * every access.
 */
using VideoOS.Shared.ServerAPI.Interface;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Absolute duration of time.
    /// </summary>
    public class TimeDuration
    {
        /// <summary>
        /// Held by reference and not null-checked, so a null value fails on the first Microseconds
        /// read.
        /// </summary>
        ITimeDuration _timeDuration;

        /// <summary>
        /// Time duration in microseconds.
        /// </summary>
        public long Microseconds
        {
            get
            {
                return _timeDuration.MicroSeconds;
            }
        }

        /// <summary>
        /// Instantiate the object from the underlying time duration.
        /// </summary>
        public TimeDuration(ITimeDuration timeDuration)
        {
            _timeDuration = timeDuration;
        }
    }
}
