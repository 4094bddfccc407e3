using System;
using VideoOS.EventServer.Common.Configuration;

namespace VideoOS.EventServer.Alarms.Domain.Configuration
{
    /// <summary>
    /// Configuration of an "AlarmAction". An alarm action is bound to a certain alarm, bonding
    /// saved in MeltaLio database which is being read by rule engine.
    /// </summary>
    public class ConfigAlarmAction
    {
        /// <summary>
        /// Id of the alarm action larger purpose.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Id of the action type.
        /// </summary>
        public Guid ActionType { get; set; }

        /// <summary>
        /// Data of the alarm action.
        /// </summary>
        public string Data { get; set; }

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="actionType"></param>
        /// <param name="data"></param>
        public ConfigAlarmAction(Guid id, Guid actionType, string data)
        {
            // The values are stored as given, with no check on empty ids or null data.
            Id = id;
            ActionType = actionType;
            Data = data;
        }
    }
}
