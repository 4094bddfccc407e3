/*
 * Runs the check phase for the installer's own prerequisites over the shared PrerequisiteInfo.
 * That object is filled by the collect task queued before this one. DoRun spreads a 100-step
 * progress bar over the InstallerPrerequisites entries and checks each entry with the base routine
 * that matches its manifest format. An entry is handed to the base ProceedPrerequisite when its
 * check yields no result, or a result with a command and no error. PreRun and PostRun only forward
 * to the base class.
 */
using System;

using VideoOS.Installer.Configuration;
using VideoOS.Installer.Core;
using VideoOS.Installer.Core.Task;
using VideoOS.Installer.Interfaces.Msi;
using VideoOS.Installer.Logging;
using VideoOS.Installer.Sequencer.Prerequisite;
using VideoOS.Installer.Sequencer.Properties;

namespace VideoOS.Installer.Prerequisites.PrepareTasks
{
    /// <summary>
    /// The installer task for checking prerequisites.
    /// </summary>
    public class CheckInstallerPrerequisitesTask : CheckPrerequisistesTask
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="handler">Handler to create needed instances.</param>
        /// <param name="installerConfig">The corresponding installer config.</param>
        /// <param name="prerequisiteInfo">Container with information about packages to work with.</param>
        public CheckInstallerPrerequisitesTask(IClMsiHandler handler, InstallerConfig installerConfig, PrerequisiteInfo prerequisiteInfo)
            : base(handler, installerConfig, prerequisiteInfo)
        {
        }

        #endregion

        #region Implementation of Task

        #region Provide Work

        /// <summary>
        /// The method used to run within a thread.
        /// </summary>
        protected override void DoRun()
        {
            // Initalize progress monitor
            MaximumProgress = 100;
            CurrentProgress = 0;

            // Observers see the reset to 0 of 100 before any work starts; the increment that
            // follows counts the task start as one step.
            NotifyObservers();

            CurrentProgress++;

            // With a null or empty collection the loop is skipped, Status is left as the base
            // class set it, and progress stays at 1.
            if ((_prerequisiteInfo.InstallerPrerequisites != null) && ( _prerequisiteInfo.InstallerPrerequisites.Count > 0))
            {
                Status = TaskStatus.Running;

                // Integer division: 3 prerequisites give a step of 33, so progress ends at 1 + 99
                // = 100. With more than 100 entries the step is 0 and the bar does not move.
                int stepSize = MaximumProgress / _prerequisiteInfo.InstallerPrerequisites.Count;

                foreach (var p in _prerequisiteInfo.InstallerPrerequisites)
                {
                    ProductInstallInfo productInfo = null;
                    // A format other than Microsoft or Ms_Build leaves productInfo null, and the
                    // test below then passes the entry on.
                    if (p.Value.PrerequisiteInfo.ProductManifest.Format == FormatType.Microsoft)
                    {
                        productInfo = DoProductCheckPrerequisite(p.Value.PrerequisiteInfo.DisplayName.Value, p.Value.PrerequisiteInfo.ProductManifest.PrerequisitData, p.Value.PrerequisiteInfo.ProductManifest.Filename);
                    }
                    else if (p.Value.PrerequisiteInfo.ProductManifest.Format == FormatType.Ms_Build)
                    {
                        productInfo = DoPackageCheckPrerequisite();
                    }
                    // A result that carries an error string, or that has no command, is not passed
                    // on here.
                    if ((productInfo == null) || ((productInfo.ErrorString == null) && (productInfo.Command != null)))
                    {
                        ProceedPrerequisite(p.Value.PrerequisiteInfo.DisplayName.Value, p.Value.Type.ToString(), productInfo, p.Value.PrerequisiteInfo.InstallationFolder,
                                            p.Value.PrerequisiteInfo.ManufactureLink);
                    }

                    // Update progress
                    UpdateCurrentProgress(stepSize);
                }
            }
        }
        #endregion Provide Work

        #region Task extensions
        /// <summary>
        /// Runs the base preparation.
        /// </summary>
        protected override void PreRun()
        {
            base.PreRun();

         }

        /// <summary>
        /// Runs the base completion.
        /// </summary>
        protected override void PostRun()
        { 
            base.PostRun();
        }
        #endregion Task extensions
        #endregion Implementation of Task
    }
}
