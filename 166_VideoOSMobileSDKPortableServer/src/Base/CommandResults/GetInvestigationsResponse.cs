using System.Collections.Generic;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    /// <summary>
    /// Encapsulate the response of <see cref="ICommands.GetInvestigationsCmd"/>.
    /// </summary>
    public class GetInvestigationsResponse : BaseCommandResponse
    {
        /// <summary>
        /// A <see cref="IEnumerable{T}"/> of <see cref="SerializableInvestigation"/>.
        /// </summary>
        public IEnumerable<IInvestigationEntry> Investigations { get; private set; }

        /// <summary>
        /// Create an instance containing the <see cref="BaseCommandResponse"/> <paramref name="command"/> information.
        /// </summary>
        /// <param name="command">The contained command.</param>
        public GetInvestigationsResponse(Command command)
            : base(command)
        {
            // Items are converted into the interface type used by callers.
            Investigations = VideoOS.Mobile.Portable.MetaChannel.CommEntries.SerializableInvestigation.GetImplementersList(command.Items);
        }
        /// <summary>
        /// Construct an instance using the information in <paramref name="other"/>.
        /// </summary>
        public GetInvestigationsResponse(BaseCommandResponse other)
            : this(other.Command)
        {
        }
    }
}
