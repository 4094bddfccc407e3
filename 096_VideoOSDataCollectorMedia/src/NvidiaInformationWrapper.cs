/*
 * Forwards each call to one NvidiaInformation created in the constructor, passing the id string
 * through unchanged, and releases that instance on Dispose.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.MediaProcessing;

namespace VideoOS.DataCollector.Media
{
    /// <summary>
    ///     Translator between Media SDK API to known DataCollector types.
    /// </summary>
    public class NvidiaInformationWrapper : INvidiaInformationWrapper
    {
        private bool disposed;
        private NvidiaInformation _nInfo;

        public NvidiaInformationWrapper()
        {
            _nInfo = new NvidiaInformation();
        }

        /// <summary>
        /// Calls GetDeviceIds on every read, so the ids are not cached.
        /// </summary>
        public IEnumerable<string> NvidiaIds => _nInfo.GetDeviceIds();

        public uint GetDecoderLoad(string arg)
        {
            return _nInfo.GetDeviceDecoderLoad(arg);
        }

        public uint GetDeviceLoad(string arg)
        {
            return _nInfo.GetDeviceGPULoad(arg);
        }

        public uint GetMemoryUsage(string arg)
        {
            return _nInfo.GetDeviceMemoryUsage(arg);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            // The flag is set only after Dispose(true) runs, so the first call releases _nInfo and
            // any later call skips it.
            disposed = true;
        }

        private void Dispose(bool managed)
        {
            // The only caller passes true.
            if (managed && _nInfo != null && !disposed) _nInfo.Dispose();
        }

        public bool HasHACapability()
        {
            return _nInfo.HasHACapability();
        }
    }
}
