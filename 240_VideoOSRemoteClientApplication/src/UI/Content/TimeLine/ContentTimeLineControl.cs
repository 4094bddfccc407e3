/*
 * Draws a vertical per-minute timeline of recorded video and detected activity for each camera in
 * the selected view, centred on the current browse time, and turns dragging, scrolling,
 * double-clicking and zooming into browse-time changes. SetConfigurationItemList builds one
 * DeviceTimeLine per eligible camera. QueryNewTimeLineData asks each one through DataNeeded which
 * interval it lacks and raises NewTimeLineDataRequestEvent. The host answers through
 * SetTimeLineData, which merges the data with AppendDeviceTimeLine, paints that camera's column
 * into a shared bitmap with DrawBitmapBuffer and trims with CleanUpBuffer; Paint then copies out
 * the visible slice. The browse time and spans live in static DeviceTimeLine fields that the
 * control keeps updated. A request must be marked pending before its answer arrives, or the answer
 * is dropped.
 */
extern alias Integration;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using VideoOS.Common.API;
using VideoOS.Shared.ServerAPI;
using VideoOS.Common.Proxy.Recorder;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Configuration;
using CommandApiIDs = Integration::VideoOS.Common.Integration.CommandApiIDs;

namespace VideoOS.RemoteClient.Application.UI.Content.TimeLine
{
	/// <summary>
	/// Row y of _timeLineBitmap is minute y after _bufferBeginTime. Each camera gets a 1-pixel
	/// column at x = width / (cameras + 1) * (index + 1).
	/// </summary>
	public class ContentTimeLineControl : UserControl
	{
		/// <summary>
		/// When several series cover the same minute, ActivitiesDetected wins over
		/// RecordedDataAvailable, and either wins over Empty.
		/// </summary>
		public enum TimeLineType : byte { Empty = 0, RecordedDataAvailable = 1, ActivitiesDetected = 2 };

		/// <summary>
		/// Holds one TimeLineType per _interval from _beginTime up to, but not including, _endTime.
		/// Equality compares only the device id, so List.Contains, IndexOf and Remove on the
		/// control's buffer can look an entry up with a throwaway new DeviceTimeLine(id).
		/// </summary>
		public class DeviceTimeLine : IEquatable<DeviceTimeLine>, IEnumerable<TimeLineType>
		{
			/// <summary>
			/// DataNeeded returns the first four values. ResetTimeline is produced only by the
			/// control's per-device QueryNewTimeLineData.
			/// </summary>
			public enum DataNeededStatus { DataNeeded, NoDataNeeded, PostIntervalTruncated, QueryPending, ResetTimeline };
			/// <summary>
			/// The last interval asked for. AppendDeviceTimeLine compares the received range with
			/// it to decide whether the server cut the answer short.
			/// </summary>
			private struct PendingInterval
			{
				public DateTime beginTime;
				public DateTime endTime;

				public void SetInterval(DateTime beginTime, DateTime endTime)
				{
					this.beginTime = beginTime;
					this.endTime = endTime;
				}
			}

            /// <summary>
            /// Requery returns false only while truncated and less than one minute has passed since
            /// RecordTruncation; in every other case it returns true.
            /// </summary>
            private class IntervalTruncated
            {
                private TimeSpan _requeryInterval = new TimeSpan(0, 1, 0);

                public DateTime lastQuery;
                public bool truncated;

                public void RecordTruncation()
                {
                    lastQuery = DateTime.Now;
                    truncated = true;
                }

                public bool Requery()
                {
                    bool requery = true;
                    if (truncated)
                    {
                        Trace.WriteLine("Difference: " + (DateTime.Now - lastQuery).TotalMilliseconds.ToString());
                        Trace.WriteLine("Last query: " + lastQuery.ToString("o"));
                        Trace.WriteLine("now: " + DateTime.Now.ToString("o"));
                        if (DateTime.Now - lastQuery < _requeryInterval)
                        {
                            requery = false;
                        }
                    }
                    return requery;
                }


            }
			/// <summary>
			/// Stores the wall-clock moment of Set and the browse time at that moment. An unset
			/// timer counts as expired, so callers can treat "never set" and "timed out" alike.
			/// </summary>
			private class TimeStampTimer
			{
				private DateTime? _setTime;
				private DateTime _browseTimeAtTimeStamp;
				private TimeSpan _timerInterval = new TimeSpan(0, 1, 0);
				
				/// <summary>
				/// Replaces the one-minute default with the caller's interval.
				/// </summary>
				public TimeStampTimer(TimeSpan timerInterval)
				{
					_timerInterval = timerInterval;
				}

				public void Set(DateTime browseTimeAtTimeStamp)
				{
					_setTime = DateTime.Now;
					_browseTimeAtTimeStamp = browseTimeAtTimeStamp;
				}

				public bool IsSet()
				{
					if (_setTime != null)
					{
						return true;
					}
					return false;
				}

				public void Reset()
				{
					_setTime = null;
				}

				/// <summary>
				/// Example with a 10 s timer set at 12:00:00: the call returns false at 12:00:05
				/// and true from 12:00:10 on. Reset makes it return true at once.
				/// </summary>
				public bool Timeout()
				{
					bool expired = true;
					if (_setTime != null && DateTime.Now - _setTime < _timerInterval)
					{
						expired = false;
					}
					return expired;
				}

				/// <summary>
				/// Keeps the value from the last Set, because Reset clears only the set time.
				/// Before any Set this is DateTime.MinValue.
				/// </summary>
				public DateTime BrowseTimeAtTimeStamp
				{
					get { return _browseTimeAtTimeStamp; }
				}
			}

			/// <summary>
			/// These statics are shared by every device timeline. The control writes them through
			/// TimeLineSpan, TimeLinePrePostBufferSpan and CurrentTime, so all cameras compute
			/// requests around the same window.
			/// </summary>
			private static TimeSpan _timeLineSpan = new TimeSpan(2, 0, 0);
			private static DateTime _currentTime = DateTime.Now;
			private static TimeSpan _timeLinePrePostBufferSpan = new TimeSpan(2, 0, 0);
			private Guid _deviceId;
			/// <summary>
			/// Entry n covers _beginTime + n * _interval. Entries are only appended at the end or
			/// inserted at the front, so the list stays contiguous in time.
			/// </summary>
			private List<TimeLineType> _deviceTimeLineBuffer = new List<TimeLineType>();
			private DateTime? _beginTime = null;
			private DateTime? _endTime = null;
			/// <summary>
			/// Stays one minute here, matching the control's assumption of one bitmap row per
			/// minute.
			/// </summary>
			private TimeSpan _interval = new TimeSpan(0, 1, 0);
			/// <summary>
			/// Data is requested once a visible edge comes within 30 minutes of a buffered edge,
			/// not only after it passes that edge.
			/// </summary>
			private TimeSpan _queryNewDataThreshold = new TimeSpan(0, 30, 0);
			/// <summary>
			/// The pre timer, once set, blocks pre-side requests until it is Reset. The post timer
			/// only delays them for its one minute.
			/// </summary>
			private TimeStampTimer _preIntervalTruncated = new TimeStampTimer(new TimeSpan(0, 1, 0));
			private TimeStampTimer _postIntervalTruncated = new TimeStampTimer(new TimeSpan(0, 1, 0));
			/// <summary>
			/// A request not answered within 10 s stops counting as pending, so DataNeeded may
			/// issue another one.
			/// </summary>
			private TimeStampTimer _queryPending = new TimeStampTimer(new TimeSpan(0, 0, 10));
			private PendingInterval _pendingInterval;

			public DeviceTimeLine(Guid deviceId)
			{
				_deviceId = deviceId;
			}

			public DateTime? BeginTime
			{
				get { return _beginTime; }
				set { _beginTime = value; }
			}

			public DateTime? EndTime
			{
				get { return _endTime; }
				set { _endTime = value; }
			}

			public TimeSpan Interval
			{
				get { return _interval; }
				set { _interval = value; }
			}

			public Guid DeviceId
			{
				get { return _deviceId; }
				set { _deviceId = value; }
			}

			/// <summary>
			/// Replaces the entries without changing _beginTime or _endTime. The caller must keep
			/// the count consistent with those bounds.
			/// </summary>
			public List<TimeLineType> TimeLineData
			{
				set { _deviceTimeLineBuffer = value; }
			}

			public static TimeSpan TimeLineSpan
			{
				get { return _timeLineSpan; }
				set { _timeLineSpan = value; }
			}

			public static TimeSpan TimeLinePrePostBufferSpan
			{
				get { return _timeLinePrePostBufferSpan; }
				set { _timeLinePrePostBufferSpan = value; }
			}

			public static DateTime CurrentTime
			{
				get { return _currentTime; }
				set { _currentTime = value; }
			}

			public int NbrOfTotalPoints
			{
				get { return _deviceTimeLineBuffer.Count; }
			}

			/// <summary>
			/// Out-of-range positions give Empty instead of throwing, so drawing loops that run
			/// past either end paint no-data colour.
			/// </summary>
			public TimeLineType this[int pos]
			{
				get
				{
					if (pos > _deviceTimeLineBuffer.Count - 1 || pos < 0)
					{
						return TimeLineType.Empty;
					}
					return _deviceTimeLineBuffer[pos];
				}
			}

			/// <summary>
			/// Clears the pending and truncation timers but keeps the buffered entries and bounds.
			/// </summary>
			public void Reset()
			{
				_queryPending.Reset();
				_postIntervalTruncated.Reset();
				_preIntervalTruncated.Reset();
			}

