using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using VideoOS.GisMapSharedData.DataContracts.Map;
using VideoOS.RemoteClient.GisMapData.Interfaces;

namespace VideoOS.RemoteClient.GisMapData.Common
{
    /// <summary>
    /// This class contains information of the capabilities of the Gis Map Server 
    /// </summary>
    public class GisMapServerCapabilities : IGisMapServerCapabilities
    {
        /// <summary>
        /// This will create an empty, but valid and non-null <see cref="IGisMapServerCapabilities"/>.
        /// </summary>
        public static IGisMapServerCapabilities NoServerCapabilities => _noServerCapabilities;

        private ConcurrentDictionary<string, MapCapability> _capabilities;

        /// <summary>
        /// Initialize the server capabilities
        /// </summary>
        /// <param name="capabilities"></param>
        public GisMapServerCapabilities(IEnumerable<MapCapability> capabilities)
        {
            if (capabilities == null)
                throw new ArgumentNullException(nameof(capabilities));

            // remove old duplicates of same capability (use the latest generation
            capabilities = capabilities.GroupBy(x => x.Name).Select(y => y.OrderByDescending(z => z.Generation).First());

            _capabilities =
                new ConcurrentDictionary<string, MapCapability>(
                    capabilities.Select(x => new KeyValuePair<string, MapCapability>(x.Name, x)));
        }

        /// <summary>
        /// Built from an empty list, so HasCapability on it always returns false.
        /// </summary>
        private static IGisMapServerCapabilities _noServerCapabilities =
            new GisMapServerCapabilities(new MapCapability[0]);

        /// <summary>
        /// Return information if server has a Map Capability with name (with a specific minimum generation)
        /// </summary>
        /// <param name="name">Name of the Map Capability</param>
        /// <param name="generation">Indicate the minimum generation it should support. Standard generation should always be zero</param>
        /// <returns></returns>
        public bool HasCapability(string name, int generation)
        {
            MapCapability foundCapability;
            // Generation is a minimum. For example, a stored generation of 2 satisfies requests
            // for 0, 1 and 2 but not 3. An unknown name is false for every generation.
            return _capabilities.TryGetValue(name, out foundCapability) && foundCapability.Generation >= generation;
        }
    }
}
