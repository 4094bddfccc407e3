namespace VideoOS.SoftwareManager.Core.Host
{
    /// <summary>
    /// Connect the package action sequences to its matching tasks using WMI.
    /// </summary>
    public class WMIHostImpActionHelper : HostImpActionHelper
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WMIHostImpActionHelper"/> class.
        /// </summary>
        /// <param name="host">The host.</param>
        public WMIHostImpActionHelper(Host host)
            : base(host)
        {
        }

        /// <summary>
        /// Creates the restart service task.
        /// </summary>
        /// <param name="action">The action.</param>
        public override Task.Task CreateRestartServiceTask(Package.InstallerServiceAction action)
        {
            // The boolean flags are passed as they stand here; restart and stop share the same
            // pattern, and start takes one fewer.
            return new Task.WMIRestartServiceTask(action.ServiceName, _host.Info, false, false, true);
        }

        /// <summary>
        /// Creates the start service task.
        /// </summary>
        /// <param name="action">The action.</param>
        public override Task.Task CreateStartServiceTask(Package.InstallerServiceAction action)
        {
            // Start takes no third flag, unlike restart and stop.
            return new Task.WMIStartServiceTask(action.ServiceName, _host.Info, false, false);
        }

        /// <summary>
        /// Creates the stop service task.
        /// </summary>
        /// <param name="action">The action.</param>
        public override Task.Task CreateStopServiceTask(Package.InstallerServiceAction action)
        {
            return new Task.WMIStopServiceTask(action.ServiceName, _host.Info, false, false, true);
        }
    }
}
