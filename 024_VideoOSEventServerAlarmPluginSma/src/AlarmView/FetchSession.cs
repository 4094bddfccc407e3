using System;
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.Platform;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// Session for fetching alarms/events
    /// </summary>
    public abstract class FetchSession<TItem, I> : IEquatable<FetchSession<TItem, I>> where TItem : ObservableItem
    {
        /// <summary>
        /// Get update since last fetch
        /// </summary>
        /// <param name="maxCount"></param>
        /// <returns></returns>
        public abstract FetchUpdateData<TItem> GetUpdates(int maxCount);

        /// <summary>
        /// Return true if the session is success, false if it failed
        /// </summary>
        public abstract bool Init();

        /// <summary>
        /// Abort operation
        /// </summary>
        public abstract void Close();

        #region properties

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="data"></param>
        /// <param name="alarmCommandClientManager"></param>
        /// <param name="serverItem"></param>
        /// <param name="serverVersion"></param>
        public FetchSession(FetchSessionData<I> data, AlarmCommandClientManager alarmCommandClientManager, Item serverItem, Version serverVersion)
        {
            // Concrete sessions use these references to talk to the connected server.
            _alarmCommandClientManager = alarmCommandClientManager;
            _serverItem = serverItem;
            _serverVersion = serverVersion;
            _data = data;
        }

        /// <summary>
        /// The data
        /// </summary>
        public FetchSessionData<I> Data => _data;

        /// <summary>
        /// Cached Item count
        /// </summary>
        public int CachedItemCount
        {
            // Write-only here. Subclasses read _cachedItemCount to limit how much is cached.
            set => _cachedItemCount = value;
        }

        /// <summary>
        /// Used for Fetching
        /// </summary>
        protected FetchSessionData<I> _data;

        /// <summary>
        /// AlarmCommandClient for Connected Server
        /// </summary>
        protected AlarmCommandClientManager _alarmCommandClientManager;

        /// <summary>
        /// Connected Server
        /// </summary>
        protected Item _serverItem;

        /// <summary>
        /// Connected Server version
        /// </summary>
        protected Version _serverVersion;

        /// <summary>
        /// Used to get a limit on what is cached
        /// </summary>
        protected int _cachedItemCount;

        #endregion

        /// <summary>
        /// Returns true if equal
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(FetchSession<TItem, I> other)
        {
            // Two sessions are equal when their FetchSessionData ids match, not when their filters
            // match. other must not be null.
            return _data.Equals(other.Data);
        }
    }
}
