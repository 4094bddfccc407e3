using VideoOS.Platform.Util;
using VideoOS.Platform.Util.AdaptiveStreaming;

namespace VideoOS.Platform.Live
{
	/// <summary>
	/// Provides functionality for displaying live JPEG images (from video items) in a User Interface control
	/// </summary>
	public class JPEGLiveSource : VideoLiveSource
	{
		/// <summary>
		/// Create JPEGLiveSource to receive and digest JPEG video content
		/// </summary>
		/// <param name="item"></param>
		public JPEGLiveSource(Item item) : base(item)
		{
			// Set after the base constructor, so the default here wins; a caller may still set it
			// before Init.
			KeyFramesOnly = false;	// assume overridden if requested
		}

		/// <summary>
		/// Connect to live source source
		/// </summary>
		/// <param name="media"></param>
		/// <returns></returns>
		protected override object ConnectLiveSource(string media)
		{
			// Unlike the bitmap variant, this one also sends AllowUpscaling.
			InternalMediaService.LiveVideoConnectParams connectParams = new InternalMediaService.LiveVideoConnectParams
			{
				DeviceFqid = Item.FQID,
				Width = Width,
				Height = Height,
				KeepAspectRatio = KeepAspectRatio,
				FillSpace = FillWithBlack,
				KeyFramesOnly = KeyFramesOnly,
				StreamId = StreamId,
				Fps = FPS,
				AllowUpscaling = AllowUpscaling,
				EnableMulticast = MulticastEnabled,
				ConnectTimeout = ConnectTimeout,
				SendInitialImage = SendInitialImage
			};

			return InternalMediaService.Instance.LiveVideoConnect(connectParams);
		}
	}
}
