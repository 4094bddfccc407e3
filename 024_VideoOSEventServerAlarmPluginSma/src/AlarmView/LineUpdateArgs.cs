using System;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// Events for new updates
    /// </summary>
    /// <typeparam name="TItem">Used for providing data associated with a list update.</typeparam>
    /// <typeparam name="I">Used for providing data associated with a session.</typeparam>
    public class LineUpdateArgs<TItem, I> : EventArgs where TItem : ObservableItem
    {
        /// <summary>
        /// Ties a batch of updates to the session that fetched it, so a listener can ignore batches
        /// from sessions it no longer uses.
        /// </summary>
        private FetchUpdateData<TItem> _updateData;

        private FetchSessionData<I> _session;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="updateData">the updated data</param>
        /// <param name="session">the session that fetchet this data</param>
        public LineUpdateArgs(FetchUpdateData<TItem> updateData, FetchSessionData<I> session)
        {
            _updateData = updateData;
            _session = session;
        }

        /// <summary>
        /// The new data
        /// </summary>
        public FetchUpdateData<TItem> UpdateData => _updateData;

        /// <summary>
        /// The session data belongs to
        /// </summary>
        public FetchSessionData<I> Session => _session;
    }
}
