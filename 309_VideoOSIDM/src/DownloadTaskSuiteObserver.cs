/*
 * Forwards progress from the running download suite to its DownloadSequencer. On each notification
 * from a suite in Running status, it passes the current task's progress, that progress's maximum
 * and the suite message to the parent.
 */
using VideoOS.Installer.Core.Observer;
using VideoOS.Installer.Core.Task;
using VideoOS.Installer.Sequencer;

namespace VideoOS.IDM
{
    /// <summary>
    /// Communicates download progress to IDMForm
    /// </summary>
    public class DownloadTaskSuiteObserver : Observer
    {
        private DownloadSequencer _parent;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">Pass sequencer as the parent</param>
        public DownloadTaskSuiteObserver(DownloadSequencer parent)
        {
            _parent = parent;
        }

        public override void Update(Observable subject)
        {
            // The subject must be a Task or this cast throws; only notifications from a suite in
            // Running status go on.
            var status = ((Task)subject).Status;

            if(subject is TaskSequencerSuite)
            {
                TaskSequencerSuite suite = (TaskSequencerSuite) subject;
                if (status == TaskStatus.Running)
                {
                    _parent.UpdateOverallProgress(suite.CurrentTaskProgress, suite.CurrentTaskProgressMax);
                    _parent.UpdateMessage(suite.Message);
                }
            }
        }
    }
}
