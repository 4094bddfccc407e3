using System;
using System.Collections.Generic;
using VideoOS.SoftwareManager.Core.Package;
using VideoOS.SoftwareManager.Core.Task;

namespace VideoOS.SoftwareManager.Core.Host
{
    /// <summary>
    /// Connect the package action sequences to its matching tasks.
    /// </summary>
    public abstract class HostImpActionHelper
    {
        protected Host _host;

        /// <summary>
        /// Creates the restart service task.
        /// </summary>
        /// <param name="action">The action.</param>
        public abstract Task.Task CreateRestartServiceTask(InstallerServiceAction action);

        /// <summary>
        /// Creates the start service task.
        /// </summary>
        /// <param name="action">The action.</param>
        public abstract Task.Task CreateStartServiceTask(InstallerServiceAction action);

        /// <summary>
        /// Creates the stop service task.
        /// </summary>
        /// <param name="action">The action.</param>
        public abstract Task.Task CreateStopServiceTask(InstallerServiceAction action);

        /// <summary>
        /// Initializes a new instance of the <see cref="HostImpActionHelper"/> class.
        /// </summary>
        /// <param name="host">The host.</param>
        public HostImpActionHelper(Host host)
        {
            _host = host;
        }

        /// <summary>
        /// Gets the actions.
        /// </summary>
        /// <param name="actions">The actions.</param>
        public List<Task.Task> GetActions(InstallerAction[] actions)
        {
            List<Task.Task> result = new List<Task.Task>();
            foreach (InstallerAction action in actions)
            {
                // Only the three service actions make tasks; any other type is skipped, so the
                // result can be shorter than the input.
                if (action.Type.Equals(InstallerActionType.RestartService))
                {
                    // The cast throws InvalidCastException if an action of a service type is not
                    // an InstallerServiceAction.
                    result.Add(CreateRestartServiceTask((InstallerServiceAction)action));
                }
                else if (action.Type.Equals(InstallerActionType.StartService))
                {
                    result.Add(CreateStartServiceTask((InstallerServiceAction)action));
                }
                else if (action.Type.Equals(InstallerActionType.StopService))
                {
                    result.Add(CreateStopServiceTask((InstallerServiceAction)action));
                }
            }
            // The task order matches the action order.
            return result;
        }
    }
}
