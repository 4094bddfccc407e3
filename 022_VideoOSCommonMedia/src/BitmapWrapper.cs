/*
 * Wraps either a ready System.Drawing.Bitmap or a media-processing Image and hands out a Bitmap on
 * demand, making it from the Image only on first access. A lock-guarded reference count lets
 * several users share one wrapper. Each IncrementReferenceCount is matched by a
 * DecrementReferenceCount, and the call that brings the count back to zero disposes the wrapper.
 * Disposal releases the Bitmap, and the Image only when the wrapper owns it.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using VideoOS.Platform.MediaProcessing;
using Image = VideoOS.Platform.MediaProcessing.Image;

namespace VideoOS.Common.Media
{
    /// <exclude />
    internal unsafe class BitmapWrapper : IBitmapWrapper
    {
        private System.Drawing.Bitmap _bitmap;
        private GCHandle _handle;
        private Image _image;
        private bool _ownsImageData;
        private object _refCountLock = new object();
        private bool _isDisposed;
        private int _refCount = 0;

        /// <summary>
        /// Returns null when the wrapper holds neither a Bitmap nor an Image, which includes after
        /// Dispose. Otherwise the copy made on first read is cached and returned on every later
        /// read.
        /// </summary>
        public System.Drawing.Bitmap InternalBitmap
        {
            get
            {
                if (_bitmap == null)
                {
                    if (_image != null)
                        _bitmap = _image.CreateBitmapAsCopy();
                }
                return _bitmap;
            }
        }

        internal BitmapWrapper(System.Drawing.Bitmap bitmap)
        {
            _bitmap = bitmap;
        }

        /// <summary>
        /// Takes ownership, so the Image is disposed along with the wrapper.
        /// </summary>
        internal BitmapWrapper(Image image) :
            this(image, true)
        {
        }

        internal BitmapWrapper(Image image, bool ownsImageData)
        {
            _image = image;
            _ownsImageData = ownsImageData;
            _bitmap = null;
        }

        public void IncrementReferenceCount()
        {
            lock (_refCountLock)
            {
                _refCount++;
            }
        }

        public void DecrementReferenceCount()
        {
            lock (_refCountLock)
            {
                _refCount--;
                // Only the exact step to zero disposes. A wrapper that is decremented without a
                // prior increment goes to -1 and is never disposed by this path.
                if (_refCount == 0)
                    Dispose();
            }
        }

        #region IDisposable members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // Dispose managed resources.
                    if (_bitmap != null)
                    {
                        _bitmap.Dispose();
                        _bitmap = null;
                    }
                    if (_ownsImageData)
                    {
                        if (_image != null)
                            _image.Dispose();
                    }
                    _image = null;
                }
                // Dispose unmanaged resources.
                if (_handle.IsAllocated)
                {
                    _handle.Free();
                }
            }
            _isDisposed = true;
        }

        ~BitmapWrapper()
        {
            // Only owning wrappers are traced here. With disposing false, only the handle is
            // freed.
            if(_ownsImageData)
                System.Diagnostics.Trace.WriteLine("A BitmapWrapper instance is being finalized");
            Dispose(false);
        }

        #endregion
    }
}
