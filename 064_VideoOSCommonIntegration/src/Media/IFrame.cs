using VideoOS.Platform.Primitives;

namespace VideoOS.Common.Integration.Media
{
    /// <summary>
    /// Represents a frame including provdide frame data and metadata.
    /// </summary>
    public interface IFrame : IFrameSimple
    {
        /// <summary>
        /// Read-only view over the frame's payload bytes.
        /// </summary>
        IReadOnlyBuffer FrameDataView { get; } 

        /// <summary>
        /// Shared buffer holding the frame data.
        /// </summary>
        ReadOnlySharedBuffer FrameBuffer { get; }

        /// <summary>
        /// Attaches one metadata item to the frame; the full set is read back with
        /// GetMetadataCollection.
        /// </summary>
        void SetMetadata(IFrameMetadata metadata);

        /// <returns>IFrameMetadata[]</returns>
        IFrameMetadata[] GetMetadataCollection();
    }
}
