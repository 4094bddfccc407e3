using System.Collections.Generic;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    /// <summary>
    /// Encapsulate the response of <see cref="ICommands.GetBookmarkCmd"/>.
    /// </summary>
    public class GetBookmarkResponse : BaseCommandResponse
    {
        /// <summary>
        /// A <see cref="IEnumerable{T}"/> of <see cref="IBookmarkEntry"/>.
        /// </summary>
        public IEnumerable<IBookmarkEntry> Bookmarks { get; }

        /// <summary>
        /// Create an instance containing the <see cref="BaseCommandResponse"/> <paramref name="command"/> information.
        /// </summary>
        /// <param name="command">The contained command.</param>
        public GetBookmarkResponse(Command command)
            : base(command)
        {
            // The property has no setter, so this constructor is the only place Bookmarks is
            // assigned.
            Bookmarks = SerializableBookmark.GetBookmarks(command.Items);
        }
        /// <summary>
        /// Construct an instance using the information in <paramref name="other"/>.
        /// </summary>
        public GetBookmarkResponse(BaseCommandResponse other)
            : this(other.Command)
        {
        }
    }
}
