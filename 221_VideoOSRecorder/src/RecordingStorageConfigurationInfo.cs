/*
 * Holds a recording storage's settings read-only: location, retention, size limit, signing,
 * encryption method, current and new passwords, owning server and bank. Instances come from
 * FromDataRow or the shared None placeholder. DeviceStorageConfigurationInfo and the storage
 * configuration containers keep references to them.
 */
using System;
using System.IO;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Recorder
{
    internal sealed class RecordingStorageConfigurationInfo
    {
        public Guid Id { get; private set; }
        public string Path { get; private set; }
        public string Name { get; private set; }
        public int RetainMinutes { get; private set; }
        public long MaxSizeMB { get; private set; }
        public bool Signing { get; private set; }
        public Guid BankId { get; private set; }
        public string EncryptionMethod { get; private set; }
        public string EncryptionPassword { get; private set; }
        /// <summary>
        /// Both password strings are copied from the row as they are and are not interpreted here.
        /// </summary>
        public string EncryptionPasswordNew { get; private set; }
        public Guid RecordingServerId { get; private set; }

        /// <summary>
        /// signing comes before the encryption strings, and bankId is last, after
        /// recordingServerId. Both trailing arguments are Guids, so swapping them still compiles.
        /// </summary>
        public RecordingStorageConfigurationInfo(Guid id, string path, string name, int retainMinutes, long maxSizeMB,
            bool signing, string encryptionMethod, string encryptionPassword, string encryptionPasswordNew, Guid recordingServerId, Guid bankId)
        {
            this.Id = id;
            this.Path = path;
            this.Name = name;
            this.RetainMinutes = retainMinutes;
            this.MaxSizeMB = maxSizeMB;
            this.Signing = signing;
            this.EncryptionMethod = encryptionMethod;
            this.EncryptionPassword = encryptionPassword;
            this.EncryptionPasswordNew = encryptionPasswordNew;
            this.RecordingServerId = recordingServerId;
            this.BankId = bankId;
        }

        public static RecordingStorageConfigurationInfo FromDataRow(ConfigurationDataSet.RecordingStorageRow row)
        {
            if (row == null)
                throw new ArgumentNullException("row");

            // pkid and recordingserver_id go through the Guid constructor and throw if malformed,
            // while bank_id is passed as is.
            return new RecordingStorageConfigurationInfo(
                new Guid(row.pkid),
                row.path,
                row.name,
                row.retain_minutes,
                row.max_size_mb,
                row.signing,
                row.encryption_method,
                row.encryption_password,
                row.encryption_password_new,
                new Guid(row.recordingserver_id),
                row.bank_id);
        }

        /// <summary>
        /// A placeholder with empty Guids and strings, zero limits and signing off. Path and name
        /// use the same resource strings as the archive placeholder.
        /// </summary>
        public static RecordingStorageConfigurationInfo None { get; } =
            new RecordingStorageConfigurationInfo(
                Guid.Empty,
                Properties.Resources.DatabasePathUnknown,
                Properties.Resources.DatabaseDisplayNameUnknown,
                0,
                0,
                false,
                string.Empty,
                string.Empty,
                string.Empty,
                Guid.Empty,
                Guid.Empty);
    }
}
