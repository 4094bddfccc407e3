using System.Collections.Generic;
using VideoOS.EventServer.Common.Domain;

namespace VideoOS.EventServer.Alarms.Domain
{
    /// <summary>
    /// Interface for updating the internal state of preconfigured servers
    /// </summary>
    public interface IServersAlarmStatesUpdater
    {
        /// <summary>
        /// Updates the server alarm state history for preconfigured servers
        /// </summary>
        /// <param name="states">List of server alarm states from the server</param>
        void SetAlarmStates(List<DeviceAlarmState> states);
    }
}
