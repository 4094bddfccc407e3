/*
 * Gates device preset tasks by the application-wide GENERIC_READ permission alone. No task
 * property is read, so every task gets the same answer, and stopping is not supported.
 */
using System.Collections.Generic;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server.TaskSecurityProviders
{
    internal class TaskGetDevicePresetsSecurityProvider : ITaskSecurityProvider
    {
        /// <summary>
        /// Checks the permission once per task, lazily, as the result is enumerated. With an
        /// unchanged permission the output is either all tasks or none.
        /// </summary>
        public IEnumerable<Task> CanRead(IGeminiRequestContext requestContext, IEnumerable<Task> tasks)
        {
            ISecurityManagerService securityManagerService = requestContext.GetSecurityManagerService();
            foreach (Task task in tasks)
            {
                if (securityManagerService.HasApplicationPermission(requestContext, "GENERIC_READ"))
                {
                    yield return task;
                }
            }
        }

        bool ITaskSecurityProvider.CanRead(IGeminiRequestContext requestContext, Task task)
        {
            return requestContext.GetSecurityManagerService().HasApplicationPermission(requestContext, "GENERIC_READ");
        }

        void ITaskSecurityProvider.CheckRead(IGeminiRequestContext requestContext, Task task)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");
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
