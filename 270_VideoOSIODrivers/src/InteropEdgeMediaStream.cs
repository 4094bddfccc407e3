using System;
using System.Threading;
using System.Runtime.InteropServices;
using System.Globalization;

using VideoOS.IO.Drivers.Interop;
using VideoOS.Platform.Primitives;

namespace VideoOS.IO.Drivers
{
	using VideoOS.Common.Integration.Drivers;

	/// <summary>
	/// EdgeMediaStream implementation for the InteropDeviceDriver.
	/// </summary>
	public sealed class InteropEdgeMediaStream : IEdgeMediaStream
	{
		private readonly InteropDevice interopDevice;
		private InteropDeviceMediaStream interopStream;
		private TransferBuffer transferBuffer;
		private int openedMediaType;

		private readonly InteropMediaDeviceDriverBase interopParent;
		private readonly EventWaitHandle dataAvailableEvent;
		private readonly string dataAvailableEventName;
		private volatile bool isStopping;
		private readonly object connectionSync = new object();
		private readonly ManualResetEventSlim signalFeedEvent = new ManualResetEventSlim(false);
		private const int DefaultWaitTimeout = 20000;
		private bool isRetrieveOpen;
		private readonly int deviceIndex;
		private readonly int streamIndex;

		private bool IsMediaStreamOpen => interopStream != null;


		public InteropEdgeMediaStream(InteropMediaDeviceDriverBase parent, InteropDevice interopDevice, int deviceIndex, int streamIndex)
		{
			interopParent = parent;
			this.interopDevice = interopDevice;
			this.deviceIndex = deviceIndex;
			this.streamIndex = streamIndex;

			// The name includes device index, stream index and parent device id so that streams on
			// different devices never share an event.
			dataAvailableEventName = string.Format(CultureInfo.InvariantCulture, "EdgeStreamData_{0}_{1}_{2}", deviceIndex, streamIndex, ((DeviceBase)interopParent).Id);
			dataAvailableEvent = new EventWaitHandle(false, EventResetMode.ManualReset, dataAvailableEventName);
		}

		public void ReleaseFrameThread()
		{
			// Lock to prevent closing the stream in the middle of setting the event
			lock (connectionSync)
			{
				// Set under the lock so CloseStream cannot interleave; GetNextFrame checks this
				// flag and returns null instead of waiting.
				isStopping = true;
				signalFeedEvent.Set();
			}
		}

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

		#region IEdgeMediaStream implementation...

		/// <summary>
		/// OpenStream overload for readingFromEdge
		/// </summary>
		/// <param name="mediaType"></param>
		/// <returns>true if stream was opened, else false</returns>
		public bool OpenStream(int mediaType)
		{
			// We need to control exactly when the stream is created, since it only make sense to
			// create a new stream *when we don't have a stream*.
			if (IsMediaStreamOpen)
				throw new InvalidOperationException("A media-stream is already open");

			// Lock due to closing the stream in a middle of creating it
			lock (connectionSync)
			{
				// Initialize GDI shared buffer
				EnsureTransferBufferAllocated(1);

				// Both events are reset so a signal left over from an earlier stream cannot wake
				// the first wait on the new one.
				signalFeedEvent.Reset();
				dataAvailableEvent.Reset();
				isStopping = false;

				openedMediaType = mediaType;

				// Create new InteropDeviceMediaStream from the InteropDevice. The stream will be the
				// interface towards the interop proxy and from there on to the device driver
				try
				{
					var transferBufferInfo = new TransferBufferInfo(
						transferBuffer.FileName,
						transferBuffer.PointerOffset,
						transferBuffer.Capacity,
						transferBuffer.LocalAddress);

					interopStream = interopDevice.OpenMediaStream(openedMediaType, deviceIndex, streamIndex, dataAvailableEventName, transferBufferInfo);
				}
				catch (DriverProxyServerUnavailableException e)
				{
					// When the proxy server is unavailable the failure is reported, and
					// interopStream stays null so the method returns false.
					var eventArgs = ProxyConvert.ToDriverProxyEventArgs(e);
					DriverProxyEventAggregator.Instance.OnDriverProxyUnavailable(this, eventArgs);
				}
			}
			return IsMediaStreamOpen;
		}

		public void CloseStream()
		{
			// We need to control exactly when the stream is closed, since it only make sense to
			// close the stream when we have one.
			if (!IsMediaStreamOpen)
				throw new InvalidOperationException("No media-stream is open");

			// Lock so that new instance cannot be created while closing one
			lock (connectionSync)
			{
				try
				{
					// The field is cleared before Dispose so the stream counts as closed even if
					// Dispose throws.
					var stream = interopStream;
					interopStream = null;

					// Close media stream as we can dont need to *"listen or wait" anylonger.
					stream.Dispose();
				}
				catch (DriverProxyServerUnavailableException e)
				{
					var eventArgs = ProxyConvert.ToDriverProxyEventArgs(e);
					DriverProxyEventAggregator.Instance.OnDriverProxyUnavailable(this, eventArgs);
				}

				// A closed stream ends any retrieve session, so RetrieveStatus and GetNextFrame
				// then throw until Retrieve is called again.
				isRetrieveOpen = false;

				// Free GDI shared buffer
				FreeTransferBuffer();
			}
		}

