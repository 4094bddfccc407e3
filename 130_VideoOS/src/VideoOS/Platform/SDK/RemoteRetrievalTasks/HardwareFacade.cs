/*
 * Adapts a VMO Hardware object to IHardware, exposing only its recording devices, each wrapped in
 * a DeviceFacade.
 */
using System;
using System.Collections.Generic;
using VideoOS.Management.VmoClient;

namespace VideoOS.Platform.SDK.RemoteRetrievalTasks
{
    /// <summary>
    /// Wraps an Hardware instance
    /// </summary>
    internal class HardwareFacade : IHardware
    {
        private Hardware _vmoHardware;

        /// <summary>
        /// Filled once in the constructor, so later changes to the wrapped hardware's devices do
        /// not show up here.
        /// </summary>
        private IList<IDevice> _devices;

        internal HardwareFacade(Hardware vmoHardware)
        {
            _vmoHardware = vmoHardware;

            _devices = new List<IDevice>();
            foreach (var vmoDevice in _vmoHardware.Devices)
            {
                // Devices that are not RecordingDevice are skipped, so this list can be shorter
                // than the hardware's own device list.
                var rd = vmoDevice as RecordingDevice;

                if (rd != null)
                {
                    _devices.Add(new DeviceFacade(rd));
                }
            }
        }

        #region Implementation of IHardware

        public IList<IDevice> Devices => _devices;

        public IDevice GetDeviceById(Guid deviceId)
        {
            // Reads the wrapped hardware directly rather than the cached list, and builds a new
            // wrapper on each call; a null or non-recording result throws InternalVmoException.
            var recordingDevice = _vmoHardware.Devices[deviceId] as RecordingDevice;

            if (recordingDevice == null)
            {
                throw new InternalVmoException();
            }

            return new DeviceFacade(recordingDevice);
        }
        #endregion
    }
}
