/*
 * A region detection type that disposes only through RegionMotionDetection's Dispose.
 */
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace VideoOS.Platform.MediaProcessing
{
	public class MaskingDetection : RegionMotionDetection
	{
		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			base.Dispose(disposing);
		}
	}
}