			/// <summary>
			/// Lets the control request an exact range without going through DataNeeded. It marks
			/// the query as pending so the answer is accepted, and the range is compared against
			/// the answer to detect truncation.
			/// </summary>
			public void SetPendingInterval(DateTime beginTime, DateTime endTime)
			{
				_pendingInterval.beginTime = beginTime;
				_pendingInterval.endTime = endTime;
				_queryPending.Set(_currentTime);
			}

			/// <summary>
			/// Merges one answer, possibly several series such as recordings and activities, into
			/// the buffer. It extends the buffer at the end when the data reaches past _endTime or
			/// the buffer is empty, and at the front when the data reaches before _beginTime. The
			/// out values give the added range; both are DateTime.MinValue when nothing was added.
			/// Returns true only when entries were added. Every return after the pending check
			/// clears _queryPending.
			/// </summary>
			public bool AppendDeviceTimeLine(TimeLineInformationData[] tlids, out DateTime addedSectionBeginTime, out DateTime addedSectionEndTime)
			{
				bool modifyedTimeline = false;
				addedSectionBeginTime = new DateTime();
				addedSectionEndTime = new DateTime();

				// Answers that arrive with no request pending, or more than 10 s after one, are
				// ignored.
				if (!_queryPending.IsSet())
				{
					Trace.WriteLine("Received timeline with no request pending");
					return false;
				}

				// Expects at least one element. Interval.MicroSeconds * 10 turns microseconds into
				// 100 ns ticks. For example, 60,000,000 µs with a count of 120 puts tlMax two
				// hours after BeginTime.
				DateTime tlMin = tlids[0].BeginTime;
				DateTime tlMax = tlids[0].BeginTime + new TimeSpan(tlids[0].Interval.MicroSeconds * 10 * tlids[0].Count);
				int bufferMaxLength = 0;

				foreach (TimeLineInformationData tlid in tlids)
				{
					// A series with samples but a zero interval cannot be mapped to minutes,
					// because the index math below divides by that interval. It is treated as a
					// truncated end, so the post side is retried only after the one-minute timer.
					if (tlid.Count > 0 && tlid.Interval.MicroSeconds < 1)
					{
						Trace.WriteLine("Received tineline with count of: " + tlid.Count + " and interval of: " + tlid.Interval.MicroSeconds);
						Trace.WriteLine("  Setting post interval as truncated to start the query timer");
						_postIntervalTruncated.Set(_currentTime);
                        _queryPending.Reset();
                        return false;
					}

					if (tlid.BeginTime < tlMin)
					{
						tlMin = tlid.BeginTime;
					}

					if (tlid.BeginTime + new TimeSpan(tlid.Interval.MicroSeconds * 10 * tlid.Count) > tlMax)
					{
						tlMax = tlid.BeginTime + new TimeSpan(tlid.Interval.MicroSeconds * 10 * tlid.Count);
					}

					if (tlid.Count > bufferMaxLength)
					{
						bufferMaxLength = tlid.Count;
					}
				}

				try
				{
					// Picks exactly one branch: append newer data, prepend older data, or, when
					// the answer lies inside the current bounds, only record a truncation.
					if (_beginTime == null || tlMax > _endTime)
					{
						#region Add data to timeline at the end

						Trace.WriteLine("Initializing or adding newer data");

						// An answer that ends before the requested end marks the end as truncated.
						// If every series is empty, there is nothing to add and the call stops
						// here.
						if (tlMax < _pendingInterval.endTime)
						{
							_postIntervalTruncated.Set(_currentTime);
							Trace.WriteLine("End of interval truncated");
							if (bufferMaxLength < 1)
							{
								_queryPending.Reset();
								return false;
							}
						}
						else
						{
							_postIntervalTruncated.Reset();
						}

						// The first fill starts at the requested begin, not at the first sample.
						// Minutes before the first sample become Empty, because
						// FindTimeLineTypeInInterval rejects negative indices.
						if (_beginTime == null)
						{
							_endTime = _pendingInterval.beginTime;
							_beginTime = _endTime;
						}

						if (tlMin > _endTime)
						{
							Trace.TraceError("Gab detected in data received for never time line data");	// this should be a fatal error
						}

						TimeLineType tlType;
						int startIndex;
						int endIndex;

						DateTime index = _endTime.Value;
						addedSectionBeginTime = _endTime.Value;
						// Adds an entry only when a whole interval fits before tlMax; a trailing
						// partial minute waits for a later answer. Example: _endTime 10:00, tlMax
						// 10:02:30 and a one-minute interval add entries for 10:00 and 10:01, and
						// _endTime becomes 10:02.
						while (index + _interval <= tlMax)
						{
							tlType = TimeLineType.Empty;
							foreach (TimeLineInformationData tlid in tlids)
							{
								// The floor of the start offset and the ceiling of the end offset,
								// minus one, select every sample that overlaps [index, index +
								// _interval). Example: a series beginning at 10:00 with 30 s
								// samples and index 10:01 gives samples 2 through 3.
								startIndex = (int)Math.Floor((double)(index - tlid.BeginTime).Ticks / new TimeSpan(tlid.Interval.MicroSeconds * 10).Ticks);
								endIndex = (int)Math.Ceiling((double)(index + _interval - tlid.BeginTime).Ticks / new TimeSpan(tlid.Interval.MicroSeconds * 10).Ticks);
								endIndex--;

								TimeLineType tlType2 = FindTimeLineTypeInInterval(tlid, startIndex, endIndex);

								if (tlType2 != TimeLineType.Empty)
								{
									// Once any series reports activity for this minute, later
									// series cannot downgrade it to recorded data.
									tlType = tlType == TimeLineType.ActivitiesDetected ? TimeLineType.ActivitiesDetected : tlType2;
								}
							}
							_deviceTimeLineBuffer.Add(tlType);
							index += _interval;
						}

						// _endTime becomes the start of the first minute that was not filled, so
						// the next append continues seamlessly.
						_endTime = index;
						addedSectionEndTime = _endTime.Value;

						modifyedTimeline = true;

						#endregion
					}
					else if (tlMin < _beginTime)
					{
						#region Add data to the begin of the timeline

						Trace.WriteLine("Adding older data");

						// The front counts as truncated when the data starts later than requested
						// or every series is empty. An empty answer ends the call.
						if ((tlMin > _pendingInterval.beginTime) || bufferMaxLength == 0)
						{
							_preIntervalTruncated.Set(_currentTime);
							Trace.WriteLine("begin of interval truncated");
							if (bufferMaxLength < 1)
							{
								_queryPending.Reset();
								return false;
							}
						}
						else
						{
							_preIntervalTruncated.Reset();
						}

						if (tlMax < _beginTime)
						{
							Trace.TraceError("Gab detected in data received for older time line data");	// this should be a fatal error
						}

						int startIndex;
						int endIndex;
						TimeLineType tlType;

						DateTime index = _beginTime.Value;
						addedSectionEndTime = _beginTime.Value;
						// Walks backwards from _beginTime, prepending while a whole interval fits
						// after tlMin. Example: a series beginning at 09:00 with 30 s samples and
						// index 10:00 covers samples 118 through 119, which is 09:59:00 to
						// 10:00:00.
						while (index - _interval >= tlMin)
						{
							tlType = TimeLineType.Empty;
							foreach (TimeLineInformationData tlid in tlids)
							{
								startIndex = (int)Math.Ceiling((double)(index - _interval - tlid.BeginTime).Ticks / new TimeSpan(tlid.Interval.MicroSeconds * 10).Ticks);
								endIndex = (int)Math.Floor((double)(index - tlid.BeginTime).Ticks / new TimeSpan(tlid.Interval.MicroSeconds * 10).Ticks);
								endIndex--;

								TimeLineType tlType2 = FindTimeLineTypeInInterval(tlid, startIndex, endIndex);

								if (tlType2 != TimeLineType.Empty)
								{
									tlType = tlType == TimeLineType.ActivitiesDetected ? TimeLineType.ActivitiesDetected : tlType2;
								}
							}
							// Each insert shifts the whole list, so prepending n minutes costs
							// about n times the buffer length.
							_deviceTimeLineBuffer.Insert(0, tlType);
							index -= _interval;
						}
						_beginTime = index;
						addedSectionBeginTime = _beginTime.Value;

						modifyedTimeline = true;

						#endregion
					}
					else
					{
						// The answer added nothing. Which timer is set depends on which side the
						// data overlaps, so the next DataNeeded on that side waits or stops.
						Trace.WriteLine("Returned interval did not extend the local buffer, recording truncation");
						if (tlMin < _endTime)
						{
							Trace.WriteLine("Recording pre truncation");
							_preIntervalTruncated.Set(_currentTime);
						}
						else if (tlMax > _beginTime)
						{
							Trace.WriteLine("Recording post truncation");
							_postIntervalTruncated.Set(_currentTime);
						}
					}
				}
				catch (IndexOutOfRangeException)
				{
					if (_endTime != null)
						Trace.TraceWarning("AppendDeviceTimeLine: IndexOutOfRangeException, _endTime: " + _endTime.ToString());
					if (_beginTime != null)
						Trace.TraceWarning("AppendDeviceTimeLine: IndexOutOfRangeException, _beginTime: " + _beginTime.ToString());

					foreach (TimeLineInformationData tlid in tlids)
					{
						Trace.TraceWarning("tlid DeviceId: " + tlid.DeviceId);
						Trace.TraceWarning("tlid BeginTime: " + tlid.BeginTime.ToString());
						Trace.TraceWarning("tlid Count: " + tlid.Count.ToString());
						Trace.TraceWarning("tlid Interval: " + tlid.Interval.ToString());
						Trace.TraceWarning("tlid Type: " + (tlid.Type == CommandApiIDs.TimeLineInformationTypeGuids.ActivitiesDetected ? "Activities" : "Recording"));
					}
				}
				
				_queryPending.Reset();
				return modifyedTimeline;
			}

