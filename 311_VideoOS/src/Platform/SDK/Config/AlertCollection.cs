/*
 * Builds a read-only list of Alert objects, one per alert type in the system's configuration, and
 * lets callers look them up by position, by name or Guid text, or by Guid. The constructor fills
 * three stores in step: the ordered list behind enumeration, Count and the int indexer; a string
 * map; and a Guid map. Every IList and ICollection mutator throws NotSupportedException, so the
 * contents are fixed after construction.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using VideoOS.Platform.Data;
using VSProxyServer = VideoOS.Platform.SDK.Proxy.Server;

namespace VideoOS.Platform.SDK.Config
{
	/// <summary>
	/// Type safe collection of Alert objects
	/// </summary>
	public class AlertCollection : IList<Alert>
	{
        /// <summary>
        /// Stays null when the parameterless constructor is used or when the given info or its
        /// configuration is null.
        /// </summary>
        private ISystemInfo _systemInfo;
        private List<Alert> _list = new List<Alert>();
        /// <summary>
        /// Holds each alert under its name and under its id's Guid text, so both resolve through
        /// the string indexer; a later alert type with the same key replaces the earlier entry here
        /// while _list keeps both.
        /// </summary>
        private Dictionary<string, Alert> _names = new Dictionary<string, Alert>();
        private Dictionary<Guid, Alert> _alerts = new Dictionary<Guid, Alert>();

		internal AlertCollection()
		{
		}

		/// <summary>
		/// A null systemInfo or null ConfigurationInfo leaves all three stores empty rather than
		/// throwing.
		/// </summary>
		internal AlertCollection(ISystemInfo systemInfo)
		{
            if (systemInfo == null)
                return;

            if (systemInfo.ConfigurationInfo == null)
                return;

			this._systemInfo = systemInfo;

            foreach (Interface.IAlertTypeInfo alertTypeInfo in this._systemInfo.ConfigurationInfo.AlertTypes)
            {
                // The cast requires every configured alert type to be the proxy server's
                // AlertTypeInfo; any other implementation makes it throw InvalidCastException.
                VSProxyServer.AlertTypeInfo ati = (VSProxyServer.AlertTypeInfo)alertTypeInfo;
                Alert aiOld = new Alert(ati.AlertTypeId, DateTime.MinValue, _systemInfo, ati.Name);
                _list.Add(aiOld);
                _names[ati.Name] = aiOld;
                _names[ati.AlertTypeId.ToString()] = aiOld;
                _alerts[ati.AlertTypeId] = aiOld;
            }
		}

        #region IList<Alert> Members

        public int IndexOf(Alert item)
        {
            return _list.IndexOf(item);
        }
        void IList<Alert>.Insert(int index, Alert item)
        {
            throw new NotSupportedException();
        }

        void IList<Alert>.RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        public Alert this[int index]
        {
            get
            {
                return _list[index];
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public Alert this[string index]
        {
            get
            {
                // Dictionary lookup, so an unknown name or id string throws KeyNotFoundException
                // rather than returning null.
                return _names[index];
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public Alert this[Guid id]
        {
            get
            {
                return _alerts[id];
            }
        }
        #endregion

        #region ICollection<Alert> Members

        void ICollection<Alert>.Add(Alert item)
        {
            throw new NotSupportedException();
        }

        void ICollection<Alert>.Clear()
        {
            throw new NotSupportedException();
        }

        public bool Contains(Alert item)
        {
            return _list.Contains(item);
        }

        /// <summary>
        /// Lets internal callers test a Guid before using the Guid indexer, which throws on a
        /// missing key.
        /// </summary>
        internal bool ContainsKey(Guid id)
        {
            return _alerts.ContainsKey(id);
        }

        void ICollection<Alert>.CopyTo(Alert[] array, int arrayIndex)
        {
            _list.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _list.Count; }
        }

        /// <summary>
        /// Reports true to match the mutators, all of which throw NotSupportedException.
        /// </summary>
        bool ICollection<Alert>.IsReadOnly
        {
            get { return true; }
        }

        bool ICollection<Alert>.Remove(Alert item)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IEnumerable<Alert> Members

        public IEnumerator<Alert> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        #endregion
    }
}
