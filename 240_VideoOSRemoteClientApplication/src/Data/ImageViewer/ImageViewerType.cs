namespace VideoOS.RemoteClient.Application.Data.ImageViewer
{
    /// <summary>
    /// Where an image viewer is shown; the client's own counterpart of the platform's ImageViewerType,
    /// to which the plug-in API maps it by name.
    /// </summary>
    public enum ImageViewerType
    {
        Unspecified,
        CameraViewItem,
        HotspotViewItem,
        CarouselViewItem,
        MatrixViewItem,
        DRARIVEL,
        BookmarkEditDialog,
        RecordingPreview,
        SequenceExplorerPreview,
        SequenceExplorerSmartSearchSelection,
        Export,
        ManagePresets,
        CentralizedSearchPreview,
        SmartSearchSelection
    }
}
