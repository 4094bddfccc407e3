/*
 * Samples this process's CPU share and thread count through a CycleTaskMember that calls Process,
 * and exposes the latest values as properties. The most recently constructed instance is also
 * published in CpuMeterS.
 */
using System;
using System.Diagnostics;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Utilities
{
    using Log = VideoOS.Mobile.Portable.Log.Log;

    public class CpuMeter
    {
        public long CpuUsagePercentage { get; private set; }
        public long UsedThreadsCount { get; private set; }

        public static CpuMeter CpuMeterS { get; private set; }

        private readonly Process _process;

        /// <summary>
        /// Starts at tick 0, so the first sample divides total CPU time by the whole UtcNow tick
        /// count and reads near zero.
        /// </summary>
        private long _lastLogTime = DateTime.MinValue.Ticks;
        private long _lastCpuUsageTime;
        private readonly CycleTaskMember _cpuMeterTimer;

        public CpuMeter(TimeSpan timeout)
        {
            _process = System.Diagnostics.Process.GetCurrentProcess();
            _cpuMeterTimer = new CycleTaskMember(Process, null, null, (int)timeout.TotalMilliseconds);
            CpuMeterS = this;
        }

        public void Start() => _cpuMeterTimer.StartTask();

        public void Stop() => _cpuMeterTimer.SignalTaskToStop();

        public void Process()
        {
            try
            {
                long nowTicks = DateTime.UtcNow.Ticks;
                long nowDiff = nowTicks - _lastLogTime;
                long processTotalProcessorTimeTicks = _process.TotalProcessorTime.Ticks;
                // The result is CPU time per the calendar time
                if (nowDiff != 0L)
                {
                    // Example: 2 s of CPU time over 1 s on 4 cores gives 20,000,000 * 100 /
                    // (10,000,000 * 4) = 50.
                    CpuUsagePercentage = (long)((processTotalProcessorTimeTicks - _lastCpuUsageTime) * 100 / ((float)nowDiff * Environment.ProcessorCount));
                }

                _lastLogTime = nowTicks;
                _lastCpuUsageTime = processTotalProcessorTimeTicks;

                UsedThreadsCount = _process.Threads.Count;
            }
            catch (Exception e)
            {
                // On failure the properties keep their previous values.
                Log.Error($"{nameof(CpuMeter)}.{nameof(Process)}", e.Message, null, true);
            }
        }


    }
}
