using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Bookmark reference class
    /// </summary>
    public sealed class BookmarkReference
    {
        /// <summary>
        /// Not copied. Every property reads through to this object on each access, so a null
        /// argument only fails on the first property read.
        /// </summary>
        private readonly IBookmarkReference _apiBookmarkReference;

        /// <summary>
        /// Reference for the bookmark
        /// </summary>
        public string Reference => _apiBookmarkReference.Reference;

        /// <summary>
        /// Time when bookmark was created
        /// </summary>
        public System.DateTime Time => _apiBookmarkReference.Time;

        /// <summary>
        /// No null check. A null argument gives a NullReferenceException when Reference or Time is
        /// read.
        /// </summary>
        public BookmarkReference(IBookmarkReference apiBookmarkReference)
        {
            _apiBookmarkReference = apiBookmarkReference;
        }
    }
}
