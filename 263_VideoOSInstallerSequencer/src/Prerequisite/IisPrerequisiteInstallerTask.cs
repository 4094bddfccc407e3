/*
 * Runs either an IIS install or the base prerequisite installs as one installer task. A product
 * command argument of "Assembly" selects the IIS path. A failed IIS install throws an exception
 * carrying a resource message, and it flags a reboot when the error code is 3010.
 */
using System;
using VideoOS.Installer.Core.Observer;
using VideoOS.Installer.Core.Task;
using VideoOS.Installer.Logging;
using VideoOS.Installer.Sequencer.Properties;

namespace VideoOS.Installer.Sequencer.Prerequisite
{
    public class IisPrerequisiteInstallerTask : PrerequisiteInstallerTask
    {
        private int _webSitePort = 80;


        /// <summary>
        /// Stores the web site port, replacing the default of 80.
        /// </summary>
        public IisPrerequisiteInstallerTask(string targetDir, ProductInstallInfo productInfo, int webSitePort)
            : base(targetDir, productInfo)
        {
            this._webSitePort = webSitePort;
        }

        protected override void DoRun()
        {
            // Init runs before either install path, so both paths see the initialised state.
            this.Init();
            
            if (_productInfo.Command != null && _productInfo.Command.Arguments == "Assembly")
                this.InstallIISPrerequisite();
            else
                this.InstallPrerequisites(); 

            this.NotifyObservers();
        }

        private void InstallIISPrerequisite()
        {
            var instIIs7 = new IIS7.InstallIIS7();
            if (instIIs7.Install())
            {
                LogManager.Write("IIS was successfully installed", System.Diagnostics.TraceEventType.Information);
                // Sets progress to full and notifies observers before the status becomes
                // Completed.
                CurrentProgress = MaximumProgress;
                this.NotifyObservers();
            }
            else
            {
                // NeedAddRole (a workstation) picks the workstation message, and every other failure uses
                // the general one.
                string error = instIIs7.ErrorType == IIS7.ErrorType.NeedAddRole ? Resources.Sequencer_IisIsntallFailedWorkstation : Resources.Sequencer_IisIsntallFailed;
                if ((int) instIIs7.ErrorType == 3010)
                {
                    base.NeedsReboot = true;
                    error = Resources.Message_IISInstRebootRequired;
                }
                // Throwing leaves Status unset. Completed is only reached on success.
                throw new Exception(error);
            }

            this.Status = TaskStatus.Completed;
        }


        protected override void PreRun()
        {

            base.PreRun();
        }

        /// <summary>
        /// Does nothing and does not call the base PostRun, unlike PreRun, which forwards to its
        /// base.
        /// </summary>
        protected override void PostRun()
        {
            return;
        }
    }
}
