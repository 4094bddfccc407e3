using System;
using VideoOS.Installer.Core.Task;
using VideoOS.Installer.Interfaces.Msi;

namespace VideoOS.Installer.Interfaces
{
    /// <summary>
    /// InstallerTask for carrying out the installation tasks
    /// </summary>
    public class InstallerTask : Task
    {
        /// <summary>
        /// Progress values carry no enforced range; CurrentProgress is not clamped to
        /// MaximumProgress here.
        /// </summary>
        public string Name { set; get; }
        public int CurrentProgress { set; get; }
        public int MaximumProgress { set; get; }
        /// <summary>
        /// Informational message from the current running installation
        /// </summary>
        public string Message { set; get; }
        /// <summary>
        /// Action that is currently being executed
        /// </summary>
        public string Action { set; get; }

        /// <summary>
        /// Needs reboot is set to true, when product needs reboot
        /// </summary>
        public bool NeedsReboot { set; get; }
        /// <summary>
        /// Needs reinstall is set to true, when the product must be installed again after the reboot
        /// </summary>
        public bool NeedsReinstall { set; get; }
        /// <summary>
        /// Component Display Name
        /// </summary>
        public string DisplayName { set; get; }
        /// <summary>
        /// Guid value of the Product 
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// Destination path for the component
        /// </summary>
        public string TargetDir { get; set; }
        /// <summary>
        /// Canceled is set to true, when installation is cancelled by user
        /// </summary>
        public bool Canceled { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether the InstallerTask should only run the InstallationPlugin.
        /// </summary>
        /// <value>
        /// <see langword="true"/> if InstallerTask should only run the InstallationPlugin; otherwise, <see langword="false"/>.
        /// </value>
        public bool RunOnlyPlugin { set; get; }

        /// <summary>
        /// Gets or sets the CL_Msi handler.
        /// </summary>
        /// <value>
        /// The CL_Msi handler.
        /// </value>
        public IClMsiHandler ClMsiHandler { set; get; }

        /// <summary>
        /// Empty hooks; the base task's run sequence calls them, and subclasses override to add
        /// work before and after the run.
        /// </summary>
        protected override void PostRun()
        {
        }

        protected override void PreRun()
        {

        }

        /// <summary>
        /// Overridden only to keep the hook virtual-visible; behavior is exactly the base Stop.
        /// </summary>
        public override TaskResult Stop()
        {
            return base.Stop();
        }

        /// <summary>
        /// Only raises the flag; any running work must poll Canceled for the cancel to take effect.
        /// </summary>
        public virtual void CancelInstalation()
        {
            Canceled = true;
        }

        /// <summary>
        /// Gets a value indicating whether the program is run in Hardware manufacturer mode.
        /// </summary>
        public virtual bool RunInHardwareManufacturerMode => false;

        /// <summary>
        /// Gets a value indicating whether the program is run in Finalize mode.
        /// </summary>
        public virtual bool RunInFinalizeMode => true;
    }
}
