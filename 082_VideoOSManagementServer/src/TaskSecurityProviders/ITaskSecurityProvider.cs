/*
 * Permission checks on settings-framework Task objects. CanRead answers for one task with a bool,
 * or maps a sequence of tasks to a sequence. CheckRead and CheckStop return nothing, so they
 * report no result through a return value.
 */
using System.Collections.Generic;
using VideoOS.Management.Server.SettingsFramework;

namespace VideoOS.Management.Server.TaskSecurityProviders
{
    interface ITaskSecurityProvider
    {
        bool CanRead(IGeminiRequestContext requestContext, Task task);
        IEnumerable<Task> CanRead(IGeminiRequestContext requestContext, IEnumerable<Task> tasks);
        void CheckRead(IGeminiRequestContext requestContext, Task task);
        void CheckStop(IGeminiRequestContext requestContext, Task task);

    }
}
