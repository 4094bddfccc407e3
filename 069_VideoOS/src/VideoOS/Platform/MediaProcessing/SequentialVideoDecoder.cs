/*
 * Decodes generic byte data frames one at a time through CmMediaEngine, using the implementation
 * and low-delay settings in its VideoDecoderParameters. Each result goes to the IImageConsumer set
 * through Consumer. Decode and EndStream both go through DeliverImage, which turns a decoded image
 * into OnImage and anything else into OnError. A null m_pParameters marks the object as disposed,
 * while Reset and GetNative depend on the native decoder pointer instead.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using NmMediaProcessing;

namespace VideoOS.Platform.MediaProcessing
{
	public class SequentialVideoDecoder : IDisposable
	{
		protected unsafe CmSequentialVideoDecoder* m_pDecoder;

		protected VideoDecoderParameters m_pParameters;

		protected IImageConsumer m_pConsumer;

		public VideoDecoderParameters Parameters => m_pParameters;

		/// <summary>
		/// Decodes through the stand-in engine (stubs/NmMediaProcessing); the native decoder is
		/// not created.
		/// </summary>
		public SequentialVideoDecoder()
		{
			m_pParameters = new VideoDecoderParameters();
		}

		/// <summary>
		/// Decodes the next frame of the stream. Each image decoded goes to the consumer; a frame
		/// that gives none is reported to it as an error.
		/// </summary>
		public unsafe bool Decode(GenericByteData data)
		{
			// Both dispose paths clear the parameters, so this check is what makes calls after
			// Dispose throw.
			if (m_pParameters == null)
			{
				throw new ObjectDisposedException("VideoOS.Platform.MediaProcessing.SequentialVideoDecoder");
			}
			Primitives.ReadOnlySharedBuffer body = data.BodyData;
			bool decoded = CmMediaEngine.Decode(body.Data, body.Length, (int)m_pParameters.Implementation, m_pParameters.LowDelay, out CmImage* image);
			// Keeps data reachable until the engine has finished reading through the raw body
			// pointer.
			GC.KeepAlive(data);
			DeliverImage(decoded, image);
			return decoded;
		}

		/// <summary>
		/// Hands the consumer the images that the decoder still holds.
		/// </summary>
		public unsafe void EndStream()
		{
			if (m_pParameters == null)
			{
				throw new ObjectDisposedException("VideoOS.Platform.MediaProcessing.SequentialVideoDecoder");
			}
			// Each flushed frame is passed on as decoded; a null image still reaches the consumer
			// as OnError.
			while (CmMediaEngine.Flush(out CmImage* image))
			{
				DeliverImage(true, image);
			}
		}

		private unsafe void DeliverImage(bool decoded, CmImage* image)
		{
			// With no consumer set, the null-conditional call skips its argument, so no Image
			// wrapper is made and errors are dropped.
			if (decoded && image != null)
			{
				m_pConsumer?.OnImage(new Image(image));
			}
			else
			{
				m_pConsumer?.OnError();
			}
		}

		public IImageConsumer Consumer
		{
			get
			{
				return m_pConsumer;
			}
			set
			{
				m_pConsumer = value;
			}
		}

		private void DisposeManaged()
		{
			if (m_pParameters != null)
			{
				m_pParameters.Dispose();
			}
			m_pParameters = null;
			DisposeNative();
		}

		private unsafe void DisposeNative()
		{
			if (m_pDecoder != null)
			{
				Module1.DeleteSequentialDecoder(m_pDecoder, 1u);
			}
			m_pDecoder = null;
			// Clearing the consumer and the parameters here means the disposing: false path also
			// leaves the state that Decode and EndStream treat as disposed.
			m_pConsumer = null;
			m_pParameters = null;
		}

		public unsafe void Reset()
		{
			// Goes through GetNative, so this throws ObjectDisposedException whenever no native
			// decoder pointer is held.
			Module1.ReleaseSequentialDecoder(GetNative());
			GC.KeepAlive(this);
		}

		public unsafe CmSequentialVideoDecoder* GetNative()
		{
			if (m_pDecoder == null)
			{
				throw new ObjectDisposedException("VideoOS.Platform.MediaProcessing.SequentialVideoDecoder");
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
