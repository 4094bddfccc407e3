using System;
using System.Runtime.InteropServices;

namespace VideoOS.Common.Media
{
    /// <summary>
    /// This class provide a method of converting from a System.Drawing.Bitmap to an RGBImage without copying any of the
    /// memory. This means that you must keep this object around as long as you must visualize the bitmap.
    /// Please remember to call Dispose() when you are done with the object.
    /// </summary>
    public class BitmapWrapper
    {
        private System.Drawing.Bitmap _bitmap;
        private GCHandle _handle;
        private IRGBImage _image;
        private bool _isDisposed;

        /// <summary>
        /// Gets a copy of the underlying bitmap.
        /// </summary>
        public System.Drawing.Bitmap Bitmap
        {
            // Each call returns a new independent copy that the caller must dispose. Later changes
            // to the wrapped pixels do not affect it.
            get { return new System.Drawing.Bitmap(_bitmap); }
        }

        /// <summary>
        /// Returns the direct bitmap, which may be changed, but must not be disposed.
        /// </summary>
        /// <value>The internal bitmap.</value>
        public System.Drawing.Bitmap InternalBitmap
        {
            get { return _bitmap; }
        }

        /// <summary>
        /// Class for wrapping IRGBImage interface around a System.Drawing.Bitmap for direct access
        /// without copying memory.
        /// </summary>
        /// <param name="rgbImage">Ready made RGB image.</param>
        public BitmapWrapper(IRGBImage rgbImage)
        {
            _image = rgbImage;

            // Three bytes per pixel with no row padding, so a width of 640 gives 1920 bytes per
            // row.
            int stride = rgbImage.Width*3;

            if (rgbImage.PixelBuffer is IUnmanagedByteData)
            {
                IUnmanagedByteData iumbd = rgbImage.PixelBuffer as IUnmanagedByteData;
                // The bitmap points straight into the image's buffer, so the image is held and
                // must outlive the bitmap.
                _bitmap = new System.Drawing.Bitmap(rgbImage.Width, rgbImage.Height, stride,
                                                    System.Drawing.Imaging.PixelFormat.Format24bppRgb, iumbd.Data.DataPtr);
            }
            else
            {
                IManagedByteData imbd = rgbImage.PixelBuffer as IManagedByteData;
                // The array is pinned so the GC cannot move it while the bitmap holds its address.
                _handle = GCHandle.Alloc(imbd.Data, GCHandleType.Pinned);
                IntPtr pnt = _handle.AddrOfPinnedObject();
                _bitmap = new System.Drawing.Bitmap(rgbImage.Width, rgbImage.Height, stride,
                                                    System.Drawing.Imaging.PixelFormat.Format24bppRgb, pnt);
            }
        }

        /// <summary>
        /// Cleans up the internal bitmap and the wrapped IRGBImage
        /// </summary>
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
                    // The bitmap is disposed before the image whose memory it reads.
                    _bitmap.Dispose();
                    _bitmap = null;
                    _image.Dispose();
                    _image = null;
                }
                // The pin is released on both paths, including from the finalizer, where managed
                // objects are not touched.
                if (_handle.IsAllocated)
                    _handle.Free();
            }
            // Later calls do nothing.
            _isDisposed = true;
        }

        ///<summary>
        /// Last chance clean up for underlying bitmap and the wrapped IRGBImage
        ///</summary>
        ~BitmapWrapper()
        {
            Dispose(false);
        }
    }
}
