using System.Diagnostics;
using System.Runtime.Serialization;

namespace VideoOS.WebService.Common.ServerCommandService
{
    /// <summary>
    /// Base class for all device information structures in the video management system.
    /// </summary>
    [DebuggerDisplay("DeviceInfo: {Name} ({DeviceId})")]
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public abstract class DeviceInfo
    {
        /// <summary>
        /// Gets or sets the unique identifier of the recording server that owns this device.
        /// </summary>
        [DataMember] public System.Guid RecorderId { get; set; }
        
        /// <summary>
        /// Gets or sets the unique identifier of the hardware device containing this device.
        /// </summary>
        [DataMember] public System.Guid HardwareId { get; set; }
        
        /// <summary>
        /// Gets or sets the unique identifier of this device.
        /// </summary>
        [DataMember] public System.Guid DeviceId { get; set; }
        
        /// <summary>
        /// Gets or sets the display name of the device.
        /// </summary>
        [DataMember] public string Name { get; set; }
        
        /// <summary>
        /// Gets or sets the description of the device.
        /// </summary>
        [DataMember] public string Description { get; set; }
        
        /// <summary>
        /// Gets or sets the shortcut for quick access to the device.
        /// </summary>
        [DataMember] public string Shortcut { get; set; }
        
        /// <summary>
        /// Gets or sets the device index on the hardware.
        /// </summary>
        [DataMember] public int DeviceIndex { get; set; }
        
        /// <summary>
        /// Gets or sets the GIS point of the device.
        /// </summary>
        [DataMember] public string GisPoint { get; set; }
        
        /// <summary>
        /// Gets or sets the short name of the device.
        /// </summary>
        [DataMember] public string ShortName { get; set; }
        
        /// <summary>
        /// Gets or sets the icon identifier for the device.
        /// </summary>
        [DataMember] public int Icon { get; set; }
        
        /// <summary>
        /// Gets or sets the coverage direction of the device.
        /// </summary>
        [DataMember] public double CoverageDirection { get; set; }
        
        /// <summary>
        /// Gets or sets the coverage depth of the device.
        /// </summary>
        [DataMember] public double CoverageDepth { get; set; }
        
        /// <summary>
        /// Gets or sets the coverage field of view of the device.
        /// </summary>
        [DataMember] public double CoverageFieldOfView { get; set; }
    }
}
