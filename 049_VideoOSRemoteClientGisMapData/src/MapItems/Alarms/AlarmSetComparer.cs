using System;
using System.Collections.Generic;

namespace VideoOS.RemoteClient.GisMapData.MapItems.Alarms
{
    /// <summary>
    /// Compares two sets of alarm view models by their <em>identities</em>.
    /// </summary>
    /// <remarks>
    /// <see cref="AlarmViewModel"/> doesn't provide value equality, so the alarms are compared by their identifying
    /// properties, in order.
    /// </remarks>
    internal static class AlarmSetComparer
    {
        /// <summary>
        /// Order sensitive: the same alarms in another order compare as different.
        /// </summary>
        public static bool SameAlarms(
            IReadOnlyList<AlarmViewModel> current,
            IReadOnlyList<AlarmViewModel> updated)
        {
            if (ReferenceEquals(current, updated))
            {
                return true;
            }

            // One null and one not are different; two nulls were already equal by reference.
            if (current == null || updated == null || current.Count != updated.Count)
            {
                return false;
            }

            for (var i = 0; i < current.Count; i++)
            {
                if (!SameAlarm(current[i], updated[i]))
                {
                    return false;
                }
            }

            return true;
        }

        private static bool SameAlarm(AlarmViewModel current, AlarmViewModel updated)
        {
            if (ReferenceEquals(current, updated))
            {
                return true;
            }

            if (current == null || updated == null)
            {
                return false;
            }

            return current.AlarmId == updated.AlarmId
                   && current.DeviceId == updated.DeviceId
                   && string.Equals(current.Name, updated.Name, StringComparison.Ordinal)
                   && Equals(current.ServerId, updated.ServerId);
        }
    }
}
