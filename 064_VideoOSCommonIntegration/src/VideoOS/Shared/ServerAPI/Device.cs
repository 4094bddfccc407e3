using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// <para>Abstract base class of classes that represents physical hardware</para>
    /// For more information see <see href="../../understanding_videoos_platform/drarivel_server_custom_device_properties.htm" />.
    /// </summary>
    public abstract class Device : ConfigurationItem
    {
        #region Private fields

        /// <summary>
        /// Subclasses pass their own typed info here, so this and their private field refer to one
        /// object.
        /// </summary>
        private VideoOS.WebService.Common.ServerCommandService.DeviceInfo _deviceInfo;

        #endregion

        #region Internal properties

        /// <summary>
        /// Access to underlying infomation for plugin developers - check compatibility when used
        /// </summary>
        internal VideoOS.WebService.Common.ServerCommandService.DeviceInfo DeviceInfo
        {
            get { return _deviceInfo; }
            // The setter swaps the data behind DeviceId, which changes equality and the hash code;
            // a device already held in a hashed collection would no longer be found there.
            set { _deviceInfo = value; }
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Unique Id of device
        /// </summary>
        public Guid DeviceId
        {
            // DeviceId is the sole identity for Equals, GetHashCode and ==.
            get { return _deviceInfo.DeviceId; }
        }

        /// <summary>
        /// Name of device
        /// </summary>
        public string Name
        {
            get { return _deviceInfo.Name; }
        }

        /// <summary>
        /// Description of device
        /// </summary>
        public string Description
        {
            get { return _deviceInfo.Description; }
        }

        /// <summary>
        /// Shortcut to device
        /// </summary>
        public string Shortcut
        {
            get { return _deviceInfo.Shortcut; }
        }

        /// <summary>
        /// Index of device on associated hardware (zero-based)
        /// </summary>
        public int DeviceIndex
        {
            get { return _deviceInfo.DeviceIndex; }
        }

        /// <summary>
        /// GIS point formatted as space seperated latitude and longitude coordinates (ie. "59.19634 18.145389")
        /// </summary>
        public string GisPoint
        {
            // Returned as the raw string; no parsing into coordinates happens here.
            get { return _deviceInfo.GisPoint; }
        }

        /// <summary>
        /// Coverage direction angle in degrees (from 0 to less than 360)
        /// </summary>
        public double CoverageDirection
        {
            // Passed through as stored; no wrapping into a range is applied here.
            get { return _deviceInfo.CoverageDirection; }
        }

        /// <summary>
        /// Coverage depth in meters
        /// </summary>
        public double CoverageDepth
        {
            get { return _deviceInfo.CoverageDepth; }
        }

        /// <summary>
        /// Coverage field of view angle in degrees
        /// </summary>
        public double CoverageFieldOfView
        {
            get { return _deviceInfo.CoverageFieldOfView; }
        }

        /// <summary>
        /// Recorder to which device is connected
        /// </summary>
        public Recorder Recorder
        {
            // Looked up through the configuration on each read rather than held.
            get { return ServerConfig.GetRecorder(_deviceInfo.RecorderId); }
        }

        /// <summary>
        /// Hardware to which device is connected
        /// </summary>
        public Hardware Hardware
        {
            // Looked up through the configuration on each read rather than held.
            get { return ServerConfig.GetHardware(_deviceInfo.HardwareId); }
        }

        /// <summary>
        /// All devices considered to be directly related to this one according the rules defined by the user
        /// </summary>
        public ReadOnlyCollection<Device> RelatedDevices
        {
            get
            {
                // Scans every mapping on each read, so cost grows with the total number of
                // mappings, not with this device's links.
                List<Device> relatedDevices = new List<Device>();
                foreach (DeviceMapping deviceMapping in ServerConfig.AllDeviceMappings)
                {
                    // Mappings are treated as undirected: this device may sit on either side and
                    // the other side is returned.
                    if (deviceMapping.DeviceA.DeviceId == DeviceId)
                        relatedDevices.Add(deviceMapping.DeviceB);
                    // Not an else-if, so a mapping that links a device to itself adds it twice;
                    // duplicate mappings also give duplicate entries.
                    if (deviceMapping.DeviceB.DeviceId == DeviceId)
                        relatedDevices.Add(deviceMapping.DeviceA);
                }
                return new ReadOnlyCollection<Device>(relatedDevices);
            }
        }
        #endregion

        #region Overriden methods from object

        /// <summary>
        /// Check if obj is of the device type and if it is the same object by comparing DeviceId
        /// </summary>
        /// <param name="obj">Object to compare to.</param>
        /// <returns>True if it is the same DeviceId</returns>
        public override bool Equals(Object obj)
        {
            // Exact type must match, so a Camera and an Input with the same DeviceId are not equal
            // here.
            if (obj == null || GetType() != obj.GetType()) return false;
            Device obj2 = (Device)obj;

            // Only the id is compared; name and settings do not affect equality.
            return DeviceId == obj2.DeviceId;
        }

        /// <summary>
        /// Check if device is same object by comparing DeviceId
        /// </summary>
        /// <param name="device">Device to compare to</param>
        /// <returns>True if it is same DeviceId</returns>
        public bool Equals(Device device)
        {
            // This overload skips the type check, so different device kinds with the same DeviceId
            // compare equal here.
            if (device == null) return false;

            return DeviceId == device.DeviceId;
        }

        /// <summary>
        /// Get hash code for device
        /// </summary>
        /// <returns>Hash code of device</returns>
        public override int GetHashCode()
        {
            // Hash follows DeviceId so it stays consistent with the id-based Equals.
            return DeviceId.GetHashCode();
        }
        #endregion

        #region Overriden Private operators

        /// <summary>
        /// Perform == operator on both device objects by comparing DeviceId
        /// </summary>
        /// <param name="objA">First object to compare</param>
        /// <param name="objB">Second object to compare</param>
        /// <returns>True if equal</returns>
        public static bool operator ==(Device objA, Device objB)
        {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(objA, objB))
            {
                // Same-instance or both-null case.
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)objA == null) || ((object)objB == null))
            {
                // The casts to object keep this null test from recursing into the overloaded ==.
                return false;
            }

            // Like the typed Equals, this ignores runtime type; the case-insensitive Guid strings
            // compare the same as the Guids would.
            return string.Equals(objA.DeviceId.ToString(), objB.DeviceId.ToString(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Perform != operator on both device objects by comparing DeviceId
        /// </summary>
        /// <param name="objA">First object to compare</param>
        /// <param name="objB">Second object to compare</param>
        /// <returns>True if not equal</returns>
        public static bool operator !=(Device objA, Device objB)
        {
            // Defined as the negation of == so both stay in step.
            return !(objA == objB);
        }
        #endregion

        #region Internal constructors

        internal Device(ServerConfiguration serverConfiguration, VideoOS.WebService.Common.ServerCommandService.DeviceInfo deviceInfo)
            :base(serverConfiguration)
        {
            _deviceInfo = deviceInfo;
        }
        #endregion
    }
}
