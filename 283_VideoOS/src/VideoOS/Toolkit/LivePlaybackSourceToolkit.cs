using System;

namespace VideoOS.Toolkit
{
	/// <summary>
	/// The toolkit that the factory makes for a source configuration: it plays back and, once its
	/// live stream is started, hands out live records.
	/// </summary>
	public class LivePlaybackSourceToolkit : PlaybackSourceToolkit, ILiveSourceToolkit
	{
		public unsafe LivePlaybackSourceToolkit(NmToolkit.ImToolkit* toolkit) : base(toolkit)
		{
		}

		/// <summary>
		/// The stream that the live stream asks the server for.
		/// </summary>
		public LiveStreamSelection LiveStreamSelection { get; private set; } = LiveStreamSelection.CreateLiveStreamSelection_DefaultStream();

		public unsafe void StartLiveStream()
		{
			CheckNotDeleted();
			if (NmToolkit.Engine.SetLive(m_SourceToolkitPtr, true) != NmToolkit.Status.Ok)
			{
				throw new NotConnectedException("The toolkit source is not connected");
			}
		}

		public void StartLiveStream(LiveStreamSelection liveStreamSelection)
		{
			UpdateLiveStreamSelection(liveStreamSelection);
			StartLiveStream();
		}

		public void UpdateLiveStreamSelection(LiveStreamSelection liveStreamSelection)
		{
			LiveStreamSelection = liveStreamSelection ?? throw new ArgumentNullException(nameof(liveStreamSelection));
		}

		/// <summary>
		/// Does nothing once the toolkit is deleted.
		/// </summary>
		public unsafe void StopLiveStream()
		{
			if (!IsDeleted)
			{
				NmToolkit.Engine.SetLive(m_SourceToolkitPtr, false);
			}
		}

		public unsafe ILiveSourceToolkit.GetLiveStatus GetLiveData(out IData data, TimeSpan timeout)
		{
			CheckNotDeleted();
			NmToolkit.Status status = NmToolkit.Engine.GetLiveData(m_SourceToolkitPtr, timeout, out NmToolkit.ImData* record);
			data = status == NmToolkit.Status.Ok ? Data.Create(record) : null;
			switch (status)
			{
				case NmToolkit.Status.Ok: return ILiveSourceToolkit.GetLiveStatus.Success;
				case NmToolkit.Status.Timeout: return ILiveSourceToolkit.GetLiveStatus.Timeout;
				default: return ILiveSourceToolkit.GetLiveStatus.NotConnected;
			}
		}
	}
}
