using System;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Holds the time of the last license activation
    /// </summary>
    public static class LicenseActivationDateHelper
    {
        /// <summary>
        /// MinValue means no activation has been recorded since startup.
        /// </summary>
        private static DateTime _lastActivationTime = DateTime.MinValue;

        /// <summary>
        /// Gets or sets the last license activation time
        /// </summary>
        public static DateTime LastActivationTime
        {
            get { return _lastActivationTime; }
            set { _lastActivationTime = value; }
        }
    }
}