			/// <summary>
			/// Data holds one character per sample, and any '1' within [startIndex, endIndex] marks
			/// the minute with that series' type. Example: Data "0010" with the range 1..2 finds
			/// the '1' at index 2. Ranges that fall partly outside Data, and series types other
			/// than the two known GUIDs, give Empty.
			/// </summary>
			private TimeLineType FindTimeLineTypeInInterval(TimeLineInformationData tlid, int startIndex, int endIndex)
			{
				TimeLineType tlType = TimeLineType.Empty;
				if (tlid.Data.Length > 0 && startIndex >= 0 && startIndex < tlid.Data.Length &&
					endIndex >= 0 && endIndex < tlid.Data.Length &&
					tlid.Data.IndexOf('1', startIndex, endIndex - startIndex + 1) != -1)
				{
					if (tlid.Type == CommandApiIDs.TimeLineInformationTypeGuids.ActivitiesDetected)
					{
						tlType = TimeLineType.ActivitiesDetected;
					}
					else if (tlid.Type == CommandApiIDs.TimeLineInformationTypeGuids.RecordedDataAvailable)
					{
						tlType = TimeLineType.RecordedDataAvailable;
					}
				}
				return tlType;
			}

			/// <summary>
			/// Decides the next request from the visible window, which is CurrentTime ±
			/// TimeLineSpan / 2. The older side is checked first; the newer side is checked only if
			/// the older one needs nothing. Requests reach TimeLinePrePostBufferSpan beyond the
			/// window and are floored to a whole minute. When DataNeeded is returned, the query is
			/// marked pending and the interval is remembered.
			/// </summary>
			public DataNeededStatus DataNeeded(out DateTime beginTime, out DateTime endTime)
			{
				beginTime = new DateTime();
				endTime = new DateTime();
				DataNeededStatus dataNeeded = DataNeededStatus.NoDataNeeded;

				// Passes when nothing is pending or the last request is more than 10 s old.
				if (!_queryPending.Timeout())
				{
					dataNeeded = DataNeededStatus.QueryPending;
					return dataNeeded;
				}

				DateTime timeLineStart = _currentTime - new TimeSpan(_timeLineSpan.Ticks / 2);
				DateTime timeLineEnd = _currentTime + new TimeSpan(_timeLineSpan.Ticks / 2);

				if (_beginTime != null)		// local time line buffer exists
				{
					// Example: the buffer begins at 08:00 and the window starts at 08:20. The gap
					// of 20 minutes is below the 30-minute threshold, so older data is requested
					// from the window start minus the buffer span up to 08:00.
					if (timeLineStart < _beginTime || timeLineStart - _beginTime < _queryNewDataThreshold)
					{
						Trace.WriteLine("Try pre interval requery at: " + DateTime.Now.ToString("G"));
						if (!_preIntervalTruncated.IsSet())
						{
							Trace.WriteLine("  requering pre interval");
							// Example: CurrentTime 12:34:56, span 2 h and buffer 11:30 give
							// 00:04:56, which the next line floors to 00:04:00.
							beginTime = _currentTime - new TimeSpan(_timeLineSpan.Ticks / 2) - _timeLinePrePostBufferSpan;
							beginTime = new DateTime(beginTime.Year, beginTime.Month, beginTime.Day, beginTime.Hour, beginTime.Minute, 0, DateTimeKind.Local);
							endTime = (DateTime)_beginTime;
							_queryPending.Set(_currentTime);

							dataNeeded = DataNeededStatus.DataNeeded;
						}
					}

					if (dataNeeded == DataNeededStatus.NoDataNeeded)
					{
						// The newer side mirrors the check above. A recent truncation there
						// returns PostIntervalTruncated instead of a request, and the control
						// answers that by starting its retry timer.
						if (timeLineEnd > _endTime || _endTime - timeLineEnd < _queryNewDataThreshold)
						{
							if (_postIntervalTruncated.Timeout())
							{
								Trace.WriteLine("  requering post interval");
								beginTime = (DateTime)_endTime;
								endTime = _currentTime + new TimeSpan(_timeLineSpan.Ticks / 2) + _timeLinePrePostBufferSpan;
								endTime = new DateTime(endTime.Year, endTime.Month, endTime.Day, endTime.Hour, endTime.Minute, 0, DateTimeKind.Local);
								_queryPending.Set(_currentTime);

								dataNeeded = DataNeededStatus.DataNeeded;
							}
							else
							{
								dataNeeded = DataNeededStatus.PostIntervalTruncated;
							}
						}
					}
				}
				else if(_postIntervalTruncated.Timeout() ||
						_currentTime < _postIntervalTruncated.BrowseTimeAtTimeStamp - (new TimeSpan(_timeLineSpan.Ticks / 2) + _timeLinePrePostBufferSpan) ||
						_currentTime > _postIntervalTruncated.BrowseTimeAtTimeStamp + (new TimeSpan(_timeLineSpan.Ticks / 2) + _timeLinePrePostBufferSpan))
				{
					beginTime = _currentTime - new TimeSpan(_timeLineSpan.Ticks / 2) - _timeLinePrePostBufferSpan;
					beginTime = new DateTime(beginTime.Year, beginTime.Month, beginTime.Day, beginTime.Hour, beginTime.Minute, 0, DateTimeKind.Local);
					endTime = _currentTime + new TimeSpan(_timeLineSpan.Ticks / 2) + _timeLinePrePostBufferSpan;
					endTime = new DateTime(endTime.Year, endTime.Month, endTime.Day, endTime.Hour, endTime.Minute, 0, DateTimeKind.Local);
					_queryPending.Set(_currentTime);

					dataNeeded = DataNeededStatus.DataNeeded;
				}
				else
				{
					dataNeeded = DataNeededStatus.PostIntervalTruncated;
				}

				if (dataNeeded == DataNeededStatus.DataNeeded)
				{
					_pendingInterval.SetInterval(beginTime, endTime);
				}

				return dataNeeded;
			}

			/// <summary>
			/// Drops whole intervals so the buffer fits the new bounds. Example: _beginTime 00:00
			/// and a new begin 24 hours later with one-minute entries remove 1440 entries from the
			/// front. While the buffer is empty both comparisons with null are false, so nothing
			/// happens.
			/// </summary>
			public void CleanUpBuffer(DateTime newBufferBeginTime, DateTime newBufferEndTime)
			{
				if (newBufferBeginTime > _beginTime)
				{
					_deviceTimeLineBuffer.RemoveRange(0, (int)((newBufferBeginTime - (DateTime)_beginTime).Ticks / _interval.Ticks));
					_beginTime = newBufferBeginTime;
				}

				if (newBufferEndTime < _endTime)
				{
					int nbrCleanupPoints = (int)((((DateTime)_endTime - newBufferEndTime)).Ticks / _interval.Ticks);
					_deviceTimeLineBuffer.RemoveRange(_deviceTimeLineBuffer.Count - nbrCleanupPoints, nbrCleanupPoints);

					_endTime = newBufferEndTime;
				}
			}

			#region IEnumerable<TimeLineTypes> Members

			IEnumerator<TimeLineType> IEnumerable<TimeLineType>.GetEnumerator()
			{
				return _deviceTimeLineBuffer.GetEnumerator();
			}

			#endregion

			#region IEnumerable Members

			System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return _deviceTimeLineBuffer.GetEnumerator();
			}

			#endregion

			#region IEquatable<DeviceTimeLine> Members

			/// <summary>
			/// Identity is the device id alone. The control relies on this for every lookup in
			/// _timeLineBuffer.
			/// </summary>
			bool IEquatable<DeviceTimeLine>.Equals(DeviceTimeLine other)
			{
				return _deviceId.Equals(other.DeviceId);
			}

			#endregion
		}

		public delegate void ZoomLevelChangedHandler (object sender, ZoomLevelChangedEventArgs e);
		public class ZoomLevelChangedEventArgs : EventArgs
		{
			/// <summary>
			/// The index into ZoomIntervals after a wheel zoom.
			/// </summary>
			public readonly int zoomLevelIndex;

			public ZoomLevelChangedEventArgs(int zoomLevelIndex)
			{
				this.zoomLevelIndex = zoomLevelIndex;
			}
		}

		public delegate void TimeChangedEventHandler(object sender, TimeChangedEventArgs e);
		public class TimeChangedEventArgs : EventArgs
		{
			public readonly DateTime time;

			public TimeChangedEventArgs(DateTime time)
			{
				this.time = time;
			}
		}

		public delegate void NewDataRequestEventHandler(object sender, NewTimeLineDataRequestEventArgs e);
		public class NewTimeLineDataRequestEventArgs : EventArgs
		{
			/// <summary>
			/// The interval field carries the control's _timeLineInterval, which is the resolution
			/// the answer is expected to match.
			/// </summary>
			public readonly Guid deviceId;
			public readonly DateTime timeLineInformationBeginTime;
			public readonly DateTime timeLineInformationEndTime;
			public readonly TimeSpan timeLineInformationInterval;

			public NewTimeLineDataRequestEventArgs(Guid deviceId, DateTime timeLineInformationBeginTime, DateTime timeLineInformationEndTime, TimeSpan timeLineInformationInterval)
			{
				this.deviceId = deviceId;
				this.timeLineInformationBeginTime = timeLineInformationBeginTime;
				this.timeLineInformationEndTime = timeLineInformationEndTime;
				this.timeLineInformationInterval = timeLineInformationInterval;
			}
		}

