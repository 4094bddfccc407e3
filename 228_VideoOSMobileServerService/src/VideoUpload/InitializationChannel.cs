/*
 * Feeds a MediaUploadChannel placeholder media so the receiving side starts getting frames. The
 * constructor replaces the channel's video and audio providers: video requests return the shared
 * black JPEG, and audio requests return zero-filled buffers. After five video frames have been
 * served, the next video request closes and disposes the channel, and still returns a frame.
 */
using System;
using VideoOS.Platform.Data;

namespace VideoOS.Mobile.Server.Service.VideoUpload
{
	/// <summary>
	/// Class that sends black frames to the clients to make them ready to receive frames.
	/// </summary>
	internal class InitializationChannel
	{
		private MediaUploadChannel _channel;
		private int _readFrames;
		private const int NeededFrames = 5;

		public InitializationChannel(MediaUploadChannel channel)
		{
			_channel = channel;
			_channel.DataProvider = DataProvider;
			_channel.AudioDataProvider = AudioDataProvider;
		}

		private MediaData DataProvider(MediaProviderSession session)
		{
			_readFrames++;
			// Calls are counted, so frames 1 to 5 pass and the sixth call triggers Close.
			if (_readFrames > NeededFrames)
			{
				Close();
			}
			return new MediaData
			{
				Bytes = BlackFrameProvider.Instance.Data,
				DateTime = DateTime.UtcNow,
				MediaContent = MediaContent.Video,
				TimeSpan = new TimeSpan(0, 0, 1),
			};
		}

		private MediaData AudioDataProvider(MediaProviderSession session)
		{
			// 1600 bytes over the 16000 rate below gives a 0.1 second span.
			var size = 1600;
			var data = new byte[size];
			var mediaData = new MediaData
			{
				Bytes = data,
				TimeSpan = TimeSpanFromDataSize(data.Length),
				MediaContent = (MediaContent)7,
				DateTime = DateTime.Now
			};
			return mediaData;
		}

		private TimeSpan TimeSpanFromDataSize(int dataSize)
		{
			var frequency = 16000;
			var newTimeSpanTicks = TimeSpan.FromSeconds((double)dataSize / frequency);
			return newTimeSpanTicks;
		}

		public void Close()
		{
			// The null check lets Close run more than once, from Dispose and from the frame
			// counter, without touching the channel twice.
			if (_channel != null)
			{
				_channel.Close();
				_channel.Dispose();
				_channel = null;
			}
		}

		#region Dispose stuff
		~InitializationChannel()
		{
			Dispose(true);
		}

		/// <summary>
		/// See http://msdn.microsoft.com/en-us/library/b1yfkh5e.aspx for a discussion about the Dispose pattern
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (disposing)
				{
					Close();
				}
				_disposed = true;
			}
		}

		private bool _disposed;

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
