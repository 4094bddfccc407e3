using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.Primitives;


namespace VideoOS.Common.Integration.Media
{
    /// <summary>
    /// A frame that owns its data buffer and metadata and disposes both. Reference counting is
    /// delegated to the parent gop; with no gop set, the count calls do nothing.
    /// </summary>
    public class GenericFrame : IFrame, IReferenceCounted
    {
        /// <summary>
        /// Keyed by metadata Id; only one entry is allowed per Id.
        /// </summary>
        private Dictionary<Guid, IFrameMetadata> _metaData = new Dictionary<Guid, IFrameMetadata>();
        private GenericGop _gop = null;
        private ReadOnlySharedBuffer _data = null;
        private int _frameIndex = 0;
        private DateTime _timestamp;
        private ushort _sequenceNumber;

        private bool disposed = false;

        /// <summary>
        /// A new frame has no gop and index 0, so it counts as a keyframe until FrameIndex is set.
        /// </summary>
        public GenericFrame(ReadOnlySharedBuffer data, DateTime timestamp, ushort sequenceNumber)
        {
            _gop = null;
            _frameIndex = 0;
            _data = data;
            _timestamp = timestamp;
            _sequenceNumber = sequenceNumber;
        }
        /// <summary>
        /// Sequence number defaults to 0.
        /// </summary>
        public GenericFrame(ReadOnlySharedBuffer data, DateTime timestamp) : this(data, timestamp, 0)
        { }

        #region IReferenceCounted implementation

        /// <inheritdoc/>
        public void IncrementReferenceCount()
        {
            if (disposed)
            {
                throw new ObjectDisposedException(GetType().ToString());
            }
            // Counts live on the gop, so one frame's reference keeps its whole gop alive.
            if (_gop != null)
            {
                _gop.IncrementReferenceCount();
            }
        }
        /// <inheritdoc/>
        public void DecrementReferenceCount()
        {
            if (disposed)
            {
                throw new ObjectDisposedException(GetType().ToString());
            }
            // Without a gop this is a no-op, so the frame's own buffer is freed only by Dispose.
            if (_gop != null)
            {
                _gop.DecrementReferenceCount();
            }
        }
        #endregion

        #region NVR/GenericFrame implementation
        /// <summary>
        /// Set/Get the parent gop of this frame.  The parent is also an IReferenceCounted.
        /// </summary>
        public GenericGop ParentGop
        {
            get
            {
                if (disposed)
                {
                    throw new ObjectDisposedException(GetType().ToString());
                }
                // Throws instead of returning null, so callers must attach the gop before reading
                // it.
                if (_gop == null)
                {
                    throw new InvalidOperationException("Gop has not been set");
                }
                return _gop;
            }
            // Internal setter: only this assembly links frames to gops.
            internal set
            {
                _gop = value;
            }
        }

        #endregion

        #region IFrame implementation
        /// <summary>
        /// Get a read only view of the frame's data.
        /// </summary>
        public IReadOnlyBuffer FrameDataView
        {
            get
            {
                if (disposed)
                {
                    throw new ObjectDisposedException(GetType().ToString());
                }
                // Same object as FrameBuffer, exposed through the read-only interface.
                return _data;
            }
        }

        /// <summary>
        /// Get access to the uderlying buffer implementation.  Other copies should not be permitted.
        /// This API is useful for sharing a decoder framedata buffer with a frame encoding library.
        /// </summary>
        public ReadOnlySharedBuffer FrameBuffer
        {
            get
            {
                if (disposed)
                {
                    throw new ObjectDisposedException(GetType().ToString());
                }
                return _data;
            }
        }

        /// <summary>
        /// Get the length of the frame data.
        /// </summary>
        public ulong FrameDataLength
        {
            get
            {
                if (disposed)
                {
                    throw new ObjectDisposedException(GetType().ToString());
                }
                // Reads the buffer's length directly, so it needs a non-null buffer.
                return _data.Length;
            }
        }

