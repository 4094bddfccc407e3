using System.Collections.Generic;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    /// <summary>
    /// Encapsulate the response of <see cref="ICommands.ConnectCmd"/>.
    /// </summary>
    public class ConnectResponse : BaseCommandResponse
    {
        /// <summary>
        /// Create an instance containing the <see cref="BaseCommandResponse"/> <paramref name="command"/> information.
        /// </summary>
        /// <param name="command">The contained command.</param>
        public ConnectResponse(Command command)
            : base(command)
        {
            // Endpoints are built from the reply items; the property documentation states they are
            // null when ConnectCmd fails.
            Servers = VideoOS.Mobile.Portable.MetaChannel.CommEntries.SerializableServerEndpoint.GetServerEndPoints(command.Items);
        }

        /// <summary>
        /// Construct an instance using the information in <paramref name="other"/>.
        /// </summary>
        public ConnectResponse(BaseCommandResponse other)
            : this(other.Command)
        {
        }

        /// <summary>
        /// A <see cref="List{ServerEndpoint}">list</see> of enddpoint for all servers connected to a <see cref="ServerDiscoveryHandler"/>.
        /// <para>Null if ConnectCmd failes.</para>
        /// </summary>
        public List<ServerEndpoint> Servers { get; set; }

    }
}
