/*
 * Abstract base for a session that fetches items of type TItem, identified by its
 * FetchSessionData<I>. It keeps the data, the alarm command client manager, the server item and
 * the server version for subclasses, which supply Init, GetUpdates and Close. Two sessions compare
 * equal when their Data are equal, whatever their server or version.
 */
using System;
using System.ServiceModel;

using VideoOS.Event.PlatformPlugin.Contract;
using VideoOS.Event.PlatformPlugin.Shared;
using VideoOS.Event.PlatformPlugin.Shared.ServerCommunication.Contract;

using VideoOS.Event.PlatformPlugin.Client.FilterUserControl;

using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Event.PlatformPlugin.Shared.ServerCommunication;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmView
{
    public abstract class FetchSession<TItem, I> : IEquatable<FetchSession<TItem, I>> where TItem : ObservableItem
    {
        #region Protected fields

        protected FetchSessionData<I> _data;
        protected AlarmCommandClientManager _alarmCommandClientManager;
        protected Item _serverItem;
        protected int _serverVersion;
        /// <summary>
        /// Filled only through the CachedItemCount setter; subclasses read it directly.
        /// </summary>
        protected int _cachedItemCount;

        #endregion

        #region Constructor

        public FetchSession(FetchSessionData<I> data, AlarmCommandClientManager alarmCommandClientManager, Item serverItem, int serverVersion)
        {
            _alarmCommandClientManager = alarmCommandClientManager;

            _serverItem = serverItem;
            _serverVersion = serverVersion;

            _data = data;
        }

        #endregion

        #region Public Properties

        public FetchSessionData<I> Data
        {
            get
            {
                return _data;
            }
        }

        /// <summary>
        /// Write-only; the value is only stored for subclasses to use.
        /// </summary>
        public int CachedItemCount
        {
            set
            {
                _cachedItemCount =  value;
            }
        }

        public abstract FetchUpdateData<TItem> GetUpdates(int maxCount);

        public abstract bool Init();


		public abstract void Close();
        #endregion	

        #region IEquatable<FetchSession<TItem,I>> Members

        public bool Equals(FetchSession<TItem, I> other)
        {
            // Compares only Data; the server item, version and cached count play no part.
            return _data.Equals(other.Data);
        }

        #endregion
    }
}
