/*
 * Wraps two named performance counters, MapLoadTime and MapDrawTime, behind start, finish and
 * reset calls. The probes manager is resolved from the IoC container on first use and then cached,
 * and each call looks up its counter by name.
 */
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.RemoteClient.Application.PerformanceCounters;


namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils
{
    public class PerformanceCounterHelper
    {
        private IPerformanceProbesManager _performanceProbesManager;

        private IPerformanceProbesManager PerformanceProbesManager
        {
            get
            {
                // A null result leaves the field empty, so resolution is tried again on the next
                // access.
                if (_performanceProbesManager == null)
                {
                    _performanceProbesManager = NotRecommendedIoCUtils.ResolveDependency<IPerformanceProbesManager>(true);
                }
                return _performanceProbesManager;
            }
        }

        public void StartMapLoadCounter()
        {
            PerformanceProbesManager.Counters["MapLoadTime"].Start(true);
        }

        public void EndMapLoadCounter()
        {
            PerformanceProbesManager.Counters["MapLoadTime"].Finish();

        }

        internal void ResetCounters()
        {
            // Resets both counters; ThinkGeoWpfMap calls this when it is disposed.
            PerformanceProbesManager.Counters["MapDrawTime"].Reset();
            PerformanceProbesManager.Counters["MapLoadTime"].Reset();
        }

        public void StartMapDrawCoreTimeCounter()
        {
            PerformanceProbesManager.Counters["MapDrawTime"].Start(true);
        }

        public void EndMapDrawCoreTimeCounter()
        {
            PerformanceProbesManager.Counters["MapDrawTime"].Finish();
        }
    }
}
