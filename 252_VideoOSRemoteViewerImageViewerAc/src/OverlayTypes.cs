namespace VideoOS.RemoteViewer.ImageViewerActiveXDotNet
{
	/// <summary>
	/// The pixel layout of an image handed to the ImageViewer ActiveX control (SetOverlay). The
	/// control's type library is not at hand: the names are its callers', the values this project's own.
	/// </summary>
	public enum ColorFormat
	{
		PIXELFORMAT_32BPP_ARGB,

		// The format the client's (240) ActiveX image viewer hands with its overlays.
		ColorFormat_Modify
	}

	/// <summary>
	/// Where the control places an overlay vertically: at an edge or the middle of its window, or at
	/// the absolute position given with it.
	/// </summary>
	public enum OverlayPositionVertical
	{
		ContainerTop,
		ContainerVCenter,
		ContainerBottom,
		AbsolutePosition
	}

	/// <summary>
	/// Where the control places an overlay horizontally (as OverlayPositionVertical).
	/// </summary>
	public enum OverlayPositionHorizontal
	{
		ContainerLeft,
		ContainerHCenter,
		ContainerRight,
		AbsolutePosition
	}
}
