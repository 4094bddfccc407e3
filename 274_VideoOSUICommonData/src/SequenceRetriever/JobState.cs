/*
 * Describes a sequence-retrieval job and the event data it produces. A JobState pairs a job id and
 * a sub-job counter with a base time, the endpoint filters, an inclusive index range and the
 * cursor parameters. The Check methods let callers match incoming results against the current job.
 * The event-args classes all carry the job id, so handlers can drop results from other jobs.
 * CursorParameters instances can only be built through its two factory methods.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.UI.Common.Data.SequenceRetriever
{
	public class JobState
	{
		public Guid JobId { get; private set; }
		/// <summary>
		/// SubJobId is the only publicly settable property here; CheckJobAndSubJob compares against
		/// it, and CloneWithNewIndexes can advance it.
		/// </summary>
		public int SubJobId { get; set; }
		public DateTime BaseTime { get; private set; }
		public Dictionary<Guid, ISequenceLoaderFilter> EndPoints { get; private set; }
		public CursorParameters CursorParameters { get; private set; }
		public int StartIndex { get; private set; }
		public int EndIndex { get; private set; }
		public int IndexCount { get; private set; }

		/// <summary>
		/// A new job gets a fresh Guid and starts at sub job 0.
		/// </summary>
		public JobState(DateTime baseTime, Dictionary<Guid, ISequenceLoaderFilter> endPoints, int startIndex, int endIndex, CursorParameters cursorParameters)
			: this(Guid.NewGuid(), baseTime, endPoints, startIndex, endIndex, cursorParameters, 0)
		{
		}

		public JobState(Guid jobId, DateTime baseTime, Dictionary<Guid, ISequenceLoaderFilter> endPoints, int startIndex, int endIndex, CursorParameters cursorParameters, int subJobId)
		{
			JobId = jobId;
			SubJobId = subJobId;
			BaseTime = baseTime;
			EndPoints = endPoints;
			StartIndex = startIndex;
			EndIndex = endIndex;
			// The range is inclusive: start 3, end 7 gives a count of 5; start 8, end 7 gives 0.
			IndexCount = endIndex - startIndex + 1;
			CursorParameters = cursorParameters;
		}

		public JobState CloneWithNewIndexes(int start, int end, bool updateSubJobId)
		{
			// The clone keeps JobId and passes along the same EndPoints dictionary and
			// CursorParameters references; only the indexes change, plus SubJobId + 1 when
			// updateSubJobId is true.
			return new JobState(JobId, BaseTime, EndPoints, start, end, CursorParameters, updateSubJobId ? SubJobId + 1 : SubJobId);
		}

		public bool CheckJob(Guid jobId)
		{
			return JobId == jobId;
		}

		public bool CheckJobAndIndex(Guid jobId, int index, int count)
		{
			// Tests whether [index, index + count] overlaps [StartIndex, EndIndex], with both ends
			// inclusive: for a job covering 10..19, index 5 with count 5 matches because 10 <= 10,
			// but count 4 does not.
			return JobId == jobId && StartIndex <= index + count && index <= EndIndex;
		}

		public bool CheckJobAndSubJob(Guid jobId, int subJobId)
		{
			return JobId == jobId && SubJobId == subJobId;
		}
	}

	public class JobIdEventArgs : EventArgs
	{
		public Guid JobId { get; private set; }

		public JobIdEventArgs(Guid jobId)
		{
			JobId = jobId;
		}
	}

	public class ResultsReadyEventArgs : JobIdEventArgs
	{
		public Result[] Results { get; private set; }

		public ResultsReadyEventArgs(Guid jobId, Result[] results) : base(jobId)
		{
			Results = results;
		}

		public class Result
		{
			public Result(int index, ThumbData thumb, IEntry entry, IInterval interval)
			{
				Index = index;
				Thumb = thumb;
				Entry = entry;
				Interval = interval;
			}

			public int Index { get; private set; }
			public ThumbData Thumb { get; private set; }
			public IEntry Entry { get; private set; }
			public IInterval Interval { get; private set; }
		}
	}

	public class EndPointStateEventArgs : JobIdEventArgs
	{
		public Guid EndPointId { get; private set; }
		public StateEnum State { get; private set; }

		public EndPointStateEventArgs(Guid jobId, Guid endPointId, StateEnum state) : base(jobId)
		{
			EndPointId = endPointId;
			State = state;
		}

		public enum StateEnum
		{
			NoSequences = 0,
			LoadErrorInitial = 1,
			LoadErrorAfterInit = 2,
		}
	}

	public class CursorStateEventArgs : JobIdEventArgs
	{
		public StateEnum State { get; private set; }
		public int Index { get; private set; }

		public CursorStateEventArgs(Guid jobId, StateEnum state, int index) : base(jobId)
		{
			State = state;
			Index = index;
		}

		public enum StateEnum
		{
			AllCursorsNoSequences = 0,
			MinimumIndexFound = 1,
			MaximumIndexFound = 2,
		}
	}

	public class CursorParameters
	{
		public static CursorParameters GetEventInRecordingSequence(TimeSpan offset)
		{
			return new CursorParameters(CursorMovement.EventInRecordingSequence, offset);
		}

		public static CursorParameters GetTimeInterval(TimeSpan interval)
		{
			return new CursorParameters(CursorMovement.TimeInterval, interval);
		}

		public CursorMovement Movement { get; private set; }
		public TimeSpan TimeSpan { get; private set; }

		/// <summary>
		/// The constructor is private, so Movement always comes from a factory, and TimeSpan is an
		/// offset for EventInRecordingSequence or an interval for TimeInterval.
		/// </summary>
		private CursorParameters(CursorMovement movement, TimeSpan timeSpan)
		{
			Movement = movement;
			TimeSpan = timeSpan;
		}

		public enum CursorMovement
		{
			EventInRecordingSequence = 0,
			TimeInterval = 1,
		}
	}
}
