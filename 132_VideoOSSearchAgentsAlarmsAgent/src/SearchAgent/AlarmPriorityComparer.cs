/*
 * Treats two alarm priorities as equal when both number and name match, and hashes the name joined
 * with the number so that equal priorities hash alike.
 */
namespace VideoOS.SearchAgents.AlarmsAgent.SearchAgent
{
    using System.Collections.Generic;
    using VideoOS.EventServer.Communication.Configuration;

    public class AlarmPriorityComparer : IEqualityComparer<AlarmPriority>
    {
        public bool Equals(AlarmPriority x, AlarmPriority y)
        {
            return x.Number == y.Number && x.Name == y.Name;
        }

        public int GetHashCode(AlarmPriority obj)
        {
            return (obj.Name + obj.Number).GetHashCode();
        }
    }
}
