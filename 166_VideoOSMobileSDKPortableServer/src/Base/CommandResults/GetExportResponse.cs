using System.Collections.Generic;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    /// <summary>
    /// Encapsulate the response of <see cref="ICommands.GetExportsCmd"/>.
    /// </summary>
    public class GetExportResponse : BaseCommandResponse
    {
        /// <summary>
        /// A <see cref="IEnumerable{T}"/> of <see cref="Export"/>.
        /// </summary>
        public IEnumerable<Export> Exports { get; private set; }

        /// <summary>
        /// Create an instance containing the <see cref="BaseCommandResponse"/> <paramref name="command"/> information.
        /// </summary>
        /// <param name="command">The contained command.</param>
        public GetExportResponse(Command command)
            : base(command)
        {
            // Null when the reply carries no exports block.
            Exports = command.Exports?.ExportsList;
        }
        /// <summary>
        /// Construct an instance using the information in <paramref name="other"/>.
        /// </summary>
        public GetExportResponse(BaseCommandResponse other)
            : this(other.Command)
        {
        }
    }
}
