using System;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes
{
    /// <summary>
    /// Ids of the content types that the client looks for among its content type plug-ins: the export and centralized
    /// search workspaces each show the one content type of their id, and the search leaves out carousel items in playback.
    /// </summary>
    public static class KnownContentTypes
    {
        /// <summary>The carousel plug-in's content type (204's <c>CarouselContentType.Id</c>).</summary>
        public static readonly Guid Caroussel = new Guid("AF5929D4-0986-4de7-928E-C0353CE9F03F");

        // The export (120) and centralized search (269) content types take their ids from here; they stand nowhere
        // else, so these are this build's own values.
        public static readonly Guid Export = new Guid("35FC8C6E-4041-47BE-91C9-A6F7C36173AA");

        public static readonly Guid CentralizedSearch = new Guid("3E62F0A8-DB4E-4435-9DA3-A211B6E28E97");
    }
}
