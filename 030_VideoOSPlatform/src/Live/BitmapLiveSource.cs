using VideoOS.Platform.Util;
using VideoOS.Platform.Util.AdaptiveStreaming;

namespace VideoOS.Platform.Live
{
	/// <summary>
	/// Provides functionality for displaying live bitmap images (from video items) in a User Interface control
	/// </summary>
	public class BitmapLiveSource : VideoLiveSource
	{
		private readonly BitmapFormat _bitmapFormat;
		/// <summary>
		/// Create BitmapLiveSource to digest bitmas from i.e. video.
		/// </summary>
		/// <param name="item"></param>
		/// <param name="bitmapFormat"></param>
		public BitmapLiveSource(Item item, BitmapFormat bitmapFormat) : base(item)
		{
			// Stored for ConnectLiveSource, which runs on the poll thread at every connect and
			// reconnect.
			_bitmapFormat = bitmapFormat;
		}

		/// <summary>
		/// Connect to live source.
		/// </summary>
		/// <param name="media"></param>
		/// <returns></returns>
		protected override object ConnectLiveSource(string media)
		{
			// Built again on each call, so changes to size, FPS or multicast take effect at the
			// next reconnect.
			InternalMediaService.LiveVideoConnectBitmapParams connectParams = new InternalMediaService.LiveVideoConnectBitmapParams
			{
				DeviceFqid = Item.FQID,
				Width = Width,
				Height = Height,
				KeepAspectRatio = KeepAspectRatio,
				FillSpace = FillWithBlack,
				KeyFramesOnly = KeyFramesOnly,
				StreamId = StreamId,
				EnableMulticast = MulticastEnabled,
				ConnectTimeout = ConnectTimeout,
				SendInitialImage = SendInitialImage,
				BitmapFormat = _bitmapFormat,
				Fps = FPS
			};

			return InternalMediaService.Instance.LiveVideoConnect(connectParams);
		}
	}
}
