using System;
using System.Diagnostics;
using System.Threading;

namespace VideoOS.UI.Common.WPF.Dashboard.List
{
    /// <summary>
    /// Samples this machine's CPU, memory and GPU load for the list's client tab while the tab is selected.
    /// Figures are written to the model as display strings such as "42%".
    /// </summary>
    public class ClientDataGatherer : IDisposable
    {
        private const int SamplingIntervalMilliseconds = 1000;

        private readonly IListServersAndCamerasModel _model;
        private readonly IGPUInfoWrapper _gpuInfoWrapper;
        private readonly Timer _timer;
        private PerformanceCounter _cpuCounter;
        private PerformanceCounter _memoryCounter;

        public ClientDataGatherer(IListServersAndCamerasModel model, IGPUInfoWrapper gpuInfoWrapper)
        {
            _model = model;
            _gpuInfoWrapper = gpuInfoWrapper;
            _timer = new Timer(_ => Gather());
        }

        /// <summary>
        /// Starts sampling at once when on, stops it when off.
        /// </summary>
        public void ToggleTimer(bool on)
        {
            if (on)
                _timer.Change(0, SamplingIntervalMilliseconds);
            else
                _timer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// One sample. The GPU list is read once and its entries are updated in place afterwards.
        /// </summary>
        public void Gather()
        {
            if (_cpuCounter == null)
            {
                _cpuCounter = new PerformanceCounter("Processor", "% Processor Time", "_Total");
                _memoryCounter = new PerformanceCounter("Memory", "% Committed Bytes In Use");
            }
            _model.CpuUsage = $"{(int)_cpuCounter.NextValue()}%";
            _model.RamUsage = $"{(int)_memoryCounter.NextValue()}%";

            if (_model.GpuItems == null || _model.GpuItems.Count == 0)
            {
                _model.GpuItems = _gpuInfoWrapper.GetGPUInformation();
                return;
            }
            foreach (var gpuInformation in _model.GpuItems)
                _gpuInfoWrapper.UpdateGPUInformation(gpuInformation);
        }

        public void Dispose()
        {
            _timer.Dispose();
            _cpuCounter?.Dispose();
            _memoryCounter?.Dispose();
            (_gpuInfoWrapper as IDisposable)?.Dispose();
        }
    }
}
