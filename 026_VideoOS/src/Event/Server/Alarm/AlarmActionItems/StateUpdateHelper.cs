/*
 * Reports whether a chain of statistic updates ends in a state that differs from where it began;
 * for example 1 to 4 then 4 to 1 gives false, as does a null or empty list.
 */
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Event.Server.Alarm.AlarmActionItems
{
    internal static class StateUpdateHelper
    {
        public static bool HasStateUpdate(IEnumerable<AlarmStatisticUpdate> statistics)
        {
            if (statistics == null || !statistics.Any())
                return false;
            var firstUpdate = statistics.First();
            var lastUpdate = statistics.Last();
            return firstUpdate.OldState != lastUpdate.NewState;
        }

    }
}
