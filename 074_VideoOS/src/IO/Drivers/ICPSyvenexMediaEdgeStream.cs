using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Platform.Primitives;

namespace VideoOS.IO.Drivers
{
	/// <summary>
	/// The edge stream is controlled bu parent/clent programing model.
	/// The initial retreieve range time is open-closed time range. 
	/// retreieve start time <= returned media data time < retrieve end time
	/// </summary>
	sealed class ICPSyvenexMediaEdgeStream : IEdgeMediaStream
	{
		private readonly ICPSyvenexMediaDeviceDriverBase parentDevice;

		private ICPSyvenexMediaBrowser mediaBrowser;
		private DateTime startTime;
		private DateTime endTime;
		private DateTime lastReadFrameTime;
		private bool firstMove;
		private readonly Queue<ReadOnlySharedBuffer> cachedFrames;
		private long? recordingSeqNo;
		private RetrieveStatus retrieveStatus;

		public ICPSyvenexMediaEdgeStream(ICPSyvenexMediaDeviceDriverBase parentDevice)
		{
			this.parentDevice = parentDevice;
			cachedFrames = new Queue<ReadOnlySharedBuffer>();
		}

		public bool OpenStream(int mediaType)
		{
			mediaBrowser = new ICPSyvenexMediaBrowser(parentDevice, new RequestMediaDataType[] {
				RequestMediaDataType.DataAndSignature, //the media data entrie
				RequestMediaDataType.Sequence, //we like to get recording sequence number
            });
			// The first GetNextFrame seeks to the start time; later calls step with MoveNext.
			firstMove = true; // on retrieve without seeking
			// long.MinValue marks "no sequence number seen yet" so the first response sets it.
			recordingSeqNo = long.MinValue;
			// MaxValue marks "nothing read yet"; the reconnect path uses it to choose between the
			// start time and the last frame time.
			lastReadFrameTime = DateTime.MaxValue;
			bool ret = false;
			try
			{
				ret = mediaBrowser.ConnectToolkit();
			}
			catch (ICPDriverStoppedException)
			{
				parentDevice.Log.LogDebug("ICPSyvenexMediaEdgeStream.OpenStream(): ConnectToolkit() throwed ICPDriverStoppedException");
				// disregard this exception, it is caught just for tracing purpose
			}
			parentDevice.Log.LogDebug("ICPSyvenexMediaEdgeStream.OpenStream()= " + ret.ToString(CultureInfo.InvariantCulture));
			return ret;
		}

		public void CloseStream()
		{
			mediaBrowser.DisconnectToolkit();
			mediaBrowser.Dispose();
			mediaBrowser = null;
			while (cachedFrames.Count > 0)
				cachedFrames.Dequeue().Dispose();

			parentDevice.Log.LogDebug("ICPSyvenexMediaEdgeStream.CloseStream()");
		}

		public bool Retrieve(DateTime utcStartTime, DateTime utcEndTime)
		{
			startTime = utcStartTime;
			endTime = utcEndTime;
			parentDevice.Log.LogDebug(string.Format(CultureInfo.InvariantCulture, "ICPSyvenexMediaEdgeStream.Retrieve({0:o}, {1:o})", startTime, endTime));
			return true;
		}

		public RetrieveStatus RetrieveStatus()
		{
			parentDevice.Log.LogDebug("ICPSyvenexMediaEdgeStream.RetrieveStatus()= " + retrieveStatus.ToString());
			return retrieveStatus;
		}