		public bool Retrieve(DateTime utcStartTime, DateTime utcEndTime)
		{
			if (!IsMediaStreamOpen)
				throw new InvalidOperationException("Media stream is not opened.");

			try
			{
				// Open a "retrieve" session for the requested time interval.
				isRetrieveOpen = interopStream.Retrieve(utcStartTime, utcEndTime);
			}
			catch (DriverProxyServerUnavailableException e)
			{
				var eventArgs = ProxyConvert.ToDriverProxyEventArgs(e);
				DriverProxyEventAggregator.Instance.OnDriverProxyUnavailable(this, eventArgs);
				isRetrieveOpen = false;
			}
			return isRetrieveOpen;
		}

		public RetrieveStatus RetrieveStatus()
		{
			if (!isRetrieveOpen)
				throw new InvalidOperationException("No retrieve session is initialized.");

			try
			{
				return (RetrieveStatus)interopStream.RetrieveStatus();
			}
			catch (DriverProxyServerUnavailableException e)
			{
				var eventArgs = ProxyConvert.ToDriverProxyEventArgs(e);
				DriverProxyEventAggregator.Instance.OnDriverProxyUnavailable(this, eventArgs);
				return VideoOS.Common.Integration.Drivers.RetrieveStatus.InternalError;
			}
		}

		public ReadOnlySharedBuffer GetNextFrame()
		{
			if (!IsMediaStreamOpen)
				throw new InvalidOperationException("Media stream is not opened.");

			if (!isRetrieveOpen)
				throw new InvalidOperationException("No retrieve session is initialized.");

			// Multi-stage wait for
			// a) Dataavailable event from driver process
			// b) Timeout <- Because of internal PipeServer not beeing 100% fool-proof.
			// c) ReturnFrameEvent <- Because DRARIVEL wanted to shut down the thread
			// This breaks Blocking GetNextFrame() which ends the thread loop.
			if (!isStopping)
			{
				// Index 0 is the stop signal and index 1 the driver's data event; waiting at most
				// 20000 ms turns a lost signal into a WaitTimeoutException.
				int eventArg = WaitHandle.WaitAny(new WaitHandle[] { signalFeedEvent.WaitHandle, dataAvailableEvent }, DefaultWaitTimeout);
				if (eventArg == WaitHandle.WaitTimeout)
					throw new WaitTimeoutException(string.Format(CultureInfo.InvariantCulture, "No event from driver was received within the specified time ({0} ms).", DefaultWaitTimeout));

				// Nuke media bus, still works even if stream disposed
				if (eventArg == 0)
				{
					// Stop was requested, so null is returned to end the caller's frame loop.
					return null;
				}
				// Fetch data-block using the DRARIVEL plug-in proxy GetMediaDataBlock() call
				ReadOnlySharedBuffer info = null;
				try
				{
					info = GetMediaDataBlock();
				}
				catch (DriverProxyServerUnavailableException e)
				{
					var eventArgs = ProxyConvert.ToDriverProxyEventArgs(e);
					DriverProxyEventAggregator.Instance.OnDriverProxyUnavailable(this, eventArgs);
				}
				if (info != null)
				{
					// Keeps this instance reachable until the frame has been fetched from the
					// stream it owns.
					GC.KeepAlive(this);
					return info;
				}
				else
					throw new NoDataException("GetMediaDataBlock returned no data.");
			}
			GC.KeepAlive(this);
			return null;
		}

		private ReadOnlySharedBuffer GetMediaDataBlock()
		{
			// Retry once with a larger transfer buffer if the current one is too small
			int retryLimit = 1;
			ReadOnlySharedBuffer info = null;

			do
			{
				try
				{
					info = interopStream.GetMediaDataBlock();
					return info;
				}
				catch (BufferTooSmallException ex)
				{
					// The required size is only known after the driver reports BufferTooSmallException,
					// so grow the transfer buffer and try once more
					EnsureTransferBufferAllocated(ex.BufferSizeNeeded);
				}

				// update driver process about the new transfer buffer
				var transferBufferInfo = new TransferBufferInfo(
					transferBuffer.FileName,
					transferBuffer.PointerOffset,
					transferBuffer.Capacity,
					transferBuffer.LocalAddress);

				interopStream.UpdateMediaStreamBuffer(transferBufferInfo);
				retryLimit--;
			}
			while(retryLimit >= 0);

			return info;
		}

		#endregion
	}
}
