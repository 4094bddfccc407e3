using System;
using VideoOS.Platform.Primitives;

namespace VideoOS.Common.Media
{
    /// <summary>
    /// Encapsulates a JPEG image buffer and a timestamp.
    /// </summary>
    /// <remarks>
    /// The instances of this class should always be Disposed when they are no longer needed.
    /// </remarks>
    public class JpegWithTime : IDisposable
    {
        /// <summary>
        /// Owned by this instance from construction on and released by Dispose, so callers must not
        /// dispose the buffer they passed in.
        /// </summary>
        private ReadOnlySharedBuffer _jpegData;

        /// <summary>
        /// Gets the timestamp.
        /// </summary>
        /// <value>The timestamp.</value>
        public DateTime Timestamp { get; }

        /// <summary>
        /// Gets the JPEG image data.
        /// </summary>
        /// <value>The JPEG image data.</value>
        public IReadOnlyBuffer JpegData
        {
            get => _jpegData;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="JpegWithTime"/> class.
        /// </summary>
        /// <param name="jpegData">The jpeg data.</param>
        /// <param name="timestamp">The timestamp.</param>
        public JpegWithTime(ReadOnlySharedBuffer jpegData, DateTime timestamp)
        {
            // A null buffer is rejected here, so JpegData is never null while the object is alive.
            if (jpegData == null)
            {
                throw new ArgumentNullException(nameof(jpegData));
            }

            _jpegData = jpegData;
            Timestamp = timestamp;
        }

        #region IDisposable Support
        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Only the managed buffer is released; with no finalizer there is nothing to
                    // do when disposing is false.
                    _jpegData.Dispose();
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// Disposes the object and its JPEG data.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // No finalizer is declared, but suppressing keeps derived types that add one from
            // running cleanup twice.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
