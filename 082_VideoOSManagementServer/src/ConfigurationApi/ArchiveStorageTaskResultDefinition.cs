/*
 * Turns a finished move, mount or unmount task into the result properties of the matching
 * configuration method. A task whose status is anything but Succeeded yields an empty array; one
 * that succeeded yields a single path property for the archive storage whose Id the task recorded
 * under idArchive.
 */
namespace VideoOS.Management.Server.ConfigurationApi
{
    using System;

    using ConfigurationAPI;
    
    internal static class ArchiveStorageTaskResultDefinition
    {
        public static Property[] MoveArchiveStorageMethodProperties(Task task)
        {
            if (task.AsyncStatus.ExceptionStatus != ExceptionStatus.Succeeded)
                return Array.Empty<Property>();

            return CreateArchivePathProperty(task, "idArchive");
        }

        public static Property[] MountArchiveStorageMethodProperties(Task task)
        {
            if (task.AsyncStatus.ExceptionStatus != ExceptionStatus.Succeeded)
                return Array.Empty<Property>();

            return CreateArchivePathProperty(task, "idArchive");
        }

        public static Property[] UnmountArchiveStorageMethodProperties(Task task)
        {
            if (task.AsyncStatus.ExceptionStatus != ExceptionStatus.Succeeded)
                return Array.Empty<Property>();

            return CreateArchivePathProperty(task, "idArchive");
        }

        /// <summary>
        /// Reads the Id stored under the given task property name, builds an ArchiveStorage item
        /// path from it and returns the property TaskConfigurationApi.GetPath makes for that path
        /// as a one-element array.
        /// </summary>
        private static Property[] CreateArchivePathProperty(Task task, string taskPropertyName)
        {
            string archiveStorageId = task.TaskProperties.GetValue(taskPropertyName);

            ConfigurationItemPath path = ConfigurationItemPath.CreateItemPath("ArchiveStorage", archiveStorageId);

            return new[] { TaskConfigurationApi.GetPath(path) };
        }
    }
}
