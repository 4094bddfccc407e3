using System;
using VideoOS.Platform.Metadata;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.Live
{
	/// <summary>
	/// Delivers the live metadata of a metadata device as <see cref="MetadataLiveContent"/>.
	/// </summary>
	public class MetadataLiveSource
	{
		private readonly Source _source;

		/// <summary>
		/// Fired for each metadata packet received.
		/// </summary>
		public event Action<MetadataLiveSource, MetadataLiveContent> LiveContentEvent;

		/// <summary>
		/// Fired when the status of the device or the connection changes.
		/// </summary>
		public event Action<MetadataLiveSource, LiveStatusEventArgs> LiveStatusEvent;

		/// <summary>
		/// Fired when the connection fails.
		/// </summary>
		public event Action<MetadataLiveSource, Exception> ErrorEvent;

		/// <summary>
		/// Creates a live source for the given metadata device.
		/// </summary>
		public MetadataLiveSource(Item item)
		{
			_source = new Source(this, item);
			_source.LiveStatusEvent += (s, e) =>
			{
				var args = e as LiveStatusEventArgs;
				if (args != null)
					LiveStatusEvent?.Invoke(this, args);
			};
			_source.LiveContentEvent += (s, e) =>
			{
				var args = e as LiveContentEventArgs;
				if (args?.Exception != null)
					ErrorEvent?.Invoke(this, args.Exception);
			};
		}

		/// <summary>
		/// The metadata device.
		/// </summary>
		public Item Item => _source.Item;

		/// <summary>
		/// Starts or stops the delivery of metadata.
		/// </summary>
		public bool LiveModeStart
		{
			get { return _source.LiveModeStart; }
			set { _source.LiveModeStart = value; }
		}

		/// <summary>
		/// Connects to the device.
		/// </summary>
		public void Init()
		{
			_source.Init();
		}

		/// <summary>
		/// Disconnects from the device.
		/// </summary>
		public void Close()
		{
			_source.Close();
		}

		private void OnContent(LiveSourceContent data)
		{
			using (data)
			{
				if (data.Content == null || data.Content.Length == 0)
					return;
				LiveContentEvent?.Invoke(this, new MetadataLiveContent(data.BeginTime, data.EndTime, new MetadataContent(data.Content), data.Properties));
			}
		}

		private class Source : BaseLiveSource<LiveSourceContent, LiveContentEventArgs>
		{
			private readonly MetadataLiveSource _owner;

			public Source(MetadataLiveSource owner, Item item) : base(item, new[] { Kind.Metadata }, false)
			{
				_owner = owner;
			}

			protected override void OnUpdateLiveStart()
			{
			}

			protected override void OnUpdateSettings()
			{
			}

			protected override void HandleLiveDataContent(LiveSourceContent data)
			{
				if (data != null)
					_owner.OnContent(data);
			}

			protected override object ConnectLiveSource(string media)
			{
				return InternalMediaService.Instance.LiveVideoRawConnect(new InternalMediaService.LiveVideoRawConnectParams
				{
					DeviceFqid = Item.FQID,
					StreamId = StreamId,
					Media = media,
					ConnectTimeout = ConnectTimeout,
					SendInitialImage = SendInitialImage
				});
			}
		}
	}
}
