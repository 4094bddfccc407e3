using System.Runtime.Serialization;

namespace VideoOS.WebService.Common.ServerCommandService
{
    /// <summary>
    /// Represents camera PTZ settings and capabilities.
    /// </summary>
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class PtzInfo
    {
        /// <summary>
        /// When false, Presets and Capabilities may be null or empty.
        /// </summary>
        [DataMember] public bool PtzEnabled { get; set; }
        /// <summary>
        /// Arrays can be null after deserialization; treat null the same as empty.
        /// </summary>
        [DataMember] public PresetInfo[] Presets { get; set; }
        /// <summary>
        /// Each entry lists which move modes one capability supports.
        /// </summary>
        [DataMember] public CapabilityInfo[] Capabilities { get; set; }

        /// <summary>
        /// Get or set whether center on position in view is supported.
        /// </summary>
        [DataMember] public bool IsCenterOnPositionInViewSupported { get; set; }
        
        /// <summary>
        /// Get or set whether center and zoom to rectangle is supported.
        /// </summary>
        [DataMember] public bool IsPtzCenterAndZoomToRectangleSupported { get; set; }

        /// <summary>
        /// Get or set whether PTZ Camera supports the home command.
        /// </summary>
        [DataMember] public bool IsPtzHomeSupported { get; set; }

        /// <summary>
        /// Get or set whether PTZ Camera supports the diagonal command.
        /// </summary>
        [DataMember] public bool IsPtzDiagonalSupported { get; set; }

        /// <summary>
        /// Get or set whether presets can be edited.
        /// </summary>
        [DataMember] public bool EditPreset { get; set; }
    }
}
