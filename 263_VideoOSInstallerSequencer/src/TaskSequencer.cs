/*
 * Relays progress, message and action updates to subscribers as events, and logs each task's last
 * error and warning from the assigned TaskSuite. Each Update method raises its event only when at
 * least one handler is attached. Otherwise the update is dropped and not stored.
 */
using System.Globalization;
using VideoOS.Installer.Common;
using VideoOS.Installer.Core.Task;
using VideoOS.Installer.Logging;

namespace VideoOS.Installer.Sequencer
{
    /// <summary>
    /// This class is used for sequencing the installation process. 
    /// </summary>
    public class TaskSequencer : ITaskSequencer
    {
        public event ProgressEventHandler CurrentProgress;
        public event ProgressEventHandler OverallProgress;
        public event MessageEventHandler MessageChanged;
        public event ActionEventHandler ActionChanged;

        /// <summary>
        /// Must be assigned before EnsureResults runs, because that method iterates TaskSuite.Tasks
        /// directly.
        /// </summary>
        public TaskSequencerSuite TaskSuite { get; set;}

        public void UpdateCurrentProgress(int current, int maximum)
        {
            // An event with no handlers is null, so this check stops a NullReferenceException when
            // nobody has subscribed.
            if (CurrentProgress != null)
            {
                // Passes the values through unchanged. Any scaling or direction handling has to
                // happen before this call.
                CurrentProgress(this, new ProgressEventArgs(current, maximum));
            }
        }

        public void UpdateOverallProgress(int current, int maximum)
        {
            if (OverallProgress != null)
            {
                OverallProgress(this, new ProgressEventArgs(current, maximum));
            }
        }

        public void UpdateMessage(string message)
        {
            if (MessageChanged != null)
            {
                MessageChanged(this, new MessageEventArgs(message));
            }
        }

        public void UpdateAction(string action)
        {
            if (ActionChanged != null)
            {
                ActionChanged(this, new ActionEventArgs(action));
            }
        }

        /// <summary>
        /// Logs the last error and the last warning of each task
        /// </summary>
        public void EnsureResults()
        {
            // Writes at most two lines per task, error first, and skips tasks that have neither.
            foreach (VideoOS.Installer.Core.Task.Task task in TaskSuite.Tasks)
            {
                if (task.LastError != null)
                {
                    LogManager.Write(string.Format(CultureInfo.InvariantCulture, "Last error: {0}", task.LastError.TypeAndMessage()));
                }
                if (task.LastWarning != null)
                {
                    LogManager.Write(string.Format(CultureInfo.InvariantCulture, "Last warning: {0}", task.LastWarning.TypeAndMessage()));
                }
            }
        }
    }
}
