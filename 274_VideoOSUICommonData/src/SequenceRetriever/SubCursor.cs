using System;
using System.Diagnostics;
using System.Linq;
using Microsoft.Extensions.Logging;
using VideoOS.Utilities.Threading;

namespace VideoOS.UI.Common.Data.SequenceRetriever {
	/// <summary>
	/// Represents a cursor on a sequence of DateTime pairs (begin to end-Time).
	/// 
	/// This pair set can be ordered by its DateTime begin values.
	/// 
	/// This class knows nothing about the semantic of this pair set.
	/// 
	/// Note: This class is tread-safe.
	/// </summary>
	[DebuggerDisplay("SubCursor {CurrentTime.ToString(\"yyyy-MM-dd HH:mm:ss.fff\")} id={" + nameof(EndPointId) + "}")]
	public class SubCursor {
		#region Private Fields

		/// <summary>
		/// Kept in ascending TimeBegin order by TimeSequence.AddOrdered. The index lookups and
		/// First/Last searches below depend on that order.
		/// </summary>
		private TimeSequence timeSequence;
		private ISequenceLoader seqLoader;
		private readonly SequenceRetrieverSettings _sequenceRetrieverSettings;
		private JobState jobState;
		private ISequenceLoaderFilter filter;

		private ThreadPoolTask taskInitial;
		private ThreadPoolTask taskBackward;
		private ThreadPoolTask taskForward;

		/// <summary>
		/// Set when a load in that direction returns nothing or fails. After that no further load
		/// in that direction is started.
		/// </summary>
		private volatile bool LoadLastBackwardFound;
		private volatile bool LoadLastForwardFound;
		/// <summary>
		/// Set only when a Backward or Forward load throws. From then on MoveInitial returns false
		/// without touching the cursor.
		/// </summary>
		private volatile bool LoadErrorAfterInit;


		#endregion

		#region Public Properties

		/// <summary>
		/// Get (immutable) cameraId of the recording server where the sequences come from.
		/// </summary>
		public Guid EndPointId { get; private set; }

		/// <summary>
		/// Get current sequence based on current date and time.
		/// </summary>
		public ISequenceEntry CurrentSequence { get; private set; }

		/// <summary>
		/// Get current date and time based on current movement.
		/// </summary>
		[DebuggerDisplay("{CurrentTime.ToString(\"yyyy-MM-dd HH:mm:ss.fff\")}")]
		public DateTime CurrentTime { get; private set; }

		/// <summary>
		/// Was the last <see cref="MoveNext"/>/<see cref="MovePrev"/> able to move to a new item.
		/// </summary>
		public bool MoveOk { get; set; }

		#endregion Public Properties

		/// <summary>
		/// StateEvent is fired whenever a Load got no sequences or an error loading data.
		/// </summary>
		public event EventHandler<EndPointStateEventArgs> StateEvent;

		/// <summary>
		/// Guards timeSequence, the position properties and the load flags. Background loads take
		/// it only to merge results, so the moves never see a half-merged list.
		/// </summary>
		private object commonLock = new object();

		#region Constructor

