using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.DriverFramework.DeviceDiscovery;
using VideoOS.Platform.DriverFramework.Utilities;

namespace VideoOS.Platform.DriverFramework.Definitions
{
    /// <summary>
    /// Provides the information about a driver
    /// </summary>
    public sealed class DriverInfo
    {
        /// <summary>
        /// The max number of hardware in a network driver that will be connected in the same process
        /// </summary>
        public int MaxHardwarePerProcess { get; set; } = 10;

        /// <summary>
        /// Id of the driver. Generate something random. 
        /// </summary>
        public Guid Id { get; }

        /// <summary>
        /// Display name of the driver personality
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Group of the driver personality
        /// </summary>
        public string GroupName { get; }

        /// <summary>
        /// The version of the driver
        /// </summary>
        public string Version { get; }

        /// <summary>
        /// List of products supported by the driver
        /// </summary>
        public ICollection<ProductDefinition> SupportedProducts { get; }

        /// <summary>
        /// List of schemes supported by the driver
        /// </summary>
        public ICollection<ISchemeDefinition> SupportedSchemes { get; } = new List<ISchemeDefinition>();


        /// <summary/>
        public DriverInfo(Guid id, string name, string groupName, string version,
            ICollection<ProductDefinition> supportedProducts)
        {
            // Throws ArgumentException on null, before any property is assigned.
            supportedProducts.NullCheck(nameof(supportedProducts));

            Id = id;
            Name = name;
            GroupName = groupName;
            Version = version;
            // A copy is stored, so later changes to the caller's collection do not reach
            // SupportedProducts; the stored array is fixed-size, so Add through the interface
            // throws.
            SupportedProducts = supportedProducts.ToArray();
        }
    }
}
