using System;
using System.Collections.Generic;
using VideoOS.Platform.Util;
using VideoOS.Platform.Util.Pcm;

namespace VideoOS.Platform.Live
{
	/// <summary>
	/// Bitmap content
	/// </summary>
	public abstract class LiveSourceBitmapContent : LiveSourceContent
	{
		/// <summary>
		/// Format of bitmap
		/// </summary>
		public abstract BitmapFormat Format { get; }

		/// <summary>
		/// Color space of bitmap content
		/// </summary>
		public abstract BitmapColorSpace ColorSpace { get; }

		/// <summary>
		/// Get specified bitmap content
		/// </summary>
		/// <param name="plane">0 for rgb or black and white</param>
		/// <returns></returns>
		public abstract byte[] GetPlaneBytes(int plane);

		/// <summary>
		/// Get bitmap plane height (in pixels)
		/// </summary>
		/// <param name="plane"></param>
		/// <returns></returns>
		public abstract int GetPlaneHeight(int plane);

		/// <summary>
		/// Get bitmap plane width (in pixels)
		/// </summary>
		/// <param name="plane"></param>
		/// <returns></returns>
		public abstract int GetPlaneWidth(int plane);

		/// <summary>
		/// Pixel aspect ratio (1 for square pixels)
		/// </summary>
		public abstract double PixelAspectRatio { get; }

		/// <summary>
		/// Get bitmap plane stride (number of bytes between two lines)
		/// </summary>
		/// <param name="plane"></param>
		/// <returns></returns>
		public abstract int GetPlaneStride(int plane);

		/// <summary>
		/// Get pointer to the bitmap plane
		/// </summary>
		/// <param name="plane"></param>
		/// <returns></returns>
		public abstract IntPtr GetPlanePointer(int plane);

		/// <summary>
		/// object to be disposed (to free-up memory) after drawing 
		/// </summary>
		public IDisposable ObjectToDispose { get; set; }

		/// <summary>
		/// Dispose function
		/// </summary>
		public override void Dispose()
		{
			if (ObjectToDispose != null)
			{
				ObjectToDispose.Dispose();
				ObjectToDispose = null;
			}

			base.Dispose();
			// Also suppresses finalization after the base call, so ObjectToDispose is never
			// disposed from the finalizer.
			GC.SuppressFinalize(this);
		}
	}

	/// <summary>
	/// Content of Jpeg from encoded media stream
	/// </summary>
	public class LiveSourceContent : IDisposable
	{
		/// <summary>
		/// Begin time of previous to this content
		/// </summary>
		public DateTime BeginTime { get; set; }

		/// <summary>
		/// End time of Content (all between this contnt and pervious)
		/// </summary>
		public DateTime EndTime { get; set; }

		/// <summary>
		/// Content bytes of Jpeg video stream (from this content to next)
		/// </summary>
		public byte[] Content { get; set; }

		/// <summary>
		/// Specified properties of the content
		/// </summary>
		public Dictionary<string, string> Properties { get; set; }

		/// <summary>
		/// Default reported until a decoder sets another value.
		/// </summary>
		private string _hardwareDecodingStatus = "ipp";

		/// <summary>
		/// Acceleration flag (value would be defined if SoftwareAccelerationEnabled is set to true for current job)
		/// Possible values:
		///      vns - no acceleration 
		///      vmx - acceleration is using SSE extensions
		///      ipp - acceleration using IPP functions
		///      opL - acceleration using OpenCL (currently not in use)
		///      CUD - acceleration using CUDA
		/// </summary>
		public virtual string HardwareDecodingStatus
		{
			get { return _hardwareDecodingStatus; }
			set { _hardwareDecodingStatus = value; }
		}

		private int _width;
		private int _height;

		/// <summary>
		/// Width of Jpeg video (in pixels)
		/// </summary>
		public int Width
		{
			get
			{
				// Zero means not computed yet. If JpegUtil yields 0, the lookup runs again on
				// every read.
				if (_width == 0) //calculate only once
				{
					// Fills both fields at once, so a later Height read normally needs no second
					// parse.
					JpegUtil.FindWidthHeight(Content, out _width, out _height);
				}
				return _width;
			}
		}

		/// <summary>
		/// Height of Jpeg video (in pixels)
		/// </summary>
		public int Height
		{
			get
			{
				if (_height == 0) //calculate only once
				{
					JpegUtil.FindWidthHeight(Content, out _width, out _height);
				}
				return _height;
			}
		}

		/// <summary>
		/// indicator of cropping of the image
		/// </summary>
		public bool CroppingDefined { get; set; }
		
		/// <summary>
		/// cropping of the image in X coordinate
		/// </summary>
		public double CropX { get; set; }

		/// <summary>
		/// cropping of the image in Y coordinate
		/// </summary>
		public double CropY { get; set; }

