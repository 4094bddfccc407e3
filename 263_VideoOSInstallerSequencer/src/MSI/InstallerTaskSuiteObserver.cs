/*
 * Turns status changes of a TaskSequencerSuite into calls on an ITaskSequencer. NotStarted,
 * Started, Completed, Paused and Terminating each send a fixed resource string as the message.
 * Running passes on the suite's live message, action and both progress pairs.
 */
using System;
using VideoOS.Installer.Core.Observer;
using VideoOS.Installer.Core.Task;

namespace VideoOS.Installer.Sequencer.InstallerObserver
{
    public class InstallerTaskSuiteObserver : Observer
    {
        private ITaskSequencer _parent;

        public InstallerTaskSuiteObserver(ITaskSequencer parent)
        {
            this._parent = parent;
        }

        public override void Update(Observable subject)
        {
            // The subject is cast to Task before the type check, so it must be a Task even when it
            // is not a suite.
            TaskStatus status = ((Task)subject).Status;
            if (subject is TaskSequencerSuite)
            {
                TaskSequencerSuite suite = (TaskSequencerSuite)subject;
                // A status that matches none of these branches produces no call on the parent.
                if (status == TaskStatus.NotStarted)
                {
                    _parent.UpdateMessage(Properties.Resources.InstallerStatus_NotStarted);
                }
                else if (status == TaskStatus.Started)
                {
                    _parent.UpdateMessage(Properties.Resources.InstallerStatus_Started);
                }
                else if (status == TaskStatus.Running)
                {
                    // Running is the only status that forwards live values. The suite fills these
                    // values from its task observers before it notifies.
                    _parent.UpdateMessage(suite.Message);
                    _parent.UpdateAction(suite.Action);
                    // Each pair is passed as current and maximum, first for the current task and
                    // then for the whole suite.
                    _parent.UpdateCurrentProgress(suite.CurrentTaskProgress, suite.CurrentTaskProgressMax);
                    _parent.UpdateOverallProgress(suite.OverallProgress, suite.OverallProgressMax);
                }
                else if (status == TaskStatus.Completed)
                {
                    _parent.UpdateMessage(Properties.Resources.InstallerStatus_Completed);
                }
                else if (status == TaskStatus.Paused)
                {
                    _parent.UpdateMessage(Properties.Resources.InstallerStatus_Paused);
                }
                else if (status == TaskStatus.Terminating)
                {
                    _parent.UpdateMessage(Properties.Resources.InstallerStatus_Terminating);
                }
            }
        }
    }
}
