using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    /// <summary>
    /// Encapsulates the reply to the invitation-links command.
    /// </summary>
    public class GetInvitationLinksResponse : BaseCommandResponse
    {
        /// <summary>
        /// Contains a list of <see cref="Configuration"/>-invitation pairs.
        /// </summary>
        public InvitationParams InvitationParams { get; private set; }

        /// <summary>
        /// Create an instance containing the <see cref="BaseCommandResponse"/> <paramref name="command"/> information.
        /// </summary>
        /// <param name="command">The contained command.</param>
        public GetInvitationLinksResponse(Command command)
            : base(command)
        {
            // Parameters are read from the output parameters, together with the constant 125u
            // passed to InvitationParams.
            InvitationParams = new InvitationParams(command, 125u, Command.ParamsType.Output);
        }
        /// <summary>
        /// Construct an instance using the information in <paramref name="other"/>.
        /// </summary>
        public GetInvitationLinksResponse(BaseCommandResponse other)
            : this(other.Command)
        {
        }
    }
}
