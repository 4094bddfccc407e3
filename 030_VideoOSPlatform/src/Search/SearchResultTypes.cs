using System;

namespace VideoOS.Platform.Search
{
    /// <summary>
    /// Ids of the built-in ways of showing a search result in the list and tile views.
    /// </summary>
    public static class SearchResultTypes
    {
        /// <summary>
        /// A video result in the list view.
        /// </summary>
        public static readonly Guid ListVideoSearchResult = new Guid("3C6F1D2E-7A4B-4E0F-9C51-2B8D6E4A7F10");

        /// <summary>
        /// A video result in the tile view.
        /// </summary>
        public static readonly Guid TileVideoSearchResult = new Guid("8E2A4C6B-1D3F-4B75-A0E9-5C7D9F1B3E22");

        /// <summary>
        /// A video result with bounding boxes in the list view.
        /// </summary>
        public static readonly Guid ListVideoBoundingBoxSearchResult = new Guid("B4D61F83-2C5E-4A97-8F1B-6E3A0C9D5B34");

        /// <summary>
        /// A video result with bounding boxes in the tile view.
        /// </summary>
        public static readonly Guid TileVideoBoundingBoxSearchResult = new Guid("D7A93E15-4F6B-4C28-B2D0-9A1E7C5F3D46");
    }
}
