/*
 * Groups hardware records by MAC address string, keeping every record added under the same address
 * in one list, and derives per-address totals and feed aggregates from them. Callers add records
 * with AddHardware, then call UpdateHardwareAggregates once to snapshot an aggregate feed
 * dictionary for each address into one of two maps, split by whether records are interconnected
 * products. GetAggregateFeeds and the two UpdateTotal methods read only those snapshots and throw
 * InvalidOperationException until the update has run. Clear empties the entries and snapshots and
 * lets the one-time update run again.
 */
namespace VideoOS.Common.Integration.LicenseInfo.Internal
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using VideoOS.Common.Interfaces.Licensing;

    [Serializable]
    internal sealed class HardwareDictionary : Dictionary<string, List<IHardwareInfo>>, IHardwareDictionary
    {
        /// <summary>
        /// Aggregates for addresses that have at least one non-interconnected record; filled by
        /// UpdateHardwareAggregates and read by GetAggregateFeeds and
        /// UpdateTotalFeedCountsAcrossAllHardware.
        /// </summary>
        private readonly Dictionary<string, IAggregateFeedDictionary> _hardwareAggregates;
        /// <summary>
        /// Aggregates for addresses with at least one interconnected record; an address holding
        /// both kinds appears in both maps with equal content, because each aggregate is built from
        /// the address's whole list.
        /// </summary>
        private readonly Dictionary<string, IAggregateFeedDictionary> _icpHardwareAggregates;
        /// <summary>
        /// Set once UpdateHardwareAggregates has run; it blocks a second run and lets the reading
        /// methods proceed.
        /// </summary>
        private bool _hardwareAggregatesUpdated;

        public HardwareDictionary()
        {
            _hardwareAggregates = new Dictionary<string, IAggregateFeedDictionary>();
            _icpHardwareAggregates = new Dictionary<string, IAggregateFeedDictionary>();
            _hardwareAggregatesUpdated = false;
        }

        /// <exclude />
        /// <summary>
        /// Serialization constructor.
        /// </summary>
        /// <param name="info"><see cref="System.Runtime.Serialization.SerializationInfo"/> holding the serialized data.</param>
        /// <param name="context"><see cref="System.Runtime.Serialization.StreamingContext"/> information about the source or destination.</param>
        private HardwareDictionary(System.Runtime.Serialization.SerializationInfo info,
                                   System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            // The serialization constructor restores only the base dictionary entries; the
            // aggregate maps start empty and the flag false, so UpdateHardwareAggregates has to
            // run again on a deserialized instance.
            _hardwareAggregates = new Dictionary<string, IAggregateFeedDictionary>();
            _icpHardwareAggregates = new Dictionary<string, IAggregateFeedDictionary>();
            _hardwareAggregatesUpdated = false;
        }

        /// <summary>
        /// Raised by every AddHardware call with an interconnected record, so two such records on
        /// one address count as two; Clear leaves it unchanged.
        /// </summary>
        public int InterconnectedCount { get; private set; }

        public int NonInterconnectedCount { get; private set; }

        /// <summary>
        /// Yields at most one record per address, the first interconnected one in insertion order;
        /// addresses with none are skipped, and a new list is built on each read.
        /// </summary>
        public List<IHardwareInfo> InterconnectHardware
        {
            get
            {
                var icpHardware = new List<IHardwareInfo>();

                foreach (var keyValuePair in this)
                {
                    var interconnectHardware = keyValuePair.Value.FirstOrDefault(h => h.IsInterconnectedProduct);
                    if (interconnectHardware != null)
                    {
                        icpHardware.Add(interconnectHardware);
                    }
                }

                return icpHardware;
            }
        }

        /// <summary>
        /// Mirror of InterconnectHardware: the first non-interconnected record of each address, if
        /// any.
        /// </summary>
        public List<IHardwareInfo> NonInterconnectHardware
        {
            get
            {
                var nonIcpHardware = new List<IHardwareInfo>();

                foreach (var keyValuePair in this)
                {
                    var nonInterconnectHardware = keyValuePair.Value.FirstOrDefault(h => !h.IsInterconnectedProduct);
                    if (nonInterconnectHardware != null)
                    {
                        nonIcpHardware.Add(nonInterconnectHardware);
                    }
                }

                return nonIcpHardware;
            }
        }

        /// <summary>
        /// Adds the hardware to the dictionary.
        /// </summary>
        /// <param name="hardware">The hardware to add.</param>
        public void AddHardware(IHardwareInfo hardware)
        {
            if (hardware == null)
            {
                throw new ArgumentNullException("hardware");
            }

            // Counting happens before the address lookup, so a record counts even when it joins an
            // existing address list.
            if (hardware.IsInterconnectedProduct)
            {
                InterconnectedCount++;
            }
            else
            {
                NonInterconnectedCount++;
            }

            // Keys are the record's MacAddress as given, compared with the default case-sensitive
            // string comparer; HardwareInfo upper-cases its address before it reaches here.
            if (!ContainsKey(hardware.MacAddress))
            {
                Add(hardware.MacAddress, new List<IHardwareInfo>());
            }

            this[hardware.MacAddress].Add(hardware);
        }

        /// <summary>
        /// Gets the license count for a specific hardware.
        /// </summary>
        /// <param name="macAddress">The MAC address of the hardware.</param>
        /// <returns>The total license count for a specific unit of hardware.</returns>
        public int GetLicenseCount(string macAddress)
        {
            // Sums LicenseCount over every record under the address; HardwareInfo starts each at
            // 1, so two untouched records give 2. An unknown address gives 0.
            if (ContainsKey(macAddress))
            {
                return this[macAddress].Sum(h => h.LicenseCount);
            }

            return 0;
        }

        /// <summary>
        /// Gets the channel license count for a specific hardware.
        /// </summary>
        /// <param name="macAddress">The MAC address of the hardware.</param>
        /// <returns>The total channel license count for a specific unit of hardware.</returns>
        public int GetChannelLicenseCount(string macAddress)
        {
            if (ContainsKey(macAddress))
            {
                return this[macAddress].Sum(h => h.ChannelLicenseCount);
            }

            return 0;
        }

        /// <summary>
        /// Gets a sorted list of all enabled camera device indices for all hardware associated with the specified MAC address.
        /// </summary>
        /// <param name="macAddress">Hardware MAC address.</param>
        /// <returns>Sorted list of enabled camera device indices.</returns>
        public int[] EnabledCameraIndexes(string macAddress)
        {
            if (ContainsKey(macAddress))
            {
                // Adding each enabled camera only once, since there can be more hardware associated with the same MAC 
                // address, and more of those can share the same camera.
                List<int> enabledCameraIndexes = new List<int>();
                this[macAddress].ForEach(hardwareInfo =>
                {
                    // Except also drops repeats within one record's indexes; e.g. records with
                    // [2,0] and [0,3] build [2,0,3], which is sorted to [0,2,3].
                    enabledCameraIndexes.AddRange(hardwareInfo.EnabledCameraIndexes.Except(enabledCameraIndexes));
                });
                enabledCameraIndexes.Sort();

                return enabledCameraIndexes.ToArray();
            }

            return new int[0];
        }

        /// <summary>
        /// Counts distinct enabled camera indexes across all records under the address; 0 for an
        /// unknown address.
        /// </summary>
        public int NumberOfUniqueEnabledCameras(string macAddress)
        {
            return EnabledCameraIndexes(macAddress).Length;
        }

        /// <summary>
        /// Must be called before calling GetAggregateFeeds
        /// </summary>
        public void UpdateHardwareAggregates()
        {
            // A second call throws until Clear resets the flag; records added after the first call
            // get no snapshot.
            if (_hardwareAggregatesUpdated)
            {
                throw new InvalidOperationException("UpdateHardwareAggregates should only be called once after all hardware is in the HardwareDictionary");
            }

            // Each address reached here gets an aggregate built from all its records,
            // interconnected ones included.
            foreach (var hardware in NonInterconnectHardware)
            {
                _hardwareAggregates[hardware.MacAddress] = GetFeeds(hardware.MacAddress);
            }

            foreach (var hardware in InterconnectHardware)
            {
                _icpHardwareAggregates[hardware.MacAddress] = GetFeeds(hardware.MacAddress);
            }

            _hardwareAggregatesUpdated = true;
        }

        public IAggregateFeedDictionary GetAggregateFeeds(string macAddress)
        {
            ValidateUpdateHardwareAggregatesCalled();
            if (string.IsNullOrWhiteSpace(macAddress))
            {
                throw new ArgumentNullException("macAddress");
            }

            if (!ContainsKey(macAddress))
            {
                throw new ArgumentException("Value of macAddress not found in instance of HardwareDictionary");
            }

            // The first record under the address decides which map is searched, so an address
            // whose first record is non-interconnected is read from the non-interconnected map
            // even if later records are interconnected.
            var aggregateFeeds = this[macAddress][0].IsInterconnectedProduct
                                     ? _icpHardwareAggregates
                                     : _hardwareAggregates;

            // An address added after UpdateHardwareAggregates ran has no snapshot and fails here.
            if (!aggregateFeeds.ContainsKey(macAddress))
            {
                throw new ArgumentException("Aggregate dictionary corresponding to value of macAddress not found");
            }

            return aggregateFeeds[macAddress];
        }

        public void UpdateTotalFeedCountsAcrossAllHardware(IFeedDictionary allHardwareFeedDictionary)
        {
            ValidateUpdateHardwareAggregatesCalled();
            if (allHardwareFeedDictionary == null)
            {
                throw new ArgumentNullException("allHardwareFeedDictionary");
            }

            // Adds each aggregated feed count into the caller's dictionary by feed name without
            // resetting it first, so calling twice with the same dictionary doubles the totals.
            foreach (var aggregateFeedDictionary in _hardwareAggregates.Values)
            {
                foreach (var feed in aggregateFeedDictionary.Values)
                {
                    allHardwareFeedDictionary.IncrementCount(feed.Name, feed.Count);
                }
            }
        }

        public void UpdateTotalICPFeedCountsAcrossAllHardware(IFeedDictionary allHardwareFeedDictionary)
        {
            ValidateUpdateHardwareAggregatesCalled();
            if (allHardwareFeedDictionary == null)
            {
                throw new ArgumentNullException("allHardwareFeedDictionary");
            }

            foreach (var aggregateFeedDictionary in _icpHardwareAggregates.Values)
            {
                foreach (var feed in aggregateFeedDictionary.Values)
                {
                    allHardwareFeedDictionary.IncrementCount(feed.Name, feed.Count);
                }
            }
        }

        /// <summary>
        /// Hides the base Clear, so only a call made through a HardwareDictionary reference also
        /// clears the snapshots and the flag; InterconnectedCount and NonInterconnectedCount keep
        /// their values.
        /// </summary>
        public new void Clear()
        {
            base.Clear();
            _hardwareAggregates.Clear();
            _icpHardwareAggregates.Clear();
            _hardwareAggregatesUpdated = false;
        }

        private void ValidateUpdateHardwareAggregatesCalled()
        {
            if (!_hardwareAggregatesUpdated)
            {
                throw new InvalidOperationException("UpdateHardwareAggregates must be called before performing this operation");
            }
        }

        /// <summary>
        /// Builds a fresh aggregate from every record under the address, or an empty one for an
        /// unknown address; a blank address throws ArgumentNullException.
        /// </summary>
        private IAggregateFeedDictionary GetFeeds(string macAddress)
        {
            if (string.IsNullOrWhiteSpace(macAddress))
            {
                throw new ArgumentNullException("macAddress");
            }

            if (ContainsKey(macAddress))
            {
                return new AggregateFeedDictionary(this[macAddress]);
            }

            return new AggregateFeedDictionary();
        }
    }
}
