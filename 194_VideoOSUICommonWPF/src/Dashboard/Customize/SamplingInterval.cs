/*
 * Describes one selectable sampling interval: the seconds value plus a short label built once in
 * the constructor from localized formats.
 */
using VideoOS.UI.Common.WPF.Dashboard.resources;

namespace VideoOS.UI.Common.WPF.Dashboard.Customize
{
    public class SamplingInterval
    {
        public int IntervalSeconds { get; set; }

        public string DisplayItemName { get; set; }

        public SamplingInterval(int intervalSeconds)
        {
            IntervalSeconds = intervalSeconds;
            DisplayItemName = GenerateName(intervalSeconds);
        }

        private string GenerateName(int intervalSeconds)
        {
            if (intervalSeconds < 60)
            {
                return string.Format(Strings.SecondsShort, intervalSeconds);
            }
            
            // Integer division rounds down, so 90 seconds gives 1 and 59 seconds still uses the
            // seconds format.
            return string.Format(Strings.MinutesShort, intervalSeconds / 60);
        }
    }
}
