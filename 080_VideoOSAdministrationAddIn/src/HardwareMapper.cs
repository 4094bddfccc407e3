/*
 * Pairs each new device definition with an old device that has the same Hwid, returning one
 * InheritanceResults per match; MatchDevices screens out null inputs, then delegates the scan to
 * MatchDevicesInternally.
 */
using System.Collections.Generic;
using System.Linq;

using VideoOS.Common.Integration;

namespace VideoOS.Administration.AddIn
{
    internal class HardwareMapper
    {
        /// <summary>
        /// Matches new devices to old devices.
        /// </summary>
        /// <param name="newDeviceDefinitions">List of new devices</param>
        /// <param name="oldDevices">List of old devices</param>
        public static List<InheritanceResults> MatchDevices(
            IEnumerable<IDeviceHwid> newDeviceDefinitions,
            IEnumerable<IDeviceHwid> oldDevices)
        {
            List<InheritanceResults> results = new List<InheritanceResults>();

            // Check for nulls on inputs;
            if (newDeviceDefinitions == null || oldDevices == null)
            {
                // A null on either side gives an empty list instead of an exception.
                return results;
            }

            results.AddRange(MatchDevicesInternally(newDeviceDefinitions, oldDevices));

            return results;
        }

        private static List<InheritanceResults> MatchDevicesInternally(IEnumerable<IDeviceHwid> newDeviceDefinitions, IEnumerable<IDeviceHwid> oldDevicesPerType)
        {
            List<InheritanceResults> results = new List<InheritanceResults>();

            foreach (IDeviceHwid deviceDefinition in newDeviceDefinitions)
            {
                // Only the first old device with an equal Hwid is paired, and unmatched new
                // definitions are skipped; for example, new {A, B} against old {A, A, C} yields
                // one pair.
                IDeviceHwid oldDevice = oldDevicesPerType.FirstOrDefault(item => item.Hwid == deviceDefinition.Hwid);
                if (oldDevice != null)
                {
                    results.Add(new InheritanceResults(deviceDefinition, oldDevice));
                }
            }

            return results;
        }
    }
}
