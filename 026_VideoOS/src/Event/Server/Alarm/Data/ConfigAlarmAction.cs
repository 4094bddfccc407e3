/*
 * Holds one configured alarm action: its id, the Guid of its action type and a data string, all
 * settable after construction.
 */
using System;

namespace VideoOS.Event.Server.Alarm.Data
{
    public class ConfigAlarmAction
    {
        public Guid Id { get; set; }
        public Guid ActionType { get; set; }
        public string Data { get; set; }
        public ConfigAlarmAction(Guid id, Guid actionType, string data)
        {
            Id = id;
            ActionType = actionType;
            Data = data;
        }
    }
}
