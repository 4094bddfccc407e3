/*
 * The same resource-image export, fixed to the embedded thumbnail.jpg resource, which serves as
 * the thumbnail and, unless thumbnail-only, as the export file.
 */
namespace VideoOS.Mobile.Server.Service.Export.Implementers
{
    using VideoOS.Mobile.Portable.MetaChannel.CommEntries;

    /// <summary>
    /// Export of thumbnail resource.
    /// </summary>
    internal class ResourcePictureExportThumbnail : ResourcePictureExport
    {
        public ResourcePictureExportThumbnail(IExportEntry entry, bool thumbnailOnly = false)
            : base(entry, "VideoOS.Mobile.Server.Service.Resources.thumbnail.jpg", thumbnailOnly)
        { }
    }
}
