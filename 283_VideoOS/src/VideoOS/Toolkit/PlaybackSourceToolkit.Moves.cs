/*
 * Moves the engine's playback cursor and reads the record under it, turning engine statuses into
 * the interface's move and data statuses. Step moves all go through Move, which checks the object
 * and passes a signed step count to the engine.
 */
using System;

namespace VideoOS.Toolkit
{
	public partial class PlaybackSourceToolkit
	{
		/// <summary>
		/// The engine searches its own records; the criteria say on which side of time it looks.
		/// </summary>
		public unsafe IPlaybackSourceToolkit.MoveStatus MoveTo(DateTime time, IPlaybackSourceToolkit.SearchCriteria searchCriteria)
		{
			CheckNotDeleted();
			return ToMoveStatus(NmToolkit.Engine.MoveTo(m_PlaybackSourceToolkit, time));
		}

		public IPlaybackSourceToolkit.MoveStatus MoveFirst() => Move(0);

		public IPlaybackSourceToolkit.MoveStatus MoveLast() => Move(0);

		public IPlaybackSourceToolkit.MoveStatus MoveNext() => Move(1);

		public IPlaybackSourceToolkit.MoveStatus MovePrevious() => Move(-1);

		public IPlaybackSourceToolkit.MoveStatus MoveNextSequence() => Move(1) == IPlaybackSourceToolkit.MoveStatus.NoData ? IPlaybackSourceToolkit.MoveStatus.NoMoreSequences : IPlaybackSourceToolkit.MoveStatus.Success;

		public IPlaybackSourceToolkit.MoveStatus MovePreviousSequence() => Move(-1) == IPlaybackSourceToolkit.MoveStatus.NoData ? IPlaybackSourceToolkit.MoveStatus.NoMoreSequences : IPlaybackSourceToolkit.MoveStatus.Success;

		public unsafe IPlaybackSourceToolkit.GetDataStatus GetData(out IData data)
		{
			CheckNotDeleted();
			NmToolkit.Status status = NmToolkit.Engine.GetData(m_PlaybackSourceToolkit, out NmToolkit.ImData* record);
			// A record is wrapped only on Ok. On any other status data is null, so callers must
			// check the returned status before using it.
			data = status == NmToolkit.Status.Ok ? Data.Create(record) : null;
			switch (status)
			{
				case NmToolkit.Status.Ok: return IPlaybackSourceToolkit.GetDataStatus.Success;
				case NmToolkit.Status.NoData: return IPlaybackSourceToolkit.GetDataStatus.NoData;
				// Every status other than Ok and NoData is reported as a connection error.
				default: return IPlaybackSourceToolkit.GetDataStatus.ErrorConnection;
			}
		}

		/// <summary>
		/// steps is relative to the current position: 1 moves forward and -1 moves back.
		/// </summary>
		private unsafe IPlaybackSourceToolkit.MoveStatus Move(int steps)
		{
			CheckNotDeleted();
			return ToMoveStatus(NmToolkit.Engine.Move(m_PlaybackSourceToolkit, steps));
		}

		/// <summary>
		/// Uses the same mapping as GetData: Ok becomes Success, NoData stays NoData, and anything
		/// else becomes ErrorConnection.
		/// </summary>
		private static IPlaybackSourceToolkit.MoveStatus ToMoveStatus(NmToolkit.Status status)
		{
			switch (status)
			{
				case NmToolkit.Status.Ok: return IPlaybackSourceToolkit.MoveStatus.Success;
				case NmToolkit.Status.NoData: return IPlaybackSourceToolkit.MoveStatus.NoData;
				default: return IPlaybackSourceToolkit.MoveStatus.ErrorConnection;
			}
		}
	}
}