		public ReadOnlySharedBuffer GetNextFrame()
		{
			// The reset to an unknown status means a frame returned from this call carries no end
			// or interrupt state from earlier calls.
			retrieveStatus = unchecked((RetrieveStatus)(-1));

			// get the next frame from previous move next
			if (cachedFrames.Count > 0)
			{
				return cachedFrames.Dequeue();
			}

			// the cachedFrames.count == 0
			DriverBrowseMediaResponse driverBrowseMediaResponse = null;
			ReadOnlySharedBuffer nextFrame = null;
			try
			{
				bool bMove = false;
				if (firstMove)
				{
					// Seeking After one millisecond before the start makes a frame exactly at
					// startTime included, keeping the range start-inclusive. Example: start
					// 10:00:00.000 finds frames at 10:00:00.000 or later.
					bMove = mediaBrowser.MoveTo(startTime - TimeSpan.FromMilliseconds(1), RequestMediaSearchCriteria.After);
					firstMove = false;
				}
				else
				{
					bMove = mediaBrowser.MoveNext();
				}

				if (bMove)
				{
					// read from previous move and re-fill the queue
					driverBrowseMediaResponse = mediaBrowser.ReadMediaData();
					if (driverBrowseMediaResponse == null)
					{
						parentDevice.Log.LogDebug(string.Format(CultureInfo.InvariantCulture, "ICPSyvenexMediaEdgeStream.GetNextFrame(): Move ok but no media data available from toolkit."));
					}
				}

				if (driverBrowseMediaResponse != null)
				{
					lastReadFrameTime = driverBrowseMediaResponse.FrameResponses.Last().Time;
					if (recordingSeqNo == long.MinValue)
					{
						recordingSeqNo = driverBrowseMediaResponse.RecordSeqNo;
					}

					// The end is exclusive, so frames at or past endTime are discarded, and a
					// vector whose first frame is at or past endTime ends the retrieval.
					if (endTime <= lastReadFrameTime && endTime <= driverBrowseMediaResponse.FrameResponses.First().Time) // media data returned exceed endTime time range
					{
						retrieveStatus = VideoOS.Common.Integration.Drivers.RetrieveStatus.NoMoreData; // we are done
						parentDevice.Log.LogDebug(string.Format(CultureInfo.InvariantCulture, "ICPSyvenexMediaEdgeStream.GetNextFrame(): RetrieveStatus set to 'All'. EndTime: '{0:o}'; NextMedia: '{1:o}'", endTime, lastReadFrameTime));
					}
					else if (recordingSeqNo != driverBrowseMediaResponse.RecordSeqNo)
					{
						recordingSeqNo = driverBrowseMediaResponse.RecordSeqNo;
						retrieveStatus = VideoOS.Common.Integration.Drivers.RetrieveStatus.InterruptedAndMayResume; // we may resume
					}
					else
					{
						foreach (DriverBrowseFrameResponse frames in driverBrowseMediaResponse.FrameResponses)
						{
							if (endTime <= frames.Time)
							{
								frames.Data.Dispose();
							}
							else if (nextFrame == null)
							{
								nextFrame = frames.Data;
							}
							else
							{
								cachedFrames.Enqueue(frames.Data);
							}
						}
					}
				}
				else
				{
					// A failed move while still connected means the end of the recording; when
					// disconnected, the failure came from a toolkit error instead.
					if (mediaBrowser.IsConnected)
					{
						retrieveStatus = VideoOS.Common.Integration.Drivers.RetrieveStatus.NoMoreData; // we are done
						parentDevice.Log.LogDebug(string.Format(CultureInfo.InvariantCulture, "ICPSyvenexMediaEdgeStream.GetNextFrame(): RetrieveStatus set to 'All' (no more data)."));
					}
					else
					{
						// A separate browser probes whether data after the last read point is
						// reachable, without disturbing the main browser's position.
						using (ICPSyvenexMediaBrowser mediaBrowser2 = new ICPSyvenexMediaBrowser(parentDevice, new RequestMediaDataType[] {
							RequestMediaDataType.DataAndSignature, //the media data entrie
							RequestMediaDataType.Sequence, //we like to get recording sequence number
						}))
						{
							if (mediaBrowser2.ConnectToolkit())
							{
								bool doMove = false;

								DriverBrowseMediaResponse mediaResponse = null;
								if (lastReadFrameTime == DateTime.MaxValue)
								{
									doMove = mediaBrowser2.MoveTo(startTime - TimeSpan.FromMilliseconds(1), RequestMediaSearchCriteria.After);
								}
								else
								{
									doMove = mediaBrowser2.MoveTo(lastReadFrameTime, RequestMediaSearchCriteria.After);
								}
								if (doMove)
								{
									mediaResponse = mediaBrowser2.ReadMediaData();
								}
								if (mediaResponse != null)
								{
									foreach (DriverBrowseFrameResponse frames in mediaResponse.FrameResponses)
									{
										// The probe only checks that data is reachable; its frames
										// are never returned.
										frames.Data.Dispose();
									}
									retrieveStatus = VideoOS.Common.Integration.Drivers.RetrieveStatus.Ok; // we may resume
								}
								else
								{
									retrieveStatus = unchecked((RetrieveStatus)(-1)); // unknown 
								}
								mediaBrowser2.DisconnectToolkit();
							}
							else
							{
								retrieveStatus = VideoOS.Common.Integration.Drivers.RetrieveStatus.Ok; // we may resume
							}
						}
					}
				}
			}
			catch (ICPDriverStoppedException)
			{
				nextFrame = null;
				// Reporting Ok keeps the caller from treating driver shutdown as the end of the
				// data.
				retrieveStatus = VideoOS.Common.Integration.Drivers.RetrieveStatus.Ok; // even if stopped simply tell its still ok
			}

			// dispose unused media
			if (nextFrame == null)
			{
				if (driverBrowseMediaResponse != null)
				{
					foreach (DriverBrowseFrameResponse frames in driverBrowseMediaResponse.FrameResponses)
					{
						frames.Data.Dispose();
					}
				}
				// Every path that yields no frame, including ends and interruptions, throws; the
				// caller reads RetrieveStatus to tell them apart.
				throw new NoDataException();
			}
			return nextFrame;
		}
	}
}
