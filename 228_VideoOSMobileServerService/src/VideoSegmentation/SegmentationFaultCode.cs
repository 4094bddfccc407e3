using System;

namespace VideoOS.Mobile.Server.Service.VideoSegmentation
{
	/// <summary>
	/// This is the error code for segmentation error.
	/// </summary>
	internal enum SegmentationFaultCode
	{
		/// <summary>
		/// The segmentation failed because of MF SDK cannot start.
		/// </summary>
		FailedToStartMF = 0,
		/// <summary>
		/// The segmentation failed because of unsupported codec.
		/// </summary>
		UnsupportedCodec = 1,
		/// <summary>
		/// The segmentation failed because GOP(Group Of Picture) is too long.
		/// </summary>
		TooLongGOP = 2,
		/// <summary>
		/// The segmentation failed because of the picture content is empty.
		/// </summary>
		FrameContentEmpty=3,
		/// <summary>
		/// The segmentation failed because of camera disconnection.
		/// </summary>
		CameraConnLost=4,
		/// <summary>
		/// The segmentation failed because of camera has privacy mask.
		/// </summary>
		HasPrivacyMask = 5,
		/// <summary>
		/// The segmentation failed because of internal error.
		/// </summary>
		InternalError = Int32.MaxValue
	}
}
