using System.Collections.Generic;
using System.Linq;

namespace VideoOS.EventServer.Alarms.Domain.ActionItem
{
    /// <summary>
    /// Helper class for checking if an update involves a state change.
    /// </summary>
    public static class StateUpdateHelper
    {
        /// <summary>
        /// Checks if an update results in a state change from the perspective of client.
        /// </summary>
        /// <param name="statistics">List of statistic update. Should only contain a single element.</param>
        public static bool HasStateUpdate(IEnumerable<AlarmStatisticUpdate> statistics)
        {
            // Null or empty input means no state change.
            if (statistics == null || !statistics.Any())
            {
                return false;
            }

            // First and Last only coincide with a single element. For several entries, the first
            // old state is compared with the last new state, so a change that ends back at its
            // starting state gives false.
            return statistics.First().OldState != statistics.Last().NewState;
        }
    }
}