		/// <summary>
		/// Create a new sequence cursor.
		/// </summary>
		/// <param name="endPointId">Id of the endpoint</param>
		/// <param name="filter">A view filter</param>
		/// <param name="sequenceLoader">The sequence loader to get more data as needed</param>
		/// <param name="sequenceRetrieverSettings">Settings</param>
		public SubCursor(Guid endPointId, ISequenceLoaderFilter filter, ISequenceLoader sequenceLoader, SequenceRetrieverSettings sequenceRetrieverSettings) {
			EndPointId = endPointId;
			this.filter = filter;
			seqLoader = sequenceLoader;
			_sequenceRetrieverSettings = sequenceRetrieverSettings;
			timeSequence = new TimeSequence();
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Set the state of this cursor.
		/// </summary>
		/// <param name="jobState">The parameter jobState specifies the current state of the cursor.</param>
		public void SetJobState(JobState jobState) {
			this.jobState = jobState;
		}

		/// <summary>
		/// Move to initial position of the cursor, consider current the baseTime of the CursorParameters (jobState).
		/// 
		/// If we have reached the end of the collection the function returns false.
		/// </summary>
		/// <returns>Return true when next was successful.</returns>
		public bool MoveInitial(out bool loadError) {
			loadError = false;
			// After a failed follow-up load, the previous CurrentTime and CurrentSequence are left
			// as they are.
			if (LoadErrorAfterInit) {
				return false;
			}
			CurrentTime = DateTime.MinValue;
			CurrentSequence = null;

			// Blocks until the initial load has merged its entries. Without this the count below
			// could read zero while data is still arriving.
			if (taskInitial != null) {
				taskInitial.Wait();
				taskInitial = null;
			}
			bool moveOk = false;
			lock (commonLock) {
				// An empty list after the initial load counts as a load error. Nothing is indexed
				// in that case, so the cursor stays at MinValue and null.
				loadError = timeSequence.Count == 0;
				if (!loadError) {
					switch (jobState.CursorParameters.Movement) {
						case CursorParameters.CursorMovement.TimeInterval: {
							// A base time before all recordings starts at the first sequence's
							// begin.
							if (jobState.BaseTime < timeSequence[0].TimeBegin) {
								CurrentSequence = timeSequence.First();
								CurrentTime = CurrentSequence.TimeBegin;
							}
							else if (timeSequence[timeSequence.Count - 1].TimeEnd < jobState.BaseTime) {
								// A base time after all recordings snaps the last end back onto
								// the step grid. The first sequence still ending at or after that
								// time then gives the position.
								var tempTime = SnapToTimeSliceBackwards(timeSequence[timeSequence.Count - 1].TimeEnd, jobState);
								CurrentSequence = timeSequence.First(seqEntry => tempTime <= seqEntry.TimeEnd);
								// The snapped time may fall in a gap before the chosen sequence,
								// so it is clamped up to that sequence's begin.
								CurrentTime = tempTime < CurrentSequence.TimeBegin ? CurrentSequence.TimeBegin : tempTime;
							}
							else {
								var tempTime = jobState.BaseTime;
								CurrentSequence = timeSequence.First(seqEntry => tempTime <= seqEntry.TimeEnd);
								CurrentTime = tempTime < CurrentSequence.TimeBegin ? CurrentSequence.TimeBegin : tempTime;
							}

							moveOk = true;
							break;
						}
						// In event mode the cursor sits on the trigger time, shifted by TimeSpan
						// when the shift stays inside the sequence.
						case CursorParameters.CursorMovement.EventInRecordingSequence: {
							if (jobState.BaseTime < timeSequence[0].TimeBegin) {
								CurrentSequence = timeSequence.First();
							}
							else if (timeSequence[timeSequence.Count - 1].TimeTrigged < jobState.BaseTime) {
								// Clamping to the first or last event leaves moveOk false; only a
								// base time inside the range counts as a successful move.
								CurrentSequence = timeSequence.Last();
							}
							else {
								CurrentSequence = timeSequence.First(seqEntry => jobState.BaseTime <= seqEntry.TimeTrigged);
								moveOk = true;
							}
							CurrentTime = TriggerTimePlusOffset(CurrentSequence);
							break;
						}
					}
				}
			}
			return moveOk;
		}

		/// <summary>
		/// With the new move implementation we need to make sure that the timespan used between the cursor positions includes the actual first sequence for sequential playback.
		/// 
		/// Currently the cursors are located on the time they are suppsoed to be located but we are not caching the sequence entry associated with whent the cursor requires us to
		/// get the timestamp. This means that the image association is loosely dependent on the cursor position the sequence entry you are bound to is going to be the first one
		/// containing the current timestamp in case the timestamp matches a start or end of the recording/event then the seuqence object could change there after, but otherwise
		/// the time stamp stays in there and we are stuck with the first one containing the timestamp (be it current, or a bit earlier).
		/// 
		/// This has an alteration of as a puzzle some parts of the screen will use one sequence while others are using the sequence the cursor got from the associated
		/// TimeGetAt function. Since the sequence is only potentially replaced in the above mentioned scenario the final puzzle when all cameras are aligned will never be properly
		/// sorted but will sometimes show consecutive frames.
		/// 
		/// A solution to this problem is the example of the CurrentSequence variable in the SubCursor class which is always assigned to the sequence relevant which
		/// ensures also that the CursorTime is always matching the CurrentSequence window. The functions named CalcNextMove and CalcPrevMove determines the timestamp move
		/// in the current sequence first if no more timestamps relevant in this sequence - find the next matching sequence
		/// this makes this implementation more robust against missing frames.
		/// </summary>
		/// <returns>In case we can't advance this returns false</returns>
		public bool MoveNext() {
			bool res = false;
			bool retryFromInitialization;
			do {
				retryFromInitialization = false;
				lock (commonLock) {
					var oldTime = CurrentTime;
					var oldSequence = CurrentSequence;

					var tempSequence = CurrentSequence;
					var tempTime = CurrentTime;
					CalcNextMove(ref tempSequence, ref tempTime);

					CurrentSequence = tempSequence;
					CurrentTime = tempTime;

					// Staying at the same time counts as a move only if the sequence changed. This
					// covers an entry that begins exactly where the previous one ends.
					res = oldTime < CurrentTime || (CurrentTime == oldTime && oldSequence != CurrentSequence);
				}

				// No progress while a forward load is still running: wait for it, then retry with
				// the extended list. The task is cleared first so the loop runs at most one extra
				// time.
				if (!res && taskForward != null) {
					taskForward.Wait();
					taskForward = null;
					retryFromInitialization = true;
				}
			} while (retryFromInitialization);

			return res;
		}

		/// <summary>
		/// With the new move implementation we need to make sure that the timespan used between the cursor positions includes the actual prev or next sequence.
		/// 
		/// Currently the cursors are located on the time they are suppsoed to be located but we are not caching the sequence entry associated with whent the cursor requires us to
		/// get the timestamp. This means that the image association is loosely dependent on the cursor position the sequence entry you are bound to is going to be the first one
		/// containing the current timestamp in case the timestamp matches a start or end of the recording/event then the seuqence object could change there after, but otherwise
		/// the time stamp stays in there and we are stuck with the first one containing the timestamp (be it current, or a bit earlier).
		/// 
		/// This has an alteration of as a puzzle some parts of the screen will use one sequence while others are using the sequence the cursor got from the associated
		/// TimeGetAt function. Since the sequence is only potentially replaced in the above mentioned scenario the final puzzle when all cameras are aligned will never be properly
		/// sorted but will sometimes show consecutive frames.
		/// 
		/// A solution to this problem is the example of the CurrentSequence variable in the SubCursor class which is always assigned to the sequence relevant which
		/// ensures also that the CursorTime is always matching the CurrentSequence window. The functions named CalcNextMove and CalcPrevMove determines the timestamp move
		/// in the current sequence first if no more timestamps relevant in this sequence - find the next matching sequence
		/// this makes this implementation more robust against missing frames.
		/// </summary>
		/// <returns>In case we can't advance this returns false</returns>
		public bool MovePrev() {
			bool res = false;
			bool retryFromInitialization;
			do {
				lock (commonLock) {
					var oldTime = CurrentTime;
					var oldSequence = CurrentSequence;

					var tempSequence = CurrentSequence;
					var tempTime = CurrentTime;
					CalcPrevMove(ref tempSequence, ref tempTime);
					// Landing on the first loaded entry while a backward load is pending is not
					// committed. The move then reports no progress, waits for the load and retries
					// on the extended list.
					if (timeSequence[0] != tempSequence || taskBackward == null) {
						CurrentSequence = tempSequence;
						CurrentTime = tempTime;
					}

					res = CurrentTime < oldTime || (CurrentTime == oldTime && oldSequence != CurrentSequence);
				}
				if (!res && taskBackward != null) {
					taskBackward.Wait();
					taskBackward = null;
					retryFromInitialization = true;
				}
				else retryFromInitialization = false;
			} while (retryFromInitialization);
			return res;
		}

		/// <summary>
		/// CalcNextMove determines the timestamp move in the current sequence first if no more timestamps
		/// relevant in this sequence - find the next matching sequence
		/// this makes this implementation more robust against missing frames.
		/// </summary>
		/// <param name="nextSequence">the next sequence entry based on the current sequence we are working from.</param>
		/// <param name="nextTime">the next time span specigif to the movement variable found in the jobState.</param>
		private void CalcNextMove(ref ISequenceEntry nextSequence, ref DateTime nextTime) {
			switch (jobState.CursorParameters.Movement) {
				case CursorParameters.CursorMovement.TimeInterval: {
					// Step forward by one TimeSpan and snap to the grid. If no entry ends at or
					// after the result, the position stays unchanged, and MoveNext reads that as
					// the end.
					var tempTime = SnapToTimeSliceBackwards(nextTime + jobState.CursorParameters.TimeSpan, jobState);
					var entry = timeSequence.FirstOrDefault(seqEntry => tempTime <= seqEntry.TimeEnd);
					if (entry != null) {
						nextSequence = entry;
						nextTime = tempTime < entry.TimeBegin ? entry.TimeBegin : tempTime;
					}

					break;
				}
				case CursorParameters.CursorMovement.EventInRecordingSequence: {
					// IndexOf relies on reference equality with list entries, so the current
					// sequence must come from this list. At the last event (or at -1 with an empty
					// list) nothing changes.
					var nextIndex = timeSequence.IndexOf(nextSequence);
					if (nextIndex < timeSequence.Count - 1) {
						nextSequence = timeSequence[nextIndex + 1];
						nextTime = TriggerTimePlusOffset(nextSequence);
					}
					break;
				}
			}
		}

		/// <summary>
		/// CalcPrevMove determines the timestamp move in the current sequence first if no more timestamps
		/// relevant in this sequence - find the previous matching sequence
		/// this makes this implementation more robust against missing frames.
		/// </summary>
		/// <param name="prevSequence">the previous sequence entry based on the current sequence we are working from.</param>
		/// <param name="prevTime">the previous time span specigif to the movement variable found in the jobState.</param>
		private void CalcPrevMove(ref ISequenceEntry prevSequence, ref DateTime prevTime) {
			switch (jobState.CursorParameters.Movement) {
				case CursorParameters.CursorMovement.TimeInterval: {
					// No backward step from at or before the first loaded begin; the position
					// stays and MovePrev sees no progress.
					if (timeSequence[0].TimeBegin < prevTime) {
						DateTime tempTime;
						var localPrevTime = prevTime;
						// At a sequence's begin, stepping back jumps to the snapped end of the
						// nearest earlier sequence instead of landing in the gap between them.
						if (localPrevTime == prevSequence.TimeBegin) {
							var result = timeSequence.Last(seqEntry => seqEntry.TimeEnd < localPrevTime);
							tempTime = SnapToTimeSliceBackwards(result.TimeEnd, jobState);
						}
						else {
							tempTime = SnapToTimeSliceBackwards(localPrevTime - jobState.CursorParameters.TimeSpan, jobState);
						}

						prevSequence = timeSequence.First(seqEntry => tempTime <= seqEntry.TimeEnd);
						// As in MoveInitial, a snapped time inside a gap is clamped up to the
						// begin of the next sequence.
						prevTime = tempTime < prevSequence.TimeBegin ? prevSequence.TimeBegin : tempTime;
					}
					break;
				}
				case CursorParameters.CursorMovement.EventInRecordingSequence: {
					var prevIndex = timeSequence.IndexOf(prevSequence);
					if (prevIndex > 0) {
						prevSequence = timeSequence[prevIndex - 1];
						prevTime = TriggerTimePlusOffset(prevSequence);
					}
					break;
				}
			}
		}

		/// <summary>
		/// Example: trigger 10:00:00, TimeSpan 5 s, sequence 09:59:50–10:00:03. 10:00:05 lies
		/// outside the sequence, so the trigger time itself is used.
		/// </summary>
		private DateTime TriggerTimePlusOffset(ISequenceEntry sequenceEntry) {
			var result = sequenceEntry.TimeTrigged + jobState.CursorParameters.TimeSpan;
			result = sequenceEntry.TimeBegin <= result && result <= sequenceEntry.TimeEnd ? result : sequenceEntry.TimeTrigged;
			return result;
		}

		/// <summary>
		/// Move given DateTime to the previous potential CursorTimeTime based on CursorParameter
		/// value TimeSpan and the BaseTime.
		/// 
		/// Note: This results always in a DateTime smaller or equal to the given DateTime.
		/// 
		/// For example
		/// base time is 00:00:00, given DateTime is 00:05:00
		/// snapped time is 00:04:54 (based on TimeSpan = 00:00:07)
		/// snapped time is 00:04:45 (based on TimeSpan = 00:00:19)
		/// </summary>
		/// <param name="dt">Given DateTime</param>
		/// <param name="jobState">JobState</param>
		/// <returns>previous potential CursorTime</returns>
		public static DateTime SnapToTimeSliceBackwards(DateTime dt, JobState jobState) {
			var res = dt;
			// Example from the summary: 300 s past base, step 7 s, 300 % 7 = 6, result 294 s =
			// 00:04:54. A zero TimeSpan makes the modulo throw DivideByZeroException.
			if (jobState.BaseTime < dt) {
				// The result takes its Kind from BaseTime, not from dt.
				res = new DateTime(
					dt.Ticks - (dt.Ticks - jobState.BaseTime.Ticks) % jobState.CursorParameters.TimeSpan.Ticks,
							   jobState.BaseTime.Kind);

			}
			else if (jobState.BaseTime > dt) {
				// Before the base time the remainder is measured the other way. Example: base
				// 00:01:00, dt 00:00:50, step 7 s: 10 % 7 = 3, snap = 4, result 00:00:46. When the
				// distance is an exact multiple, snap equals the step and dt is kept.
				var snap = (jobState.CursorParameters.TimeSpan.Ticks -
						   (jobState.BaseTime.Ticks - dt.Ticks) % jobState.CursorParameters.TimeSpan.Ticks);
				if (snap < jobState.CursorParameters.TimeSpan.Ticks) {
					res = new DateTime(dt.Ticks - snap, jobState.BaseTime.Kind);
				}
			}
			// Only logged; the value is still returned.
			if (res > dt) {
				var str = $"SubCursor.SnapToTimeBackwards failed, res > dt ({res:HH.mm.ss.fff} > {dt:HH.mm.ss.fff}, basetime={jobState.BaseTime:HH.mm.ss.fff})";
				SequenceRetriever.Logger.LogDebug(str);
			}
			return res;
		}

		/// <summary>
		/// Move given DateTime to the next potential CursorTimeTime based on CursorParameter
		/// value TimeSpan and the BaseTime.
		/// 
		/// Note: This results always in a DateTime bigger or equal to the given DateTime.
		///
		/// For example
		/// base time is 00:00:00, given DateTime is 00:05:00
		/// snapped time is 00:05:01 (based on TimeSpan = 00:00:07)
		/// snapped time is 00:05:04 (based on TimeSpan = 00:00:19)
		/// </summary>
		/// <param name="dt">Given DateTime</param>
		/// <param name="jobState"></param>
		/// <returns>next potential CursorTime</returns>		
		public static DateTime SnapToTimeSliceForwards(DateTime dt, JobState jobState) {
			// Always adds a full step, so a dt already on the grid moves to the next grid point
			// rather than staying put.
			return SnapToTimeSliceBackwards(dt, jobState) + jobState.CursorParameters.TimeSpan;
		}
		#region WaitForPendingLoads

		/// <summary>
		/// Wait for all pending load operations to end since each loading is run asynchronously.
		/// </summary>
		public void WaitForPendingLoads() {
			if (taskInitial != null) {
				taskInitial.Wait();
				taskInitial = null;
			}
			if (taskForward != null) {
				taskForward.Wait();
				taskForward = null;
			}
			if (taskBackward != null) {
				taskBackward.Wait();
				taskBackward = null;
			}
		}
		#endregion

		#region SetCurrentFocusTime

		/// <summary>
		/// Set the current focus time of the cursor.
		/// </summary>
		/// <param name="dt">Indicate the DateTime for the focus time to set.</param>
		/// <param name="direction">Indicate the direction to specify where the focus time is.</param>
		public void SetCurrentFocusTime(DateTime dt, SequenceDirection direction) {
			lock (commonLock) {
				// Wait(0) only clears tasks that have already finished, so a still-running load
				// keeps its slot and is not started twice.
				if (taskInitial != null && taskInitial.Wait(0))
					taskInitial = null;

				if (taskBackward != null && taskBackward.Wait(0))
					taskBackward = null;

				if (taskForward != null && taskForward.Wait(0))
					taskForward = null;

				switch (direction) {
					case SequenceDirection.Initial:
						// An initial load is always started and replaces any reference to a
						// previous initial task that is still running.
						taskInitial = ThreadPoolTask.Create(LoadSequencesAsync, new TaskInfo(dt, direction, jobState));
						break;

					case SequenceDirection.Backward: {
						// Indexes timeSequence[0], so this requires a non-empty list. The load
						// starts from the current first begin.
						if (taskBackward == null && CheckForLoadBasedOnCursorType(dt, direction)) {
							taskBackward = ThreadPoolTask.Create(LoadSequencesAsync, new TaskInfo(timeSequence[0].TimeBegin, direction, jobState));
						}
						break;
					}

					case SequenceDirection.Forward: {
						if (taskForward == null && CheckForLoadBasedOnCursorType(dt, direction)) {
							taskForward = ThreadPoolTask.Create(LoadSequencesAsync, new TaskInfo(timeSequence[timeSequence.Count - 1].TimeEnd, direction, jobState));
						}
						break;
					}

					default: {
						break;
					}
				}
			}
		}

		private bool CheckForLoadBasedOnCursorType(DateTime dt, SequenceDirection direction) {
			bool result = false;
			lock (commonLock) {
				switch (direction) {
					case SequenceDirection.Initial: {
						break;
					}

					case SequenceDirection.Backward: {
						switch (jobState.CursorParameters.Movement) {
							case CursorParameters.CursorMovement.TimeInterval: {
								if (LoadLastBackwardFound) {
									break;
								}
								ISequenceEntry nextSequence = CurrentSequence;
								DateTime nextTime = CurrentTime;
								CalcPrevMove(ref nextSequence, ref nextTime);
								// Backward loading is needed once the next step back would land on
								// the first loaded entry.
								result = nextSequence == timeSequence[0];
								break;
							}
							case CursorParameters.CursorMovement.EventInRecordingSequence: {
								if (LoadLastBackwardFound) {
									break;
								}
								ISequenceEntry nextSequence = CurrentSequence;
								DateTime nextTime = CurrentTime;
								CalcPrevMove(ref nextSequence, ref nextTime);
								result = nextSequence == timeSequence[0];
								break;
							}
						}
						break;
					}

					case SequenceDirection.Forward: {
						switch (jobState.CursorParameters.Movement) {
							case CursorParameters.CursorMovement.TimeInterval: {
								if (LoadLastForwardFound) {
									break;
								}
								ISequenceEntry nextSequence = CurrentSequence;
								DateTime nextTime = CurrentTime;
								CalcNextMove(ref nextSequence, ref nextTime);
								// In time mode a forward load is needed when the next step would
								// not change the time, meaning the end of the loaded data is
								// reached.
								result = nextTime == CurrentTime;
								break;
							}
							case CursorParameters.CursorMovement.EventInRecordingSequence: {
								if (LoadLastForwardFound) {
									break;
								}
								ISequenceEntry nextSequence = CurrentSequence;
								DateTime nextTime = CurrentTime;
								CalcNextMove(ref nextSequence, ref nextTime);
								// In event mode it is needed when the next event would be the last
								// loaded one.
								result = nextSequence == timeSequence[timeSequence.Count - 1];
								break;
							}
						}
						break;
					}

					default: {
						break;
					}
				}
			}
			return result;
		}

		#endregion SetCurrentFocusTime

		/// <summary>
		/// Get a number of initial sequence entries.
		/// 
		/// Return chunks with timeLimit and countLimit.
		/// </summary>
		/// <param name="time">The time where to get initial sequence entries around.</param>
		/// <param name="timeLimit">A limit of the time span.</param>
		/// <param name="countLimit">A limit of the count of sequence entries.</param>
		/// <returns>Return chunks of sequence entries.</returns>
		private ISequenceEntry[] GetInitialChunks(DateTime time, TimeSpan timeLimit, int countLimit) {
			return seqLoader.SequencesGetAroundTime (EndPointId, filter, time, timeLimit, countLimit);
		}

		/// <summary>
		/// Get a number of sequence entries including the given sequence entry up to timespan timeLimit.
		/// </summary>
		/// <param name="fromEntry">The given sequence entry as a match.</param>
		/// <param name="timeLimit">A limit of the time span.</param>
		/// <param name="countLimit">A limit of the count of sequence entries.</param>
		/// <returns>Return chunks of consecutive sequence entries.</returns>
		private ISequenceEntry[] GetNextChunk(ISequenceEntry fromEntry, TimeSpan timeLimit, int countLimit) {
			return seqLoader.SequencesGetFromSequence(EndPointId, filter, fromEntry, timeLimit, countLimit);
		}

		/// <summary>
		/// Get a number of sequence entries including the given sequence entry up to times(-1) the timespan timeLimit.
		/// </summary>
		/// <param name="fromEntry">The given sequence entry as a match.</param>
		/// <param name="timeLimit">A limit of the timespan.</param>
		/// <param name="countLimit">A limit of the count of sequence entries.</param>
		/// <returns>Return chunks of consecutive sequence entries.</returns>
		private ISequenceEntry[] GetPreviousChunk(ISequenceEntry fromEntry, TimeSpan timeLimit, int countLimit) {
			return seqLoader.SequencesGetFromSequence(EndPointId, filter, fromEntry, timeLimit.Negate(), countLimit);
		}

		/// <summary>
		/// A thread pool task to solely load sequence entries.
		/// </summary>
		/// <param name="obj">Needed by the ThreadPool operations in the form of an additional arg.</param>
		private void LoadSequencesAsync(object obj) {
			TaskInfo taskInfo = (TaskInfo)obj;
			ISequenceEntry[] chunk = null;

			try {
				if (taskInfo.JobState.CursorParameters.Movement == CursorParameters.CursorMovement.EventInRecordingSequence ||
				   (taskInfo.JobState.CursorParameters.Movement == CursorParameters.CursorMovement.TimeInterval && taskInfo.Direction == SequenceDirection.Initial)) {
					// Move: EventsIn or any Direction or TimeInterval and Direction is Initial

					// Locals for tasks
					int slotSequences = Math.Max(_sequenceRetrieverSettings.MinLoadCountSequencesOnly, ((jobState.EndIndex - jobState.StartIndex) / jobState.EndPoints.Count) + 1);

					// Initialize Position of Cursor "CursorTime" in time sequence "SubCursorSequences"
					switch (taskInfo.Direction) {
						case SequenceDirection.Initial:
							// Get many sequences around given time
							chunk = GetInitialChunks(taskInfo.DateTime, _sequenceRetrieverSettings.RetrieverMaxLoadTimeSpan, Math.Max(2, (slotSequences / 2) + 1));
							break;

						case SequenceDirection.Backward:
							// Get some sequences before first entry in time sequence "SubCursorSequences"
							chunk = GetPreviousChunk(timeSequence.First(), _sequenceRetrieverSettings.RetrieverMaxLoadTimeSpan, Math.Max(2, slotSequences));
							break;

						case SequenceDirection.Forward:
							// Get some sequences behind last entry in time sequence "SubCursorSequences"
							chunk = GetNextChunk(timeSequence.Last(), _sequenceRetrieverSettings.RetrieverMaxLoadTimeSpan, Math.Max(2, slotSequences));
							break;
					}

					// Modify TimeSequence
					lock (commonLock) {
						// Merging and the end flags are done under the lock so moves see the list
						// and flags change together.
						bool success = timeSequence.AddOrdered(chunk, taskInfo.Direction);
						switch (taskInfo.Direction) {
							case SequenceDirection.Initial:
								// A requested time outside the loaded range, or an empty result,
								// means there is nothing further that way.
								LoadLastBackwardFound = !success || taskInfo.DateTime < timeSequence[0].TimeBegin;
								LoadLastForwardFound = !success || timeSequence[timeSequence.Count - 1].TimeEnd < taskInfo.DateTime;
								if (!LoadLastBackwardFound) {
									if (taskInfo.JobState.CursorParameters.Movement == CursorParameters.CursorMovement.TimeInterval) {
										// If the loaded data spans less than one step, the task is
										// switched to Backward. The block below then loads more in
										// the same run; TaskInfo.Direction is writable for this.
										if (timeSequence.First().TimeBegin >= timeSequence.Last().TimeEnd - taskInfo.JobState.CursorParameters.TimeSpan) {
											taskInfo.Direction = SequenceDirection.Backward;
										}
									}
								}
								break;
							case SequenceDirection.Backward:
								LoadLastBackwardFound = !success;
								break;
							case SequenceDirection.Forward:
								LoadLastForwardFound = !success;
								break;
							default:
								break;
						}
					}
				}

				if (taskInfo.JobState.CursorParameters.Movement == CursorParameters.CursorMovement.TimeInterval 
				    && taskInfo.Direction != SequenceDirection.Initial) {
					// Move: TimeIntervalIn and Backward or Foward

					// Locals
					TimeSpan timeLimitMoves = TimeSpan.FromTicks(Math.Max(_sequenceRetrieverSettings.MinLoadTimeSlicingOnly.Ticks, (taskInfo.JobState.CursorParameters.TimeSpan.Ticks * (jobState.EndIndex - jobState.StartIndex) / jobState.EndPoints.Count) + 1));
					// Collected into a separate list first so the result can be checked before it
					// reaches timeSequence.
					TimeSequence temp = new TimeSequence();
					bool success = false;

					// Load all missing sequences to get continuosness
					switch (taskInfo.Direction) {
						case SequenceDirection.Backward: {
							chunk = GetPreviousChunk(timeSequence.First(), timeLimitMoves, int.MaxValue);
							break;
						}
						case SequenceDirection.Forward: {
							chunk = GetNextChunk(timeSequence.Last(), timeLimitMoves, int.MaxValue);
							break;
						}
					}

					// Sort sequences on timeline and add them
					// Confinue with loading sequences backwards or forwards if end time of loaded sequences 
					// is less than the end time of sequences loaded before or if it is bigger
					if (temp.AddOrdered(chunk, SequenceDirection.Initial)) {
						switch (taskInfo.Direction) {
							case SequenceDirection.Backward:
								// Accepted only if the new data reaches more than one full step
								// past the current first begin; otherwise fewer than one step
								// would be gained.
								success = temp[0].TimeBegin < timeSequence.First().TimeBegin - taskInfo.JobState.CursorParameters.TimeSpan;
								break;
							case SequenceDirection.Forward:
								success = timeSequence.Last().TimeEnd + taskInfo.JobState.CursorParameters.TimeSpan < temp[temp.Count - 1].TimeEnd;
								break;
						}
					}
					if (!success) {
						switch (taskInfo.Direction) {
							case SequenceDirection.Backward:
								// Fallback: request two more entries with the full time limit,
								// starting from the chunk just loaded or, if it was empty, from
								// the current edge.
								chunk = GetPreviousChunk(temp.Count == 0 ? timeSequence.First() : temp.First(), _sequenceRetrieverSettings.RetrieverMaxLoadTimeSpan, 2);
								break;
							case SequenceDirection.Forward:
								chunk = GetNextChunk(temp.Count == 0 ? timeSequence.Last() : temp.Last(), _sequenceRetrieverSettings.RetrieverMaxLoadTimeSpan, 2);
								break;
						}
						// An empty temp cannot be extended by Backward or Forward, because those
						// need an existing first or last entry.
						success = temp.AddOrdered(chunk, temp.Count > 0 ? taskInfo.Direction : SequenceDirection.Initial);
					}
					chunk = temp.ToArray();

					// Modify TimeSequence
					lock (commonLock) {
						// Short-circuits: when the checks failed, nothing is merged and the end
						// flag is set for that direction.
						success = success && timeSequence.AddOrdered(chunk, taskInfo.Direction);
						switch (taskInfo.Direction) {
							case SequenceDirection.Backward:
								LoadLastBackwardFound = !success;
								break;
							case SequenceDirection.Forward:
								LoadLastForwardFound = !success;
								break;
						}
					}
				}

				// Checked after the merge, so an initial load that merged nothing reports
				// NoSequences.
				if (taskInfo.Direction == SequenceDirection.Initial && timeSequence.Count == 0) {
					OnStateEvent(new EndPointStateEventArgs(taskInfo.JobState.JobId, EndPointId, EndPointStateEventArgs.StateEnum.NoSequences));
				}
			}
			catch(Exception ex) {
				SequenceRetriever.Logger.LogDebug("Sequence Cursor EndPointId={0} ex:{1}", EndPointId, ex);
				
				lock (commonLock) {
					// An initial failure closes both ends; a directional failure closes only its
					// own end.
					LoadLastBackwardFound |= taskInfo.Direction == SequenceDirection.Initial || taskInfo.Direction == SequenceDirection.Backward;
					LoadLastForwardFound |= taskInfo.Direction == SequenceDirection.Initial || taskInfo.Direction == SequenceDirection.Forward;
					// Only directional failures block MoveInitial; an initial failure can be
					// retried.
					LoadErrorAfterInit |= taskInfo.Direction == SequenceDirection.Backward || taskInfo.Direction == SequenceDirection.Forward;
				}
				// Raised outside the lock, so handlers may call back into the cursor without
				// deadlocking on commonLock.
				OnStateEvent(new EndPointStateEventArgs(taskInfo.JobState.JobId, EndPointId, taskInfo.Direction == SequenceDirection.Initial ?
				                                                                              EndPointStateEventArgs.StateEnum.NoSequences : 
				                                                                              EndPointStateEventArgs.StateEnum.LoadErrorAfterInit));
			}
		}

		/// <summary>
		/// A task object containing task specifc DateTime, a SequenceDirection and a JobState.
		/// </summary>
		private class TaskInfo {
			/// <summary>
			/// A date and time for a task.
			/// </summary>
			public DateTime DateTime { get; private set; }
			public SequenceDirection Direction { get; set; }
			public JobState JobState { get; private set; }

			/// <summary>
			/// Instantiate a new TaskInfo with DateTime, Direction and a JobState.
			/// </summary>
			/// <param name="dateTime">Additional information due to any task will be DateTime.</param>
			/// <param name="direction">Additional information due to any task will be a SequenceDirection.</param>
			/// <param name="jobState">JobState arg.</param>
			public TaskInfo(DateTime dateTime, SequenceDirection direction, JobState jobState) {
				DateTime = dateTime;
				Direction = direction;
				JobState = jobState;
			}
		}

		#endregion

		protected virtual void OnStateEvent(EndPointStateEventArgs e) {
			StateEvent?.Invoke(this, e);
		}
	}
}
