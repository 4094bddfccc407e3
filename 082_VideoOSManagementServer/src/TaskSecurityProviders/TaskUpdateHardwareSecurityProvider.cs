/*
 * Gates hardware update tasks on ADMIN_HARDWARE in the recording server namespace, for the server
 * named by the task's recordingServerId property. Stopping is not supported.
 */
using System.Collections.Generic;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server.TaskSecurityProviders
{
    internal class TaskUpdateHardwareSecurityProvider : ITaskSecurityProvider
    {
        /// <summary>
        /// Lazy iterator: each task is checked only when enumeration reaches it, results keep input
        /// order, and enumerating again repeats the queries.
        /// </summary>
        IEnumerable<Task> ITaskSecurityProvider.CanRead(IGeminiRequestContext requestContext, IEnumerable<Task> tasks)
        {
            ISecurityManagerService securityManagerService = requestContext.GetSecurityManagerService();
            foreach (Task task in tasks)
            {
                string recorderId = task.TaskProperties.GetValue("recordingServerId");
                if (securityManagerService.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "ADMIN_HARDWARE", recorderId))
                {
                    yield return task;
                }
            }
        }

        /// <summary>
        /// Returns false when the permission is missing, true otherwise.
        /// </summary>
        bool ITaskSecurityProvider.CanRead(IGeminiRequestContext requestContext, Task task)
        {
            ISecurityManagerService securityManagerService = requestContext.GetSecurityManagerService();
            string recorderId = task.TaskProperties.GetValue("recordingServerId");
            if (!securityManagerService.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "ADMIN_HARDWARE", recorderId))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Enforces the same ADMIN_HARDWARE rule through CheckObjectPermission instead of returning
        /// a value.
        /// </summary>
        void ITaskSecurityProvider.CheckRead(IGeminiRequestContext requestContext, Task task)
        {
            ISecurityManagerService securityManagerService = requestContext.GetSecurityManagerService();
            string recorderId = task.TaskProperties.GetValue("recordingServerId");
            securityManagerService.CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "ADMIN_HARDWARE", recorderId);
        }

        /// <summary>
        /// Throws NotSupportedException for every task.
        /// </summary>
        void ITaskSecurityProvider.CheckStop(IGeminiRequestContext requestContext, Task task)
        {
            throw new System.NotSupportedException();
        }
    }
}
