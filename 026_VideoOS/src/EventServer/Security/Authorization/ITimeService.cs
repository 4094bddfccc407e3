using System;

namespace VideoOS.EventServer.Security.Authorization
{
    /// <summary>
    /// Cache expiry reads the clock here instead of DateTime.UtcNow directly.
    /// </summary>
    interface ITimeService
    {
        /// <summary>
        /// UtcNow to track if cache time expired
        /// </summary>
        DateTime UtcNow { get; }
    }

}
