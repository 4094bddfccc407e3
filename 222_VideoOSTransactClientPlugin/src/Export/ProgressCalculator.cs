/*
 * Maps nested work onto 0 to 100 percent. The total is split equally among tasks, each task
 * equally among its sub-tasks, and each sub-task in proportion to ticks done. Calls go StartTask,
 * then StartSubTask, ProgressSubTask and EndSubTask for each sub-task, then EndTask.
 */
namespace VideoOS.Transact.ClientPlugin.Export
{
    internal class ProgressCalculator
    {
        private long _totalTicksInCurrentSubTask;
        private double _totalprogress = 0;
        private double _progressPerTask = 100;
        private double _progressPerSubTask = 100;
        private double _progressBeforeTask;
        private double _progressBeforeSubTask;

        public ProgressCalculator(int taskCount)
        {
            if (taskCount == 0)
            {
                _totalprogress = 100;
            }
            else
            {
                _progressPerTask = 100 / (double)taskCount;
            }
        }

        public void StartTask(int subTaskCount)
        {
            _progressBeforeTask = _totalprogress;
            if (subTaskCount != 0)
            {
                _progressPerSubTask = _progressPerTask / (double)subTaskCount;
            }
        }

        public void StartSubTask(long totalTicks)
        {
            _totalTicksInCurrentSubTask = totalTicks;
            _progressBeforeSubTask = _totalprogress;
        }

        public void ProgressSubTask(long totalTicksPerformedForSubTask)
        {
            // For example, 2 tasks of 4 sub-tasks give 12.5 per sub-task; 50 of 100 ticks in the
            // first gives 6.25, which CurrentProgress truncates to 6.
            _totalprogress = _progressBeforeSubTask + (_progressPerSubTask * totalTicksPerformedForSubTask) / _totalTicksInCurrentSubTask;
        }

        public void EndSubTask()
        {
            _totalprogress = _progressBeforeSubTask + _progressPerSubTask;
        }

        public void EndTask()
        {
            _totalprogress = _progressBeforeTask + _progressPerTask;
        }

        public void Complete()
        {
            _totalprogress = 100;
        }

        public int CurrentProgress
        {
            get { return (int)_totalprogress; }
        }
    }
}
