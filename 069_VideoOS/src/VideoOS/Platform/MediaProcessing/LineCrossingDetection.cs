using System.Runtime.ExceptionServices;
using System.Security;

namespace VideoOS.Platform.MediaProcessing
{
	/// <summary>
	/// Line crossing detection
	/// </summary>
	public class LineCrossingDetection : RegionMotionDetection
	{
	}
}
