/*
 * Shows change-hardware-password tasks only to callers who hold the generic Write permission on
 * the hardware whose id the task stores under Keys.HardwareId. Reading these tasks therefore needs
 * Write, not Read. All four members are public implicit interface implementations, and CheckStop
 * throws NotSupportedException.
 */
using System.Collections.Generic;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server.TaskSecurityProviders
{
    internal class TaskChangeHardwarePasswordSecurityProvider : ITaskSecurityProvider
    {
        public bool CanRead(IGeminiRequestContext requestContext, Task task)
        {
            var securityManagerService = requestContext.GetSecurityManagerService();
            // The hardware id comes from the task, not from the request.
            string hardwareId = task.TaskProperties.GetValue(Keys.HardwareId);

            if (!securityManagerService.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Hardware, Actions.Generic.Write, hardwareId))
            {
                return false;
            }

            return true;
        }

        public IEnumerable<Task> CanRead(IGeminiRequestContext requestContext, IEnumerable<Task> tasks)
        {
            // This is a deferred iterator: the service is fetched and permissions are tested only
            // as the caller enumerates the result.
            var securityManagerService = requestContext.GetSecurityManagerService();

            foreach (var task in tasks)
            {
                // Each task is checked against its own hardware id, so one batch can mix visible
                // and hidden tasks.
                string hardwareId = task.TaskProperties.GetValue(Keys.HardwareId);

                if (securityManagerService.HasObjectPermission(requestContext, SecurityNamespaceIdentifier.Hardware, Actions.Generic.Write, hardwareId))
                {
                    yield return task;
                }
            }
        }

        public void CheckRead(IGeminiRequestContext requestContext, Task task)
        {
            var securityManagerService = requestContext.GetSecurityManagerService();
            string hardwareId = task.TaskProperties.GetValue(Keys.HardwareId);

            // Enforces the Write permission through the security manager rather than returning a
            // bool.
            securityManagerService.CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.Hardware, Actions.Generic.Write, hardwareId);
        }

        public void CheckStop(IGeminiRequestContext requestContext, Task task)
        {
            throw new System.NotSupportedException();
        }
    }
}
