using System;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.Live
{
	/// <summary>
	/// Delivers the frames of a camera as received, without decoding them.
	/// </summary>
	public class RawLiveSource : BaseLiveSource<LiveSourceRawContent, LiveContentRawEventArgs>
	{
		/// <summary>
		/// Creates a raw live source for the given camera.
		/// </summary>
		public RawLiveSource(Item item) : base(item, new[] { Kind.Camera }, true)
		{
		}

		/// <summary>
		/// Whether the frames carry signatures.
		/// </summary>
		public bool RequestSignatures { get; set; }

		protected override void OnUpdateLiveStart()
		{
		}

		protected override void OnUpdateSettings()
		{
		}

		protected override void HandleLiveDataContent(LiveSourceRawContent data)
		{
			if (data == null)
				return;
			if (!ProcessNextFrame())
			{
				data.Dispose();
				return;
			}
			ProcessingNewFrame();
			data.RawLiveSource = this;
			if (!OnLiveContentEvent(new LiveContentRawEventArgs { LiveContent = data }))
				data.Dispose();
		}

		protected override object ConnectLiveSource(string media)
		{
			return InternalMediaService.Instance.LiveVideoRawConnect(new InternalMediaService.LiveVideoRawConnectParams
			{
				DeviceFqid = Item.FQID,
				StreamId = StreamId,
				Media = media,
				RequestSignatures = RequestSignatures,
				EnableMulticast = MulticastEnabled,
				ConnectTimeout = ConnectTimeout,
				SendInitialImage = SendInitialImage
			});
		}
	}
}
