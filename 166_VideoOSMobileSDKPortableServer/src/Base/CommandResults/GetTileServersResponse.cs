using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    /// <summary>
    /// Encapsulate the response of <see cref="ICommands.GetTileServersCmd"/>.
    /// </summary>
    public class GetTileServersResponse : BaseCommandResponse
    {
        /// <summary>
        /// A list of server addresses for the DrarivelMap services.
        /// </summary>
        public IEnumerable<Uri> ServerAddresses { get; }

        /// <summary>
        /// Create an instance containing the <see cref="BaseCommandResponse"/> <paramref name="command"/> information.
        /// </summary>
        /// <param name="command">The contained command.</param>
        public GetTileServersResponse(Command command)
            : base(command)
        {
            // Items must actually be a List, or the cast throws. Each "Address" property becomes a
            // Uri, and an invalid value throws.
            ServerAddresses = ((List<SerializableItem>)command.Items).EmptyIfNull()
                .SelectMany(item => item.Properties).Where(prop => prop.Key == "Address")
                .Select(prop => new Uri(prop.Value)).ToArray();
        }
        /// <summary>
        /// Construct an instance using the information in <paramref name="other"/>.
        /// </summary>
        public GetTileServersResponse(BaseCommandResponse other)
            : this(other.Command)
        {
        }
    }
}
