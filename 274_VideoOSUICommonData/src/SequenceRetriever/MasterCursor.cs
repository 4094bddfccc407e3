using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace VideoOS.UI.Common.Data.SequenceRetriever
{
	/// <summary>
	/// MasterCursor controls all SubCursors
	/// all SubCursors share a time synchronization mechanism that stops when it is on the last sequence and all cursors have the same value or 
	/// if it is on the first sequence and no start time is in the future from that time.
	/// If sequences exists before job baseTime but no sequences exists at or after baseTime the first index and CurrentTime will be set to the last sequence start time before the job baseTime  
	/// </summary>
	[DebuggerDisplay("MasterCursor idx={Index} {CurrentTime.ToString(\"yyyy-MM-dd HH:mm:ss.fff\")}")]
	public class MasterCursor
	{
		private ISequenceLoader sequenceLoader;
		private readonly SequenceRetrieverSettings _sequenceRetrieverSettings;
		private JobState jobState;

		[DebuggerDisplay("{CurrentTime.ToString(\"yyyy-MM-dd HH:mm:ss.fff\")}")] public DateTime CurrentTime { get; private set; }

		public int Index { get; private set; }

		public event EventHandler<EndPointStateEventArgs> CameraStateEvent;

		private List<SubCursor> cursorsActive = new List<SubCursor>();

		private List<SubCursor> cursorsNoData = new List<SubCursor>();

		public MasterCursor(ISequenceLoader sequenceLoader, SequenceRetrieverSettings sequenceRetrieverSettings)
		{
			this.sequenceLoader = sequenceLoader;
			_sequenceRetrieverSettings = sequenceRetrieverSettings;
		}


		/// <summary>
		/// Call to change cursor filter or view interval for the current session.
		/// This version is used when requesting more data before or after previously loaded data for the session.
		/// </summary>
		/// <param name="jobState"></param>
		public void SetJobState(JobState jobState)
		{
			// Only active cursors get the new job state. Cursors with no data keep the old one
			// until Initialize rebuilds them.
			this.jobState = jobState;
			foreach (var cursor in cursorsActive)
			{
				cursor.SetJobState(jobState);
			}
		}

		/// <summary>
		/// Call initially to setup and fill up master cursor with all cameras and find first valid index for basetime
		/// </summary>
		/// <param name="jobState"></param>
		/// <returns>true if valid cursors was found false if no cursors at all found</returns>
		public bool Initialize(JobState jobState)
		{
			this.jobState = jobState;
			Index = 0;

			// Works from a copy, so later changes to jobState.EndPoints do not touch the cursors
			// being built.
			Dictionary<Guid, ISequenceLoaderFilter> endPointFilter = new Dictionary<Guid, ISequenceLoaderFilter>(jobState.EndPoints);

			// Unsubscribe before dropping the cursors so that discarded cursors no longer forward
			// state events.
			foreach (var cursor in cursorsNoData)
				cursor.StateEvent -= SubCursor_StateEvent;

			cursorsNoData.Clear();

			// remove existing cursors 
			for (int i = cursorsActive.Count - 1; i >= 0; i--)
			{
				cursorsActive[i].StateEvent -= SubCursor_StateEvent;
				cursorsActive.RemoveAt(i);
			}

			List<SubCursor> addedCursors = new List<SubCursor>();
			// Find endpoints that are not already in cursors
			foreach (var item in endPointFilter)
			{
				var newCursor = new SubCursor(item.Key, item.Value, sequenceLoader, _sequenceRetrieverSettings);
				newCursor.StateEvent += SubCursor_StateEvent;
				addedCursors.Add(newCursor);
			}

			// Find initial sequence for cursors including the new cursors
			foreach (var cursor in addedCursors)
			{
				cursor.SetJobState(jobState);
				cursor.SetCurrentFocusTime(jobState.BaseTime, SequenceDirection.Initial);
			}

			foreach (var cursor in addedCursors)
			{
				bool noData;
				// Cursors with no data stay subscribed in cursorsNoData, so they can still raise
				// CameraStateEvent until the next Initialize or Close.
				cursor.MoveInitial(out noData);         // only add index and thumb if cursor contains sequences
				if (!noData)
					cursorsActive.Add(cursor);
				else
					cursorsNoData.Add(cursor);
			}

			// CurrentTime preferably equal to BaseTime for ThumbBuilder report.
			// If none, CurrentTime is set to the first sequence after BaseTime if any
			// else last found sequence or BaseTime if none 
			CurrentTime = jobState.BaseTime;
			// With BaseTime 10:00 and cursors at 9:50, 10:05 and 10:20, CurrentTime becomes 10:05.
			// If every cursor is before BaseTime, the latest one is used.
			if (cursorsActive.Count > 0)
			{
				// EndPointId breaks ties, so cursors at the same time always keep the same order.
				cursorsActive.Sort(CompareCursorTimeThenId);
				if (CurrentTime <= cursorsActive[0].CurrentTime)
				{
					CurrentTime = cursorsActive[0].CurrentTime;
				}
				else if (cursorsActive[cursorsActive.Count - 1].CurrentTime <= CurrentTime)
				{
					CurrentTime = cursorsActive[cursorsActive.Count - 1].CurrentTime;
				}
				else
				{
					CurrentTime = cursorsActive.First(cursor => CurrentTime <= cursor.CurrentTime).CurrentTime;
				}
			}

			return cursorsActive.Count > 0;
		}

		public bool MoveNext()
		{
			// Expects at least one active cursor, which is true only after Initialize returned
			// true; with none, the indexing below throws.
			foreach (var cursor in cursorsActive)
			{
				cursor.SetCurrentFocusTime(CurrentTime, SequenceDirection.Forward);
				cursor.MoveOk = false;
			}

			DateTime oldTime = CurrentTime;
			// Counted before moving: when the master time jumps ahead, Index grows by the number
			// of sequences that were at the old time.
			int count = FindCursorCountAtCurrentTime();

			// Only cursors at or behind CurrentTime advance; cursors already ahead wait.
			foreach (var cursor in cursorsActive.FindAll(cursor => cursor.CurrentTime <= CurrentTime))
			{
				cursor.MoveOk = cursor.MoveNext();
			}

			cursorsActive.Sort(CompareCursorTimeThenId);
			// No cursor is ahead, but some moved to a new sequence with the same start time. Index
			// counts those, and CurrentTime stays put.
			if (CurrentTime == cursorsActive[cursorsActive.Count - 1].CurrentTime)
			{
				int count2 = cursorsActive.FindAll(cursor => cursor.MoveOk && CurrentTime == cursor.CurrentTime).Count;
				if (count2 > 0)
				{
					Index += count2;
					return true;
				}
			}

			if (CurrentTime < cursorsActive[cursorsActive.Count - 1].CurrentTime)
			{
				// Jumps to the earliest cursor time strictly after CurrentTime.
				CurrentTime = cursorsActive.First(cursor => CurrentTime < cursor.CurrentTime).CurrentTime;
				if (CurrentTime > oldTime)
				{
					Index += count;
					return true;
				}
			}
			// Returned false when no cursor could move forward; Index and CurrentTime are
			// unchanged.
			return false;
		}

		public bool MovePrev()
		{
			foreach (var cursor in cursorsActive)
			{
				cursor.SetCurrentFocusTime(CurrentTime, SequenceDirection.Backward);
				cursor.MoveOk = false;
			}
			DateTime oldTime = CurrentTime;

			foreach (var cursor in cursorsActive.FindAll(cursor => CurrentTime <= cursor.CurrentTime))
			{
				cursor.MoveOk = cursor.MovePrev();
			}

			cursorsActive.Sort(CompareCursorTimeThenId);
			if (CurrentTime == cursorsActive[0].CurrentTime)
			{
				int count = cursorsActive.FindAll(cursor => cursor.MoveOk && CurrentTime == cursor.CurrentTime).Count;
				if (count > 0)
				{
					Index -= count;
					return true;
				}
			}

			if (cursorsActive[0].CurrentTime < CurrentTime)
			{
				// On the sorted list, FindLast gives the latest cursor time strictly before
				// CurrentTime.
				CurrentTime = cursorsActive.FindLast(cursor => cursor.CurrentTime < CurrentTime).CurrentTime;
				if (CurrentTime < oldTime)
				{
					// Counted after moving, the mirror of MoveNext, so one step forward and one
					// step back return to the same Index.
					Index -= FindCursorCountAtCurrentTime();
					return true;
				}
			}
			return false;
		}

		public void Close()
		{
			foreach (var cursor in cursorsActive)
				cursor.StateEvent -= SubCursor_StateEvent;
            cursorsActive.Clear();
			foreach (var cursor in cursorsNoData)
				cursor.StateEvent -= SubCursor_StateEvent;
            cursorsNoData.Clear();
		}

		/// <summary>
		/// Returns one entry per active cursor at CurrentTime, ordered by EndPointId as of the last
		/// sort.
		/// </summary>
		public ISequenceEntry[] GetSequencesAtCurrentTime()
		{
			List<SubCursor> subCursors = FindCursorsAtCurrentTime();
			ISequenceEntry[] former = new ISequenceEntry[subCursors.Count];
			int index = 0;
			foreach (var subCursor in subCursors)
				former[index++] = subCursor.CurrentSequence;
			return former;
		}

		private List<SubCursor> FindCursorsAtCurrentTime()
		{
			return cursorsActive.FindAll(cursor => cursor.CurrentTime == CurrentTime);
		}

		private int FindCursorCountAtCurrentTime()
		{
			return FindCursorsAtCurrentTime().Count;
		}

		private int CompareCursorTimeThenId(SubCursor x, SubCursor y)
		{
			int cmp = x.CurrentTime.CompareTo(y.CurrentTime);
			if (cmp == 0)
				cmp = x.EndPointId.CompareTo(y.EndPointId);
			return cmp;
		}

		private void SubCursor_StateEvent(object sender, EndPointStateEventArgs e)
		{
			// Raised again with the MasterCursor as sender, so subscribers do not see which
			// SubCursor raised it; e.EndPointId identifies the camera.
			CameraStateEvent?.Invoke(this, e);
		}
	}
}
