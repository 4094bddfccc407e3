using System;
using System.Collections.Generic;

using VideoOS.Platform;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Plugin.GisMap.Controllers.Devices
{
    /// <summary>
    /// The unit owned by map data model, responsible for on-map presentation of devices.
    /// </summary>
    internal sealed class DeviceController : IDeviceController
    {
        /// <summary>
        /// List of supported device kinds: cameras, input events and microphones.
        /// </summary>
        [NotNull]
        private HashSet<Guid> AllowedDevices { get; }

        /// <summary>
        /// Creates a new instance of <see cref="DeviceController"/>.
        /// </summary>
        public DeviceController()
        {
            // The set is fixed at construction and never changed afterwards, so IsDeviceSupported
            // gives the same answer for a kind for the life of the instance.
            AllowedDevices = new HashSet<Guid>
                             {
                                 Kind.Camera,
                                 Kind.InputEvent,
                                 Kind.Microphone
                             };
        }
        #region IDeviceController Members

        /// <summary>
        /// Checks whether the kind of an object is supported for onscreen presentation in IGisMap.
        /// </summary>
        /// <param name="kind">Object's "kind" (e.g. camera, event, etc.)</param>
        /// <returns>true is it is supported, false otherwise.</returns>
        public bool IsDeviceSupported(Guid kind)
        {
            // Any kind outside the three listed returns false, including Guid.Empty and output
            // kinds, even though DeviceDataController has an output handler.
            return AllowedDevices.Contains(kind);
        }

        #endregion
    }
}
