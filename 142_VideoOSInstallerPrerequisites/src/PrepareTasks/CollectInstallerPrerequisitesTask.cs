/*
 * Copies the installer-level prerequisites declared in the installer configuration into the shared
 * PrerequisiteInfo, keyed by product code, and reports progress to observers as it goes. It reuses
 * the base task's fields but replaces its run with a simpler loop that reads only
 * InstallerPrerequisites, never packages or the execute sequence. Entries are validated first, and
 * only those whose manifest carries prerequisite data are kept.
 */
using System.Collections.Generic;
using VideoOS.Installer.Configuration;
using VideoOS.Installer.Core.Task;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Logging;
using VideoOS.Installer.Prerequisites.Properties;

namespace VideoOS.Installer.Prerequisites.PrepareTasks
{
    public class CollectInstallerPrerequisitesTask : CollectPrerequisitesTask
    {
        /// <summary>
        /// Passes an empty target directory and no package parameters; this task's DoRun reads
        /// neither.
        /// </summary>
        public CollectInstallerPrerequisitesTask(InstallerConfig installerConfig, PrerequisiteInfo prerequisiteInfo) : base("", null, installerConfig, prerequisiteInfo)
        {
        }

        public CollectInstallerPrerequisitesTask(string targetDir, Dictionary<string, List<IPackageParameter>> parameters, InstallerConfig installerConfig,
            PrerequisiteInfo prerequisiteInfo) : base(targetDir, parameters, installerConfig, prerequisiteInfo)
        {
        }

        protected override void DoRun()
        {
            Status = TaskStatus.Running;
            var progressStep = 0;

            Message = string.Format(Resources.Message_CollectPrerequisites);
            LogManager.Write(Message);

            MaximumProgress = 100;
            CurrentProgress = 0;
            NotifyObservers();

            CurrentProgress += 1;

            var validator = new PrerequisitesValidator();
            validator.Check(_installerConfig.InstallerPrerequisites?.InstallerPrerequisite);

            // A null or empty prerequisite list skips the loop, so progress goes from 1 straight
            // to the final notification.
            if (_installerConfig.InstallerPrerequisites?.InstallerPrerequisite != null && _installerConfig.InstallerPrerequisites.InstallerPrerequisite.Length > 0)
            {
                // Splits 100 evenly across the entries: with 3 entries each step is 33, so
                // progress ends at 1 + 99 = 100.
                progressStep = MaximumProgress / _installerConfig.InstallerPrerequisites.InstallerPrerequisite.Length;

                // Add installer prerequisites to the collection
                foreach (var installerPrerequisite in _installerConfig.InstallerPrerequisites.InstallerPrerequisite)
                {
                    if (installerPrerequisite.PrerequisiteInfo.ProductManifest != null &&
                        installerPrerequisite.PrerequisiteInfo.ProductManifest.PrerequisitData != null)
                    {
                        // Indexing rather than Add means a later entry with the same product code
                        // replaces an earlier one instead of throwing.
                        _prerequisiteInfo.InstallerPrerequisites[installerPrerequisite.PrerequisiteInfo.ProductCode] = installerPrerequisite;
                    }

                    CurrentProgress += progressStep;
                    NotifyObservers();
                }
            }

            MaximumProgress = 0;
            NotifyObservers();

            Status = TaskStatus.Completed;
            _result = TaskResult.Success;
        }

        protected override void PostRun()
        {
            Status = TaskStatus.Completed;
            _result = TaskResult.Success;
        }
    }
}
