/*
 * Turns recorder storage settings into VideoOS.Database storage and table configurations.
 * GetDatabaseConfiguration builds the recording bank first, then each archive bank in ascending
 * retention order. It chains them so that each bank's archive link points at the next bank's path,
 * and only the last bank keeps its own retention limit. Every bank object is filled by
 * GetStorageConfiguration, which either sets MaxMinutes or creates an ArchiveLink, and converts an
 * optional schedule through the enum mappers. Device table settings and the failover bank have
 * separate entry points that take no part in the archive chaining.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Database;

namespace VideoOS.Recorder
{
    internal static class MediaDbConfigurationWriter
    {
        /// <summary>
        /// The failover bank path is used as given, without appending a Guid. With no next archive,
        /// MaxMinutes becomes maxRetentionMinutes. The callee takes retention before size, which is
        /// the reverse of this method's parameter order.
        /// </summary>
        public static StorageConfiguration GetFailoverStorageConfiguration(string storageName,
                                                                           string storagePath,
                                                                           long maxSizeMB,
                                                                           int maxRetentionMinutes)
        {
            return GetStorageConfiguration(storageName,
                                           storagePath,
                                           maxRetentionMinutes,
                                           maxSizeMB,
                                           null, // no next archive (i.e. no archive link)
                                           null); // no schedule
        }


        /// <summary>
        /// The recording bank folder is the storage path plus the Guid's default hyphenated text.
        /// Path.Combine returns the second part alone if it is rooted.
        /// </summary>
        private static string BuildRecordingStoragePath(Guid storageId, string storagePath)
        {
            return Path.Combine(storagePath, storageId.ToString());
        }


        /// <summary>
        /// Used both for an archive bank's own Path and for the DestinationBank of the link
        /// pointing at it, so the two paths always match.
        /// </summary>
        private static string BuildArchiveStoragePath(string storagePath, string folderName)
        {
            return Path.Combine(storagePath, folderName);
        }


        /// <summary>
        /// The result holds the recording bank first, then one entry per archive in ascending
        /// RetainMinutes. With no archives, the list holds only the recording bank.
        /// </summary>
        public static List<StorageConfiguration> GetDatabaseConfiguration(RecordingStorageConfigurationInfo recordingStorage, IEnumerable<ArchiveStorageConfigurationInfo> archiveStorages)
        {
            var storages = new List<StorageConfiguration>();

            var recordingStorageBank = GetRecordingStorageBankConfiguration(recordingStorage, archiveStorages);
            storages.Add(recordingStorageBank);

            // A stable sort order of the archive storages (by retention time, which may not be unique between storages).
            var archiveStoragesInOrder = new LinkedList<ArchiveStorageConfigurationInfo>(archiveStorages.OrderBy(ar => ar.RetainMinutes));

            // Each archive is paired with its successor in the sorted list; the last one gets null
            // and so keeps its own retention with no onward link. LINQ OrderBy is stable, so
            // archives with equal retention keep their input order here and in
            // GetRecordingStorageBankConfiguration.
            for (var node = archiveStoragesInOrder.First; node != null; node = node.Next)
            {
                var nextNode = node.Next;

                var archive = node.Value;
                var nextArchive = nextNode?.Value;

                var archiveStorageBank = GetArchiveStorageBankConfiguration(archive, nextArchive);
                storages.Add(archiveStorageBank);
            }

            return storages;
        }


        // The archive storage bank configuration, including the link to the next archive storage bank
        internal static StorageConfiguration GetArchiveStorageBankConfiguration(ArchiveStorageConfigurationInfo archive,
                                                                                ArchiveStorageConfigurationInfo nextArchive)
        {
            // The bank lives in the configured folder under the archive path.
            var actualStoragePath = BuildArchiveStoragePath(archive.Path, archive.Folder);

            // The archive's move schedule is parsed from its XML text.
            var schedule = ScheduleData.FromXml(archive.Schedule);

            return GetStorageConfiguration(archive.Name,
                                           actualStoragePath,
                                           archive.RetainMinutes,
                                           archive.MaxSizeMB,
                                           nextArchive, 
                                           schedule);
        }


        // Common code for setting the storage bank configuration.
        // nextArchive == null -> No archive link
        // schedule == null -> No schedule
        private static StorageConfiguration GetStorageConfiguration(string storageName,
                                                                    string storagePath,
                                                                    int retainMinutes,
                                                                    long maxSizeMB, 
                                                                    ArchiveStorageConfigurationInfo nextArchive,
                                                                    ScheduleData schedule)
        {
            var storage = new StorageConfiguration();

            storage.Description = storageName;

            storage.Path = storagePath;
            storage.MaxSizeInMb = maxSizeMB;
            // A bank that hands data on to a next archive gets MaxMinutes 0, and its retention
            // moves into the link's SkipMinutes instead. Example: recording 1440 min, archives A
            // 10080 and B 43200 give recording and A MaxMinutes 0, and B MaxMinutes 43200.
            storage.MaxMinutes = nextArchive == null ? retainMinutes : 0;

            // GetSchedule runs only when a schedule is supplied, so the recording and failover
            // banks never get one.
            if (schedule != null)
            {
                storage.Schedule = GetSchedule(schedule);
            }

            if (nextArchive == null)
            {
                // No next archive -> No archive link
                storage.ArchiveLink = null;
            }
            else
            {
                var archiveLink = new ArchiveLink();

                // Data older than this bank's retention is moved on. In the example above,
                // recording links to A with SkipMinutes 1440, and A links to B with SkipMinutes
                // 10080.
                archiveLink.SkipMinutes = retainMinutes;
                // The source is the same path just set on storage.Path, so the link always starts
                // from this bank.
                archiveLink.SourceBank = storagePath;
                // Built with the same helper as the destination bank's own Path, so the link
                // target and the next bank's configuration agree.
                archiveLink.DestinationBank = BuildArchiveStoragePath(nextArchive.Path, nextArchive.Folder);

                // Frame rate reduction is read from the destination archive, because it controls
                // what that archive keeps when data is copied into it.
                if (!nextArchive.FramerateReductionEnabled)
                {
                    archiveLink.OnlyFirstSubRecord = false;
                    archiveLink.MinimumMillisecsBetweenRecords = 0;
                }
                else
                {
                    archiveLink.OnlyFirstSubRecord = true;

                    // The minimum gap is one second divided by the target frame rate, truncated by
                    // the int cast: 5 fps gives 200 ms, and 3 fps gives 333.33, so 333 ms.
                    var MinimumMillisecsBetweenRecords = (int)(1000.0 / nextArchive.TargetFramerate);
                    archiveLink.MinimumMillisecsBetweenRecords = MinimumMillisecsBetweenRecords;
                }

                storage.ArchiveLink = archiveLink;
            }

            return storage;
        }


        // The recording storage bank configuration, including the link to the first archive storage bank
        private static StorageConfiguration GetRecordingStorageBankConfiguration(RecordingStorageConfigurationInfo recordingStorage, IEnumerable<ArchiveStorageConfigurationInfo> archiveStorages)
        {
            // The recording folder includes the storage Guid, unlike archives, which use their
            // named folder.
            var actualStoragePath = BuildRecordingStoragePath(recordingStorage.Id, recordingStorage.Path);

            // Uses the same ascending order as GetDatabaseConfiguration, so the recording bank
            // links to the same archive that comes first in the list. FirstOrDefault gives null
            // when there are no archives, and the recording bank then keeps its own retention.
            var firstArchive = archiveStorages.OrderBy(a => a.RetainMinutes).FirstOrDefault();

            return GetStorageConfiguration(recordingStorage.Name,
                                           actualStoragePath,
                                           recordingStorage.RetainMinutes,
                                           recordingStorage.MaxSizeMB,
                                           firstArchive, // may be null
                                           null); // no schedule
        }


        /// <summary>
        /// Variant that applies prebuffer settings; the private overload does the work.
        /// </summary>
        public static TableConfiguration GetDeviceTableConfiguration(string tableName, string tableDescription, bool isCamera, bool prebufferEnabled, bool prebufferInMemory, int prebufferSec)
        {
            return GetDeviceTableConfiguration(tableName, tableDescription, isCamera, true, prebufferEnabled, prebufferInMemory, prebufferSec);
        }

        /// <summary>
        /// Variant that leaves Prebuffer unset on the table configuration.
        /// </summary>
        public static TableConfiguration GetDeviceTableConfigurationNoPrebuffer(string tableName, string tableDescription, bool isCamera)
        {
            return GetDeviceTableConfiguration(tableName, tableDescription, isCamera, false, false, false, 0);
        }

        private static TableConfiguration GetDeviceTableConfiguration(string tableName, string tableDescription, bool isCamera, bool usePrebufferSettings, bool prebufferEnabled, bool prebufferInMemory, int prebufferSec)
        {
            var tableConfiguration = new TableConfiguration();

            tableConfiguration.Name = tableName;
            tableConfiguration.Description = tableDescription;
            if (usePrebufferSettings)
            {
                tableConfiguration.Prebuffer = new PrebufferSettings();

                // Enabled and in memory gives MemoryBuffer, enabled and not in memory gives
                // DiskBuffer, and disabled gives Off regardless of prebufferInMemory.
                if (prebufferEnabled)
                    tableConfiguration.Prebuffer.Mode = prebufferInMemory ? PrebufferMode.MemoryBuffer : PrebufferMode.DiskBuffer;
                else
                    tableConfiguration.Prebuffer.Mode = PrebufferMode.Off;

                // Seconds become milliseconds (3 s gives 3000). This value is set even when the
                // mode is Off.
                tableConfiguration.Prebuffer.MillisecsToKeep = 1000*prebufferSec;
                tableConfiguration.Prebuffer.MonitorLiveTableForOldData = true;
            }
            // Pruning during archiving is allowed only for camera tables.
            tableConfiguration.AllowPruneDataDuringArchiving = isCamera ? true: false;

            return tableConfiguration;
        }


        /// <summary>
        /// Unknown maps to None; any other unlisted value throws ArgumentOutOfRangeException.
        /// </summary>
        internal static VideoOS.Database.Schedule.FrequencyType ConvertFrequencyType(VideoOS.Common.Integration.FrequencyType vmsFrequencyType)
        {
            switch (vmsFrequencyType)
            {
                case VideoOS.Common.Integration.FrequencyType.Daily:   return VideoOS.Database.Schedule.FrequencyType.Daily;
                case VideoOS.Common.Integration.FrequencyType.Weekly:  return VideoOS.Database.Schedule.FrequencyType.Weekly;
                case VideoOS.Common.Integration.FrequencyType.Monthly: return VideoOS.Database.Schedule.FrequencyType.Monthly;
                case VideoOS.Common.Integration.FrequencyType.Unknown: return VideoOS.Database.Schedule.FrequencyType.None;
                default:
                    throw new ArgumentOutOfRangeException("FrequencyType", $"Unhandled value {vmsFrequencyType}");
            }
        }


        /// <summary>
        /// Unknown maps to Unassigned; any other unlisted value throws ArgumentOutOfRangeException.
        /// </summary>
        internal static VideoOS.Database.Schedule.FrequencyRelativeIntervalType ConvertFrequencyRelativeIntervalType(VideoOS.Common.Integration.FrequencyRelativeInterval vmsFrequencyRelativeInterval)
        {
            switch (vmsFrequencyRelativeInterval)
            {
                case VideoOS.Common.Integration.FrequencyRelativeInterval.First:      return VideoOS.Database.Schedule.FrequencyRelativeIntervalType.First;
                case VideoOS.Common.Integration.FrequencyRelativeInterval.Second:     return VideoOS.Database.Schedule.FrequencyRelativeIntervalType.Second;
                case VideoOS.Common.Integration.FrequencyRelativeInterval.Third:      return VideoOS.Database.Schedule.FrequencyRelativeIntervalType.Third;
                case VideoOS.Common.Integration.FrequencyRelativeInterval.Fourth:     return VideoOS.Database.Schedule.FrequencyRelativeIntervalType.Fourth;
                case VideoOS.Common.Integration.FrequencyRelativeInterval.Last:       return VideoOS.Database.Schedule.FrequencyRelativeIntervalType.Last;
                case VideoOS.Common.Integration.FrequencyRelativeInterval.Unknown:    return VideoOS.Database.Schedule.FrequencyRelativeIntervalType.Unassigned;
                default:
                    throw new ArgumentOutOfRangeException("FrequencyRelativeInterval", $"Unhandled value {vmsFrequencyRelativeInterval}");
            }
        }


        internal static VideoOS.Database.Schedule.FrequencySubDayType ConvertFrequencySubDayType(VideoOS.Common.Integration.FrequencySubDayType vmsSubDayType)
        {
            switch (vmsSubDayType)
            {
                // 064's schedule repeats within a day by the hour, or runs once a day (no repeat).
                case VideoOS.Common.Integration.FrequencySubDayType.Hour:       return VideoOS.Database.Schedule.FrequencySubDayType.Hours;
                // Once and Unknown fall through to the same result, so no sub-day repeat is set
                // for either.
                case VideoOS.Common.Integration.FrequencySubDayType.Once:
                case VideoOS.Common.Integration.FrequencySubDayType.Unknown:    return VideoOS.Database.Schedule.FrequencySubDayType.Unassigned;
                default:
                    throw new ArgumentOutOfRangeException("FrequencySubDayType", $"Unhandled value {vmsSubDayType}");
            }
        }


        /// <summary>
        /// Copies the schedule fields one for one and converts the three enum fields. An unhandled
        /// enum value throws from its converter before any schedule is returned.
        /// </summary>
        internal static VideoOS.Database.Schedule GetSchedule(ScheduleData vmsSchedule)
        {
            var schedule = new VideoOS.Database.Schedule
            {
                CreationTime                  = vmsSchedule.CreationTime,
                Frequency                     = ConvertFrequencyType(vmsSchedule.FrequencyType),
                FrequencyInterval             = vmsSchedule.FrequencyInterval,
                FrequencyRelativeInterval     = ConvertFrequencyRelativeIntervalType(vmsSchedule.FrequencyRelativeInterval),
                FrequencyRecurrenceFactor     = vmsSchedule.FrequencyRecurrenceFactor,
                FrequencySubDay               = ConvertFrequencySubDayType(vmsSchedule.FrequencySubDayType),
                FrequencySubDayInterval       = vmsSchedule.FrequencySubDayInterval,
                ActiveStartTime               = vmsSchedule.ActiveStartTime,
                ActiveEndTime                 = vmsSchedule.ActiveEndTime
            };
            return schedule;
        }
    }
}
