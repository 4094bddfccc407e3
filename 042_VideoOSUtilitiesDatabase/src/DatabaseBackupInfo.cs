namespace VideoOS.Utilities.Database
{
    /// <summary>
    /// Database backup data.
    /// </summary>
    public class DatabaseBackupInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseBackupInfo"/> class.
        /// </summary>
        /// <param name="backupName">Name of the backup.</param>
        /// <param name="backupDescription">Description of the backup.</param>
        /// <param name="backupSetId">Backup set Id.</param>
        /// <param name="backupPhysicalName">Physical name of the backup.</param>
        public DatabaseBackupInfo(string backupName, string backupDescription, int backupSetId, string backupPhysicalName)
        {
            // Values are stored as given; name, description and physical name may be null when the
            // backup history row holds NULL.
            BackupName = backupName;
            BackupDescription = backupDescription;
            // Higher ids are newer rows in the backup history, which is how the lookups pick the
            // latest backup.
            BackupSetId = backupSetId;
            BackupPhysicalName = backupPhysicalName;
        }

        /// <summary>
        /// Gets the name of the database backup.
        /// </summary>
        /// <value>
        /// The name of the backup.
        /// </value>
        public string BackupName { get; private set; }

        /// <summary>
        /// Gets the description of the backup.
        /// </summary>
        /// <value>
        /// The description of the backup.
        /// </value>
        public string BackupDescription { get; private set; }

        /// <summary>
        /// Gets the backup set id.
        /// </summary>
        /// <value>
        /// The backup set id.
        /// </value>
        public int BackupSetId { get; private set; }

        /// <summary>
        /// Gets the physical name of the backup.
        /// </summary>
        /// <value>
        /// The physical name of the backup.
        /// </value>
        public string BackupPhysicalName { get; private set; }
    }
}
