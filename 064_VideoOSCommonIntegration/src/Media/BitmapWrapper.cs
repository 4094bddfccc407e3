/*
 * Wraps either a System.Drawing Bitmap or a MediaProcessing Image and releases them through manual
 * reference counting. Each holder calls IncrementReferenceCount and later DecrementReferenceCount;
 * the decrement that brings the count to zero disposes the wrapper, which disposes the bitmap and,
 * only when ownsImageData is true, the image. For image-backed wrappers a Bitmap is built lazily
 * on the first read of InternalBitmap, while GetRGBImageCopy hands out independent RGB clones. The
 * finalizer path skips managed objects and only frees the pinned handle.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using VideoOS.Platform.MediaProcessing;
using Image = VideoOS.Platform.MediaProcessing.Image;

namespace VideoOS.Common.Integration.Media
{
	/// <summary>
	/// Wrapper class that contains a Bitmap, which can be used by 
	/// code outside of VideoOS.Common.Integration because 
	/// <see cref="Bitmap"/> cannot be used accross AppDomain's.
	/// 
	/// The user must dispose instances of this class created using the 
	/// constructor method <see cref="BitmapWrapper(Image, bool)"/> with
	/// ownsImageData = true otherwise he will cause memory leaks.
	/// 
	/// <para>
	/// Multi-threading: This class supports multithreaded access. Methods that change
	/// the reference count will be synchronized.
	/// </para>
	/// </summary>
	public class BitmapWrapper
	{
		/// <summary>
		/// The embedded bitmap. Can be playback controller bitmap or bitmap created from underlying Image.
		/// </summary>
		private Bitmap _bitmap;

		/// <summary>
		/// Pinned handle for when we create a new Bitmap created from an Image's data.
		/// </summary>
		private GCHandle _handle;

		/// <summary>
		/// The embedded MedaiProcessing Image - never Video SDK Image.
		/// </summary>
		private Image _image;

		/// <summary>
		/// Determines whether dispose() is to dispose the Image or just the Bitmap if we created a reference
		/// to the Image's embedded data.
		/// </summary>
		private bool _ownsImageData;

		/// <summary>
		/// Determines whether we have been disposed.
		/// </summary>
		private bool _isDisposed;

		/// <summary>
		/// The current reference count of this instance object. Instances are created with refCount = 0
		/// and must be increased for each place that refers to this object.
		/// </summary>
		private int _refCount;

		/// <summary>
		/// Gets the bitmap contained within this wrapper that is bitmap width stride agnostic 
		/// - e.g. can be used on any machine backed by the embedded <see cref="Image"/>.
		/// </summary>
		/// <value>The internal bitmap.</value>
		public Bitmap InternalBitmap
		{
			// The first read copies the image into a new Bitmap and caches it, so later reads
			// return the same instance, which is disposed with the wrapper; after Dispose both
			// fields are null and this returns null.
			get
			{
				//We cannot construct a copy unless we have an Image
				if (_bitmap == null && _image != null)
				{
					_bitmap = _image.CreateBitmapAsCopy();
				}
				return _bitmap;
			}
		}

		/// <summary>
		/// Used to get a new MediaProcessing.Image that is RGB ready for having BitmapSources backed by from within WPF applications.
		/// Returns null if the internal image is null.
		/// </summary>
		public Image GetRGBImageCopy()
		{
			// Also null after Dispose, because Dispose clears _image.
			if (_image == null)
				return null;

			// The clone is converted instead of the wrapped image, leaving _image in its original
			// format; the caller owns the returned copy and must dispose it.
			Image cloned = _image.Clone() as Image;           
			cloned.ConvertToRGB(true); //We only access RGB from the Image-API - do not use the Bitmap API.
			return cloned;
		}

		/// <summary>
		/// A lockable object used to increment and decrement the ref count.
		/// </summary>
		private object _refCountLock=new object();

		/// <summary>
		/// Initializes a new instance of the <see cref="BitmapWrapper"/> class.
		/// Convinience constructor.
		/// </summary>
		/// <param name="bitmap">The bitmap.</param>
		public BitmapWrapper(Bitmap bitmap)
		{
			// With this constructor _image is null and _ownsImageData is false, yet Dispose still
			// disposes the bitmap because bitmap disposal does not depend on that flag.
			_bitmap = bitmap;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BitmapWrapper"/> class. The object will call <see cref="IDisposable.Dispose()"/> on the image
		/// in its <see cref="IDisposable.Dispose()"/> method.
		/// </summary>
		/// <param name="image">The image.</param>
		public BitmapWrapper(Image image):this (image,true)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BitmapWrapper"/> class.
		/// </summary>
		/// <param name="image">The image for which this object is representing a bitmap. Cannot be NULL.</param>
		/// <param name="ownsImageData">if true, the wrapper calls dispose() on image when its
		/// own <see cref="IDisposable.Dispose()"/> method is called. This is set to false if the
		/// image data is accessible via some other mechanism that will handle disposal.</param>
		public BitmapWrapper(Image image, bool ownsImageData)
		{
			// No bitmap yet; InternalBitmap creates it on demand from this image.
			this._image = image;
			this._ownsImageData = ownsImageData;
			this._bitmap = null;
		}

		/// <summary>
		/// Increments the reference count.
		/// </summary>
		public void IncrementReferenceCount()
		{
			lock (_refCountLock)
			{
				 // The count starts at 0, so each holder must increment before it can later
				 // decrement.
				 _refCount++;
			}
		}

		/// <summary>
		/// Decrements the reference count.
		/// </summary>
		public void DecrementReferenceCount()
		{
			lock(_refCountLock)
			{
				// Example: two holders raise the count to 2; the first decrement leaves 1, the
				// second reaches 0 and disposes. A decrement without a matching increment gives -1
				// and does not dispose. Disposal runs inside the lock, so concurrent count changes
				// wait for it.
				_refCount--;

				//If the reference count reaches 0, then we can dispose.
				if (_refCount == 0)
				{
					Dispose();
				}
			}
		}

		/// <summary>
		/// Determines if this instances reference count has not reached 0.
		/// </summary>
		public bool HasReferenceCount()
		{
			lock(_refCountLock)
			{
				// Also true for a negative count, since only exactly zero returns false.
				return _refCount != 0;
			}
		}

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			// Managed cleanup is done, so the finalizer is suppressed.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
		private void Dispose(bool disposing)
		{
			if (!_isDisposed)
			{
				// Managed objects are touched only on the explicit path; from the finalizer they
				// may already have been finalized.
				if (disposing)
				{
					//Dispose while we still have that capability - we may be disposed from the finalize as well.
					//as of currently we hold the raw frame data in our own buffer - we don't use the -ImageBuffer property.
					if (_bitmap != null)
					{
						_bitmap.Dispose();
						_bitmap = null;
					}

					if (_image != null)
					{
						// Without ownership the image is only dereferenced and left for its other
						// owner to dispose.
						if (_ownsImageData)
						{
							_image.Dispose();
						}
						_image = null;
					}
				}

				//Release the handle pointing to the embedded bitmap if we created it from an image.
				if(_handle.IsAllocated)
				{
					// Runs on both the Dispose and finalizer paths, since the garbage collector
					// never releases a pinned GCHandle.
					_handle.Free();
				}
			}
			// Set outside the check, so repeated calls do nothing further.
			_isDisposed = true;
		}

		/// <summary>
		/// Finalizer that will call Dispose.
		/// </summary>
		~BitmapWrapper()
		{
			// Reaching the finalizer means Dispose was never called; the trace is written only for
			// owned images, the case the class requires callers to dispose.
			if (_ownsImageData)
			{
				Trace.WriteLine("A BitmapWrapper instance is being finalized");
			}
            Dispose(false);
		}
	}
}
