/*
 * Decides who may see activate-license tasks. Every check is the application-wide generic Read
 * permission, independent of the task itself, and stopping such a task is not supported.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server.TaskSecurityProviders
{
    internal class TaskActivateLicenseSecurityProvider : ITaskSecurityProvider
    {
        bool ITaskSecurityProvider.CanRead(IGeminiRequestContext requestContext, Task task)
        {
            return requestContext.GetSecurityManagerService().HasApplicationPermission(requestContext, Actions.Generic.Read);
        }

        IEnumerable<Task> ITaskSecurityProvider.CanRead(IGeminiRequestContext requestContext, IEnumerable<Task> tasks)
        {
            // All or nothing: the caller gets the whole sequence if they have Read, or an empty
            // one if not, and the tasks are never enumerated here.
            return requestContext.GetSecurityManagerService().HasApplicationPermission(requestContext, Actions.Generic.Read) ? tasks : Enumerable.Empty<Task>();
        }

        void ITaskSecurityProvider.CheckRead(IGeminiRequestContext requestContext, Task task)
        {
            // Enforces the permission through the security manager instead of returning a bool.
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, Actions.Generic.Read);
        }

        void ITaskSecurityProvider.CheckStop(IGeminiRequestContext requestContext, Task task)
        {
            throw new System.NotSupportedException();
        }
    }
}
