using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.MetaChannel;
namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    /// <summary>
    /// Encapsulate the response of <see cref="ICommands.GetPtzPresetsCmd"/>.
    /// </summary>
    public class GetPtzPresetsResponse : BaseCommandResponse
    {
        /// <summary>
        /// A list of strings identifying the PTZ presets defined on the camera.
        /// </summary>
        public List<string> Presets { get; private set; }

        /// <summary>
        /// Create an instance containing the <see cref="BaseCommandResponse"/> <paramref name="command"/> information.
        /// </summary>
        /// <param name="command">The contained command.</param>
        public GetPtzPresetsResponse(Command command)
            : base(command)
        {
            // Always a list, empty when no preset parameters are present.
            Presets = new List<string>();
            // Presets are taken from parameters whose names begin with "PtzPreset", in reply
            // order; the comparison is case-sensitive.
            foreach (Parameter parameter in command.OutputParams.Where(x => x.ParamName.StartsWith("PtzPreset")))
            {
                Presets.Add(parameter.ParamValue);
            }
        }
        /// <summary>
        /// Construct an instance using the information in <paramref name="other"/>.
        /// </summary>
        public GetPtzPresetsResponse(BaseCommandResponse other)
            : this(other.Command)
        {
        }
    }
}
