using System;
using VideoOS.Platform.MediaProcessing;
using VideoOS.Platform.Primitives;
using VideoOS.Common.Integration.Media;

namespace VideoOS.Common.Media
{
    /// <summary>
    /// Exposes motion detection data.
    /// </summary>
    /// <remarks>
    /// The instances of this class are not thread safe.
    /// The instances of this class should always be Disposed when they are no longer needed.
    /// </remarks>
    internal class MotionLevelGridWrapper : IMotionLevelGrid
    {
        /// <summary>
        /// Owned by this wrapper from construction on; disposing the wrapper disposes the grid. The
        /// constructor does not check for null.
        /// </summary>
        private MotionLevelGrid _motionLevelGrid;

        /// <summary>
        /// Initializes a new instance of the <see cref="MotionLevelGridWrapper"/> class.
        /// </summary>
        /// <param name="motionLevelGrid">The motion level data to manage.</param>
        public MotionLevelGridWrapper(MotionLevelGrid motionLevelGrid)
        {
            _motionLevelGrid = motionLevelGrid;
        }

        /// <summary>
        /// Gets the time at the beginning of this motion data grid slice.
        /// </summary>
        /// <value>The time from which the motion data applies.</value>
        public DateTime BeginTime => _motionLevelGrid.BeginTime;

        /// <summary>
        /// Gets the time at the end of the motion data grid slice.
        /// </summary>
        /// <value>The end time.</value>
        public DateTime EndTime => _motionLevelGrid.EndTime;

        /// <summary>
        /// Gets a value indicating whether this <see cref="MotionLevelGridWrapper"/> is valid.
        /// Motion level data becomes invalid after resizing and cloning instances have been cloned/destroyed.
        /// Only a base instance and possibly resized instances are valid.
        /// </summary>
        /// <value><c>true</c> if valid; otherwise, <c>false</c>.</value>
        public bool Valid => _motionLevelGrid.Valid;

        /// <summary>
        /// Gets a copy of the raw motion data.
        /// </summary>
        /// <param name="compress">Compress the data using zlib packaging. This will compress the motion slice by 90% or more,
        /// but also introduces slightly more overhead when recreating the data.</param>
        /// <returns>A byte array with the requested motion data.</returns>
        public ReadOnlySharedBuffer GetData(bool compress) => _motionLevelGrid.GetData(compress);

        #region IDisposable Support
        /// <summary>
        /// After Dispose the grid reference is null, so every property and GetData call then throws
        /// NullReferenceException.
        /// </summary>
        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    _motionLevelGrid.Dispose();
                }

                // Cleared even on the finalizer path so the native grid is not reachable
                // afterwards.
                _motionLevelGrid = null;
                disposedValue = true;
            }
        }

        /// <summary>
        /// Disposes the object and its motion level data.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
