/*
 * Holds the header fields read from one byte data packet. The constructor calls Reset, so a fresh
 * result starts as vital video with sequence number 0 and no sync point.
 */
using System;

namespace VideoOS.Platform.MediaProcessing
{
	public class ByteDataHeaderAnalysisResult
	{
		public enum dataType_t
		{
			video,
			audio,
			metadata
		}

		public enum subsamplingCategory_t
		{
			vital,
			important,
			unimportant,
			dontCare
		}

		public DateTime TimeStamp;

		public dataType_t DataType;

		public subsamplingCategory_t SubsamplingCategory;

		public ushort SequenceNumber;

		public bool SyncPoint;

		public ByteDataHeaderAnalysisResult()
		{
			Reset();
		}

		/// <summary>
		/// TimeStamp is left unchanged, so after a reuse it keeps the last value assigned.
		/// </summary>
		public void Reset()
		{
			DataType = dataType_t.video;
			SubsamplingCategory = subsamplingCategory_t.vital;
			SequenceNumber = 0;
			SyncPoint = false;
		}
	}
}
