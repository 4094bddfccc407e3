using System;
using System.Collections.Generic;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Interface for looking up configurations from attached storages
    /// </summary>
    internal interface IConfigurationLookupProvider
    {
        /// <summary>
        /// Resolves device configuration info from track id
        /// </summary>
        /// <param name="trackId">Track id</param>
        /// <returns>A DeviceConfigurationInfo instance representing the device configuration info</returns>
        /// <exception cref="VideoOS.Platform.Exception">When no device configuration info could be resolved</exception>
        DeviceConfigurationInfo FindDeviceConfigurationInfo(Guid trackId);

        /// <summary>
        /// Resolves hardware id to display name from configuration
        /// </summary>
        /// <param name="hardwareId">Hardware id</param>
        /// <returns>The display name for the hardware or null/empty if the hardware could not be found</returns>
        string FindHardwareDisplayName(Guid hardwareId);

        /// <summary>
        /// Resolves device id to display name from configuration
        /// </summary>
        /// <param name="deviceId">Device id</param>
        /// <returns>The display name for the device or null/empty if the device could not be found</returns>
        string FindDeviceDisplayName(Guid deviceId);

        /// <summary>
        /// Resolves manual recording timeout seconds from device id
        /// </summary>
        /// <param name="deviceId">Device id</param>
        /// <returns>The timeout seconds to be used when starting manual recording on the device</returns>
        int FindManualRecordingTimeoutSec(Guid deviceId);
        
        /// <summary>
        /// Resolves edge storage playback from device id
        /// </summary>
        /// <param name="deviceId">Device id</param>
        /// <returns>true if the device has edge storage playback</returns>
        bool FindEdgeStoragePlayback(Guid deviceId);

        /// <summary>
        /// Fetches the device type from a device id
        /// </summary>
        /// <param name="deviceId">Id of the device</param>
        /// <returns>The device type</returns>
        string GetDeviceTypeFromID(Guid deviceId);

        /// <summary>
        /// Returns every device whose display name matches, so the result can be empty or hold more
        /// than one id.
        /// </summary>
        Guid[] FindDeviceIDsFromDisplayName(string displayName);
        /// <summary>
        /// When mediaDevicesOnly is true, only devices that carry media are listed.
        /// </summary>
        Guid[] GetDeviceIds(bool mediaDevicesOnly);
        
        /// <summary>
        /// Returns an array of 
        /// track ids
        /// </summary>
        Guid[] GetTrackIds();
        /// <summary>
        /// Lists the tracks that belong to one device; a device can own more than one track.
        /// </summary>
        IEnumerable<Track> FindDeviceTracks(Guid deviceId);

        /// <summary>
        /// Returns track ids where track status = UseOnlyFromInfo. (Use NeedsUpdate + OnlyFromInfo combined.
        /// </summary>
        IEnumerable<Track> FindDeviceTrackIdsWhereOnlyUseMediaAfterNeedsUpdate();

        /// <summary>
        /// Checks for a track without throwing, unlike FindDeviceConfigurationInfo, which throws
        /// when nothing resolves.
        /// </summary>
        bool DeviceTrackExist(Guid trackId);
        /// <summary>
        /// Looks up the stored configuration info for a single track.
        /// </summary>
        DeviceTrackInfoConfigurationInfo FindDeviceTrackInfo(Guid trackId);
        /// <summary>
        /// Reports where a track's data came from.
        /// </summary>
        DeviceTrackOrigin QueryDeviceTrackOrigin(Guid trackId);
        /// <summary>
        /// One evidence lock id can give several entries, so the result is a sequence.
        /// </summary>
        IEnumerable<EvidenceLock> GetEvidenceLocks(Guid evidenceLockId);
        /// <summary>
        /// Needs all three ids, because lock info is kept per lock, device and track.
        /// </summary>
        DeviceTrackEvidenceLockInfo GetDeviceTrackEvidenceLockInfo(Guid idEvidenceLock, Guid idDevice, Guid idTrack);
        /// <summary>
        /// Returns the track ids that belong to a single device.
        /// </summary>
        Guid[] GetTrackIdsByDeviceId(Guid deviceId);
        /// <summary>
        /// The mediaDevicesOnly flag filters the same way as in GetDeviceIds.
        /// </summary>
        Guid[] GetDeviceIdsFromHardware(Guid hardwareId, bool mediaDevicesOnly);
        /// <summary>
        /// Lists blocked devices, using the same media-only filter as GetDeviceIds.
        /// </summary>
        Guid[] GetBlockedDeviceIds(bool mediaDevicesOnly);
        /// <summary>
        /// Lists the ids of all recording storages in configuration.
        /// </summary>
        Guid[] GetAllRecordingStorageIds();
        /// <summary>
        /// Lists archive storages; these are separate from the recording storage ids.
        /// </summary>
        Guid[] GetAllArchiveStorageIds();

        /// <summary>
        /// Queries the data distribution for a given table
        /// </summary>
        /// <param name="trackId">The id of the track table to get data distribution info for</param>
        /// <returns>The table data distribution configuration</returns>
        TableDistributionEntry[] QueryTableDistributionByTrack(Guid trackId);

        /// <summary>
        /// Queries all tracks that has data distribution applied for a recorder
        /// </summary>
        /// <param name="recorderId">The recorder id to query for</param>
        /// <returns>An enumerator of track ids with data distribution applied</returns>
        IEnumerable<Guid> QueryTrackIdsWithDataDistributionByRecorder(Guid recorderId);

        /// <summary>
        /// Finds the recording storage id for a path
        /// </summary>
        /// <param name="path">The path to look up</param>
        /// <returns>The recording storage matching the given path</returns>
        Guid FindRecordingStorageIdFromPath(string path);

        /// <summary>
        /// Gets an enumerator of hardware configuration info
        /// </summary>
        /// <returns>Enumerator of hardware configuration info</returns>
        IEnumerable<HardwareConfigurationInfo> QueryHardware();

        /// <summary>
        /// Checks if a device is a local device
        /// </summary>
        /// <param name="deviceId">The device id</param>
        /// <returns>True if local, false otherwise</returns>
        bool IsLocalDevice(Guid deviceId);

        /// <summary>
        /// Determines what type of update a device requires
        /// </summary>
        /// <param name="deviceId">The device id</param>
        /// <returns>The required update</returns>
        /// <exception cref="Exception">If the device id does not exist in db</exception>
        DeviceUpdateInfo GetDeviceUpdateInfo(Guid deviceId);

        /// <summary>
        /// Checks if there is an active hardware with a given mac address
        /// </summary>
        /// <param name="macAddress">The mac address of the hardware to check</param>
        /// <returns>True if there is an active hardware with the given mac address</returns>
        bool HasHardwareWithMacAddress(string macAddress);

        /// <summary>
        /// Gets the id of an active hardware entry with a given mac address
        /// </summary>
        /// <param name="macAddress">The mac address of the hardware with which to find the id</param>
        /// <returns>Id of the active hardware with the given mac address</returns>
        /// <throws type="Exception">If no hardware id is found for the device address</throws>
        Guid QueryHardwareIdFromMacAddress(string macAddress);

        /// <summary>
        /// Lists the devices whose recordings are kept on the given recording storage.
        /// </summary>
        Guid[] QueryDeviceIdsByRecordingStorage(Guid recordingStorageId);

        /// <summary>
        /// Counts how many devices use the given storage in the media database.
        /// </summary>
        int QueryMediaDatabaseDeviceCount(Guid recordingStorageId);

        /// <summary>
        /// Returns false when the archive storage id is not in configuration.
        /// </summary>
        bool QueryArchiveExists(Guid archiveStorageId);

        /// <summary>
        /// Looks up the configuration for a single event type.
        /// </summary>
        EventConfigurationInfo QueryEventConfigurationInfo(Guid eventTypeId);

        /// <summary>
        /// Looks up a recording storage by its own id.
        /// </summary>
        RecordingStorageConfigurationInfo QueryRecordingStorageConfigurationInfo(Guid recordingStorageId);

        /// <summary>
        /// Looks up the recording storage that is assigned to a device.
        /// </summary>
        RecordingStorageConfigurationInfo QueryRecordingStorageConfigurationInfoByIdDevice(Guid deviceId);

        /// <summary>
        /// The storage used when no specific recording storage applies.
        /// </summary>
        RecordingStorageConfigurationInfo DefaultRecordingStorageConfigurationInfo { get; }

        /// <summary>
        /// Looks up the configuration for a single archive storage.
        /// </summary>
        ArchiveStorageConfigurationInfo QueryArchiveStorageConfigurationInfo(Guid archiveStorageId);

        /// <summary>
        /// Queries the storage configurations for a given storage
        /// </summary>
        /// <param name="recordingStorageId">The id of the storage to get configurations for</param>
        /// <returns>The configuration</returns>
        /// <exception cref="Exception">If the id is not found in database</exception>
        StorageConfigurationFull QueryDatabaseStorageConfigurationFull(Guid recordingStorageId);

        /// <summary>
        /// Gets the bank layout of a recording storage.
        /// </summary>
        StorageConfigurationBanks QueryDatabaseStorageConfigurationBanks(Guid recordingStorageId);
        /// <summary>
        /// Same as the previous method, but looked up from an archive storage id.
        /// </summary>
        StorageConfigurationBanks QueryDatabaseStorageConfigurationBanksByArchive(Guid archiveStorageId);

        /// <summary>
        /// Queries the database configurations for a given device
        /// </summary>
        /// <param name="deviceId">The id of the device to get configurations for</param>
        /// <returns>The configuration</returns>
        /// <exception cref="Exception">If the id is not found in database</exception>
        DeviceStorageConfigurationInfo QueryDatabaseConfigurationByDeviceId(Guid deviceId);

        /// <summary>
        /// Same as QueryDatabaseConfigurationByDeviceId, but looked up from a track id.
        /// </summary>
        DeviceStorageConfigurationInfo QueryDatabaseConfigurationByTrackId(Guid trackId);

        /// <summary>
        /// Queries the failover storage configurations
        /// </summary>
        /// <returns>The failover storage configuration</returns>
        /// <exception cref="Exception">If the id is not found in database</exception>
        StorageConfigurationFailover QueryFailoverStorageConfiguration();

        /// <summary>
        /// Queries the storage max retention times for all devices
        /// </summary>
        /// <returns>The max retention time for all devices</returns>
        /// <exception cref="Exception">If the id is not found in database</exception>
        IDictionary<Guid, TimeSpan> QueryDatabaseConfigurationMaxRetentionTimeDevices();

        /// <summary>
        /// Maps a track back to the device that owns it.
        /// </summary>
        Guid QueryDeviceIdByTrackId(Guid trackId);

        /// <summary>
        /// The certificate is returned as a string, ready to pass to IMediaDb.ApplyCertificate.
        /// </summary>
        string QueryDatabaseSigningCertificate();
        /// <summary>
        /// Both the bank id and the archive storage id are strings here, not Guids.
        /// </summary>
        string QueryTargetArchiveStorageIdFromSourceBankId(string sourceBankId);
        /// <summary>
        /// Returns the primary failover group this recorder belongs to.
        /// </summary>
        Guid QueryPrimaryFailoverGroupId();
        /// <summary>
        /// Returns the hot standby service linked to this recorder.
        /// </summary>
        Guid QueryHotStandbyServiceId();

        /// <summary>
        /// Determines what type of update a hardware requires
        /// </summary>
        /// <param name="hardwareID">The hardware id</param>
        /// <returns>The required update</returns>
        /// <exception cref="Exception">If the hardware id does not exist in db</exception>
        HardwareUpdateInfo GetHardwareUpdateInfo(Guid hardwareID);

        /// <summary>
        /// Verifies that we dont have any hardwares with equal ipaddress and port in db
        /// </summary>
        bool PossibleMoveHwInProgress { get; }

        /// <summary>
        /// Gets a hardware configuration instance for a given hardware id
        /// </summary>
        /// <param name="hardwareId">The hardware id</param>
        /// <returns>A hardware configuration instance representing the given hardware id</returns>
        HardwareConfiguration GetHardwareConfiguration(Guid hardwareId);
    }
}
