/*
 * Static converters from legacy motion settings to double values: each forwards its integer
 * arguments to one Module1 conversion and returns the result as it is. ConvertMotionDetectionRows
 * always throws NotSupportedException.
 */
namespace VideoOS.Platform.MediaProcessing
{
	public class MotionLegacy
	{
		public static double ConvertEnterpriseNoiseSensitivity(uint threshold)
		{
			return Module1.ConvertPercentToDouble(threshold);
		}

		public static double ConvertEnterpriseMotionLevel(uint sensitivity, uint width, uint height)
		{
			return Module1.ComputeMotionDuration(sensitivity, width, height);
		}

		public static double ConvertCorporateNoiseSensitivity(int threshold)
		{
			return Module1.ConvertIndexToDouble(threshold);
		}

		public static double ConvertCorporateMotionLevel(int motionPixCount)
		{
			return Module1.ConvertThresholdIndex(motionPixCount);
		}

		public static double ConvertSmartSearchNoiseSensitivity(int sensitivity)
		{
			return Module1.ConvertIndexToDoubleAlt(sensitivity);
		}

		public static double ConvertSmartSearchMotionLevel(int sensitivity)
		{
			return Module1.ConvertSecondsToDouble(sensitivity);
		}

		/// <summary>
		/// Not supported: the regions of enabled cells are the native engine's image regions.
		/// </summary>
		public static System.Collections.Generic.List<SimpleMotionRegion> ConvertMotionDetectionRows(System.Collections.Generic.List<System.Collections.Generic.List<bool>> motionEnabled)
		{
			throw new System.NotSupportedException();
		}

		/// <summary>
		/// The private constructor blocks instances, so the members are reached only through the
		/// class.
		/// </summary>
		private MotionLegacy()
		{
		}
	}
}
