/*
 * Holds one archive storage's settings as read-only values. An instance is built either from a
 * configuration data set row through FromDataRow or taken from the shared None placeholder.
 * Setters are private, so an instance does not change after construction.
 */
using System;
using System.IO;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Recorder
{
    internal sealed class ArchiveStorageConfigurationInfo
    {
        public Guid Id { get; private set; }
        public string Path { get; private set; }
        public string Folder { get; private set; }
        public string Name { get; private set; }
        public int RetainMinutes { get; private set; }
        public long MaxSizeMB { get; private set; }
        public string Schedule { get; private set; }
        public bool FramerateReductionEnabled { get; private set; }
        public double TargetFramerate { get; private set; }
        public Guid RecordingStorageId { get; private set; }
        public Guid BankId { get; private set; }

        /// <summary>
        /// The parameter order differs from the assignment order: folder is the third argument,
        /// between path and name. All three are strings, so positional callers must keep path,
        /// folder, name in that order or the values swap silently.
        /// </summary>
        public ArchiveStorageConfigurationInfo(Guid id, string path, string folder, string name, int retainMinutes, long maxSizeMB,
            string schedule, bool framerateReductionEnabled, double targetFramerate, Guid recordingStorageId, Guid bankId)
        {
            this.Id = id;
            this.Path = path;
            this.Name = name;
            this.RetainMinutes = retainMinutes;
            this.MaxSizeMB = maxSizeMB;
            this.Schedule = schedule;
            this.FramerateReductionEnabled = framerateReductionEnabled;
            this.TargetFramerate = targetFramerate;
            this.RecordingStorageId = recordingStorageId;
            this.BankId = bankId;
            this.Folder = folder;
        }

        /// <summary>
        /// Copies the row field by field. pkid and recordingstorage_id go through the Guid
        /// constructor, which throws if the value is not a valid Guid form, while bank_id is passed
        /// as is.
        /// </summary>
        public static ArchiveStorageConfigurationInfo FromDataRow(ConfigurationDataSet.ArchiveStorageRow row)
        {
            // A null row is rejected with ArgumentNullException before any field is read.
            if (row == null)
                throw new ArgumentNullException("row");

            return new ArchiveStorageConfigurationInfo(
                new Guid(row.pkid),
                row.path,
                row.folder,
                row.name,
                row.retain_minutes,
                row.max_size_mb,
                row.schedule,
                row.framerate_reduction_enabled,
                row.target_framerate,
                new Guid(row.recordingstorage_id),
                row.bank_id);
        }

        /// <summary>
        /// A placeholder for when no archive storage is known, created once and shared. Its ids are
        /// empty Guids, retention and size are zero, and path and name come from resource strings.
        /// </summary>
        public static ArchiveStorageConfigurationInfo None { get; } =
            new ArchiveStorageConfigurationInfo(
                Guid.Empty,
                Properties.Resources.DatabasePathUnknown,
                string.Empty,
                Properties.Resources.DatabaseDisplayNameUnknown,
                0,
                0,
                string.Empty,
                false,
                0,
                Guid.Empty,
                Guid.Empty);
    }
}
