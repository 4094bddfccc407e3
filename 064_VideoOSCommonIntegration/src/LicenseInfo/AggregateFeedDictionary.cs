/*
 * Counts enabled devices per device type across a batch of hardware infos that share one MAC
 * address. Each device type gets one feed, whose Count is the number of distinct devices of that
 * type. The first info's IsInterconnectedProduct flag picks the path. Non-ICP input deduplicates
 * devices by DeviceIndex and also collects the sorted camera indexes. ICP input deduplicates by
 * UniqueIdentifier and collects no camera indexes. Every later info must match the first one's MAC
 * address and ICP flag, or an ArgumentException ends construction.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VideoOS.Common.Interfaces.Licensing;
using VideoOS.Common.Integration.LicenseInfo.Internal;

namespace VideoOS.Common.Integration.LicenseInfo
{
    /// <summary>
    /// This is a Dictionary of ILicenseFeeds that can be created from the list of hardware and device Ids
    /// </summary>
    /// <seealso cref="Dictionary{TKey, TValue}" />
    /// <seealso cref="T:VideoOS.Common.Interfaces.Licensing.IAggregateFeedDictionary" />
    [Serializable]
    internal sealed class AggregateFeedDictionary : Dictionary<string, ILicenseFeed>, IAggregateFeedDictionary
    {
        /// <summary>
        /// Creates an empty dictionary
        /// </summary>
        public AggregateFeedDictionary()
        {
            // An empty array, the same result ProcessFeeds returns for an empty list.
            EnabledCameraIndexes = new int[0];
        }

        /// <summary>
        /// Creates a dictionary from the hardware info
        /// </summary>
        /// <param name="hardwareInfos">The hardware infos.</param>
        /// <exception cref="ArgumentNullException">hardwareInfos</exception>
        public AggregateFeedDictionary(List<IHardwareInfo> hardwareInfos)
        {
            if (hardwareInfos == null)
            {
                throw new ArgumentNullException("hardwareInfos");
            }

            // Entries are added to this dictionary as a side effect of ProcessFeeds; only the
            // camera indexes come back as the return value.
            EnabledCameraIndexes = ProcessFeeds(hardwareInfos);
        }

        /// <summary>
        /// Used when deserializing; the base constructor restores the key/value entries.
        /// </summary>
        private AggregateFeedDictionary(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Set only by the constructors; it is empty for an empty list or for ICP input.
        /// </summary>
        public int[] EnabledCameraIndexes { get; }

        private int[] ProcessFeeds(List<IHardwareInfo> hardwareInfos)
        {
            if (hardwareInfos.Count > 0)
            {
                // Only the first element decides the mode; any later element that disagrees fails
                // validation inside the chosen method.
                if (hardwareInfos[0].IsInterconnectedProduct)
                {
                    // ICP devices are counted but yield no camera indexes, so an empty array is
                    // returned.
                    CalculateFeedCountsFromICPHardwareInfos(hardwareInfos);
                    return new int[0];
                }

                return CalculateFeedCountsFromHardwareInfos(hardwareInfos);
            }

            return new int[0];
        }

        private int[] CalculateFeedCountsFromHardwareInfos(List<IHardwareInfo> hardwareInfos)
        {
            List<int> cameraIndices = new List<int>();
            // Holds, per device type, the device indexes already counted, so a repeated index of
            // the same type adds nothing.
            Dictionary<string, HashSet<int>> allItems = new Dictionary<string, HashSet<int>>();
            // Holds the first MAC address seen; ValidateMacAddress sets it through ref and
            // compares later ones against it.
            string macAddress = null;

            foreach (var hardwareInfo in hardwareInfos)
            {
                ValidateMacAddress(hardwareInfo.MacAddress, ref macAddress);
                ValidateIsNonIcp(hardwareInfo.IsInterconnectedProduct);

                foreach (var enabledDevice in hardwareInfo.EnabledDevices)
                {
                    if (!allItems.ContainsKey(enabledDevice.DeviceType))
                    {
                        allItems.Add(enabledDevice.DeviceType, new HashSet<int>());
                    }

                    // HashSet.Add returns false for a duplicate, so the count and the camera list
                    // only grow the first time an index is seen. Example: Camera indexes 2, 0, 2
                    // give a Camera feed Count of 2 and camera indexes [0, 2] after the sort.
                    if (allItems[enabledDevice.DeviceType].Add(enabledDevice.DeviceIndex))
                    {
                        IncrementCount(enabledDevice.DeviceType);

                        // The camera check ignores case.
                        if (enabledDevice.DeviceType.Equals("Camera", StringComparison.OrdinalIgnoreCase))
                        {
                            cameraIndices.Add(enabledDevice.DeviceIndex);
                        }
                    }
                }
            }

            cameraIndices.Sort();
            return cameraIndices.ToArray();
        }

        private void CalculateFeedCountsFromICPHardwareInfos(List<IHardwareInfo> hardwareInfos)
        {
            // Per device type, the unique identifiers already counted.
            Dictionary<string, HashSet<string>> allItems = new Dictionary<string, HashSet<string>>();
            string macAddress = null;

            foreach (var hardwareInfo in hardwareInfos)
            {
                ValidateMacAddress(hardwareInfo.MacAddress, ref macAddress);
                ValidateIsIcp(hardwareInfo.IsInterconnectedProduct);

                foreach (var enabledDevice in hardwareInfo.EnabledDevices)
                {
                    if (!allItems.ContainsKey(enabledDevice.DeviceType))
                    {
                        allItems.Add(enabledDevice.DeviceType, new HashSet<string>());
                    }

                    // Deduplication here uses the UniqueIdentifier string instead of DeviceIndex.
                    if (allItems[enabledDevice.DeviceType].Add(enabledDevice.UniqueIdentifier))
                    {
                        IncrementCount(enabledDevice.DeviceType);
                    }
                }
            }
        }

        /// <summary>
        /// The first occurrence of a type creates a Feed with Count 1; later occurrences increment
        /// the stored feed's Count in place.
        /// </summary>
        private void IncrementCount(string feedType)
        {
            if (!ContainsKey(feedType))
            {
                base.Add(feedType, new Feed(feedType, 1));
            }
            else
            {
                base[feedType].Count++;
            }
        }

        /// <summary>
        /// A null MAC always throws. The first non-null MAC seeds macAddress, and later ones must
        /// equal it ignoring case, so "ab" then "AB" passes while "ab" then "cd" throws.
        /// </summary>
        private static void ValidateMacAddress(string currentMacAddress, ref string macAddress)
        {
            if (currentMacAddress == null)
            {
                throw new ArgumentException("All hardware infos should have a non-null mac address");
            }

            if (macAddress == null)
            {
                macAddress = currentMacAddress;
                return;
            }

            if (!currentMacAddress.Equals(macAddress, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("All hardware infos should have the same mac address");
            }
        }

        /// <summary>
        /// Together with ValidateIsNonIcp, rejects a batch whose infos disagree with the first
        /// info's ICP flag.
        /// </summary>
        private static void ValidateIsIcp(bool isIcp)
        {
            if (!isIcp)
            {
                throw new ArgumentException("Cannot mix ICP and non-ICP hardware");
            }
        }

        private static void ValidateIsNonIcp(bool isIcp)
        {
            if (isIcp)
            {
                throw new ArgumentException("Cannot mix ICP and non-ICP hardware");
            }
        }
    }
}
