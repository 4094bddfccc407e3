/*
 * Reads NVIDIA GPU data through NvidiaInformation and fills GpuInformation entries with a device
 * name and usage percentages. GetGPUInformation creates one entry per reported device id when
 * hardware-acceleration capability is present and fills its usage values at once;
 * UpdateGPUInformation can be called again later to refresh those values on an existing entry.
 * Dispose releases the NvidiaInformation instance the wrapper creates in its constructor.
 */
using System;
using VideoOS.UI.Common.WPF.Dashboard.Interfaces;
using System.Collections.ObjectModel;
using VideoOS.Platform.MediaProcessing;
using VideoOS.UI.Common.WPF.Dashboard.Types;
using VideoOS.UI.Common.WPF.Dashboard;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.ReportingContentType
{
    /// <summary>
    /// Wrapper for getting Nvidia card information
    /// </summary>
    public class NvidiaGPUInfoWrapper : IGPUInfoWrapper, IDisposable
    {
        /// <summary>
        /// Created in the constructor, then disposed and set to null by Dispose(true).
        /// </summary>
        private NvidiaInformation _nvidiaInfo;

        public NvidiaGPUInfoWrapper()
        {
            _nvidiaInfo = new NvidiaInformation();
        }

        public ObservableCollection<GpuInformation> GetGPUInformation()
        {
            ObservableCollection<GpuInformation> gpuInformationCollection = new ObservableCollection<GpuInformation>();
            // Without hardware-acceleration capability the method returns an empty collection, not
            // null.
            if (_nvidiaInfo.HasHACapability())
            {
                var deviceIds = _nvidiaInfo.GetDeviceIds();
                foreach (var deviceId in deviceIds)
                {
                    var gpuInformation = new GpuInformation{CudaID = deviceId, Name = _nvidiaInfo.GetDeviceName(deviceId)};
                    UpdateGPUInformation(gpuInformation);
                    gpuInformationCollection.Add(gpuInformation);
                }
            }
            return gpuInformationCollection;
        }

        public void UpdateGPUInformation(GpuInformation info)
        {
            // Each reading is formatted with a percent sign appended, so a memory usage of 42
            // becomes "42%"; the same applies to renderer and decoder load.
            info.MemoryUsage = $"{_nvidiaInfo.GetDeviceMemoryUsage(info.CudaID)}%";
            info.RendererUsage = $"{_nvidiaInfo.GetDeviceGPULoad(info.CudaID)}%";
            info.DecoderUsage = $"{_nvidiaInfo.GetDeviceDecoderLoad(info.CudaID)}%";
        }

        #region IDispose
        private bool disposedValue;
        /// <summary>
        /// disposedValue makes repeated calls do nothing; only the disposing path releases the
        /// NvidiaInformation instance.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    _nvidiaInfo?.Dispose();
                    _nvidiaInfo = null;
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            // Tells the garbage collector not to run a finalizer for this object, since cleanup
            // has already been done.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
