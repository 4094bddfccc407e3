namespace VideoOS.Shared.Gis.DTOS
{
    using System;

    /// <summary>
    /// Class that handles basic information about a device related to a map. 
    /// </summary>
    /// <seealso cref="System.IEquatable{VideoOS.Shared.Gis.DTOS.DeviceDataObject}" />
    [Serializable]
    public sealed class DeviceDataObject : IEquatable<DeviceDataObject>
    {
        /// <summary>
        /// Gets the device id.
        /// </summary>
        /// <value>
        /// The device id.
        /// </value>
        public Guid DeviceId { get; }

        /// <summary>
        /// Gets the type of the device.
        /// </summary>
        /// <value>
        /// The type of the device.
        /// </value>
        public Type DeviceType { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceDataObject"/> class.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="deviceType">Type of the device.</param>
        public DeviceDataObject(Guid deviceId, Type deviceType)
        {
            DeviceId = deviceId;
            DeviceType = deviceType;
        }

        /// <summary>
        /// Equals.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="DeviceDataObject"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(DeviceDataObject other)
        {
            // Identity is DeviceId alone. Records with the same id but a different DeviceType are
            // equal and collapse into one entry in sets and dictionary keys.
            return other != null && other.DeviceId == DeviceId;
        }

        /// <summary>
        /// Determines whether the specified <see cref="object"/>, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="DeviceDataObject"/> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Any object of another type, or null, gives false. Because the class is sealed, no
            // derived type can match.
            var other = obj as DeviceDataObject;
            return other != null && other.DeviceId == DeviceId;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // Uses only DeviceId, matching Equals, so equal records always hash alike.
            return DeviceId.GetHashCode();
        }
    }
}
