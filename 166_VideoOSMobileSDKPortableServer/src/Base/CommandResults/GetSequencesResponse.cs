using System.Collections.Generic;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    /// <summary>
    /// Encapsulate the response of <see cref="ICommands.GetSequencesCmd"/>.
    /// </summary>
    public class GetSequencesResponse : BaseCommandResponse
    {
        /// <summary>
        /// A <see cref="IEnumerable{T}"/> of <see cref="Sequence"/>.
        /// </summary>
        public IEnumerable<Sequence> Sequences { get; private set; }

        /// <summary>
        /// Create an instance containing the <see cref="BaseCommandResponse"/> <paramref name="command"/> information.
        /// </summary>
        /// <param name="command">The contained command.</param>
        public GetSequencesResponse(Command command)
            : base(command)
        {
            // Null when the reply carries no sequences block.
            Sequences = command.Sequences?.SequenceList;
        }
        /// <summary>
        /// Construct an instance using the information in <paramref name="other"/>.
        /// </summary>
        public GetSequencesResponse(BaseCommandResponse other)
            : this(other.Command)
        {
        }
    }
}
