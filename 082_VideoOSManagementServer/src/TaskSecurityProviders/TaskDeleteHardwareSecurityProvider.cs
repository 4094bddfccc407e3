/*
 * Filters delete-hardware tasks by the AdminHardware permission on the recording server whose id
 * the task stores under Keys.RecordingServerId. The batch CanRead filters task by task, the single
 * CanRead returns the test's result, and CheckRead enforces it through the security manager.
 * CheckStop throws NotSupportedException.
 */
using System.Collections.Generic;

namespace VideoOS.Management.Server.TaskSecurityProviders
{
    internal class TaskDeleteHardwareSecurityProvider : ITaskSecurityProvider
    {
        IEnumerable<Task> ITaskSecurityProvider.CanRead(IGeminiRequestContext requestContext, IEnumerable<Task> tasks)
        {
            // Runs lazily: nothing is fetched or checked until the result is enumerated, and each
            // enumeration repeats the checks.
            var securityManagerService = requestContext.GetSecurityManagerService();
            foreach (var task in tasks)
            {
                // Tasks that point at different recording servers are judged separately, so the
                // output may be any subset of the input, in input order.
                var recordingServerId = task.TaskProperties.GetValue(Keys.RecordingServerId);
                if (securityManagerService.HasObjectPermission(requestContext, Common.SecurityNamespaceIdentifier.RecordingServer, Actions.RecordingServer.AdminHardware, recordingServerId))
                {
                    yield return task;
                }
            }
        }

        bool ITaskSecurityProvider.CanRead(IGeminiRequestContext requestContext, Task task)
        {
            var securityManagerService = requestContext.GetSecurityManagerService();
            var recordingServerId = task.TaskProperties.GetValue(Keys.RecordingServerId);
            if (!securityManagerService.HasObjectPermission(requestContext, Common.SecurityNamespaceIdentifier.RecordingServer, Actions.RecordingServer.AdminHardware, recordingServerId))
            {
                return false;
            }

            return true;
        }

        void ITaskSecurityProvider.CheckRead(IGeminiRequestContext requestContext, Task task)
        {
            var securityManagerService = requestContext.GetSecurityManagerService();
            var recordingServerId = task.TaskProperties.GetValue(Keys.RecordingServerId);
            securityManagerService.CheckObjectPermission(requestContext, Common.SecurityNamespaceIdentifier.RecordingServer, Actions.RecordingServer.AdminHardware, recordingServerId);
        }

        void ITaskSecurityProvider.CheckStop(IGeminiRequestContext requestContext, Task task)
        {
            throw new System.NotSupportedException();
        }
    }
}
