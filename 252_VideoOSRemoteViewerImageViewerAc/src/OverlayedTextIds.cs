namespace VideoOS.RemoteViewer.ImageViewerActiveXDotNet
{
	/// <summary>
	/// The ids of the texts that the ImageViewer ActiveX control draws over the video, as its callers
	/// name them. The ids that the platform's OverlayTextId also has share its numbers, since callers
	/// cast between the two through int; the control's type library is not at hand, so the other ids
	/// are numbered here after them.
	/// </summary>
	public enum OverlayedTextIds
	{
		NotInitialized = 3,
		NotConnected = 4,
		ConnectionFailed = 5,
		Connecting = 6,
		Connected = 7,
		BeforeDatabaseStart = 10,
		AfterDatabaseEnd = 11,
		ConnectionRefused = 12,
		ConnectionLost = 13,
		NoImagesInDatabase = 16,
		RunningOutOfDiskSpace = 22,
		CameraConnectionLost = 23,
		DatabaseFailed = 24,
		LiveFeedStoppedCausedByNoMotion = 25,
		ImmerVisionEnabledButFailedToInitialize = 32,
		InGap = 33,
		CameraFeedStopped = 34,
		CameraErrorAll = 35,
		ConnectedServerNoDataBaseError = 36,
		ConnectedServerLowDiskSpaceError = 37,
	}
}
