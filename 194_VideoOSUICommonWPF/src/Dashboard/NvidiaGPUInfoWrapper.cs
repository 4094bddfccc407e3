/*
 * Adapts NvidiaInformation to IGPUInfoWrapper. GetGPUInformation makes one GpuInformation per
 * reported device, filled at once through UpdateGPUInformation. Callers can later pass the same
 * items back to UpdateGPUInformation to refresh their usage texts.
 */
using System.Collections.ObjectModel;
using VideoOS.Platform.MediaProcessing;

namespace VideoOS.UI.Common.WPF.Dashboard
{
    internal class NvidiaGPUInfoWrapper : IGPUInfoWrapper
    {
        private NvidiaInformation _nvidiaInfo;

        public NvidiaGPUInfoWrapper()
        {
            _nvidiaInfo = new NvidiaInformation();
        }

        public ObservableCollection<GpuInformation> GetGPUInformation()
        {
            var result = new ObservableCollection<GpuInformation>();
            // Without hardware acceleration capability, no device is queried and an empty
            // collection is returned.
            if (_nvidiaInfo.HasHACapability())
            {
                foreach (var d in _nvidiaInfo.GetDeviceIds())
                {
                    var item = new GpuInformation
                    {
                        CudaID = d,
                        Name = _nvidiaInfo.GetDeviceName(d)
                    };
                    UpdateGPUInformation(item);
                    result.Add(item);
                }
            }
            return result;
        }

        public void UpdateGPUInformation(GpuInformation info)
        {
            // Each reading is formatted as a number followed by a percent sign; a reading of 42
            // becomes "42%". Unchanged texts raise no change events.
            info.MemoryUsage = $"{_nvidiaInfo.GetDeviceMemoryUsage(info.CudaID)}%";
            info.RendererUsage = $"{_nvidiaInfo.GetDeviceGPULoad(info.CudaID)}%";
            info.DecoderUsage = $"{_nvidiaInfo.GetDeviceDecoderLoad(info.CudaID)}%";
        }
    }
}
