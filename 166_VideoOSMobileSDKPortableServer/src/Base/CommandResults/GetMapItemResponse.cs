using System.Linq;
using VideoOS.Mobile.Portable.Maps;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    /// <summary>
    /// Encapsulate the response of <see cref="ICommands.GetMapItemCmd"/>.
    /// </summary>
    public class GetMapItemResponse : BaseCommandResponse
    {
        /// <summary>
        /// A <see cref="VideoOS.Mobile.Portable.Maps.MapItem"/> containing the information corresponding to the requested mapId.
        /// </summary>
        public MapItem Map { get; private set; }

        /// <summary>
        /// Create an instance containing the <see cref="BaseCommandResponse"/> <paramref name="command"/> information.
        /// </summary>
        /// <param name="command">The contained command.</param>
        public GetMapItemResponse(Command command)
            : base(command)
        {
            // Only the first item is used; with a null or empty item list the parser receives
            // null.
            Map = VideoOS.Mobile.Portable.MetaChannel.CommEntries.SerializableMap.GetMapItem(command.Items?.FirstOrDefault());
        }

        /// <summary>
        /// Construct an instance using the information in <paramref name="other"/>.
        /// </summary>
        public GetMapItemResponse(BaseCommandResponse other)
            : this(other.Command)
        {
        }
    }
}
