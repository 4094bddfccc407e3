/*
 * Describes a named PTZ preset with its position, shortcut, Guid and lock flag. PtzInfo lists
 * these in its Presets array.
 */
using System.Diagnostics;
using System.Runtime.Serialization;

namespace VideoOS.WebService.Common.ServerCommandService
{
    /// <summary>
    /// Represents a PTZ preset.
    /// </summary>
    [DebuggerDisplay("PresetInfo: {Name} ({Id})")]
    [DataContract(Namespace = "http://videoos.net/2/MeltaLioCSServerCommand")]
    public sealed class PresetInfo
    {
        /// <summary>
        /// Both constructors create an empty PositionInfo, so Position is never null right after
        /// construction. DataContractSerializer skips constructors, so a deserialized Position
        /// comes only from the data.
        /// </summary>
        public PresetInfo()
        {
            Position = new PositionInfo();
        }
        
        public PresetInfo(string presetName)
        {
            Name = presetName;
            Position = new PositionInfo();
        }

        [DataMember] public string Name { get; set; }
        [DataMember] public PositionInfo Position { get; set; }
        [DataMember] public string Shortcut { get; set; }
        [DataMember] public System.Guid Id { get; set; }
        [DataMember] public bool Locked { get; set; }
    }
}
