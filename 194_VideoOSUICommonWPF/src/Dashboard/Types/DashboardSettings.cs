/*
 * Carries whether dashboard history is enabled and the sample interval in seconds, both set by the
 * constructor.
 */
namespace VideoOS.UI.Common.WPF.Dashboard.Types
{
    public class DashboardSettings : IDashboardSettings
    {
        public bool HistoryEnabled { get; set; }
        public int SampleIntervalSec { get; set; }

        public DashboardSettings(bool historyEnabled, int intervalSec)
        {
            HistoryEnabled = historyEnabled;
            SampleIntervalSec = intervalSec;
        }
    }
}
