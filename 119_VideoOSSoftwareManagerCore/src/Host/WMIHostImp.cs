using System.Collections.Generic;
using System.Linq;
using VideoOS.SoftwareManager.Core.Utils;
using VideoOS.SoftwareManager.Core.Task;


namespace VideoOS.SoftwareManager.Core.Host
{
    /// <summary>
    /// Represents a computer with Wmi services with corresponding tasks to perform actions
    /// on the computer.
    /// </summary>
    public class WMIHostImp : HostImp
    {
        /// <summary>
        /// Returns the task for deleting a package.
        /// </summary>
        /// <param name="package">The package.</param>
        /// <param name="host">The host.</param>
        /// <returns>The delete task.</returns>
        public override DeletePackageTask GetDeleteLocalPackage(Package.Package package, Host host)
        {
            // The delete task acts on the host's local repository path.
            return new FileShareDeletePackageTask(package, host.LocalRepository, host.Info);
        }

        /// <summary>
        /// Returns the task for installing a package.
        /// </summary>
        /// <param name="package">The package.</param>
        /// <param name="host">The host.</param>
        /// <returns>The installer task.</returns>
        public override PackageInstallerTask GetPackageInstaller(Package.Package package, Host host)
        {
            WMIHostImpActionHelper helper = new WMIHostImpActionHelper(host);
            // The pre-install and post-install actions become tasks in their declared order and
            // are handed to the installer task.
            List<Task.Task> preInstallActionList = helper.GetActions(package.PreInstall.ToArray());
            List<Task.Task> postInstallActionList = helper.GetActions(package.PostInstall.ToArray());
            return new SvcWMIPackageInstallerTask(package, host.Info, preInstallActionList, postInstallActionList, host.LocalRepository);
        }

        /// <summary>
        /// Returns the task for unistalling a package.
        /// </summary>
        /// <param name="package">The package.</param>
        /// <param name="host">The host.</param>
        /// <returns> The uninstaller task.</returns>
        public override PackageUnInstallerTask GetPackageUnInstaller(Package.Package package, Host host)
        {
            WMIHostImpActionHelper helper = new WMIHostImpActionHelper(host);
            // The pre-uninstall and post-uninstall service actions are turned into tasks the same
            // way as for install.
            List<Task.Task> preUninstallActionList = helper.GetActions(package.PreUninstall.ToArray());
            List<Task.Task> postUninstallActionList = helper.GetActions(package.PostUninstall.ToArray());
            return new WMIPackageUnInstallerTask(package, host.Info, preUninstallActionList, postUninstallActionList, host.LocalRepository);
        }

        /// <summary>
        /// Returns the task for getting list of locally installed packages.
        /// </summary>
        /// <param name="host">The host.</param>
        public override GetPackagesTask GetLocalPackages(Host host)
        {
            // The local repository path is resolved against the host name before the file share is
            // listed.
            return new FileShareGetPackagesTask(host.Info, Win32Utils.CreateRealFilePath(host.Info.HostName, host.LocalRepository), null);
        }

        /// <summary>
        /// Returns the task for getting list of installed package info.
        /// </summary>
        /// <param name="host">The host.</param>
        /// <returns>The task for getting list of installed package info.</returns>
        public override GetInstalledPackagesTask GetInstalledPackages(Host host)
        {
            // Installed packages are filtered by OEMUtils.LocalPackageValids.
            return new WMIGetInstalledPackagesTask(host.Info, OEMUtils.LocalPackageValids);
        }

        /// <summary>
        /// Returns the rebooter task.
        /// </summary>
        /// <param name="host">The host.</param>
        /// <returns> The rebooter task.</returns>
        public override RebooterTask GetRebooter(Host host)
        {
            return new  WMIRebooterTask(host.Info);
        }

        /// <summary>
        /// Gets the host info.
        /// </summary>
        /// <param name="host">The host.</param>
        public override GetHostInfoTask GetHostInfo(Host host)
        {
            return new WMIGetHostInfoTask(host.Info);
        }

        /// <summary>
        /// Gets the OS version.
        /// </summary>
        /// <param name="host">The host.</param>
        public override GetOSVersionTask GetOSVersion(Host host)
        {
            return new WMIGetOSVersionTask(host.Info);
        }

        /// <summary>
        /// Gets the ping.
        /// </summary>
        /// <param name="host">The host.</param>
        public override PingTask GetPing(Host host)
        {
            return new WMIPingTask(host.Info);
        }

        /// <summary>
        /// Gets the test task.
        /// </summary>
        /// <param name="host">The host.</param>
        public override HostTestTask GetTest(Host host)
        {
            // The host test gets the local repository path as well as the connection info.
            return new WMIHostTestTask(host.Info, host.LocalRepository);
        }
    }
}
