/*
 * Runs a list of tasks while mapping each task's own progress onto one overall scale of 50 ticks
 * per task. PreRun sizes that scale and attaches an InstallerTaskObserver to each task, and the
 * observers feed progress back through UpdateCurrentTaskProgress. Direction sets how a task index
 * moves: it rises through the list going Forward and falls from the end going Backward. The resume
 * constructor keeps a given overall position, and Start derives the task index from it.
 */
using System;
using VideoOS.Installer.Core.Observer;
using VideoOS.Installer.Core.Task;
using VideoOS.Installer.Sequencer.InstallerObserver;

namespace VideoOS.Installer.Sequencer
{
    public class TaskSequencerSuite : TaskSuite
    {
        /// <summary>
        /// Ticks per task, also the width of each task's slice on the overall bar.
        /// </summary>
        private const int TASK_TICKS = 50;

        public int OverallProgress { get; set; }
        public int OverallProgressMax { get; set; }
        public int CurrentTaskProgress { get; set; }
        public int CurrentTaskProgressMax { get; set; }
        public string Message { get; set; }
        public string Action { get; set; }

        /// <summary>
        /// Index of the task whose progress is being reported. It moves when a task reports its
        /// start, so it begins one step outside the list.
        /// </summary>
        private int _taskNo;

        private readonly TaskSeqencerDirection _direction;
        /// <summary>
        /// Left false by the first constructor. Set true by the resume constructor, which makes
        /// Start and PreRun keep the passed overall values.
        /// </summary>
        private bool _continue;  

        public TaskSequencerSuite(TaskSeqencerDirection direction)
        {
            OverallProgress = 0;
            OverallProgressMax = 0;
            CurrentTaskProgress = 0;
            CurrentTaskProgressMax = 0;
            _taskNo = -1;
            _direction = direction;
        }

        /// <summary>
        /// _taskNo is not set here. Start computes it from overallProgress.
        /// </summary>
        public TaskSequencerSuite(TaskSeqencerDirection direction, int overallProgress, int overallProgressMax)
        {
            OverallProgress = overallProgress;
            OverallProgressMax = overallProgressMax;
            CurrentTaskProgress = 0;
            CurrentTaskProgressMax = 0;
            _direction = direction;
            _continue = true;
        }

        public override TaskResult Start()
        {
            if (!_continue)
            {
                OverallProgress = 0;
                OverallProgressMax = 0;
                CurrentTaskProgress = 0;
                CurrentTaskProgressMax = 0;
                // Forward starts at -1 because a task's first report of 0 raises the index to 0.
                // Backward starts at Count because a task's first report is reversed into current
                // equal to maximum, which lowers the index to Count-1.
                _taskNo = (_direction == TaskSeqencerDirection.Forward) ? -1 : _tasks.Count;
            }
            else
            {
                // Example: OverallProgress 120 gives Ceiling(2.4) = 3, so forward resumes at index
                // 2 and backward at index 3, since removal progress already counts down.
                if (_direction == TaskSeqencerDirection.Forward)
                    _taskNo = (int)System.Math.Ceiling((double)OverallProgress / (double)TASK_TICKS) - 1;
                else
                    _taskNo = (int)System.Math.Ceiling((double)OverallProgress / (double)TASK_TICKS);
            }

            Status = TaskStatus.Started;
            return base.Start();
        }

        /// <summary>
        /// A task that is an IInstallationAdapter adds 100 ticks to the maximum and any other task
        /// adds 50. Example: two plain tasks and one adapter give 200. On resume, the maximum
        /// passed to the constructor is kept.
        /// </summary>
        protected override void PreRun()
        {
            if (!_continue)
            {
                OverallProgressMax = 0;

                foreach (VideoOS.Installer.Core.Task.Task task in _tasks)
                {
                    if (task is VideoOS.Installer.Interfaces.IInstallationAdapter)
                        OverallProgressMax += TASK_TICKS;
                    OverallProgressMax += TASK_TICKS;

                    task.AttachObserver(new InstallerTaskObserver(this));
                }
            }
            else
            {
                foreach (VideoOS.Installer.Core.Task.Task task in _tasks)
                {
                    task.AttachObserver(new InstallerTaskObserver(this));
                }
            }

            base.PreRun();
        }

        /// <summary>
        /// Example, Forward: with _taskNo 2 and a report of 30 of 60, the task is 50 percent done,
        /// subTask is 25 and OverallProgress is 125. Example, Backward: a report of 10 of 40
        /// becomes current 30, which is 75 percent, so subTask is 37. Above 98 percent a task
        /// counts as its full 50. A maximum of 0 updates the current fields and notifies observers
        /// but leaves the index and the overall progress unchanged.
        /// </summary>
        internal void UpdateCurrentTaskProgress(int current, int maximum)
        {
            if (_direction == TaskSeqencerDirection.Backward)
                current = maximum - current;

            CurrentTaskProgress = current;
            CurrentTaskProgressMax = maximum;

            if (maximum != 0 && current == 0 && _direction == TaskSeqencerDirection.Forward)
                _taskNo++;
            if (maximum != 0 && maximum == current && _direction == TaskSeqencerDirection.Backward)
                _taskNo--;
            if (maximum != 0)
            {
                double processStatus = (double)current / (double)maximum * 100;
                if (processStatus > 98)
                    processStatus = 100;
                int subTask = (int)((double)TASK_TICKS * processStatus / 100);
                // A negative current gives a negative subTask, and the overall progress is then
                // left as it was.
                if (subTask >= 0)
                {
                    OverallProgress = _taskNo * TASK_TICKS + subTask;
                }
            }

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

        public bool Canceled
        {
            set
            {
                foreach (VideoOS.Installer.Core.Task.Task task in Tasks)
                {
                    ((VideoOS.Installer.Interfaces.InstallerTask)task).Canceled = value;
                }
            }
        }

    }
}
