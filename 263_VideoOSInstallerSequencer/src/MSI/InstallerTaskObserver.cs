/*
 * Passes an installer task's progress, message and action to the owning TaskSequencerSuite
 * whenever that task notifies its observers.
 */
using System;
using VideoOS.Installer.Core.Observer;
using VideoOS.Installer.Core.Task;

namespace VideoOS.Installer.Sequencer.InstallerObserver
{
    public class InstallerTaskObserver : Observer
    {
        private TaskSequencerSuite _parent;

        public InstallerTaskObserver(TaskSequencerSuite parent)
        {
            this._parent = parent;
        }

        public override void Update(Observable subject)
        {
            TaskStatus status = ((Task)subject).Status;
            if (subject is Interfaces.InstallerTask)
            {
                Interfaces.InstallerTask installerTask = (Interfaces.InstallerTask)subject;
                // Progress is forwarded only while the task is Running or Terminating, but message
                // and action are forwarded in every status.
                if (status == TaskStatus.Running || status == TaskStatus.Terminating)
                {
                    _parent.UpdateCurrentTaskProgress(installerTask.CurrentProgress, installerTask.MaximumProgress);
                }
                _parent.UpdateMessage(installerTask.Message);
                _parent.UpdateAction(installerTask.Action);
            }
        }
    }
}
