using System;
using System.Diagnostics;

namespace VideoOS.UI.Common.Data.SequenceRetriever
{
	/// <summary>
	/// Request for retrieval of a thumbnail image.
	/// </summary>
	[DebuggerDisplay("ThumbRequest StartIdx={StartIndex} Count={CameraIds.Length} {RequestTime.ToString(\"yyyy-MM-dd HH:mm:ss.fff\")}")]
	public class ThumbRequest
	{
		/// <summary>
		/// Job id for requested thumbnail.
		/// </summary>
		public Guid JobId { get; private set; }
		/// <summary>
		/// Sub job id for requested thumbnail.
		/// </summary>
		public int SubJobId { get; private set; }

		public int StartIndex { get; private set; }

		public ISequenceEntry[] SequenceEntries { get; private set; }

		/// <summary>
		/// Time that the thumb request was created. 
		/// This time can be used by the thumb source to determine if it is relevant to return the thumbnail for this request or if it (obsolite time) can be combined with a newer thumb.
		/// </summary>
		public DateTime RequestTime { get; private set; }

		/// <summary>
		/// Possibility to select to return thumbs that are also created after RequestTime. 
		/// The TimeSpan can be negative or positive. 
		/// </summary>
		public TimeSpan ValidOffset { get; private set; }

		public ThumbRequest(Guid jobId, int subJobId, int startIndex, ISequenceEntry[] sequenceEntries, DateTime requestTime, TimeSpan validOffset)
		{
			JobId = jobId;
			SubJobId = subJobId;
			StartIndex = startIndex;
			SequenceEntries = sequenceEntries;
			RequestTime = requestTime;
			ValidOffset = validOffset;
		}

		public override string ToString()
		{
			string ids = "";
			// Keeps only the text before the first hyphen of each camera id, which gives the first
			// 8 hex digits for a short log line. SequenceEntries must not be null here.
			foreach (var entry in SequenceEntries)
				ids += entry.CameraId.ToString().Split('-')[0] + " ";
			// The placeholders are out of argument order: {3} is the camera id list and {4} is
			// ValidOffset.
			return string.Format("ThumbRequest StartIdx={0,4} Count={1} Time={2:dd-MM-yyyy HH:mm:ss.fff} ValidOffset={4} CamIds={3}",
				StartIndex, SequenceEntries.Length, RequestTime, ids, ValidOffset);
		}
	}

	/// <summary>
	/// Result of a thumbnail retrieval. 
	/// </summary>
	public class ThumbsLoadedEventArgs : EventArgs
	{
		public ThumbData[] Thumbs { get; private set; }
		public ThumbRequest Request { get; private set; }

		/// <summary>
		/// The request travels with the thumbs, so a receiver can compare its JobId and SubJobId
		/// with the job that is current.
		/// </summary>
		public ThumbsLoadedEventArgs(ThumbRequest request, ThumbData[] thumbs)
		{
			Request = request;
			Thumbs = thumbs;
		}
	}

	public class ThumbSize
	{
		public int Width { get; private set; }
		public int Height { get; private set; }
		public ThumbSize(int width, int height)
		{
			Width = width;
			Height = height;
		}
	}
}
