/*
 * Runs tasks forward (install) or backward (uninstall) and folds each task's progress into one
 * overall figure, with a 50-tick slot per task. PreRun sizes the overall maximum and attaches an
 * InstallerTaskObserver to each task. Those observers call the Update methods, which store the
 * values and notify this suite's own observers.
 */
using System;
using VideoOS.SoftwareManager.Core.Observer;
using VideoOS.SoftwareManager.Core.Task;

namespace VideoOS.Installer.Sequencer.MSI
{
    public class TaskSequencerSuite : TaskSuite
    {
        private const int TASK_TICKS = 50;
        /// <summary>
        /// -1 before the first forward task and the task count before the first backward task, so
        /// the first step lands on a valid index.
        /// </summary>
        private int _taskNo;
        private TaskSeqencerDirection _direction;

        public int OverallProgress
        {
            get; set;
        }

        public int OverallProgressMax
        {
            get; set;
        }

        public int CurrentTaskProgress
        {
            get; set;
        }

        public int CurrentTaskProgressMax
        {
            get; set;
        }

        public string Message
        {
            get; set;
        }

        public string Action
        {
            get; set;
        }

        public TaskSequencerSuite(TaskSeqencerDirection direction)
        {
            OverallProgress = 0;
            OverallProgressMax = 0;
            CurrentTaskProgress = 0;
            CurrentTaskProgressMax = 0;
            _taskNo = -1;
            _direction = direction;
        }
    
        public override TaskResult Start()
        {
            OverallProgress = 0;
            OverallProgressMax = 0;
            CurrentTaskProgress = 0;
            CurrentTaskProgressMax = 0;
            // Reset on each Start so that a rerun counts from the right end again.
            _taskNo = _direction == TaskSeqencerDirection.Forward ? -1 : _tasks.Count;
            Status = TaskStatus.NotStarted;
            return base.Start();
        }

        protected override void PreRun()
        {
            OverallProgressMax = 0;
            // Installation adapter tasks count for two slots, so three tasks with one adapter give
            // 4 * 50 = 200.
            foreach (Task task in _tasks)
            {
                if (task is Interfaces.IInstallationAdapter)
                {
                    OverallProgressMax += TASK_TICKS;
                }
                OverallProgressMax += TASK_TICKS;
                // Each observer reports back to this suite, which is how task values reach the
                // Update methods.
                task.AttachObserver(new InstallerTaskObserver(this));
            }

            base.PreRun();
        }

        internal void UpdateCurrentTaskProgress(int current, int maximum)
        {             
            // Backward installation (uninstallation)
            if (_direction == TaskSeqencerDirection.Backward)
            {
                // Mirroring turns 30 of 100 into 70, so progress falls as the uninstall proceeds.
                current = maximum - current;
            }

            // Save current progress 
            CurrentTaskProgress = current;
            CurrentTaskProgressMax = maximum;

            // At the beginning of a new task, a jump in the ordering is necessary
            if ((maximum != 0) && (current == 0) && (_direction == TaskSeqencerDirection.Forward))
            {
                _taskNo++;
            }

            // At the end of a task, a task sequence number must be decreased
            if ((maximum != 0) && (maximum == current) && (_direction == TaskSeqencerDirection.Backward))
            {
                _taskNo--;
            }
     
            if (maximum != 0)
            {
                double percent = (double)current / (double)maximum * 100;
                // Above 98 percent counts as a full slot, so 99 of 100 still fills all 50 ticks.
                if (percent > 98)
                {
                    percent = 100;
                }

                // For 40 of 80 with _taskNo 2, this is 25 ticks, giving 2 * 50 + 25 = 125 overall.
                int progress = (int)(((double)TASK_TICKS * percent) / 100);
                // A negative share, from a current outside 0..maximum, leaves OverallProgress
                // unchanged.
                if (progress >= 0)
                {
                    OverallProgress = _taskNo * TASK_TICKS + progress;
                }
            }
            // Observers are notified even when maximum is 0, in which case only the current-task
            // values have changed.
            NotifyObservers();
        }

        internal void UpdateMessage(string message)
        {
            Message = message;
            NotifyObservers();
        }

        internal void UpdateAction(string action)
        {
            Action = action;
            NotifyObservers();
        }

        public override TaskResult Stop()
        {
            // Only the current task is asked to stop, and Success is returned whatever that call
            // returns.
            this.CurrentTask.Stop();
            return TaskResult.Success;
        }
    }
}
