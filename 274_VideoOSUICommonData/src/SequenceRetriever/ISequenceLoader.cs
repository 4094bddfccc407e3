namespace VideoOS.UI.Common.Data.SequenceRetriever
{
    /// <summary>
    /// Retrieves Results from your source.
    /// </summary>
    public interface ISequenceLoader
	{
		/// <summary>
		///     Gets sequences around a certain time.
		/// 
		///     Note: This method can be used by SequenceRetriever internally for getting the first
		///     sequences for initiation of the SequenceRetriever.
		/// 
		///     Note: It is not allowed to return null, ISequenceEntry[0] is the nul collection.
		/// </summary>
		/// <param name="endPointId">CameraId</param>
		/// <param name="filter">Filter for marked sequences.</param>
		/// <param name="centerTime">The CenterTime</param>
		/// <param name="timeLimit">Time range around center point to look for sequences</param>
		/// <param name="countLimit">Maximum amount of sequences that are needed.</param>
		/// <returns></returns>
		ISequenceEntry[] SequencesGetAroundTime(System.Guid endPointId, ISequenceLoaderFilter filter, System.DateTime centerTime, System.TimeSpan timeLimit, int countLimit);

		/// <summary>
		///     Gets sequences starting from a certain time.
		/// 
		///     Note: This method can be used by SequenceRetriever internally for getting the first
		///     sequences for initiation of the SequenceRetriever.
		/// 
		///     Note: It is not allowed to return null, ISequenceEntry[0] is the nul collection.
		/// </summary>
		/// <param name="endPointId">CameraId</param>
		/// <param name="filter">Filter for marked sequences.</param>
		/// <param name="time">The Start time, if time is Now you need to trigger on live in seqeuence editor to trigger reload.</param>
		/// <param name="timeLimit">Time range after start time to look for sequences</param>
		/// <param name="countLimit">Maximum amount of sequences that are needed.</param>
		/// <returns></returns>
		ISequenceEntry[] SequencesGetFromTime(System.Guid endPointId, ISequenceLoaderFilter filter, System.DateTime time, System.TimeSpan timeLimit, int countLimit);

		/// <summary>
		///     Get more sequences.
		/// </summary>
		/// <param name="endPointId">CameraId</param>
		/// <param name="filter">Filter for marked sequences.</param>
		/// <param name="fromEntry">Start time</param>
		/// <param name="timeLimit">Limit the search range, Max 2 time the timeLimit is searched (both direction)</param>
		/// <param name="countLimit">Maximum amount of sequences that are needed.</param>
		/// <returns></returns>
		ISequenceEntry[] SequencesGetFromSequence(System.Guid endPointId, ISequenceLoaderFilter filter, ISequenceEntry fromEntry, System.TimeSpan timeLimit, int countLimit);
	}
}
