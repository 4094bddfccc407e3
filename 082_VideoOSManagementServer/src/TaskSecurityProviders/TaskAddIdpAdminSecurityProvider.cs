/*
 * Gates add-IdP-admin tasks on the application-wide generic Read permission. No task property is
 * consulted, and stopping is not supported.
 */
using System.Collections.Generic;

namespace VideoOS.Management.Server.TaskSecurityProviders
{
    internal class TaskAddIdpAdminSecurityProvider : ITaskSecurityProvider
    {
        /// <summary>
        /// Unlike the explicit members, this one is public, so it can also be called through the
        /// class itself. The same task-independent check is repeated for every task, lazily, as the
        /// caller enumerates the result.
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
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, Actions.Generic.Read);
        }

        void ITaskSecurityProvider.CheckStop(IGeminiRequestContext requestContext, Task task)
        {
            throw new System.NotSupportedException();
        }
    }
}
