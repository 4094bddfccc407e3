/*
 * Limits delete-recorder tasks to callers holding the recording server Delete permission on the
 * server each task names under Keys.RecordingServerId. The permission tested is the one for
 * deleting the server, not AdminHardware. The single CanRead, the batch CanRead and CheckRead all
 * apply that test, and CheckStop throws NotSupportedException.
 */
using System.Collections.Generic;

namespace VideoOS.Management.Server.TaskSecurityProviders
{
    internal class TaskDeleteRecorderSecurityProvider : ITaskSecurityProvider
    {
        /// <summary>
        /// This is a lazy filter: the security service is obtained only when enumeration starts.
        /// Each task is kept or dropped on its own recording server id, and input order is
        /// preserved.
        /// </summary>
        IEnumerable<Task> ITaskSecurityProvider.CanRead(IGeminiRequestContext requestContext, IEnumerable<Task> tasks)
        {
            var securityManagerService = requestContext.GetSecurityManagerService();
            foreach (var task in tasks)
            {
                var recordingServerId = task.TaskProperties.GetValue(Keys.RecordingServerId);
                if (securityManagerService.HasObjectPermission(requestContext, Common.SecurityNamespaceIdentifier.RecordingServer, Actions.RecordingServer.Delete, recordingServerId))
                {
                    yield return task;
                }
            }
        }

        bool ITaskSecurityProvider.CanRead(IGeminiRequestContext requestContext, Task task)
        {
            var securityManagerService = requestContext.GetSecurityManagerService();
            var recordingServerId = task.TaskProperties.GetValue(Keys.RecordingServerId);
            if (!securityManagerService.HasObjectPermission(requestContext, Common.SecurityNamespaceIdentifier.RecordingServer, Actions.RecordingServer.Delete, recordingServerId))
            {
                return false;
            }

            return true;
        }

        void ITaskSecurityProvider.CheckRead(IGeminiRequestContext requestContext, Task task)
        {
            var securityManagerService = requestContext.GetSecurityManagerService();
            var recordingServerId = task.TaskProperties.GetValue(Keys.RecordingServerId);
            // Enforces rather than reports the permission, through the security manager's
            // CheckObjectPermission.
            securityManagerService.CheckObjectPermission(requestContext, Common.SecurityNamespaceIdentifier.RecordingServer, Actions.RecordingServer.Delete, recordingServerId);
        }

        void ITaskSecurityProvider.CheckStop(IGeminiRequestContext requestContext, Task task)
        {
            throw new System.NotSupportedException();
        }
    }
}
