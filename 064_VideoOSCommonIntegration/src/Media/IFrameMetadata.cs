using System;
using VideoOS.Platform.Primitives;

namespace VideoOS.Common.Integration.Media
{
    /// <summary>
    /// Metadata attached to a frame. It is disposable, so whoever holds it must dispose it to
    /// release the unmanaged data buffer.
    /// </summary>
    public interface IFrameMetadata : IDisposable
    {
        /// <summary>
        /// Id of the sender of the information
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// The unmanaged data portion.
        /// </summary>
        ReadOnlySharedBuffer UnmanagedData { get; }

        /// <summary>
        /// Determines if this metadata is allowed to be "squeezed" into an existing
        /// timeslice.
        /// </summary>
        bool IsInSequence { get; }
    }
}
