namespace VideoOS.Common.Integration.ServiceController
{
    /// <summary>
    /// User Account Control (UAC) commands.
    /// </summary>
    public static class ServerServiceUacCommands
    {
        /// <summary>
        /// Start service.
        /// </summary>
        public const string StartService = "start";

        /// <summary>
        /// Stop service.
        /// </summary>
        public const string StopService = "stop";

        /// <summary>
        /// Change encryption configuration.
        /// </summary>
        public const string ChangeEncryptionConfiguration = "changeencryptionconfiguration";

        /// <summary>
        /// Change license.
        /// </summary>
        public const string ChangeLicense = "changelicense";

        /// <summary>
        /// Restore backup folder.
        /// </summary>
        public const string RestoreBackupFolder = "restorebackupfolder";

        /// <summary>
        /// Restore.
        /// </summary>
        public const string Restore = "restore";

        /// <summary>
        /// Set system recovery password.
        /// </summary>
        public const string SetSystemRecoveryPassword = "setsystemrecoverypassword";

        /// <summary>
        /// Change system recovery password.
        /// </summary>
        public const string ChangeSystemRecoveryPassword = "changesystemrecoverypassword";

        /// <summary>
        /// Configure management server failover.
        /// </summary>
        public const string ConfigureManagementServerFailover = "configuremanagementserverfailover";
    }
}
