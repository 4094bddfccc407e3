using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using NmMediaProcessing;

namespace VideoOS.Platform.MediaProcessing
{
	public partial class RandomAccessVideoDecoder : IDisposable
	{
		private unsafe CmRandomAccessVideoDecoder* m_pDecoder;

		private VideoDecoderParameters m_pParameters;

		private IVideoDataAccess m_pAccess;

		private unsafe NativeProxies.CmUnmanagedVideoDataAccessProxy* m_pUnmanagedProxy;

		private CmManagedVideoDataAccessProxy m_pManagedProxy;

		public VideoDecoderParameters Parameters => m_pParameters;

		public IVideoDataAccess VideoDataAccess
		{
			get
			{
				return m_pAccess;
			}
			set
			{
				m_pAccess = value;
			}
		}

		/// <summary>
		/// Decodes through the stand-in engine (stubs/NmMediaProcessing); the native decoder is
		/// not created.
		/// </summary>
		public RandomAccessVideoDecoder()
		{
			m_pParameters = new VideoDecoderParameters();
		}

		/// <summary>
		/// The image of the frame that the data access finds for the time; null where it finds
		/// none or the frame gives no image.
		/// </summary>
		public unsafe Image GetImage(DateTime timeStamp, IVideoDataAccess.matchCriterion matchCriterion)
		{
			if (m_pParameters == null)
			{
				throw new ObjectDisposedException("VideoOS.Platform.MediaProcessing.RandomAccessVideoDecoder");
			}
			GenericByteData data = null;
			if (m_pAccess == null || !m_pAccess.GetVideoData(timeStamp, matchCriterion, false, ref data) || data == null)
			{
				return null;
			}
			using (data)
			{
				Primitives.ReadOnlySharedBuffer body = data.BodyData;
				if (!CmMediaEngine.Decode(body.Data, body.Length, (int)m_pParameters.Implementation, m_pParameters.LowDelay, out CmImage* image) || image == null)
				{
					return null;
				}
				return new Image(image);
			}
		}

		/// <summary>
		/// Forgets the frames decoded so far; the next image is decoded from its key frame.
		/// </summary>
		public void Reset()
		{
			if (m_pParameters == null)
			{
				throw new ObjectDisposedException("VideoOS.Platform.MediaProcessing.RandomAccessVideoDecoder");
			}
		}

		/// <summary>
		/// The parameters and the managed proxy go first, then the native decoder.
		/// </summary>
		private void DisposeManaged()
		{
			if (m_pParameters != null)
			{
				m_pParameters.Dispose();
			}
			m_pParameters = null;
			(m_pManagedProxy as IDisposable)?.Dispose();
			m_pManagedProxy = null;
			DisposeNative();
		}

		public unsafe CmRandomAccessVideoDecoder* GetNative()
		{
			if (m_pDecoder == null)
			{
				throw new ObjectDisposedException("VideoOS.Platform.MediaProcessing.RandomAccessVideoDecoder");
			}
			return m_pDecoder;
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				DisposeManaged();
			}
			else
			{
				DisposeNative();
			}
		}

		public void Dispose()
		{
			Dispose(disposing: true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}
