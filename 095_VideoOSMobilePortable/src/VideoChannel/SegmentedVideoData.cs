/*
 * Carries a data type signature and an error code that starts at 0.
 */
namespace VideoOS.Mobile.Portable.VideoChannel
{
	public class SegmentedVideoData
	{
		public uint DataTypeSignature { get; set; }
		public uint Error = 0;
	}
}
