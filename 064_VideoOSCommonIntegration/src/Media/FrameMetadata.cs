using System;
using VideoOS.Platform.Primitives;

namespace VideoOS.Common.Integration.Media
{
    /// <summary>
    /// Information about a frame to tell a Recorder to record an incoming frame, and how to do it.
    /// </summary>
    public class FrameMetadata : IFrameMetadata, IDisposable
    {
        private bool disposed;

        /// <summary>
        /// The UID of the frame
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        /// True if frame is in sequence
        /// </summary>
        public bool IsInSequence { get; private set; }

        /// <summary>
        /// Optional Metadata
        /// </summary>
        public ReadOnlySharedBuffer UnmanagedData { get; private set; }

        /// <summary>
        /// Create and initialize the FrameMetadata to the specified values.
        /// </summary>
        /// <param name="id">Unique identifier of the frame.</param>
        private FrameMetadata(Guid id)
        {
            Id = id;
            IsInSequence = false;
            // Both public constructors chain here, so each leaves the other field at its default.
            UnmanagedData = null;
        }

        /// <summary>
        /// Create and initialize the FrameMetadata to the specified values.
        /// </summary>
        /// <param name="id">Unique identifier of the frame.</param>
        /// <param name="isInSequence">Set True if the frame is in sequence.</param>
        public FrameMetadata(Guid id, bool isInSequence) : this(id)
        {
            IsInSequence = isInSequence;
        }

        /// <summary>
        /// Create and initialize the FrameMetadata to the specified values.
        /// </summary>
        /// <param name="id">Unique identifier of the frame.</param>
        /// <param name="unmanagedData">Optional unmanaged data.</param>
        public FrameMetadata(Guid id, ReadOnlySharedBuffer unmanagedData) : this(id)
        {
            UnmanagedData = unmanagedData;
        }

        /// <inheritdoc />
        /// <summary>
        /// Release managed and unamanaged resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Release managed and unmanaged resources
        /// </summary>
        /// <param name="disposing">True if disposing managed resources</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the disposing path releases the buffer; the metadata owns it after
            // construction.
            if (!disposed && disposing)
            {
                if (UnmanagedData != null)
                {
                    UnmanagedData.Dispose();
                    UnmanagedData = null;
                }
            }
            disposed = true;
        }
    }
}
