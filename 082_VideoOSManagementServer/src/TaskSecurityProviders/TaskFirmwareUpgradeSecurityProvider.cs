/*
 * Controls visibility of firmware upgrade tasks by the task's hardwareId. A caller sees a task
 * only with GENERIC_WRITE on that hardware in the hardware namespace, and stopping is not
 * supported for any task.
 */
using System.Collections.Generic;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server.TaskSecurityProviders
{
    internal class TaskFirmwareUpgradeSecurityProvider : ITaskSecurityProvider
    {
        public bool CanRead(IGeminiRequestContext requestContext, Task task)
        {
            ISecurityManagerService securityManagerService = requestContext.GetSecurityManagerService();
            string hardwareId = task.TaskProperties.GetValue("hardwareId");
            if (!securityManagerService.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Hardware, "GENERIC_WRITE", hardwareId))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// An iterator, so the permission checks run only as the caller enumerates the result, and
        /// again on each new enumeration; tasks keep their input order.
        /// </summary>
        public IEnumerable<Task> CanRead(IGeminiRequestContext requestContext, IEnumerable<Task> tasks)
        {
            ISecurityManagerService securityManagerService = requestContext.GetSecurityManagerService();
            foreach (Task task in tasks)
            {
                string hardwareId = task.TaskProperties.GetValue("hardwareId");
                if (securityManagerService.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Hardware, "GENERIC_WRITE", hardwareId))
                {
                    yield return task;
                }
            }
        }

        /// <summary>
        /// Applies the same GENERIC_WRITE rule as CanRead, but through the checking call rather
        /// than a boolean.
        /// </summary>
        public void CheckRead(IGeminiRequestContext requestContext, Task task)
        {
            ISecurityManagerService securityManagerService = requestContext.GetSecurityManagerService();
            string hardwareId = task.TaskProperties.GetValue("hardwareId");
            securityManagerService.CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.Hardware, "GENERIC_WRITE", hardwareId);
        }

        /// <summary>
        /// Throws NotSupportedException whatever the task or caller.
        /// </summary>
        public void CheckStop(IGeminiRequestContext requestContext, Task task)
        {
            throw new System.NotSupportedException();
        }
    }
}
