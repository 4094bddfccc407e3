using System.Collections.Generic;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    /// <summary>
    /// Encapsulate the response of <see cref="ICommands.GetBannersCmd"/>.
    /// </summary>
    public class GetBannersResponse : BaseCommandResponse
    {
        /// <summary>
        /// The collection of all banners defined in the system. If none are defined, this is an empty collection.
        /// </summary>
        public IEnumerable<SerializableItem> BannerList { get; private set; }

        /// <summary>
        /// Create an instance containing the <see cref="BaseCommandResponse"/> <paramref name="command"/> information.
        /// </summary>
        /// <param name="command">The contained command.</param>
        public GetBannersResponse(Command command)
            : base(command)
        {
            // The raw reply items are exposed without conversion, so callers get SerializableItem
            // values.
            BannerList = command.Items;
        }
        /// <summary>
        /// Construct an instance using the information in <paramref name="other"/>.
        /// </summary>
        public GetBannersResponse(BaseCommandResponse other)
            : this(other.Command)
        {
        }
    }
}
