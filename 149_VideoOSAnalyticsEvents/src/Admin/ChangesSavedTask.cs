/*
 * Test task that fails with the saved-changes error when the flag given at construction is true,
 * and succeeds otherwise. A thread abort while it runs is reported as Aborted.
 */
using System.Threading;
using VideoOS.Analytics.Events.Settings;

namespace VideoOS.Analytics.Events.Admin
{
    public class ChangesSavedTask : TestTaskItem
    {
        private bool _changes;

        public ChangesSavedTask(bool changes)
            : base(Resources.StringResources.AnalyticsEventTest_ChangesSaved)
        {
            _changes = changes;
        }

        public override void Run(object obj)
        {
            try
            {
                this.Status = TestStaus.InProgress;

                if (_changes)
                {
                    // ErrorMessage is set before Status because the Status setter copies the
                    // current message into the event it raises.
                    ErrorMessage = Resources.StringResources.AnalyticsEventTest_ChangesSavedError;
                    this.Status = TestStaus.Fail;
                }
                else
                {
                    this.Status = TestStaus.Success;
                }
            }
            catch (ThreadAbortException)
            {
                this.Status = TestStaus.Aborted;
            }
        }
    }
}
