/*
 * Runs a job and then its completion callback, each in its own try block, so a failing job still
 * gets its completion run. JobPool relies on this: its AsyncJobCompleted callback lowers the
 * active job count, which would otherwise stay raised after a job throws.
 */
using System;
using VideoOS.Mobile.Portable.Log;

namespace VideoOS.Mobile.Portable.Utilities.Async
{
    public class JobActionTaskWorker
    {
        private readonly Action _jobAction;
        private readonly Action _jobCompleted;

        public JobActionTaskWorker(Action jobAction, Action jobCompleted)
        {
            _jobAction = jobAction;
            _jobCompleted = jobCompleted;
        }

        public void DoTheJob()
        {
            try
            {
                _jobAction.Invoke();
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(LogContent.Error, "JobActionTaskWorker.DoTheJob()._jobAction()", ex.Message, null);
            }

            try
            {
                // Runs whether or not the job threw; errors from either step are logged, not
                // rethrown.
                _jobCompleted.Invoke();
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(LogContent.Error, "JobActionTaskWorker.DoTheJob()._jobCompleted()", ex.Message, null);
            }
        }
    }
}
