using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Represents hardware configuration
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "All dependencies are required.")]
    public sealed class Hardware : ConfigurationItem
    {
        private HardwareInfo _hardwareInfo;

        /// <summary>
        /// This setter swaps the whole info object, so every property, along with equality and the
        /// hash code, moves to the new HardwareId. An instance already stored in a hash set or
        /// dictionary key is then filed under its old hash.
        /// </summary>
        internal HardwareInfo hardwareInfo
        {
            get => _hardwareInfo;
            set => _hardwareInfo = value;
        }

        /// <summary>
        /// Gets a unique identifier to identify the hardware.
        /// </summary>
        /// <value>The hardware id.</value>
        public Guid HardwareId => _hardwareInfo.HardwareId;

        /// <summary>
        /// Gets the name of the hardware.
        /// </summary>
        /// <value>The hardware name.</value>
        public string Name => _hardwareInfo.Name;

        /// <summary>
        /// Gets the description of the hardware.
        /// </summary>
        /// <value>The hardware description.</value>
        public string Description => _hardwareInfo.Description;

        /// <summary>
        /// Gets the recorder. (null if no connection to recorder)
        /// </summary>
        /// <value>The recorder.</value>
        public Recorder Recorder => ServerConfig.GetRecorder(_hardwareInfo.RecorderId);

        /// <summary>
        /// Gets the URI.
        /// </summary>
        /// <value>The URI.</value>
        public Uri Uri => new Uri(_hardwareInfo.Uri);

        /// <summary>
        /// Gets a value indicating whether unit is interconnected or not.
        /// </summary>
        /// <value><c>true</c> if interconnected; otherwise, <c>false</c>.</value>
        public bool Interconnected => _hardwareInfo.Interconnected;

        /// <summary>
        /// Gets the list of unique id's to identify the collection of <see cref="Device" />.
        /// </summary>
        /// <value>The devices.</value>
        public Guid[] DeviceIds => _hardwareInfo.DeviceIds;

        /// <summary>
        /// Gets a list of <see cref="Device">Device's</see>
        /// </summary>
        /// <value>The device list.</value>
        public ReadOnlyCollection<Device> Devices
        {
            get
            {
                // The list is sized to the number of ids, but the result may come out shorter,
                // because ids that the configuration cannot resolve are dropped.
                List<Device> items = new List<Device>(_hardwareInfo.DeviceIds.Length);
                foreach (var item in _hardwareInfo.DeviceIds)
                {
                    // Devices are looked up on every read, so each read builds a new collection
                    // that reflects the configuration at that moment.
                    var device = ServerConfig.GetDevice(item);
                    if (device != null)
                        items.Add(device);
                }
                return new ReadOnlyCollection<Device>(items);
            }
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" /> is equal to the current <see cref="Hardware" />.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns><c>true</c> if the specified object is equal to the current
        /// object; otherwise, <c>false</c>.</returns>
        public override bool Equals(Object obj)
        {
            // Comparing exact types means an object of any other type is never equal, even when it
            // has the same identifier.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            Hardware o = (Hardware)obj;
            // Equality depends only on HardwareId, so two instances with different names or device
            // lists still compare equal.
            return (HardwareId == o.HardwareId);
        }

        /// <summary>
        /// Determines whether the specified <see cref="Hardware" /> is equal to the current <see cref="Hardware" />.
        /// </summary>
        /// <param name="hardware">The hardware to compare with the current object.</param>
        /// <returns><c>true</c> if the specified object is equal to the current
        /// object; otherwise, <c>false</c>.</returns>
        public bool Equals(Hardware hardware)
        {
            if (hardware == null)
                return false;
            return HardwareId == hardware.HardwareId;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            // This hash uses the same field as Equals, which keeps equal instances in the same
            // hash bucket.
            return HardwareId.GetHashCode();
        }

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="hardware1">The first hardware.</param>
        /// <param name="hardware2">The second hardware.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator ==(Hardware hardware1, Hardware hardware2)
        {
            // This check covers the case where both sides are null or are the same instance. The
            // casts to object further down keep the null checks from calling this operator again.
            if (ReferenceEquals(hardware1, hardware2))
            {
                return true;
            }
            if ((object)hardware1 == null || (object)hardware2 == null)
            {
                return false;
            }
            // This compares the Guid text without regard to case. Guid.ToString always gives one
            // fixed format, so the result matches comparing the identifiers directly.
            return string.Equals(hardware1.HardwareId.ToString(), hardware2.HardwareId.ToString(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="hardware1">The first hardware.</param>
        /// <param name="hardware2">The second hardware.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator !=(Hardware hardware1, Hardware hardware2)
        {
            // Defined through == so the two operators can never disagree.
            return !(hardware1 == hardware2);
        }

        internal Hardware(ServerConfiguration serverConfiguration, HardwareInfo hardwareInfo) :
            base(serverConfiguration)
        {
            _hardwareInfo = hardwareInfo;
        }
    }
}
