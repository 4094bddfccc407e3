/*
 * Returns the security provider registered for a task type in the task type table.
 */
namespace VideoOS.Management.Server.TaskSecurityProviders
{
    internal static class TaskSecurityProviderFactory
    {
        internal static ITaskSecurityProvider GetSecurityProvider(Task.TaskType taskType)
        {
            return TaskTypeInformation.TaskTypesDictionary[taskType].TaskSecurityProvider;
        }
    }
}