		#region Component Designer generated code

		/// <summary>
		/// While dragging, the 40 ms scan timer batches browse-time changes into at most one
		/// TimeChangedEvent per tick. The query timer retries requests after a truncation; its
		/// interval is replaced with 65 s in the constructor.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer _timeChangeScanTimer;
		private System.Windows.Forms.Timer _queryTimelineDataTimer;

		/// <summary>
		/// Disposing components also disposes both timers created with this.components.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Only the designer sets up this part. MouseWheel is wired in the constructor instead.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContentTimeLineControl));
			this._timeChangeScanTimer = new System.Windows.Forms.Timer(this.components);
			this._queryTimelineDataTimer = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// _timeChangeScanTimer
			// 
			this._timeChangeScanTimer.Interval = 40;
			this._timeChangeScanTimer.Tick += new System.EventHandler(this._timeChangeScanTimer_Tick);
			// 
			// _queryTimelineDataTimer
			// 
			this._queryTimelineDataTimer.Interval = 60000;
			this._queryTimelineDataTimer.Tick += new System.EventHandler(this._queryTimelineDataTimer_Tick);
			// 
			// ContentTimeLineControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "ContentTimeLineControl";
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ContentTimeLineControl_MouseDown);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ContentTimeLineControl_MouseMove);
			this.Resize += new System.EventHandler(this.ContentTimeLineControl_Resize);
			this.MouseEnter += new System.EventHandler(this.ContentTimeLineControl_MouseEnter);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.ContentTimeLineControl_Paint);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ContentTimeLineControl_MouseUp);
			this.ResumeLayout(false);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Each event is invoked directly, so the host must attach a handler before the control
		/// requests data or changes the time.
		/// </summary>
		public event NewDataRequestEventHandler NewTimeLineDataRequestEvent;
		public event TimeChangedEventHandler TimeChangedEvent;
		public event ZoomLevelChangedHandler ZoomLevelChangedEvent;

		/// <summary>
		/// Holds the eligible cameras in view order. It is filled only so CompareByIndex can sort,
		/// and it is cleared again right after sorting.
		/// </summary>
		private List<Guid> _allDevicesIDsInCurrentView = new List<Guid>();
		
		/// <summary>
		/// Besides flipping the drawing, this inverts the sign used for wheel and drag movement, so
		/// dragging still follows the picture.
		/// </summary>
		public bool NewestImagesAtTop
		{
			get
			{
				return _newestImagesAtTop;
			}
			set
			{
				_newestImagesAtTop = value;
				if (_newestImagesAtTop)
				{
					_mouseDirection = -1;
				}
				else
				{
					_mouseDirection = 1;
				}
				Invalidate();
			}
		}

		/// <summary>
		/// Ignored while the control is disabled. The matching column gets a highlight line in
		/// DrawCurrentlyViewedSection.
		/// </summary>
		public Guid SelectedDevice
		{
			get
			{
				return _selectedDevice;
			}
			set
			{
				if (_enabled)
				{
					Trace.WriteLine("Selected device: " + value.ToString());
					_selectedDevice = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Each value is the visible span in minutes for that zoom level. Assigning a shorter array
		/// pulls the current level back inside it but does not change the current span.
		/// </summary>
		public int[] ZoomIntervals
		{
			get
			{
				return _zoomIntervals;
			}
			set
			{
				_zoomIntervals = value;
				if (_currentZoomLevel >= _zoomIntervals.Length)
				{
					_currentZoomLevel = _zoomIntervals.Length - 1;
				}
			}
		}

		/// <summary>
		/// Only valid, different indices apply. A higher index means a longer span and needs data
		/// further from the centre, so it queries immediately. Unlike the wheel, this setter does
		/// not raise ZoomLevelChangedEvent. Example: index 2 gives a 240-minute span.
		/// </summary>
		public int ZoomLevel
		{
			get
			{
				return _currentZoomLevel;
			}
			set
			{
				if (value >= 0 && value < _zoomIntervals.Length && value != _currentZoomLevel)
				{
					TimeLineSpan = new TimeSpan(0, _zoomIntervals[value], 0);
					if(value > _currentZoomLevel)
					{
						QueryNewTimeLineData(true);
					}
					_currentZoomLevel = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Also updates the shared DeviceTimeLine span and the total data span. Example: 60 minutes
		/// plus two 11:30 buffers gives 24 hours.
		/// </summary>
		public TimeSpan TimeLineSpan
		{
			get
			{
				return _timeLineSpan;
			}
			set
			{
				_timeLineSpan = value;
				DeviceTimeLine.TimeLineSpan = _timeLineSpan;
				_timeLineDataSpan = _timeLinePrePostBufferSpan + _timeLineSpan + _timeLinePrePostBufferSpan;
			}
		}

		public TimeSpan TimeLineInterval
		{
			get
			{
				return _timeLineInterval;
			}
			set
			{
				_timeLineInterval = value;
			}
		}

		public TimeSpan PrePostBufferSpan
		{
			get
			{
				return _timeLinePrePostBufferSpan;
			}
		}

		/// <summary>
		/// Ignored while disabled. A new time is copied to the shared DeviceTimeLine.CurrentTime
		/// before querying, so DataNeeded measures against the new window.
		/// </summary>
		public DateTime CurrentTime
		{
			get
			{
				return _currentTime;
			}
			set
			{
				if (_enabled)
				{
					if (value != _currentTime)
					{
						_currentTime = value;
						DeviceTimeLine.CurrentTime = _currentTime;

						Invalidate();
						QueryNewTimeLineData(false);
					}
				}
			}
		}

		/// <summary>
		/// Enabling resynchronises with the application: the browse time, the selected camera, the
		/// camera list and then a query. With no selected view, it resets instead. Disabling only
		/// stops both timers and keeps the buffered data.
		/// </summary>
		public bool EnableTimeLine
		{
			get
			{
				return _enabled;
			}
			set
			{
				_enabled = value;
				if (_enabled)
				{
					CurrentTime = _controllerManager.BrowseController.BrowseTime;
					if (_controllerManager.ApplicationController.SelectedView != null)
					{
						if (_controllerManager.ApplicationController.SelectedViewItem is CameraViewItem)
						{
							_selectedDevice = ((CameraViewItem)_controllerManager.ApplicationController.SelectedViewItem).CameraId;
						}
						SetConfigurationItemList(_controllerManager.ApplicationController.SelectedView.ViewItems);
						QueryNewTimeLineData(true);
					}
					else
					{
						Reset();
					}
				}
				else
				{
					_queryTimelineDataTimer.Stop();
					_timeChangeScanTimer.Stop();
				}
			}
		}

		#endregion

		#region Constants

		/// <summary>
		/// CleanUpBuffer trims once the data span holds this many intervals, which is 10 days at
		/// one minute each.
		/// </summary>
		protected const int _criticalBufferSize = 14400;
		protected const int _scrollInterval = 10;
		/// <summary>
		/// Milliseconds of browse time per pixel for a Ctrl-drag. Example: 5 pixels move the time
		/// by 200 ms.
		/// </summary>
		protected const int _mouseMoveIntervalLow = 40;
		/// <summary>
		/// Pixels kept free at the top and bottom for the begin and end time labels.
		/// </summary>
		protected const float _topBottomMagin = 15;

		protected static readonly TimeSpan _timeLineSpanMax = new TimeSpan(24, 0, 0);
		/// <summary>
		/// Combined with TranslateTransform(0, -Height), this mirrors drawing vertically, so later
		/// times appear at the top.
		/// </summary>
		protected static readonly Matrix _xAxisFlipMatrix = new Matrix(1, 0, 0, -1, 0, 0);
		protected static readonly Matrix _defaultMatrix = new Matrix(1, 0, 0, 1, 0, 0);
		protected static readonly Font _timeFont = new Font("Arial", 8);
		protected static readonly SolidBrush _timeFontBrush = new SolidBrush(Color.White);
		protected static readonly Pen _centerLinePen = new Pen(Color.White);
		protected static readonly Pen _tickLinePen = new Pen(Color.FromArgb(50, 50, 50));
		protected static readonly Pen _timeLineHighlightPen = new Pen(Color.FromArgb(90, Color.White));
		protected static readonly Color _recordedDataColor = Color.FromArgb(60, 255, 60);
		protected static readonly Color _activityColor = Color.FromArgb(255, 60, 60);
		protected static readonly Color _noDataColor = Color.FromArgb(50, 50, 50);
		protected static readonly Font _tickLineFont = new Font("Arial", 7);
		/// <summary>
		/// 65 s; the constructor copies it into _queryTimelineDataTimer.Interval.
		/// </summary>
		protected static readonly TimeSpan _timeLineDataQueryInterval = new TimeSpan(0, 1, 5);
		#endregion

		#region Members

		protected VideoOS.RemoteClient.Application.Controllers.ControllerManager.ControllerManager _controllerManager;
		protected TimeSpan _timeLineSpan;
		protected int _currentZoomLevel;
		/// <summary>
		/// The list order is the column order in the bitmap; it is sorted to match the view.
		/// </summary>
		protected List<DeviceTimeLine> _timeLineBuffer = new List<DeviceTimeLine>();
		/// <summary>
		/// Starts at 24 hours and is later recomputed from the bitmap height in DrawBitmapBuffer.
		/// </summary>
		protected TimeSpan _timeLineDataSpan = new TimeSpan(24, 0, 0);
		protected TimeSpan _timeLinePrePostBufferSpan = new TimeSpan(11, 30, 0);
		protected TimeSpan _timeLineInterval = new TimeSpan(0, 1, 0);
		protected DateTime _currentTime = DateTime.Now;
		/// <summary>
		/// The union of all ranges added to any camera. Row 0 of the bitmap corresponds to
		/// _bufferBeginTime.
		/// </summary>
		protected DateTime? _bufferBeginTime = null;
		protected DateTime? _bufferEndTime = null;
		protected long _bufferIndex;
		protected bool _dragging;
		protected MouseButtons _mouseButton;
		protected Point _mousePos = new Point(0, 0);
		protected DateTime _lastScanTime = DateTime.Now;
		protected Bitmap _timeLineBitmap;
		/// <summary>
		/// The buffer begin at the last draw. If _bufferBeginTime has since moved earlier,
		/// DrawBitmapBuffer adds that many rows to the top of the bitmap.
		/// </summary>
		protected DateTime? _bitmapBeginTime = null;
		protected bool _newestImagesAtTop = false;
		protected int[] _zoomIntervals = new int[] { 60, 120, 240, 360, 480, 720, 1440 };
		protected bool _enabled = true;
		/// <summary>
		/// +1 or -1; it multiplies wheel and drag offsets so movement follows the on-screen
		/// direction.
		/// </summary>
		protected short _mouseDirection = 1;
		protected Guid _selectedDevice = Guid.Empty;
		protected DateTime? _lastQuery = null;
		protected string _tickLineTimeFormat;
		protected string _dateTimeFormat;

		#endregion

		/// <summary>
		/// Double-buffered user painting avoids flicker on the frequent Invalidate calls while
		/// dragging. The shared span and buffer span are pushed to DeviceTimeLine before any query
		/// can run.
		/// </summary>
		public ContentTimeLineControl(VideoOS.RemoteClient.Application.Controllers.ControllerManager.ControllerManager controllerManager)
		{
			InitializeComponent();

			_controllerManager = controllerManager;
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

			_timeLineSpan = new TimeSpan(0, _zoomIntervals[_currentZoomLevel], 0);
			DeviceTimeLine.TimeLineSpan = _timeLineSpan;
			DeviceTimeLine.TimeLinePrePostBufferSpan = _timeLinePrePostBufferSpan;

			MouseWheel += new MouseEventHandler(ContentTimeLineControl_MouseWheel);

			_queryTimelineDataTimer.Interval = (int)_timeLineDataQueryInterval.TotalMilliseconds;

			// A 't' in the short time pattern indicates a 12-hour culture, so tick labels stack
			// hour, minute and AM/PM on separate lines.
			if (DateTimeFormatInfo.CurrentInfo.ShortTimePattern.IndexOf('t') != -1)
			{
				_tickLineTimeFormat = "hh\nmm\ntt";
			}
			else
			{
				_tickLineTimeFormat = "HH\nmm";
			}

			string timeSep = System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.TimeSeparator;

			string _lt = System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.LongTimePattern;
			string _lt2 = null;
			// Inserts milliseconds right after the seconds field of the long time pattern.
			// Example: "h:mm:ss tt" with ":" becomes "h:mm:ss.fff tt". Without a separator
			// followed by 's', ".fff" is appended at the end.
			int indexOfS = _lt.IndexOf(timeSep + "s");
			if (indexOfS >= 0)
			{
				int pos = indexOfS + timeSep.Length + 1;
				while (pos < _lt.Length && _lt[pos] == 's')
				{
					pos++;
				}
				_lt2 = _lt.Substring(0, pos) + ".fff" + _lt.Substring(pos);
			}
			string sd = System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern;
			if (_lt2 != null)
			{
				_dateTimeFormat = sd + " " + _lt2;
			}
			else
			{
				_dateTimeFormat = sd + " " + _lt + ".fff";
			}
		}

		#region Event Handlers

		/// <summary>
		/// Ctrl+wheel down steps to the next longer span and queries; Ctrl+wheel up steps to a
		/// shorter one; at either end of the array nothing happens. Without Ctrl, each notch moves
		/// the time by an eighth of the span, whatever the delta size. Example: a 2 h span moves 15
		/// minutes per notch.
		/// </summary>
		private void ContentTimeLineControl_MouseWheel(object sender, MouseEventArgs e)
		{
			if (ModifierKeys == Keys.Control)
			{
				if (e.Delta < 0 &&
					_currentZoomLevel + 1 < _zoomIntervals.Length)
				{
					TimeLineSpan = new TimeSpan(0, _zoomIntervals[++_currentZoomLevel], 0);
					QueryNewTimeLineData(true);
					ZoomLevelChangedEvent(this, new ZoomLevelChangedEventArgs(_currentZoomLevel));
				}
				else if (e.Delta >= 0 &&
					_currentZoomLevel - 1 >= 0)
				{
					TimeLineSpan = new TimeSpan(0, _zoomIntervals[--_currentZoomLevel], 0);
					ZoomLevelChangedEvent(this, new ZoomLevelChangedEventArgs(_currentZoomLevel));
				}
				else
				{
					return;
				}
			}
			else
			{
				long mouseMovement = _timeLineSpan.Ticks / 8;
				if (e.Delta < 0)
				{
					SetCurrentTime(_currentTime + new TimeSpan(mouseMovement * _mouseDirection));
				}
				else
				{
					SetCurrentTime(_currentTime - new TimeSpan(mouseMovement * _mouseDirection));
				}
			}
			Invalidate();
		}

		/// <summary>
		/// A single left click starts a drag, which the scan timer throttles. A double click moves
		/// the clicked point to the centre line. Example: Height 330 with 15-pixel margins leaves
		/// 300 pixels; a 60-minute span gives 12 s per pixel; a click at Y=65 is 100 pixels above
		/// centre, so the time moves back 20 minutes.
		/// </summary>
		private void ContentTimeLineControl_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				_mousePos = e.Location;
				if (e.Clicks == 1)
				{
					_dragging = true;
					EnableTimeScanTimer(true);
					Cursor = Cursors.SizeNS;
				}
				else	// double click
				{
					double interval = _timeLineSpan.Ticks / (Height - 2 * _topBottomMagin);
					TimeSpan mouseMovement = new TimeSpan((long)((Height / 2 - _topBottomMagin - (_mousePos.Y - _topBottomMagin)) * interval));
					SetCurrentTime(_currentTime - (_newestImagesAtTop ? mouseMovement.Negate() : mouseMovement));
				}
			}
			// Resets the time line (it also stops the refresh timer (_queryTimelineDataTimer))
			else if(e.Button == MouseButtons.Right && ModifierKeys == (Keys.Shift | Keys.Control | Keys.Alt))
			{
				Trace.WriteLine("Resetting timeline...");
				Reset();
				if (_controllerManager.ApplicationController.SelectedView != null)
				{
					SetConfigurationItemList(_controllerManager.ApplicationController.SelectedView.ViewItems);
				}
				Invalidate();
			}
		}

		/// <summary>
		/// Ending the drag also sends one final TimeChangedEvent through
		/// EnableTimeScanTimer(false).
		/// </summary>
		private void ContentTimeLineControl_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				_dragging = false;
				EnableTimeScanTimer(false);
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// A plain drag converts pixels to time at the on-screen scale, so the picture follows the
		/// cursor. Example: 10 pixels at 12 s per pixel move the time 2 minutes. A Ctrl-drag uses a
		/// fixed 40 ms per pixel for fine moves. _mousePos is updated each time, so movement is
		/// incremental.
		/// </summary>
		private void ContentTimeLineControl_MouseMove(object sender, MouseEventArgs e)
		{
			if (_dragging && Math.Abs(e.Y - _mousePos.Y) >= 1)
			{
				// Drag faster
				if (ModifierKeys == Keys.Control)
				{
					SetCurrentTime(_currentTime - new TimeSpan(0, 0, 0, 0, (e.Y - _mousePos.Y) * _mouseMoveIntervalLow * _mouseDirection));
					_mousePos = e.Location;
				}
				else
				{
					double interval = _timeLineSpan.Ticks / (Height - 2 * _topBottomMagin);
					SetCurrentTime(_currentTime - new TimeSpan((long)((interval * (e.Y - _mousePos.Y)) * _mouseDirection)));
					_mousePos = e.Location;
				}
			}
		}

		/// <summary>
		/// Draws tick lines every sixth of the span, then the visible bitmap slice, the centre line
		/// and the window's begin and end times. Ticks are found by stepping from midnight on the
		/// first of the month, so they sit on round times. Example: a 120-minute span ticks at :00,
		/// :20 and :40.
		/// </summary>
		private void ContentTimeLineControl_Paint(object sender, PaintEventArgs e)
		{
			SizeF tickLineTimeTextSize = new SizeF(0f, 0f);
			e.Graphics.InterpolationMode = InterpolationMode.NearestNeighbor;

			if (_newestImagesAtTop)
			{
				e.Graphics.Transform = _xAxisFlipMatrix;
				e.Graphics.TranslateTransform(0, -Height);
			}

			DateTime timeLineBegin = _currentTime - new TimeSpan(_timeLineSpan.Ticks / 2);
			DateTime timeLineEnd = timeLineBegin + _timeLineSpan;
			TimeSpan tickLineInt = new TimeSpan(0, (int)_timeLineSpan.TotalMinutes / 6, 0);

			DateTime tickLineTime = new DateTime(timeLineBegin.Year, timeLineBegin.Month, 1, 0, 0, 0, DateTimeKind.Local);
			while (tickLineTime <= timeLineBegin)
			{
				tickLineTime += tickLineInt;
			}
			while (tickLineTime <= timeLineBegin + _timeLineSpan)
			{
				// Maps the minute offset inside the window linearly onto the area between the top
				// and bottom margins.
				float tickLineY = ((float)(Height - 2 * _topBottomMagin) / (float)_timeLineSpan.TotalMinutes) * (float)(tickLineTime - timeLineBegin).TotalMinutes + _topBottomMagin;

				e.Graphics.DrawLine(_tickLinePen, new PointF(0, tickLineY), new PointF(Width, tickLineY));
				// Text is drawn with the default transform and a mirrored Y, so labels are not
				// upside down; the flip is restored afterwards for the next line.
				if (_newestImagesAtTop)
				{
					e.Graphics.Transform = _defaultMatrix;
					tickLineY = Height - tickLineY;
				}

				string tickLabel = tickLineTime.ToString(_tickLineTimeFormat);
				tickLineTimeTextSize = e.Graphics.MeasureString(tickLabel, _tickLineFont);

				e.Graphics.DrawString(tickLabel, _tickLineFont, _timeFontBrush, 0f, tickLineY - (tickLineTimeTextSize.Height / 2f) + 1);
				if (_newestImagesAtTop)
				{
					e.Graphics.Transform = _xAxisFlipMatrix;
					e.Graphics.TranslateTransform(0f, -Height);
				}

				tickLineTime += tickLineInt;
			}

			if (_bufferBeginTime != null)
			{
				// Bitmap rows count minutes from _bufferBeginTime, so the minute offset is the
				// row. Example: buffer at 00:00 and window at 11:00 give 659.5 after the half-row
				// shift.
				float visibleBeginIndex = (float)(timeLineBegin - (DateTime)_bufferBeginTime).TotalMinutes;
				visibleBeginIndex -= 0.5f;
				
				DrawCurrentlyViewedSection(e.Graphics, visibleBeginIndex, tickLineTimeTextSize.Width);
			}

			e.Graphics.DrawLine(_centerLinePen, new PointF(0, Height / 2), new PointF(Width, Height / 2));
			if (_newestImagesAtTop)
			{
				e.Graphics.Transform = _defaultMatrix;
			}

			// In flipped mode the top label must show the later time, so the two ends are swapped.
			if (_newestImagesAtTop)
			{
				DateTime tempTime = timeLineBegin;
				timeLineBegin = timeLineEnd;
				timeLineEnd = tempTime;
			}

			SizeF timeTextSize = e.Graphics.MeasureString(timeLineBegin.ToString(_dateTimeFormat), _timeFont);
			e.Graphics.DrawString(timeLineBegin.ToString(_dateTimeFormat), _timeFont, _timeFontBrush, Width / 2 - timeTextSize.Width / 2, 0f);
			e.Graphics.DrawString(timeLineEnd.ToString(_dateTimeFormat), _timeFont, _timeFontBrush, Width / 2 - timeTextSize.Width / 2, Height - _topBottomMagin);
		}

		private void ContentTimeLineControl_Resize(object sender, EventArgs e)
		{
			Invalidate();
		}

		private void ContentTimeLineControl_MouseEnter(object sender, EventArgs e)
		{
			((Control)sender).Select();
		}

		/// <summary>
		/// Raises TimeChangedEvent only when the time changed since the last tick.
		/// </summary>
		private void _timeChangeScanTimer_Tick(object sender, EventArgs e)
		{
			if (_currentTime != _lastScanTime)
			{
				_lastScanTime = _currentTime;
				TimeChangedEvent(this, new TimeChangedEventArgs(_currentTime));
			}
		}

		/// <summary>
		/// Stops first so the timer acts as a one-shot. QueryNewTimeLineData starts it again if any
		/// camera is still truncated.
		/// </summary>
		private void _queryTimelineDataTimer_Tick(object sender, EventArgs e)
		{
			_queryTimelineDataTimer.Stop();
			QueryNewTimeLineData(false);
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// A camera is eligible when its view item has ShowInTimeLine, the camera exists and has
		/// Browse access; duplicates are skipped. Cameras already present keep their buffers, new
		/// ones get an empty DeviceTimeLine and missing ones are removed. The list is then sorted
		/// into view order. A change in membership or order rebuilds the bitmap, because column
		/// positions depend on the camera count and index.
		/// </summary>
		public void SetConfigurationItemList(VideoOS.RemoteClient.Application.Data.Configuration.ConfigurationItemList configurationItemList)
		{
			if (_enabled)
			{
				Trace.WriteLine("SetConfigurationItemList() called");
				List<Guid> newCameraIDs = new List<Guid>();
				List<DeviceTimeLine> deletedCameraIDs = new List<DeviceTimeLine>();

				foreach (ConfigurationItemBase citem in configurationItemList)
				{
					if (citem is CameraViewItem)
					{
						CameraViewItem cvitem = (CameraViewItem)citem;
						if ((cvitem.Options & CameraViewItem.ViewItemOptions.ShowInTimeLine) == CameraViewItem.ViewItemOptions.ShowInTimeLine)
						{
							Camera cam = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cvitem.CameraId);
							if (cam != null && cam.CameraAccess.Browse && !newCameraIDs.Contains(cvitem.CameraId))
							{
								newCameraIDs.Add(cvitem.CameraId);
							}
						}
					}
				}

				_allDevicesIDsInCurrentView = new List<Guid>(newCameraIDs);

				foreach (DeviceTimeLine deviceTimeLine in _timeLineBuffer)
				{
					if (newCameraIDs.Contains(deviceTimeLine.DeviceId))
					{
						newCameraIDs.Remove(deviceTimeLine.DeviceId);
					}
					else
					{
						deletedCameraIDs.Add(deviceTimeLine);
					}
				}

				foreach (Guid guid in newCameraIDs)
				{
					_timeLineBuffer.Add(new DeviceTimeLine(guid));
				}

				foreach (DeviceTimeLine deviceTimeLine in deletedCameraIDs)
				{
					_timeLineBuffer.Remove(deviceTimeLine);
				}

				// A copy taken before sorting, so the loop below can detect whether sorting
				// reordered any camera.
				List<DeviceTimeLine> oldList = new List<DeviceTimeLine>(_timeLineBuffer);
				_timeLineBuffer.Sort(CompareByIndex);

				int pos = 0;
				bool indexChanged = false;
				foreach (DeviceTimeLine dtl in _timeLineBuffer)
				{
					if (!dtl.DeviceId.Equals(oldList[pos++].DeviceId))
					{
						indexChanged = true;
						break;
					}
				}

				_allDevicesIDsInCurrentView.Clear();

				if (newCameraIDs.Count > 0 || deletedCameraIDs.Count > 0 || indexChanged)
				{
					if (_bufferBeginTime == null)
					{
						// No data yet, so the height is the full data span in minutes: 1440 rows
						// with the defaults. Width gives 3 pixels per camera plus 3.
						_timeLineBitmap = new Bitmap(_timeLineBuffer.Count * 3 + 3, (int)_timeLineDataSpan.TotalMinutes);
						Trace.WriteLine(string.Format("Bitmap size: {0}", _timeLineBitmap.Size.ToString()));
						QueryNewTimeLineData(true);
					}
					else
					{
						// The new bitmap is blank. New cameras request exactly the current buffer
						// range, and every existing camera's column is repainted from its own
						// entries.
						_timeLineBitmap = new Bitmap(_timeLineBuffer.Count * 3 + 3, (int)((DateTime)_bufferEndTime - (DateTime)_bufferBeginTime).TotalMinutes);
						Trace.WriteLine(string.Format("Bitmap size: {0}", _timeLineBitmap.Size.ToString()));
						foreach (Guid guid in newCameraIDs)
						{
							Trace.WriteLine("Requesting data for added devices");
							Trace.WriteLine(string.Format("Requesting data for interval: {0}", ((DateTime)_bufferEndTime - (DateTime)_bufferBeginTime).ToString()));
							Trace.WriteLine(string.Format("Minutes: {0}", ((DateTime)_bufferEndTime - (DateTime)_bufferBeginTime).TotalMinutes));
							Trace.WriteLine(string.Format("From {0} to {1}", ((DateTime)_bufferBeginTime).ToString(), ((DateTime)_bufferEndTime).ToString()));
							// Marks the request pending with the exact range, so
							// AppendDeviceTimeLine accepts the answer and can judge truncation
							// against it.
							_timeLineBuffer[_timeLineBuffer.IndexOf(new DeviceTimeLine(guid))].SetPendingInterval((DateTime)_bufferBeginTime, (DateTime)_bufferEndTime);
							NewTimeLineDataRequestEvent(this, new NewTimeLineDataRequestEventArgs(guid, (DateTime)_bufferBeginTime, (DateTime)_bufferEndTime, _timeLineInterval));
						}
						foreach (DeviceTimeLine deviceTimeLine in _timeLineBuffer)
						{
							if (!newCameraIDs.Contains(deviceTimeLine.DeviceId))
							{
								DrawBitmapBuffer(deviceTimeLine, (DateTime)_bufferBeginTime, (DateTime)_bufferEndTime);
							}
						}
					}
				}
				Invalidate();
			}
		}


		/// <summary>
		/// A null answer starts the retry timer. Otherwise every element is taken to belong to the
		/// device of the first one. Unknown devices are ignored. After a change, the shared bounds
		/// widen to include the added range, the column is painted and the buffer is trimmed. The
		/// same device is then asked again, so the other side can be requested next.
		/// </summary>
		public void SetTimeLineData(TimeLineInformationData[] tlids)
		{
			if (_enabled)
			{
				if (tlids == null)
				{
					_queryTimelineDataTimer.Start();
					return;
				}

				DeviceTimeLine tempDTL = new DeviceTimeLine(tlids[0].DeviceId);
				if (_timeLineBuffer.Contains(tempDTL))
				{
					DeviceTimeLine deviceTimeLine = _timeLineBuffer[_timeLineBuffer.IndexOf(tempDTL)];

					DateTime bufferBeginTime, bufferEndTime;
					if (deviceTimeLine.AppendDeviceTimeLine(tlids, out bufferBeginTime, out bufferEndTime))
					{
						// Comparing with a null DateTime? is false, which is why the null cases
						// are tested explicitly.
						if (bufferBeginTime < _bufferBeginTime || _bufferBeginTime == null)
						{
							_bufferBeginTime = bufferBeginTime;
						}
						if (bufferEndTime > _bufferEndTime || _bufferEndTime == null)
						{
							_bufferEndTime = bufferEndTime;
						}
						
						DrawBitmapBuffer(deviceTimeLine, bufferBeginTime, bufferEndTime);
						CleanUpBuffer();
					}
				}

				QueryNewTimeLineData(tempDTL);
				Invalidate();
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Discards every camera buffer and the shared bounds and restores the default buffer span.
		/// The bitmap object is kept, but _bitmapBeginTime is cleared so the next draw realigns it.
		/// Callers re-add cameras through SetConfigurationItemList.
		/// </summary>
		public void Reset()
		{
			_timeLineBuffer.Clear();
			_timeLinePrePostBufferSpan = new TimeSpan(11, 30, 0);
			_timeLineDataSpan = _timeLinePrePostBufferSpan + _timeLineSpan + _timeLinePrePostBufferSpan;
			_bufferBeginTime = null;
			_bufferEndTime = null;
			_bitmapBeginTime = null;
			_queryTimelineDataTimer.Stop();
			DeviceTimeLine.TimeLinePrePostBufferSpan = _timeLinePrePostBufferSpan;
		}

		/// <summary>
		/// Copies the window's rows, plus two spare rows for the fractional start, into a temporary
		/// bitmap and draws the selected camera's highlight line there. It then stretches exactly
		/// TimeLineSpan rows, starting at the fractional offset, into the area right of the tick
		/// labels. Example: a 60-minute span copies 62 rows and shows 60.
		/// </summary>
		protected void DrawCurrentlyViewedSection(Graphics g, float visibleBeginIndex, float leftMagin)
		{
			int visibleBeginInt = (int)visibleBeginIndex;
			float visibleBeginFractionOfMinute = visibleBeginIndex - (int)visibleBeginIndex;
			int visibleEndInt = visibleBeginInt + (int)_timeLineSpan.TotalMinutes + 2;

			Bitmap tempBitmap = new Bitmap(_timeLineBitmap.Width, visibleEndInt - visibleBeginInt);
			Graphics tempGraphics = Graphics.FromImage(tempBitmap);
			tempGraphics.DrawImage(_timeLineBitmap, new Rectangle(0, 0, tempBitmap.Width, tempBitmap.Height), new Rectangle(0, visibleBeginInt, tempBitmap.Width, tempBitmap.Height), GraphicsUnit.Pixel);
			if (_selectedDevice != Guid.Empty)
			{
				int index = _timeLineBuffer.IndexOf(new DeviceTimeLine(_selectedDevice));
				if (index != -1)
				{
					// Uses the same column formula as DrawBitmapBuffer, so the line lands on the
					// selected camera's column.
					Point tempPoint = new Point(tempBitmap.Width / (_timeLineBuffer.Count + 1) * (index + 1), 0);

					tempGraphics.DrawLine(_timeLineHighlightPen, tempPoint, new Point(tempPoint.X, tempBitmap.Height));
				}
			}
			g.DrawImage(tempBitmap, new RectangleF(leftMagin, _topBottomMagin, Width - leftMagin, Height - 2 * _topBottomMagin), new RectangleF(0f, visibleBeginFractionOfMinute, (float)tempBitmap.Width, (float)_timeLineSpan.TotalMinutes), GraphicsUnit.Pixel);

			tempGraphics.Dispose();
			tempBitmap.Dispose();
		}

		/// <summary>
		/// Asks every camera. The retry timer stays enabled only if some camera reported a
		/// truncated newer side. ResetTimeline rebuilds everything from the selected view and stops
		/// the loop, because Reset clears the list being iterated.
		/// </summary>
		protected void QueryNewTimeLineData(bool now)
		{
			bool requeryAfterInterval = false;
			DeviceTimeLine.DataNeededStatus dnStatus;

			foreach (DeviceTimeLine deviceTimeLine in _timeLineBuffer)
			{
				dnStatus = QueryNewTimeLineData(deviceTimeLine);
				switch (dnStatus)
				{
					case DeviceTimeLine.DataNeededStatus.PostIntervalTruncated:
						requeryAfterInterval = true;
						break;
					case DeviceTimeLine.DataNeededStatus.ResetTimeline:
						Reset();
						SetConfigurationItemList(_controllerManager.ApplicationController.SelectedView.ViewItems);
						return;
				}
			}
			_queryTimelineDataTimer.Enabled = requeryAfterInterval;
		}

		/// <summary>
		/// The argument may be a throwaway instance; the stored timeline with the same id is the
		/// one queried. A request spanning more than three days, for example after jumping days
		/// past the buffered data, returns ResetTimeline instead of being sent.
		/// </summary>
		protected DeviceTimeLine.DataNeededStatus QueryNewTimeLineData(DeviceTimeLine deviceTimeLine)
		{
			DeviceTimeLine.DataNeededStatus dataNeeded = DeviceTimeLine.DataNeededStatus.NoDataNeeded;

			if (_timeLineBuffer.Contains(deviceTimeLine))			// deviceId is valid
			{
				DateTime requestBeginTime;
				DateTime requestEndTime;

				DeviceTimeLine currentTimeLine = _timeLineBuffer[_timeLineBuffer.IndexOf(deviceTimeLine)];
				dataNeeded = currentTimeLine.DataNeeded(out requestBeginTime, out requestEndTime);
				if (dataNeeded == DeviceTimeLine.DataNeededStatus.DataNeeded)
				{
					Trace.WriteLine(string.Format("Requesting data for interval: {0}", (requestEndTime - requestBeginTime).ToString()));
					Trace.WriteLine(string.Format("Minutes: {0}", (requestEndTime - requestBeginTime).TotalMinutes));
					Trace.WriteLine(string.Format("From {0} to {1}", requestBeginTime.ToString(), requestEndTime.ToString()));
					if (requestEndTime - requestBeginTime > new TimeSpan(3,0,0,0))
					{
						return DeviceTimeLine.DataNeededStatus.ResetTimeline;
					}
					else
					{
						NewTimeLineDataRequestEvent(this, new NewTimeLineDataRequestEventArgs(currentTimeLine.DeviceId, requestBeginTime, requestEndTime, _timeLineInterval));
					}
				}
				else if (dataNeeded == DeviceTimeLine.DataNeededStatus.PostIntervalTruncated)
				{
					_queryTimelineDataTimer.Start();
				}
				else if (dataNeeded == DeviceTimeLine.DataNeededStatus.QueryPending)
				{
					Trace.WriteLine("---QueryNewTimeLineData() Query pending...");
				}
			}
			return dataNeeded;
		}

		/// <summary>
		/// During a drag the scan timer reports the change; otherwise TimeChangedEvent is raised
		/// right away.
		/// </summary>
		protected void SetCurrentTime(DateTime time)
		{
			if (time != _currentTime)
			{
				CurrentTime = time;
				if (!_timeChangeScanTimer.Enabled)
				{
					TimeChangedEvent(this, new TimeChangedEventArgs(_currentTime));
				}
			}
		}

		protected void EnableTimeScanTimer(bool enable)
		{
			_timeChangeScanTimer.Enabled = enable;

			// Since the scan timer will be disabled imminently, fire a last change event to make sure the browse time has been updated
			if (!enable)
			{
				TimeChangedEvent(this, new TimeChangedEventArgs(_currentTime));
			}
		}

		/// <summary>
		/// When the data span reaches 14400 intervals, 24 hours are cut from whichever end lies
		/// farther from the current time; each camera and the bitmap are trimmed to match. Example:
		/// buffer 1–11 Jan with the current time on 9 Jan; the older end is farther, so the bounds
		/// become 2–11 Jan and bitmap rows from 1440 on move to the top.
		/// </summary>
		protected void CleanUpBuffer()
		{
			int removeDataPointsLimit = _criticalBufferSize;
			if ((_timeLineDataSpan.Ticks / _timeLineInterval.Ticks) >= removeDataPointsLimit)
			{
				Trace.WriteLine("Cleaning up buffer...");
				TimeSpan removeTimeSpan = new TimeSpan(1, 0, 0, 0);		// Remove 24 hours of data if the buffer is to large
				bool removeTopOfBuffer = false;
				int removePoints = (int)(removeTimeSpan.Ticks / _timeLineInterval.Ticks);

				if ((_currentTime - _bufferBeginTime) > (_bufferEndTime - _currentTime))
				{
					_bufferBeginTime = _bufferBeginTime + removeTimeSpan;
					removeTopOfBuffer = true;
				}
				else
				{
					_bufferEndTime = _bufferEndTime - removeTimeSpan;
				}

				foreach (DeviceTimeLine deviceTimeLine in _timeLineBuffer)
				{
					deviceTimeLine.CleanUpBuffer((DateTime)_bufferBeginTime, (DateTime)_bufferEndTime);
				}

				// The new bitmap height is the remaining range in intervals, so rows stay aligned
				// with _bufferBeginTime.
				int bufferSize = (int)(((DateTime)_bufferEndTime - (DateTime)_bufferBeginTime).Ticks / _timeLineInterval.Ticks);
				Bitmap tempBitmap = new Bitmap(_timeLineBitmap.Width, bufferSize);
				Graphics tempGraphics = Graphics.FromImage(tempBitmap);

				if (removeTopOfBuffer)
				{
					tempGraphics.DrawImage(_timeLineBitmap, 0, 0, new Rectangle(0, removePoints, _timeLineBitmap.Width, tempBitmap.Height), GraphicsUnit.Pixel);
				}
				else
				{
					tempGraphics.DrawImage(_timeLineBitmap, 0, 0, new Rectangle(0, 0, _timeLineBitmap.Width, tempBitmap.Height), GraphicsUnit.Pixel);
				}

				tempGraphics.Dispose();

				_timeLineBitmap = tempBitmap;
				_timeLineDataSpan.Subtract(removeTimeSpan);
			}
		}

		/// <summary>
		/// Paints one camera's added range into its column. The first branch handles data prepended
		/// by AppendDeviceTimeLine (added begin equals the camera's begin); the bitmap grows at the
		/// top if the shared begin moved earlier. The second handles appended data (added end
		/// equals the camera's end); the bitmap grows at the bottom. Any other case, such as a
		/// first fill or a redraw, paints every entry.
		/// </summary>
		protected void DrawBitmapBuffer(DeviceTimeLine currentDeviceTimeLine, DateTime beginTime, DateTime endTime)
		{
			int i;
			int tempEndIndex;
			int startPos = 0;
			Bitmap tempBitmap = null;
			Bitmap oldBitmap = null;
			bool replaceBitmap = false;
			bool hairLine = false;

			if (_bitmapBeginTime == null)
			{
				_bitmapBeginTime = _bufferBeginTime;
			}

			if (currentDeviceTimeLine.BeginTime != null && currentDeviceTimeLine.EndTime != null && beginTime == currentDeviceTimeLine.BeginTime && endTime != currentDeviceTimeLine.EndTime)
			{
				#region ADD DATA TO THE BOTTOM OF TIMELINE
				i = 0;
				// Paints the prepended entries, which now start at index 0. Example: 720 prepended
				// minutes paint entries 0–719, clamped to the buffer length.
				tempEndIndex = (int)((endTime - beginTime)).TotalMinutes;
				if (tempEndIndex >= currentDeviceTimeLine.NbrOfTotalPoints)
				{
					tempEndIndex = currentDeviceTimeLine.NbrOfTotalPoints - 1;
				}
				if (_bitmapBeginTime > _bufferBeginTime)
				{
					// We need to add points to the top of the bitmap

					Trace.WriteLine("Adding data to start");
					// Example: the bitmap began at 06:00 and the shared begin is now 00:00, so 360
					// blank rows go on top and the old image shifts down 360 rows.
					tempBitmap = new Bitmap(_timeLineBitmap.Width, _timeLineBitmap.Height + (int)((_bitmapBeginTime - _bufferBeginTime).Value.TotalMinutes));
					Graphics tempGraphics = Graphics.FromImage(tempBitmap);
					tempGraphics.DrawImageUnscaled(_timeLineBitmap, new Point(0, (int)((_bitmapBeginTime - _bufferBeginTime).Value.TotalMinutes)));
					tempGraphics.Dispose();
					oldBitmap = tempBitmap;
					_timeLineBitmap = oldBitmap;

					Trace.WriteLine(string.Format("_timeLineBitmap is now {0} in length", _timeLineBitmap.Height));
				}
				else
				{
					tempBitmap = _timeLineBitmap;
				}
				startPos = (int)((beginTime - _bufferBeginTime.Value)).TotalMinutes;
				#endregion

			}
			else if (currentDeviceTimeLine.BeginTime != null && currentDeviceTimeLine.EndTime != null && endTime == currentDeviceTimeLine.EndTime && beginTime != currentDeviceTimeLine.BeginTime)
			{
				#region ADD DATA TO THE TOP OF TIMELINE

				// Paints only the trailing entries. Example: 500 entries and 30 appended minutes
				// paint indices 470–499.
				i = currentDeviceTimeLine.NbrOfTotalPoints - (int)((endTime - beginTime).TotalMinutes);
				tempEndIndex = currentDeviceTimeLine.NbrOfTotalPoints;

				if (_timeLineBitmap.Height < (int)((_bufferEndTime - _bufferBeginTime).Value.TotalMinutes))
				{
					// We need to add points to the end of the bitmap
					
					Trace.WriteLine("Adding data to end");
					tempBitmap = new Bitmap(_timeLineBitmap.Width, (int)((_bufferEndTime - _bufferBeginTime).Value.TotalMinutes));
					Graphics tempGraphics = Graphics.FromImage(tempBitmap);
					tempGraphics.DrawImageUnscaled(_timeLineBitmap, new Point(0, 0));
					tempGraphics.Dispose();
					oldBitmap = tempBitmap;
					_timeLineBitmap = oldBitmap;

					Trace.WriteLine(string.Format("_timeLineBitmap is now {0} in length", _timeLineBitmap.Height));
				}
				else
				{
					tempBitmap = _timeLineBitmap;
				}
				startPos = (int)((beginTime - _bufferBeginTime.Value)).TotalMinutes;
				hairLine = true;
				#endregion
			}
			else
			{
				#region BUFFER WAS REDRAWN
				Trace.WriteLine("Redrawing buffer");
				if (_timeLineBitmap.Height < currentDeviceTimeLine.NbrOfTotalPoints)
				{
					Trace.WriteLine("Adding data to end");
					tempBitmap = new Bitmap(_timeLineBitmap.Width, (int)((_bufferEndTime - _bufferBeginTime).Value.TotalMinutes));
					Graphics tempGraphics = Graphics.FromImage(tempBitmap);
					tempGraphics.DrawImageUnscaled(_timeLineBitmap, new Point(0, 0));
					tempGraphics.Dispose();
					_timeLineBitmap = tempBitmap;
					Trace.WriteLine(string.Format("_timeLineBitmap is now {0} in length", _timeLineBitmap.Height));
				}
				tempBitmap = _timeLineBitmap;
				i = 0;
				tempEndIndex = currentDeviceTimeLine.NbrOfTotalPoints;
				replaceBitmap = true;
				hairLine = true;

				if (currentDeviceTimeLine.EndTime != null)
				{
					startPos = (int)((beginTime - _bufferBeginTime.Value)).TotalMinutes;
				}
				#endregion
			}

			// From here on, row 0 of the bitmap matches _bufferBeginTime.
			_bitmapBeginTime = _bufferBeginTime;

			Graphics g = Graphics.FromImage(tempBitmap);

			Point tempPosition = new Point(0, 0);
			// Example: width 12 with 3 cameras gives columns at x = 3, 6 and 9.
			int cameraOffset = tempBitmap.Width / (_timeLineBuffer.Count + 1);

			Point endPosition = new Point(cameraOffset * (_timeLineBuffer.IndexOf(currentDeviceTimeLine) + 1), startPos);

			Pen pen = new Pen(_noDataColor, 1);

			if (currentDeviceTimeLine.NbrOfTotalPoints > 0)
			{
				// After this translation, x = 0 and y = startPos address the first row to paint in
				// this camera's column.
				g.TranslateTransform(endPosition.X, endPosition.Y);

				// Each entry is a segment one pixel tall, one row per minute, coloured by its
				// type.
				for (; i < tempEndIndex; i++)
				{
					switch (currentDeviceTimeLine[i])
					{
						case TimeLineType.RecordedDataAvailable:
							pen.Color = _recordedDataColor;
							break;
						case TimeLineType.ActivitiesDetected:
							pen.Color = _activityColor;
							break;
						default:
							pen.Color = _noDataColor;
							break;
					}
					endPosition = new Point(tempPosition.X, tempPosition.Y + 1);
					g.DrawLine(pen, tempPosition, endPosition);
					tempPosition.Y += 1;
				}

				// A black row just past the last painted entry marks the current edge; it is
				// overwritten when the next range is painted there.
				if (hairLine)
				{
					endPosition = new Point(tempPosition.X, tempPosition.Y + 1);
					pen.Color = Color.Black;
					g.DrawLine(Pens.Black, tempPosition, endPosition);
				}
			}
			g.Dispose();

			// The data span follows the bitmap height at one interval per row.
			_timeLineDataSpan = new TimeSpan(tempBitmap.Height * _timeLineInterval.Ticks);
			if (replaceBitmap)
			{
				_timeLineBitmap = tempBitmap;
			}
		}

		/// <summary>
		/// Sorts by position in _allDevicesIDsInCurrentView. An id not in that list gets -1 and
		/// sorts before every listed one.
		/// </summary>
		private int CompareByIndex(DeviceTimeLine x, DeviceTimeLine y)
		{
			if (_allDevicesIDsInCurrentView.IndexOf(x.DeviceId) < _allDevicesIDsInCurrentView.IndexOf(y.DeviceId))
			{
				return -1;
			}
			else if (_allDevicesIDsInCurrentView.IndexOf(x.DeviceId) == _allDevicesIDsInCurrentView.IndexOf(y.DeviceId))
			{
				return 0;
			}
			return 1;
		}
		#endregion
	}
}
