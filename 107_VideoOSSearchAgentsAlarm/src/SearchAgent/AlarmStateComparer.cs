/*
 * Treats two alarm states as equal when both number and name match, so duplicates collapse into
 * one.
 */
using System.Collections.Generic;
using VideoOS.EventServer.Communication.Configuration;

namespace VideoOS.SearchAgents.Alarm.SearchAgent
{
    public class AlarmStateComparer : IEqualityComparer<AlarmState>
    {
        public bool Equals(AlarmState x, AlarmState y)
        {
            return x.Number == y.Number && x.Name == y.Name;
        }

        public int GetHashCode(AlarmState obj)
        {
            // Hashes the name joined to the number, for example "Open" and 3 hash as "Open3", so
            // equal states hash alike.
            return (obj.Name + obj.Number).GetHashCode();
        }
    }
}
