namespace VideoOS.Management.Server.ConfigurationApi
{
    using System;

    using ConfigurationAPI;

    /// <summary>
    /// Builds the result properties of recording storage encryption tasks, as ArchiveStorageTaskResultDefinition
    /// does for archives: a task that succeeded gives the path of its storage (the task's target).
    /// </summary>
    internal static class RecordingStorageTaskResultDefinition
    {
        public static Property[] CreateSetEncryptionMethodProperties(Task task)
        {
            return CreateStoragePathProperty(task);
        }

        public static Property[] CreateSetEncryptionPasswordProperties(Task task)
        {
            return CreateStoragePathProperty(task);
        }

        private static Property[] CreateStoragePathProperty(Task task)
        {
            if (task.AsyncStatus.ExceptionStatus != ExceptionStatus.Succeeded)
                return Array.Empty<Property>();

            ConfigurationItemPath path = ConfigurationItemPath.CreateItemPath(ConfigurationItemPath.ItemTypes.Storage, task.Target);

            return new[] { TaskConfigurationApi.GetPath(path) };
        }
    }
}
