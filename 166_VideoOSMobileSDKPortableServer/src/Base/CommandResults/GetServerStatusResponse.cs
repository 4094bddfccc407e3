using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    /// <summary>
    /// Encapsulate the response of <see cref="ICommands.GetServerStatusCmd"/>.
    /// </summary>
    public class GetServerStatusResponse : BaseCommandResponse
    {
        /// <summary>
        /// The current <see cref="ServerStatus"/>.
        /// </summary>
        public ServerStatus Status { get; private set; }

        /// <summary>
        /// Create an instance containing the <see cref="BaseCommandResponse"/> <paramref name="command"/> information.
        /// </summary>
        /// <param name="command">The contained command.</param>
        public GetServerStatusResponse(Command command)
            : base(command)
        {
            // The server status object is taken directly from the command.
            Status = command.SrvStatus;
        }
        /// <summary>
        /// Construct an instance using the information in <paramref name="other"/>.
        /// </summary>
        public GetServerStatusResponse(BaseCommandResponse other)
            : this(other.Command)
        {
        }
    }
}
