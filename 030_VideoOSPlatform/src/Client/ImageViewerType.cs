using System;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// Describes where an image viewer is used.
    /// </summary>
    public enum ImageViewerType
    {
        /// <summary>
        /// The source is not identified.
        /// </summary>
        Unspecified,

        /// <summary>
        /// The source is a camera view item.
        /// </summary>
        CameraViewItem,

        /// <summary>
        /// The source is a hotspot view item.
        /// </summary>
        HotspotViewItem,

        /// <summary>
        /// The source is a carousel.
        /// </summary>
        CarouselViewItem,

        /// <summary>
        /// The source for the image viewer is a matrix view item (or the matrix control).
        /// </summary>
        MatrixViewItem,

        /// <summary>
        /// The source is a map view item.
        /// </summary>
        DRARIVEL,

        /// <summary>
        /// The image viewer is used in the bookmark edit dialog.
        /// </summary>
        BookmarkEditDialog,

        /// <summary>
        /// The image viewer is used to navigate in recorded image.
        /// </summary>
        RecordingPreview,

        /// <summary>
        /// The image viewer is used for sequence navigation.
        /// </summary>
        SequenceExplorerPreview,

        /// <summary>
        /// The source is a camerae navigation view item.
        /// </summary>
        [Obsolete("This enumeration value is obsolete and will no longer be supported from Smart Client 2021 R2", false)]
        CameraNavigationViewItem,

        /// <summary>
        /// The image viewer is used to navigate in the navigation camera.
        /// </summary>
        [Obsolete("This enumeration value is obsolete and will no longer be supported from Smart Client 2021 R2", false)]
        CameraNavigationViewItemPreview,

        /// <summary>
        /// The image viewer is used to snapshot an export.
        /// </summary>
        Export,

        /// <summary>
        /// The image viewer is used for preset management.
        /// </summary>
        ManagePresets,

        /// <summary>
        /// The image viewer is used to preview search results in the search control of the Smart Client.
        /// </summary>
        SearchResultPreview,

        /// <summary>
        /// The image viewer is used to select cameras in a smart search.
        /// </summary>
        SmartSearchSelection,
        // Values the client's (240) plug-in viewers report: a playback viewer, any other viewer
        Playback,
        General,
    }
}
