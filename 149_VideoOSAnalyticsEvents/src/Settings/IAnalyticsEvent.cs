using System;

namespace VideoOS.Analytics.Events.Settings
{
    /// <summary>
    /// Analytics event interface
    /// </summary>
    public interface IAnalyticsEvent
    {
        /// <summary>
        /// Name of the analytics event
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Id of the analytics event
        /// </summary>
        Guid Id { get; set; }

        /// <summary>
        /// Description of the analytics event
        /// </summary>
        string Description { get; set; } 
    }
}
