using System.Collections.Generic;

namespace VideoOS.EventServer.Alarms.Domain
{
    /// <summary>
    /// Interface for fetch sessions.
    /// </summary>
    public interface IAlarmLineFetchUpdateController
    {
        /// <summary>
        /// Adds new alarm lines to the fetch session.
        /// </summary>
        /// <param name="alarmLines">The new alarm lines to add.</param>
        void NewUpdateAlarms(IEnumerable<UpdatedAlarmLine> alarmLines);
    }
}
