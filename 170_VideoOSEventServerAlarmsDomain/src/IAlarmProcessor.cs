using System;
using VideoOS.Platform.Data;

namespace VideoOS.EventServer.Alarms.Domain
{
    /// <summary>
    /// Interface for alarm processing adding objects to the domain.
    /// </summary>
    public interface IAlarmProcessor : IDisposable
    {
        /// <summary>
        /// Processes the alarm object (from the Event server).
        /// </summary>
        /// <param name="baseEvent">Alarm object to process.</param>
        void Process(BaseEvent baseEvent);

        /// <summary>
        /// Processes the alarm object (from the Event server).
        /// </summary>
        /// <param name="alarm">Alarm object to process.</param>
        void Process(Alarm alarm);
    }
}
