/*
 * Declares a cursor over recorded data. Callers position it by time or by step, then read the
 * record at that position with GetData. Moves and reads report through small status enums.
 */
using System;

namespace VideoOS.Toolkit
{
	public interface IPlaybackSourceToolkit : ISourceToolkit
	{
		/// <summary>
		/// Where MoveTo looks for a record, relative to the time it is given.
		/// </summary>
		public enum SearchCriteria
		{
			Exact,
			Equal,
			Nearest,
			Closest,
			Close,
			Before,
			BeforeOrEqual,
			LessEqualThan,
			After,
			AfterOrEqual,
			LargerEqualThan,
			Forward,
			Reverse,
			Next,
			Previous,
			SEARCH_AT_OR_AFTER,
			SEARCH_AT_OR_BEFORE,
			SEARCH_CLOSEST_MATCH,
			SEARCH_AFTER,
			SEARCH_BEFORE,
			Sequence,
			SequenceStart,
			SequenceEnd,
			BackupMark,
			EventMark,
			DateTimeFallForward,
			DateTimeFallBackwards,
			PreviousNonEmptyPeriod,
			PreviousRecordingsStart,
			Other
		}

		/// <summary>
		/// The aliases all equal Success (0), so NoData is 1, NoMoreSequences 2, ErrorConnection 3
		/// and INDEX_INVALID 4; a switch may list only one of the aliases.
		/// </summary>
		public enum MoveStatus
		{
			Success,
			OK = Success,
			Succes = Success,
			NoError = Success,
			MoveOk = Success,
			MovedOk = Success,
			Positioned = Success,
			Valid = Success,
			NoData,
			NoMoreSequences,
			ErrorConnection,
			INDEX_INVALID
		}

		/// <summary>
		/// Success and its aliases are 0, NoData is 1 and ErrorConnection is 2.
		/// </summary>
		public enum GetDataStatus
		{
			Success,
			OK = Success,
			NoError = Success,
			GetDataOk = Success,
			DataRetrieved = Success,
			DataAvailable = Success,
			NoData,
			ErrorConnection
		}

		MoveStatus MoveTo(DateTime time, SearchCriteria searchCriteria);

		MoveStatus MoveFirst();

		MoveStatus MoveLast();

		MoveStatus MoveNext();

		MoveStatus MovePrevious();

		MoveStatus MoveNextSequence();

		MoveStatus MovePreviousSequence();

		/// <summary>
		/// The record at the current position; the caller disposes it.
		/// </summary>
		GetDataStatus GetData(out IData data);
	}
}
