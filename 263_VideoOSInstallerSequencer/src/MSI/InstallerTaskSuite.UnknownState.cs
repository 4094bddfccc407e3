using System.Collections.Generic;
using VideoOS.Installer.Core.Task;

namespace VideoOS.Installer.Sequencer.InstallerObserver
{
    public partial class InstallerTaskSuite
    {
        /// <summary>
        /// Builds a new list on each read, holding the Id text of every task whose result is still
        /// Unknown: tasks that did not run because an earlier one stopped the suite.
        /// </summary>
        public List<string> UnknownStatePackages
        {
            get
            {
                List<string> packageNames = new List<string>();
                foreach (Task t in _tasks)
                {
                    if (t.Result == TaskResult.Unknown)
                    {
                        packageNames.Add(t.Id.ToString());
                    }
                }
                return packageNames;
            }
        }
    }
}
