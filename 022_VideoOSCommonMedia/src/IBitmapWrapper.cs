using System;
using System.Drawing;

namespace VideoOS.Common.Media
{
    /// <summary>
    /// Wrapper of a System.Drawing.Bitmap object that can be disposed when it is not used
    /// anymore
    /// </summary>
    public interface IBitmapWrapper : IDisposable
    {
        /// <summary>
        /// Get internal bitmap. This bitmap must be cloned if the original can be disposed.
        /// </summary>
        Bitmap InternalBitmap { get; }

        /// <summary>
        /// A master copy of a bitmap can be made "shareable" by incrementing
        /// the reference count. The internal bitmap will not be disposed until all references
        /// have been decremented.
        /// </summary>
        void IncrementReferenceCount();

        /// <summary>
        /// A torn copy of the bitmap can be discarded by decrementing the reference count.
        /// </summary>
        void DecrementReferenceCount();
    }
}