		/// <summary>
		/// cropping of the image in width
		/// </summary>
		public double CropWidth { get; set; }

		/// <summary>
		/// cropping of the image in height
		/// </summary>
		public double CropHeight { get; set; }

		/// <summary>
		/// Custom data. When set, is copied from the source live content (if present).
		/// </summary>
		public object CustomData { get; set; }

		/// <summary>
		/// Kept for compatibility; does nothing
		/// </summary>
		/// <param name="disposing"></param>
		[Obsolete]
		public void Dispose(bool disposing)
		{
		}

		/// <summary>
		/// Live source
		/// </summary>
		internal LiveSource Source { get; set; }

		/// <summary>
		/// Process finish
		/// </summary>
		public virtual void Dispose()
		{
			if (Source != null)
			{
				// Decrements the owner's frame count once, then drops the reference so a later
				// Dispose or the finalizer does not decrement it again.
				Source.FinishedProcessingFrame();
				Source = null;
			}
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Destructor
		/// </summary>
		~LiveSourceContent()
		{
			// The finalizer also releases the frame count, so a consumer that forgets Dispose
			// stalls the queue only until garbage collection.
			Dispose();
		}
	}

	/// <summary>
	/// PCM content
	/// </summary>
	public class LiveSourcePcmContent : IDisposable
	{
		/// <summary>
		/// Begin time of previous to this content
		/// </summary>
		public DateTime BeginTime { get; set; }
		
		/// <summary>
		/// End time of Content (all between this contnt and pervious)
		/// </summary>
		public DateTime EndTime { get; set; }

		/// <summary>
		/// PCM content bytes
		/// </summary>
		public virtual byte[] Content { get; set; }

		/// <summary>
		/// object to be disposed (to free-up memory) after drawing 
		/// </summary>
		internal IDisposable ObjectToDispose { get; set; }

		/// <summary>
		/// Pcm source of sound
		/// </summary>
		internal PcmLiveSource PcmLiveSource { get; set; }

		/// <summary>
		/// Dispose audio source
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose(bool disposing)
		{
			// The finalizer path does nothing, so a PCM frame that is not disposed never releases
			// its slot in the frame queue.
			if (disposing)
			{
				if (ObjectToDispose != null)
				{
					ObjectToDispose.Dispose();
					ObjectToDispose = null;
				}
				if (PcmLiveSource != null)
				{
					PcmLiveSource.FinishedProcessingFrame();
					PcmLiveSource = null;
				}

			}
		}

		/// <summary>
		/// Dispose
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Destructor
		/// </summary>
		~LiveSourcePcmContent()
		{
			Dispose(false);
		}

		/// <summary>
		/// Correct Time stamps
		/// </summary>
		internal void CorrectTimeStamps()
		{
			// Needs the source settings and a real begin time. Raw sources leave BeginTime at
			// MinValue.
			if (PcmLiveSource == null || DateTime.MinValue == BeginTime)
				return; //raw live source doesn't collect beginning timestamps
			// BitsPerSample >> 3 gives bytes per sample, e.g. 16 bits gives 2, and the end time is
			// the begin time plus the buffer's play length.
			EndTime = BeginTime.AddMilliseconds(PcmHelper.BytesCountToMilliseconds(Content.Length,
					(int)PcmLiveSource.PcmSourceSettings.SamplingRate, (int)PcmLiveSource.PcmSourceSettings.Channels, (int)PcmLiveSource.PcmSourceSettings.BitsPerSample >> 3));
		}
	}

	/// <summary>
	/// Content of RAW from encoded media stream
	/// </summary>
	public class LiveSourceRawContent : IDisposable
	{
		/// <summary>
		/// Content bytes of RAW video stream (from this content to next)
		/// </summary>
		public virtual byte[] Content { get; set; }

		/// <summary>
		/// Privacy mask xml
		/// </summary>
		public virtual string PrivacyMask { get; set; }

		/// <summary>
		/// object to be disposed (to free-up memory) after drawing 
		/// </summary>
		public System.IDisposable ObjectToDispose { get; set; }

		/// <summary>
		/// source of content
		/// </summary>
		internal RawLiveSource RawLiveSource { get; set; }

		/// <summary>
		/// Set disposing according to parameter disposing
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose(bool disposing)
		{
			// As with PCM content, only an explicit Dispose releases the frame slot.
			if (disposing)
			{
				if (ObjectToDispose != null)
				{
					ObjectToDispose.Dispose();
					ObjectToDispose = null;
				}
				if (RawLiveSource != null)
				{
					RawLiveSource.FinishedProcessingFrame();
					RawLiveSource = null;
				}
			}
		}

		/// <summary>
		/// public disposing
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Destructor
		/// </summary>
		~LiveSourceRawContent()
		{
			Dispose(false);
		}
	}
}
