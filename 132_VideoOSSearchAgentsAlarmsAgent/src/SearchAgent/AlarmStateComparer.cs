/*
 * Treats two alarm states as equal when both Number and Name match, so LINQ Distinct can drop
 * repeated states.
 */
using System.Collections.Generic;
using VideoOS.EventServer.Communication.Configuration;

namespace VideoOS.SearchAgents.AlarmsAgent.SearchAgent
{
    public class AlarmStateComparer : IEqualityComparer<AlarmState>
    {
        public bool Equals(AlarmState x, AlarmState y)
        {
            return x.Number == y.Number && x.Name == y.Name;
        }

        public int GetHashCode(AlarmState obj)
        {
            // Equal states always give equal hashes; "A1" with 2 and "A" with 12 share a hash, and
            // Equals still tells them apart.
            return (obj.Name + obj.Number).GetHashCode();
        }
    }
}
