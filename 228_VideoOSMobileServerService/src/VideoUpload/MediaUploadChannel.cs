using System;
using Microsoft.Extensions.Logging;
using VideoOS.Mobile.Portable;
using VideoOS.Platform.Data;
using VideoOS.Platform.Util;

namespace VideoOS.Mobile.Server.Service.VideoUpload
{
	/// <summary>
	/// Connects upload callbacks to the platform provider channels. Close detaches video and
	/// metadata and releases _release, but leaves audio alone; CloseAudio must be called for that.
	/// </summary>
	internal class MediaUploadChannel : IDisposable
	{
		private bool _disposed;

		private MediaProviderChannel _videoChannel;
		private MetadataProviderChannel _metadataChannel;
		private MediaProviderChannel _audioChannel;
		private IReleasable _release;

		/// <summary>
		/// A callback delegate used by MediaUploadChannel as the method that provides data to upload.
		/// </summary>
		/// <param name="session">A session instance that can contain user data</param>
		/// <returns>Media data that will be uploaded</returns>
		public delegate MediaData DataProviderDelegate(MediaProviderSession session);

		/// <summary>
		/// Gets or sets the method that provides video data to upload.
		/// </summary>
		public DataProviderDelegate DataProvider { get; set; }

		/// <summary>
		/// Gets or sets the method that provides audio data to upload.
		/// </summary>
		public DataProviderDelegate AudioDataProvider { get; set; }

		/// <summary>
		/// Gets the camera Id for the current channel
		/// </summary>
		public Guid CameraId { get; private set; }

		public MediaUploadChannel(MediaProviderChannel videoChannel, MetadataProviderChannel metadataChannel, MediaProviderChannel audioChannel, IReleasable release, Guid cameraId)
		{
			_videoChannel = videoChannel;
			_metadataChannel = metadataChannel;
			_audioChannel = audioChannel;
			_release = release;
			CameraId = cameraId;

			// Setting InIdleMode false lets the channel start pulling frames through GetMediaData;
			// Close sets it back to true before detaching.
			_videoChannel.GetMediaData += GetMediaData;
			_videoChannel.SessionOpening += VideoChannelSessionOpening;
			_videoChannel.SessionClosed += VideoChannelSessionClosed;
			_videoChannel.InIdleMode = false;

			if (_metadataChannel != null)
			{
				_metadataChannel.SessionOpening += MetadataChannelOnSessionOpening;
				_metadataChannel.SessionClosed += MetadataChannelOnSessionClosed;
			}
		}

		/// <summary>
		/// Calling this more than once attaches the audio handler more than once.
		/// </summary>
		public void StartAudio()
		{
			if (_audioChannel != null)
			{
				_audioChannel.GetMediaData += GetAudioMediaData;
				_audioChannel.InIdleMode = false;
			}
		}

		public void Close()
		{
			// Exceptions are logged and not rethrown. A failure partway through leaves the
			// remaining fields set, so a later Close retries only those.
			try
			{
				if (_videoChannel != null)
				{
					_videoChannel.InIdleMode = true;
					_videoChannel.GetMediaData -= GetMediaData;
					_videoChannel.SessionOpening -= VideoChannelSessionOpening;
					_videoChannel.SessionClosed -= VideoChannelSessionClosed;
					_videoChannel = null;
				}
				if (_metadataChannel != null)
				{
					_metadataChannel.SessionOpening -= MetadataChannelOnSessionOpening;
					_metadataChannel.SessionClosed -= MetadataChannelOnSessionClosed;
					_metadataChannel = null;
				}
				if (_release != null)
				{
					_release.Release();
					_release = null;
				}
			}
			catch (Exception c)
			{
				Log.Instance.LogError(c, "VideoUploadChannel.Close");
			}
		}

		public void CloseAudio()
		{
			if (_audioChannel != null)
			{
				_audioChannel.InIdleMode = true;
				_audioChannel.GetMediaData -= GetAudioMediaData;
			}
		}

		private MediaData GetMediaData(MediaProviderSession session)
		{
			// Returns null while no provider has been set.
			return DataProvider?.Invoke(session);
		}

		private MediaData GetAudioMediaData(MediaProviderSession session)
		{
			return AudioDataProvider?.Invoke(session);
		}

		private void VideoChannelSessionOpening(MediaProviderSession session)
		{
		}

		private void VideoChannelSessionClosed(MediaProviderSession session)
		{
		}

		public void OnMetaData(VideoOS.Platform.Metadata.MetadataStream data)
		{
			// Metadata is timestamped when it is queued, not with any time held in the data.
			if (_metadataChannel != null)
				_metadataChannel.QueueMetadata(data, DateTime.UtcNow);
		}

		private void MetadataChannelOnSessionClosed(MediaProviderSession mediaProviderSession)
		{
		}

		private void MetadataChannelOnSessionOpening(MediaProviderSession mediaProviderSession)
		{
		}

		#region Dispose stuff

		/// <summary>
		/// Passes true even from the finalizer, so Close and Release can run on the finalization
		/// thread.
		/// </summary>
		~MediaUploadChannel()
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

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
