using System.Collections.Specialized;
using VideoOS.Mobile.Configuration.Section;
using VideoOS.Mobile.Helpers;
using VideoOS.Mobile.Portable;

namespace VideoOS.Mobile.Server.Service.Configuration.Section
{
    /// <summary>
    /// Settings section for the adaptive streaming parameters. The defaults are a 30 second window
    /// and 50 percent.
    /// </summary>
    public class PerformanceSection : IConfigSection
    {
        /// <summary>Name for <see cref="MonitorStateWindow"/></summary>
        public const string NameMonitorStateWindow = "MonitorStateWindow";
        /// <summary>Name for <see cref="AdaptiveStreamingReductionPercentage"/></summary>
        public const string NameAdaptiveStreamingReductionPercentage = "AdaptiveStreamingReductionPercentage";

        /// <inheritdoc />
        public string SectionName
        {
            get
            {
                return "Performance";
            }
        }

        /// <summary>
        /// MonitorStateWindow in seconds for the adaptive streaming.
        /// </summary>
        public uint MonitorStateWindow { get; private set; }

        /// <summary>
        /// AdaptiveStreamingReductionPercentage determines how much lower non-prioritized stream resolutions must be compared to view size to reduce to half resolution. 
        /// </summary>
        public int AdaptiveStreamingReductionPercentage { get; private set; }

        /// <inheritdoc />
        public PerformanceSection()
        {
            this.MonitorStateWindow = 30;
            this.AdaptiveStreamingReductionPercentage = 50;
        }

        /// <inheritdoc />
        public bool InitFromCollection(NameValueCollection section)
        {
            uint monitorStateWindow;
            // TryParse sets the out value to 0 on failure, so the value is only taken when parsing
            // succeeds. A missing key keeps the default of 30.
            var resultMonitor = uint.TryParse(CharactersSanitizer.SanitizeFolder(section[NameMonitorStateWindow]), out monitorStateWindow);
            if (resultMonitor) this.MonitorStateWindow = monitorStateWindow;

            int adaptiveStreamingReductionPercentage;
            // The same applies here: a missing or bad value keeps the default of 50, and
            // no range clamp is applied.
            var resultAdaptive = int.TryParse(CharactersSanitizer.SanitizeFolder(section[NameAdaptiveStreamingReductionPercentage]), out adaptiveStreamingReductionPercentage);
            if (resultAdaptive) this.AdaptiveStreamingReductionPercentage = adaptiveStreamingReductionPercentage;

            // Returns true if either value parsed, so one failure alone is not reported.
            return resultMonitor || resultAdaptive;
        }

        /// <inheritdoc />
        public bool ConvToCollection(NameValueCollection serverSection)
        {
            bool result = true;
            try
            {
                serverSection[NameMonitorStateWindow] = this.MonitorStateWindow.ToString();
                serverSection[NameAdaptiveStreamingReductionPercentage] = this.AdaptiveStreamingReductionPercentage.ToString();
            }
            catch
            {
                result = false;
            }

            return result;
        }
    }
}
