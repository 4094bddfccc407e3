using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;

using VideoOS.IO.Drivers.Interop;

namespace VideoOS.IO.Drivers
{
	// Wrapper needed to open and close media stream properly
	[InteropAttachmentDecoder]
	public class InteropAttachmentDecoder : IDriverAttachmentDecoder, IDisposable
	{
		private const string dllFilename = "AttachProc.dll";
		private const int mediaType = 0;
		private const int deviceIndex = 0;
		private const int streamIndex = 0;

		/// <summary>
		/// Shared by all instances so each decoder gets a distinct proxy instance id; incremented
		/// atomically because decoders may be initialized on different threads.
		/// </summary>
		private static int GlobalInstanceNumber;

		private bool IsMediaStreamOpen => interopStream != null;

		// Attachment driver
		private InteropDevice interopDevice;

		// Attachment stream
		private InteropDeviceMediaStream interopStream;

		// GDI shared buffer objects
		private TransferBuffer transferBuffer;

		// Attachment OS file path
		private Uri uri;

		// Named event handed to the driver process when the media stream is opened
		private EventWaitHandle dataAvailableEvent;
		private readonly string dataAvailableEventName;

		public InteropAttachmentDecoder()
		{
			// A new GUID per instance keeps the named event unique across decoders that share the
			// machine-wide kernel namespace.
			dataAvailableEventName = $"InteropAttachmentDecoder_{Guid.NewGuid()}";
			dataAvailableEvent = new EventWaitHandle(false, EventResetMode.ManualReset, dataAvailableEventName);
		}

		#region IDriverAttachmentDecoder implementation...

		public void Initialize(Uri attachmentUri, string driversDirectory)
		{
			if (attachmentUri == null)
				throw new ArgumentNullException(nameof(attachmentUri));

			var libFilename = Path.Combine(driversDirectory, dllFilename);
			if (!File.Exists(libFilename))
			{
				throw new FileNotFoundException("Attachment processer library not found.");
			}

			uri = attachmentUri;

			// First decoder gets 1, so ids run "AttachProcProxy1", "AttachProcProxy2" and so on;
			// the counter is never reset.
			int number = Interlocked.Increment(ref GlobalInstanceNumber);
			var proxyInstanceId = string.Format(CultureInfo.InvariantCulture, "AttachProcProxy{0}", number);

			// The attachment's local file path is passed to the driver process in place of a
			// device address.
			interopDevice = new InteropDevice(libFilename, attachmentUri.LocalPath, String.Empty, String.Empty, proxyInstanceId, String.Empty);
		}

		public bool Open()
		{
			// It doesn't make sense to create a new stream *when we might already* have a stream.
			if (IsMediaStreamOpen)
				throw new InvalidOperationException("Stream is already open.");

			// Initialize GDI shared buffer
			EnsureTransferBufferAllocated(1);

			var transferBufferInfo = new TransferBufferInfo(
				transferBuffer.FileName,
				transferBuffer.PointerOffset,
				transferBuffer.Capacity,
				transferBuffer.LocalAddress);

			// The driver process signals this named event when data is ready, so the name must
			// match the one created in the constructor.
			interopStream = interopDevice.OpenMediaStream(mediaType, deviceIndex, streamIndex, dataAvailableEventName, transferBufferInfo);

			return IsMediaStreamOpen;
		}

		public bool Close()
		{
			if (IsMediaStreamOpen)
			{
				TraceMessage("CloseMediaStream");
				interopStream.Dispose();
				interopStream = null;
			}

			// Free GDI shared buffer
			FreeTransferBuffer();

			return IsMediaStreamOpen;
		}

		public Platform.Primitives.ReadOnlySharedBuffer GetNextFrame()
		{
			TraceMessage("GetMediaDataBlock");

			// One retry: the first pass may grow the buffer, the second either succeeds or falls
			// through and returns null.
			int retryLimit = 1;
			Platform.Primitives.ReadOnlySharedBuffer result = null;

			do
			{
				try
				{
					result = interopStream.GetMediaDataBlock();
					return result;
				}
				catch (BufferTooSmallException ex)
				{
					// the required size is only known after the driver reports BufferTooSmallException,
					// so grow the transfer buffer and try once more
					EnsureTransferBufferAllocated(ex.BufferSizeNeeded);
				}

				// update driver process about the new transfer buffer
				var transferBufferInfo = new TransferBufferInfo(
					transferBuffer.FileName,
					transferBuffer.PointerOffset,
					transferBuffer.Capacity,
					transferBuffer.LocalAddress);

				// After a BufferTooSmallException the driver still refers to the old buffer until
				// told of the new one, so this must follow the reallocation.
				interopStream.UpdateMediaStreamBuffer(transferBufferInfo);
				retryLimit--;
			}
			while (retryLimit >= 0);

			return result;
		}

		#endregion

		#region GDI shared buffer methods...

		/// <summary>
		/// Reuses the current buffer when it is large enough and only reallocates on growth, so
		/// capacity never shrinks while the stream stays open.
		/// </summary>
		private void EnsureTransferBufferAllocated(long size)
		{
			// check if we need to destroy the current transfer buffer
			if (transferBuffer != null)
			{
				if (size > transferBuffer.Capacity)
				{
					FreeTransferBuffer();
				}
			}

			// check if we should create a new transfer buffer
			if (transferBuffer == null)
			{
				transferBuffer = InteropTransferBufferManager.Instance.Allocate(size);
			}
		}

		private void FreeTransferBuffer()
		{
			if (transferBuffer != null)
			{
				InteropTransferBufferManager.Instance.Free(transferBuffer);
				transferBuffer = null;
			}
		}

		private void TraceMessage(string format, params object[] args)
		{
			string message = string.Format(CultureInfo.InvariantCulture, format, args);
			// Reads uri, so tracing before Initialize has run would throw.
			message = string.Format(CultureInfo.InvariantCulture, "{0:HH:mm:ss.fff} ({1}) {2}", DateTime.Now, uri.LocalPath, message);
			Trace.WriteLine(message);
		}

		#endregion

		#region IDisposable implementation...

		public void Dispose()
		{
			// Dispose of unmanaged resources.
			Dispose(true);
			// Suppress finalization.
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Close runs first so the stream is disposed before the device that opened it.
				Close();
				if (interopDevice != null)
				{
					interopDevice.Dispose();
					interopDevice = null;
				}

				dataAvailableEvent.Dispose();
				dataAvailableEvent = null;
			}
		}

		#endregion
	}
}
