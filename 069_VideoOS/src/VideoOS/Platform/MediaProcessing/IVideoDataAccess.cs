using System;

namespace VideoOS.Platform.MediaProcessing
{
	/// <summary>
	/// Hands coded video to a RandomAccessVideoDecoder: the frame at, before or after a time.
	/// </summary>
	public interface IVideoDataAccess
	{
		public enum matchCriterion
		{
			beforeTime,
			afterTime,
			beforeOrEqual,
			afterOrEqual,
			bestMatch,
			exactMatch
		}

		bool GetVideoData(DateTime timeStamp, matchCriterion matchCriterion, bool keyFrameOnly, ref GenericByteData rByteData);

		bool HasVideoData(DateTime timeStamp, matchCriterion matchCriterion, bool keyFrameOnly);

		bool GetVideoDataTime(DateTime timeStamp, matchCriterion matchCriterion, bool keyFrameOnly, ref DateTime timeStampOut);
	}
}
