/*
 * Builds the fixed set of video image counters plus any toolkit-supplied ones into one list, then
 * hands that list to a single Util.PerformanceCounters instance. The constructor runs once, and
 * the counter set is fixed from then on. After that, IncrementBy and Set forward a counter name
 * and value to that instance. Callers use the string constants below as names. Rate counters are
 * fed with IncrementBy, and item counts are fed with Set.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace VideoOS.UI.Common.WPF.VideoPlayer.Toolkit.VideoImage
{
    internal class VideoImagePerformanceCounters
	{
		/// <summary>
		/// These names are the keys callers pass to IncrementBy and Set, so each one must match a
		/// name registered in the constructor.
		/// </summary>
		internal const string FpsPerSecRenderCounter = "FPS/sec (render)";
		internal const string FpsPerSecLogicCounter = "FPS/sec (logic)";
		internal const string RendererCallbackPerSecToolkitCounter = "Renderer callback/sec (toolkit)";
		internal const string RendererCallbackPerSecRenderCounter = "Renderer callback/sec (render)";
		internal const string RendererCallbackPerSecLogicCounter = "Renderer callback/sec (logic)";
		internal const string OutOfBandCallbackPerSecToolkitCounter = "Out of band callback/sec (toolkit)";
		internal const string OutOfBandCallbackPerSecRenderCounter = "Out of band callback/sec (render)";
		internal const string OutOfBandCallbackPerSecLogicCounter = "Out of band callback/sec (logic)";
		internal const string SourceStateCallbackPerSecToolkitCounter = "Source state callback/sec (toolkit)";
		internal const string SourceStateCallbackPerSecLogicCounter = "Source state callback/sec (logic)";
		internal const string DirectXSurfaceCountCounter = "DirectX surface count";
		internal const string VideoSourceCountCounter = "Video source count";

        private VideoOS.UI.Common.WPF.VideoPlayer.Util.PerformanceCounters _performanceCounters;
        public bool Enabled
        {
            // This reads a static member of Util.PerformanceCounters, so the value is shared by
            // every instance rather than held per object.
            get { return Util.PerformanceCounters.Enabled; }
        }

        public VideoImagePerformanceCounters(IEnumerable<ToolkitPerformanceCounterInfo> toolkitPerformanceCounterInfos)
        {
            var performanceCounterInfos = new List<Util.PerformanceCounters.PerformanceCounterInfo>();

            // A RateOfCountsPerSecond32 counter reports the increase between two samples divided
            // by the seconds between them. For example, 30 calls of IncrementBy(name, 1) within
            // one second read as 30.
            performanceCounterInfos.Add(new Util.PerformanceCounters.PerformanceCounterInfo(FpsPerSecRenderCounter, "Total number of frames per second at the render level.", PerformanceCounterType.RateOfCountsPerSecond32));
            performanceCounterInfos.Add(new Util.PerformanceCounters.PerformanceCounterInfo(FpsPerSecLogicCounter, "Total number of frames per second at the logic level.", PerformanceCounterType.RateOfCountsPerSecond32));

            performanceCounterInfos.Add(new Util.PerformanceCounters.PerformanceCounterInfo(RendererCallbackPerSecToolkitCounter, "Total number of render callbacks per second at the toolkit level.", PerformanceCounterType.RateOfCountsPerSecond32));
            performanceCounterInfos.Add(new Util.PerformanceCounters.PerformanceCounterInfo(RendererCallbackPerSecRenderCounter, "Total number of render callbacks at the render level.", PerformanceCounterType.RateOfCountsPerSecond32));
            performanceCounterInfos.Add(new Util.PerformanceCounters.PerformanceCounterInfo(RendererCallbackPerSecLogicCounter, "Total number of render callbacks per second at the logic level.", PerformanceCounterType.RateOfCountsPerSecond32));

            performanceCounterInfos.Add(new Util.PerformanceCounters.PerformanceCounterInfo(OutOfBandCallbackPerSecToolkitCounter, "Total number of out of band callbacks per second at the toolkit level.", PerformanceCounterType.RateOfCountsPerSecond32));
            performanceCounterInfos.Add(new Util.PerformanceCounters.PerformanceCounterInfo(OutOfBandCallbackPerSecRenderCounter, "Total number of out of band callbacks at the render level.", PerformanceCounterType.RateOfCountsPerSecond32));
            performanceCounterInfos.Add(new Util.PerformanceCounters.PerformanceCounterInfo(OutOfBandCallbackPerSecLogicCounter, "Total number of out of band callbacks per second at the logic level.", PerformanceCounterType.RateOfCountsPerSecond32));

			performanceCounterInfos.Add(new Util.PerformanceCounters.PerformanceCounterInfo(SourceStateCallbackPerSecToolkitCounter, "Total number of source state callbacks per second at the toolkit level.", PerformanceCounterType.RateOfCountsPerSecond32));
            performanceCounterInfos.Add(new Util.PerformanceCounters.PerformanceCounterInfo(SourceStateCallbackPerSecLogicCounter, "Total number of source state callbacks per second at the logic level.", PerformanceCounterType.RateOfCountsPerSecond32));

            // A NumberOfItems32 counter shows the last raw value, so these two suit Set. For
            // example, Set(DirectXSurfaceCountCounter, 4) reads as 4.
            performanceCounterInfos.Add(new Util.PerformanceCounters.PerformanceCounterInfo(DirectXSurfaceCountCounter, "Total number of DirectX surfaces.", PerformanceCounterType.NumberOfItems32));
            performanceCounterInfos.Add(new Util.PerformanceCounters.PerformanceCounterInfo(VideoSourceCountCounter, "Total number of video sources.", PerformanceCounterType.NumberOfItems32));

            // Toolkit counters are appended after the fixed ones. Their names are not checked here
            // against the fixed names or against each other.
            foreach (var toolkitPerformanceCounterInfo in toolkitPerformanceCounterInfos)
            {
                switch (toolkitPerformanceCounterInfo.PerformanceCounterType)
                {
                    // Toolkit rate counters and delta counters are both registered as per-second
                    // rate counters.
                    case VideoOS.Toolkit.IRendererToolkit.PerformanceCounterType.RateOfEventsPerSecond:                    
                    case VideoOS.Toolkit.IRendererToolkit.PerformanceCounterType.CounterDelta:
                        performanceCounterInfos.Add(new Util.PerformanceCounters.PerformanceCounterInfo(toolkitPerformanceCounterInfo.Name, toolkitPerformanceCounterInfo.Description, PerformanceCounterType.RateOfCountsPerSecond32));
                        break;
                    // CounterValue entries get no counter in the list, and neither do enum values
                    // without a case here.
                    case VideoOS.Toolkit.IRendererToolkit.PerformanceCounterType.CounterValue:
                        break;
                }
            }

            // The finished list is passed in once, and this class offers no way to register
            // counters later.
            _performanceCounters = new VideoOS.UI.Common.WPF.VideoPlayer.Util.PerformanceCounters(performanceCounterInfos);
        }

        public void IncrementBy(string counter, long value)
        {
            _performanceCounters.IncrementBy(counter, value);
        }

        public void Set(string counter, long value)
        {
            _performanceCounters.Set(counter, value);
        }
    }
}
