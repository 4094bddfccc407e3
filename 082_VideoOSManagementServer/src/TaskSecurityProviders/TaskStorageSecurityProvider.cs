/*
 * Gates storage tasks on ADMIN_STORAGE in the recording server namespace, for the server named by
 * the task's idRecorder property. Stopping is not supported.
 */
using System;
using System.Collections.Generic;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server.TaskSecurityProviders
{
    internal class TaskStorageSecurityProvider : ITaskSecurityProvider
    {
        /// <summary>
        /// Lazy iterator: permissions are checked per task as the caller enumerates, and the kept
        /// tasks stay in input order.
        /// </summary>
        IEnumerable<Task> ITaskSecurityProvider.CanRead(IGeminiRequestContext requestContext, IEnumerable<Task> tasks)
        {
            ISecurityManagerService securityManagerService = requestContext.GetSecurityManagerService();
            foreach (Task task in tasks)
            {
                string idRecorder = task.TaskProperties.GetValue("idRecorder");
                if (securityManagerService.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "ADMIN_STORAGE", idRecorder))
                {
                    yield return task;
                }
            }
        }

        /// <summary>
        /// Boolean form of the ADMIN_STORAGE rule for a single task; false means the permission is
        /// missing.
        /// </summary>
        bool ITaskSecurityProvider.CanRead(IGeminiRequestContext requestContext, Task task)
        {
            ISecurityManagerService securityManagerService = requestContext.GetSecurityManagerService();
            string idRecorder = task.TaskProperties.GetValue("idRecorder");
            if (!securityManagerService.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "ADMIN_STORAGE", idRecorder))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Enforces the same rule through CheckObjectPermission instead of returning a value.
        /// </summary>
        void ITaskSecurityProvider.CheckRead(IGeminiRequestContext requestContext, Task task)
        {
            ISecurityManagerService securityManagerService = requestContext.GetSecurityManagerService();
            string idRecorder = task.TaskProperties.GetValue("idRecorder");
            securityManagerService.CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "ADMIN_STORAGE", idRecorder);
        }

        /// <summary>
        /// Throws NotSupportedException for every task.
        /// </summary>
        void ITaskSecurityProvider.CheckStop(IGeminiRequestContext requestContext, Task task)
        {
            throw new NotSupportedException();
        }
    }
}
