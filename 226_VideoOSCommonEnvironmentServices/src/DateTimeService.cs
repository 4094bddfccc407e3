/*
 * Implements IDateTimeService by reading the system clock's local time, UTC time and local date on
 * each call.
 */
using System;

namespace VideoOS.Common.EnvironmentServices
{
    /// <summary>
    /// Reads the system clock.
    /// </summary>
    public class DateTimeService : IDateTimeService
    {
        public DateTime Now => DateTime.Now;
        public DateTime UtcNow => DateTime.UtcNow;
        public DateTime Today => DateTime.Today;
    }
}
