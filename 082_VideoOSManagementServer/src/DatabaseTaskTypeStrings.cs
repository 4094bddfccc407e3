/*
 * Holds the database strings for task types, each prefixed by its area, such as System, Database
 * or Edge. It converts between those strings and Task.TaskType. Both conversions go through
 * TaskTypeInformation.TaskTypesDictionary rather than through these constants, so a string takes
 * effect only if the dictionary entry carries it.
 */
using System;
using System.Linq;

namespace VideoOS.Management.Server
{
    class DatabaseTaskTypeStrings
    {
        public const string AddHardware = "System.AddHardware";
        public const string MoveHardware = "System.MoveHardware";
        public const string HardwareScan = "System.HardwareScan";
        public const string HardwareScanExpress = "System.HardwareScanExpress";
        public const string DeleteHardware = "System.DeleteHardware";
        public const string UpdateHardware = "System.UpdateHardware";
        public const string ReplaceHardware = "System.ReplaceHardware";
        public const string ChangeHardwarePassword = "System.ChangeHardwarePassword";
        public const string ActivateLicense = "System.ActivateLicense";
        public const string FirmwareUpgrade = "System.FirmwareUpgrade";

        public const string TruncateDeviceStorage = "Database.TruncateDeviceStorage";
        public const string MoveStorage = "Database.MoveStorage";
        public const string MoveArchive = "Database.MoveArchive";
        public const string MountArchive = "Database.MountArchive";
        public const string UnmountArchive = "Database.UnmountArchive";
        public const string DeleteArchive = "Database.DeleteArchive";
        public const string DeleteStorage = "Database.DeleteStorage";
        public const string StorageRetrieval = "Edge.StorageRetrieval";

        public const string MoveDeviceDb = "Database.MoveDeviceDb";
        public const string SetEncryptionMethod = "Database.SetEncryptionMethod";
        public const string SetEncryptionPassword = "Database.SetEncryptionPassword";
        public const string Archiving = "Database.Archiving";
        /// <summary>
        /// The stored value ends in "2", so it differs from the constant's name.
        /// </summary>
        public const string Repairing = "Database.Repairing2";

        public const string AddIdpAdmin = "System.AddIdpAdmin";
        public const string DeleteIdpAdmin = "System.DeleteIdpAdmin";
        public const string DeleteIdpUser = "System.DeleteIdpUser";

		public const string GetDevicePresets = "System.GetDevicePresets";
        public const string DeleteRecorder = "System.DeleteRecorder";

        /// <summary>
        /// Converts the task-type from database strings to the enumeration
        /// </summary>
        /// <param name="taskTypeDb">Task type from database</param>
        /// <returns>Task type enumeration</returns>
        public static Task.TaskType TaskTypeDbToTaskType(string taskTypeDb)
        {
            // Scans the dictionary values with an ordinal, case-sensitive comparison. If no entry
            // matches, First throws InvalidOperationException. If several entries share a string,
            // the first one in dictionary enumeration order wins.
            return TaskTypeInformation.TaskTypesDictionary.Values.First(v => string.Equals(v.DatabaseString, taskTypeDb, StringComparison.Ordinal)).TaskType;
        }

        /// <summary>
        /// Converts the task-type from the enumeration to the database string
        /// </summary>
        /// <param name="taskType">Task type enumeration</param>
        /// <returns>Task type from database</returns>
        public static string TaskTypeToTaskTypeDb(Task.TaskType taskType)
        {
            // Uses the dictionary indexer, so a task type without an entry throws
            // KeyNotFoundException instead of returning null.
            return TaskTypeInformation.TaskTypesDictionary[taskType].DatabaseString;
        }
    }
}
