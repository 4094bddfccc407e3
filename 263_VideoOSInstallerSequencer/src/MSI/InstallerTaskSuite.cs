/*
 * Adds installer-specific summaries to the sequencer suite. They report whether any task asks for
 * a reboot and which tasks ended in error or success, each task named by its Id as text.
 */
using System.Collections.Generic;
using VideoOS.Installer.Configuration;
using VideoOS.Installer.Core.Task;
using VideoOS.Installer.Core.Observer;

namespace VideoOS.Installer.Sequencer.InstallerObserver
{
    public partial class InstallerTaskSuite : TaskSequencerSuite
    {
        public bool NeedsReboot
        {
            get 
            {
                // Returns true at the first task whose NeedsReboot is set, and false for an empty
                // suite. Every task is cast to InstallerTask, so a task of another type throws
                // InvalidCastException.
                foreach (Task t in _tasks)
                {
                    if (((Interfaces.InstallerTask)t).NeedsReboot)
                        return true;
                }
                return false;
            }
        }

        public List<string> FailedPackages
        {
            get
            {
                // A new list is built on each read. Tasks whose Result is not Error are left out,
                // including tasks that have not run yet.
                List<string> packageNames = new List<string>();
                foreach (Task t in _tasks)
                {
                    if (t.Result == TaskResult.Error)
                    {
                        packageNames.Add(t.Id.ToString());
                    }
                }
                return packageNames;
            }
        }

        public List<string> InstalledPackages
        {
            get
            {
                List<string> packageNames = new List<string>();
                foreach (Task t in _tasks)
                {
                    if (t.Result == TaskResult.Success)
                    {
                        packageNames.Add(t.Id.ToString());
                    }
                }
                return packageNames;
            }
        }

        /// <summary>
        /// The direction is handed unchanged to the base suite, which uses it for task order and
        /// progress counting.
        /// </summary>
        public InstallerTaskSuite(TaskSeqencerDirection direction) : base(direction)
        {
        }
    }
}