        /// <inheritdoc/>
        public IFrameMetadata GetMetadata(Guid metadataId)
        {
            if (disposed)
            {
                throw new ObjectDisposedException(GetType().ToString());
            }
            IFrameMetadata retVal = null;
            // Returns null when there is no entry for the id, rather than throwing.
            if (_metaData.TryGetValue(metadataId, out retVal))
            {
                return retVal;
            }
            return null;
        }

        /// <summary>
        /// Add the metadata for the identified metadata Guid.
        /// </summary>
        public void SetMetadata(IFrameMetadata metadata)
        {
            if (disposed)
            {
                throw new ObjectDisposedException(GetType().ToString());
            }
            if (metadata == null)
            {
                throw new ArgumentNullException("metadata");
            }
            // Dictionary.Add throws ArgumentException if metadata with the same Id is already
            // attached.
            _metaData.Add(metadata.Id, metadata);
        }

        /// <summary>
        /// Retrieve all the metadata objects attached to this frame.
        /// </summary>
        public IFrameMetadata[] GetMetadataCollection()
        {
            if (disposed)
            {
                throw new ObjectDisposedException(GetType().ToString());
            }
            // A snapshot array; adding metadata later does not change it.
            return _metaData.Values.ToArray();
        }

        /// <summary>
        /// Returns TRUE if the FrameIndex is 0.
        /// </summary>
        public bool IsKeyframe
        {
            get
            {
                if (disposed)
                {
                    throw new ObjectDisposedException(GetType().ToString());
                }
                // Index 0 marks the first frame of its gop.
                return (_frameIndex == 0);
            }
        }

        /// <summary>
        /// Returns the frame sequence number.  The default is 0 and only meaningful if allocated by the frame populator.
        /// </summary>
        public ushort SequenceNumber
        {
            get
            {
                if (disposed)
                {
                    throw new ObjectDisposedException(GetType().ToString());
                }
                return _sequenceNumber;
            }
        }

        /// <summary>
        /// Returns the begin timestamp of the parent gop.
        /// </summary>
        public DateTime SyncTimestamp
        {
            get
            {
                if (disposed)
                {
                    throw new ObjectDisposedException(GetType().ToString());
                }
                if (_gop == null)
                {
                    throw new InvalidOperationException("Gop has not been set");
                }
                // Taken from the gop, not this frame; Timestamp holds the frame's own time.
                return _gop.BeginTimestamp;
            }
        }

        /// <summary>
        /// The frame's timestamp which may not be the same as the parent gop's timestamp.
        /// </summary>
        public DateTime Timestamp
        {
            get
            {
                if (disposed)
                {
                    throw new ObjectDisposedException(GetType().ToString());
                }
                return _timestamp;
            }
        }

        /// <summary>
        /// Set/Get the frame index of this frame relative to the parent gop.
        /// </summary>
        public int FrameIndex
        {
            get
            {
                if (disposed)
                {
                    throw new ObjectDisposedException(GetType().ToString());
                }
                return _frameIndex;
            }
            internal set
            {
                _frameIndex = value;
            }
        }

        /// <summary>
        /// Takes advantage of impplicitly defined derived class to determine if this is the null keyframe.
        /// </summary>
        public bool IsNullKeyframe
        {
            get
            {
                // Type test, so any subclass of NullKeyframe also counts.
                return (this is NullKeyframe);
            }
        }

        #endregion

        #region IDisposable Support

        /// <inheritdoc/>
        public void Dispose()
        {
            Dispose(true);
            // No finalizer runs after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc/>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Data and metadata are disposed only on the disposing path; the gop is not
                    // disposed, only dropped.
                    if (_data != null)
                    {
                        _data.Dispose();
                    }
                    foreach (IFrameMetadata metadata in _metaData.Values)
                    {
                        metadata.Dispose();
                    }
                    // Cleared after the loop, since changing the dictionary while enumerating it
                    // would throw.
                    _metaData.Clear();
                }
                _data = null;
                _gop = null;
                // After this, every member except IsNullKeyframe throws ObjectDisposedException.
                _metaData = null;
                
            }
            disposed = true;
        }

        #endregion
    }
}
