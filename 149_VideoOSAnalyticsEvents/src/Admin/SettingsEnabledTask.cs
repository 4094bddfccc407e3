/*
 * Test task that succeeds only when settings were supplied and their ServiceEnabled flag is set.
 * Null settings and a disabled service both give the same service-enabled error.
 */
using System.Threading;
using VideoOS.Analytics.Events.Settings;

namespace VideoOS.Analytics.Events.Admin
{
    public class SettingsEnabledTask : TestTaskItem
    {
        private IGeneralSettings _settings;

        public SettingsEnabledTask(IGeneralSettings settings)
            : base(Resources.StringResources.AnalyticsEventTest_ServiceEnabled)
        {
            _settings = settings;
        }

        public override void Run(object obj)
        {
            try
            {
                this.Status = TestStaus.InProgress;

                if (_settings != null && _settings.ServiceEnabled)
                {
                    this.Status = TestStaus.Success;
                }
                else
                {
                    // The message must be assigned before Status, because setting Status copies
                    // ErrorMessage into the StatusChange arguments the dialog reads.
                    ErrorMessage = Resources.StringResources.AnalyticsEventTest_ServiceEnabledError;
                    this.Status = TestStaus.Fail;
                }
            }
            catch (ThreadAbortException)
            {
                this.Status = TestStaus.Aborted;
            }
        }
    }
}
