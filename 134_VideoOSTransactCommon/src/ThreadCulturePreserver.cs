using System;
using System.Globalization;
using System.Threading;

namespace VideoOS.Transact.Common
{
    /// <summary>
    /// Support class for preserving the original culture and reverting to it when disposing
    /// 
    /// Example usage:
    /// 
    /// using(var scope = new ThreadCulturePreserver(resourceCulture, formatCulture))
    /// {
    ///     // work with the new cultures
    /// }
    /// 
    /// </summary>
    public sealed class ThreadCulturePreserver : IDisposable
    {
        private readonly CultureInfo _uiCulture;
        private readonly CultureInfo _culture;

        /// <summary>
        /// Preserve original UI culture and culture
        /// </summary>
        public ThreadCulturePreserver()
        {
            // The captured cultures are restored by Dispose, so the instance must be created
            // before any culture change it is meant to undo.
            _uiCulture = Thread.CurrentThread.CurrentUICulture;
            _culture = Thread.CurrentThread.CurrentCulture;
        }

        /// <summary>
        /// Preserve original UI culture and culture and set new UI and formatting culture
        /// </summary>
        public ThreadCulturePreserver(CultureInfo resourceCulture, CultureInfo formatCulture)
        {
            // Capture before assigning, otherwise Dispose would restore the new cultures instead
            // of the original ones.
            _uiCulture = Thread.CurrentThread.CurrentUICulture;
            _culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentUICulture = resourceCulture;
            Thread.CurrentThread.CurrentCulture = formatCulture;
        }

        /// <summary>
        /// Revert to original UI culture and culture
        /// </summary>
        public void Dispose()
        {
            // Restores on the current thread only, so Dispose must run on the thread that
            // constructed the instance.
            Thread.CurrentThread.CurrentUICulture = _uiCulture;
            Thread.CurrentThread.CurrentCulture = _culture;
        }
    }
}
