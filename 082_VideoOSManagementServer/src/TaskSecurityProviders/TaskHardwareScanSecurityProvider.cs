/*
 * Ties hardware scan tasks to the recording server named by their idRecorder property. Both
 * reading and stopping need ADMIN_HARDWARE on that server in the recording server namespace.
 */
using System.Collections.Generic;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server.TaskSecurityProviders
{
    internal class TaskHardwareScanSecurityProvider : ITaskSecurityProvider
    {
        /// <summary>
        /// Lazy iterator: each task's permission is checked only when the enumeration reaches it,
        /// in input order, and a later enumeration checks again.
        /// </summary>
        IEnumerable<Task> ITaskSecurityProvider.CanRead(IGeminiRequestContext requestContext, IEnumerable<Task> tasks)
        {
            ISecurityManagerService securityManagerService = requestContext.GetSecurityManagerService();
            foreach (Task task in tasks)
            {
                string idRecorder = task.TaskProperties.GetValue("idRecorder");
                if (securityManagerService.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "ADMIN_HARDWARE", idRecorder))
                {
                    yield return task;
                }
            }
        }

        /// <summary>
        /// Boolean form of the same rule; a missing permission gives false instead of an exception.
        /// </summary>
        bool ITaskSecurityProvider.CanRead(IGeminiRequestContext requestContext, Task task)
        {
            ISecurityManagerService securityManagerService = requestContext.GetSecurityManagerService();
            string idRecorder = task.TaskProperties.GetValue("idRecorder");
            if (!securityManagerService.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "ADMIN_HARDWARE", idRecorder))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Enforces the rule through CheckObjectPermission and leaves the handling of a denial to
        /// the security manager.
        /// </summary>
        void ITaskSecurityProvider.CheckRead(IGeminiRequestContext requestContext, Task task)
        {
            ISecurityManagerService securityManagerService = requestContext.GetSecurityManagerService();
            string idRecorder = task.TaskProperties.GetValue("idRecorder");
            securityManagerService.CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "ADMIN_HARDWARE", idRecorder);
        }

        /// <summary>
        /// Uses exactly the check in CheckRead, so anyone allowed to read a scan task may also stop
        /// it.
        /// </summary>
        void ITaskSecurityProvider.CheckStop(IGeminiRequestContext requestContext, Task task)
        {
            ISecurityManagerService securityManagerService = requestContext.GetSecurityManagerService();
            string idRecorder = task.TaskProperties.GetValue("idRecorder");
            securityManagerService.CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "ADMIN_HARDWARE", idRecorder);
        }
    }
}
