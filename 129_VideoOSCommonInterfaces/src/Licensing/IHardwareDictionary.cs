using System.Collections.Generic;

namespace VideoOS.Common.Interfaces.Licensing
{
    /// <summary>
    /// IHardwareDictionary
    /// </summary>
    public interface IHardwareDictionary : IDictionary<string, List<IHardwareInfo>>
    {
        /// <summary>
        /// Adds the new hardware to the dictionary.
        /// </summary>
        /// <param name="hardware">The new hardware.</param>
        void AddHardware(IHardwareInfo hardware);

        /// <summary>
        /// Gets the number of licenses used for a hardware with the given mac address.
        /// This includes channel count.
        /// </summary>
        /// <param name="macAddress">The MAC address.</param>
        /// <returns></returns>
        int GetLicenseCount(string macAddress);

        /// <summary>
        /// Gets the number of licenses used by the channels only for a hardware with the given mac address.
        /// </summary>
        /// <param name="macAddress">The MAC address.</param>
        /// <returns></returns>
        int GetChannelLicenseCount(string macAddress);

        /// <summary>
        /// Gets the indexes of cameras that is enabled.
        /// </summary>
        /// <value>The enabled camera indexes.</value>
        int[] EnabledCameraIndexes(string macAddress);

        /// <summary>
        /// Will return the unique set of enabled cameras (even if the same camera is enabled multiple times) for hardwares matching a certain mac address.
        /// </summary>
        /// <param name="macAddress">The mac address.</param>
        /// <returns></returns>
        int NumberOfUniqueEnabledCameras(string macAddress);

        /// <summary>
        /// Updates the hardware aggregates.
        /// </summary>
        void UpdateHardwareAggregates();

        /// <summary>
        /// Gets the aggregate feeds based on a hardware dictionary.
        /// </summary>
        /// <param name="macAddress">The MAC address.</param>
        /// <returns></returns>
        IAggregateFeedDictionary GetAggregateFeeds(string macAddress);

        /// <summary>
        /// Updates the based on a hardware dictionary with the total feed counts across all hardware.
        /// </summary>
        void UpdateTotalFeedCountsAcrossAllHardware(IFeedDictionary allHardwareFeedDictionary);

        /// <summary>
        /// Updates the dictionary with the total interconnected feed counts across all hardware.
        /// </summary>
        void UpdateTotalICPFeedCountsAcrossAllHardware(IFeedDictionary allHardwareFeedDictionary);

        /// <summary>
        /// Number of interconnected hardware among all hardware in the collection. (Driver will be e.g. LocalCameraDriver)
        /// </summary>
        int InterconnectedCount { get; }

        /// <summary>
        /// Number of non-interconnected hardware among all hardware in the collection. (Driver will not be e.g. LocalCameraDriver)
        /// </summary>
        int NonInterconnectedCount { get; }

        /// <summary>
        /// Returns list of all the interconnected hardware. (Driver will be e.g. LocalCameraDriver)
        /// </summary>
        List<IHardwareInfo> InterconnectHardware { get; }
        /// <summary>
        /// Returns list of all the non-interconnected hardware. (Driver will not be e.g. LocalCameraDriver)
        /// </summary>
        List<IHardwareInfo> NonInterconnectHardware { get; }
    }
}
