/*
 * Gates delete-IdP-user tasks on the application-wide generic Read permission. No task data is
 * consulted, and stopping a task is not supported.
 */
using System.Collections.Generic;

namespace VideoOS.Management.Server.TaskSecurityProviders
{
    internal class TaskDeleteIdpUserSecurityProvider : ITaskSecurityProvider
    {
        /// <summary>
        /// This member is public, so it is reachable without an interface cast. The
        /// task-independent check runs once per task, lazily, during enumeration.
        /// </summary>
        public IEnumerable<Task> CanRead(IGeminiRequestContext requestContext, IEnumerable<Task> tasks)
        {
            var security = requestContext.GetSecurityManagerService();
            foreach (Task task in tasks)
            {
                if (security.HasApplicationPermission(requestContext, Actions.Generic.Read))
                {
                    yield return task;
                }
            }
        }

        bool ITaskSecurityProvider.CanRead(IGeminiRequestContext requestContext, Task task)
        {
            return requestContext.GetSecurityManagerService().HasApplicationPermission(requestContext, Actions.Generic.Read);
        }

        void ITaskSecurityProvider.CheckRead(IGeminiRequestContext requestContext, Task task)
        {
            // Enforces the permission through the security manager instead of reporting it.
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, Actions.Generic.Read);    
        }

        void ITaskSecurityProvider.CheckStop(IGeminiRequestContext requestContext, Task task)
        {
            throw new System.NotSupportedException();
        }
    }
}
