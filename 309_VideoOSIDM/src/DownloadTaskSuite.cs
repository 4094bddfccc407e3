/*
 * Extends the sequencer suite so that, after the base bookkeeping for each step, the download
 * task's saved file path is copied into the ExecuteInstallerTask that follows it.
 */
using System;
using System.Diagnostics;

using VideoOS.Installer.Logging;
using VideoOS.Installer.Sequencer;
using VideoOS.IDM.Properties;

namespace VideoOS.IDM
{
    public class DownloadTaskSuite : TaskSequencerSuite
    {
        public DownloadTaskSuite(VideoOS.Installer.Sequencer.TaskSeqencerDirection direction) : base(direction) { }

        // Overriden to pass data between tasks - hence cannot inherit from MSITaskSuite
        protected override void DoRunUpdate(int currentTask)
        {
            base.DoRunUpdate(currentTask);
            // Requires the execute task at currentTask + 1. If it is missing or of another type,
            // the resulting exception is only logged and the installer path stays unset.
            try
            {
                // Check if we are at download task
                if (_tasks[currentTask] is DownloadTask)
                {
                    // Get the execute task (next task)...
                    var executeTask = _tasks[currentTask + 1] as ExecuteInstallerTask;

                    // ...and update the path to the executed file (executablePath)
                    executeTask.DownloadPath = ((DownloadTask)_tasks[currentTask]).DownloadPath;
                }
            }
            catch (Exception ex)
            {
                var message = string.Format("{0}{1}\n{2}", Resources.Log_Failed_To_Set_Execution_Path, ex.Message, ex.StackTrace);
                LogManager.Write(message, TraceEventType.Error);
            }
        }
    }
}
