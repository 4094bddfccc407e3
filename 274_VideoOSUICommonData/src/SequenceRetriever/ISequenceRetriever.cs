using System;
namespace VideoOS.UI.Common.Data.SequenceRetriever
{
    /// <summary>
    /// Sequence Retriever.
    /// </summary>
    public interface ISequenceRetriever
	{
		/// <summary>
		/// The result is ready.
		/// </summary>
		event EventHandler<ResultsReadyEventArgs> ResultsReadyEvent;

		/// <summary>
		/// Informs the subscriber if there is an error or change of state in the cursor.
		/// </summary>
		event EventHandler<CursorStateEventArgs> CursorStateEvent;

		/// <summary>
		/// End point state.
		/// 
		/// Informs the subscriber if there is an error or change of state in the end point.
		/// </summary>
		event EventHandler<EndPointStateEventArgs> CameraStateEvent;

		/// <summary>
		/// Close all resource.
		/// 
		/// Note: At close jobs will continue to run, if there is jobs in the middle they should stop as soon as possible.
		/// </summary>
		void Close();

		/// <summary>
		/// Set Visible Indexes.
		/// 
		/// Is used by the sequence browser to know which entries are visible.
		/// </summary>
		/// <param name="startIndex"></param>
		/// <param name="endIndex"></param>
		void SetVisibleIndexes(int startIndex, int endIndex);

		/// <summary>
		/// Thumb Fetching Enabled.
		/// 
		/// Is used by the sequence browser to pause and enable thumb fetching.
		/// </summary>
		bool IsThumbFetchingEnabled { get; set; }
	}
}
