/*
 * Keeps one RecorderAPIProxy per recorder id in a Hashtable so callers can look up the command
 * proxy for a recorder. Register creates a proxy only for an id not yet present, UnRegister
 * removes it, the indexer returns it or null, and Clear or Dispose empties the table. Every member
 * locks on the instance, and Register and UnRegister also take the table's SyncRoot inside that
 * lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Administration.Client;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Implements a collection of recorder API proxies, keyed by recorder id.
    /// </summary>
    public class RecorderAPIProxies
    {
        /// <summary>
        /// Maps a recorder Guid to a RecorderAPIProxy. Values are stored as object and cast back in
        /// the indexer.
        /// </summary>
        Hashtable _recorders;

        #region Constructors & Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoOS.Administration.Client.RecorderAPIProxies"/> class.
        /// </summary>
        public RecorderAPIProxies()
        {
            _recorders = new Hashtable();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Register a recorder.
        /// </summary>
        /// <param name="recorder">Recorder.</param>
        /// <exception cref="ArgumentNullException">If <paramref name="recorder"/> is null.</exception>
        public void Register(Recorder recorder)
        {
            if (recorder == null)
                throw new ArgumentNullException("recorder");

            // The lock order is always the instance first and then SyncRoot; the indexer and Clear
            // take only the instance lock.
            lock (this)
            {
                Guid recorderId = recorder.ID;
                lock (_recorders.SyncRoot)
                {
                    // A duplicate registration keeps the first proxy. Registering a second
                    // Recorder object with the same ID does not rebuild the proxy or its URL.
                    if (!_recorders.ContainsKey(recorderId))
                    {
                        _recorders[recorderId] = new RecorderAPIProxy(recorder);
                    }
                }
            }
        }

        /// <summary>
        /// Unregister a recoder.
        /// </summary>
        /// <param name="recorder">Recorder.</param>
        /// <exception cref="ArgumentNullException">If <paramref name="recorder"/> is null.</exception>
        public void UnRegister(Recorder recorder)
        {
            if (recorder == null)
                throw new ArgumentNullException("recorder");

            lock (this)
            {
                lock (_recorders.SyncRoot)
                {
                    Guid recorderId = recorder.ID;
                    // Removing an unknown recorder does nothing.
                    if (_recorders.ContainsKey(recorderId))
                    {
                        _recorders.Remove(recorderId);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the <see cref="RecorderAPIProxy"/> with the specified recorderId.
        /// If no recorder exist with the given <paramref name="recorderId"/>, null will be returned.
        /// </summary>
        /// <param name="recorderId">Recorder id.</param>
        /// <returns><see cref="RecorderAPIProxy"/></returns>
        public RecorderAPIProxy this[Guid recorderId]
        {
            get
            {
                lock (this)
                {
                    RecorderAPIProxy recorderProxy = null;
                    // Returns null for an unknown id, so callers must check the result.
                    if (_recorders.ContainsKey(recorderId))
                    {
                        recorderProxy = (RecorderAPIProxy)_recorders[recorderId];
                    }
                    return recorderProxy;
                }
            }
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            lock (this)
            {
                // This only drops the table entries; it does nothing else to the proxies.
                _recorders.Clear();
            }
        }

        /// <summary>
        /// Releases all resource used by the <see cref="VideoOS.Administration.Client.RecorderAPIProxies"/> object.
        /// </summary>
        /// <remarks>Call <see cref="Dispose"/> when you are finished using the <see cref="RecorderAPIProxies"/>. The
        /// <see cref="Dispose"/> method leaves the <see cref="RecorderAPIProxies"/> in an unusable state. After calling
        /// <see cref="Dispose"/>, you must release all references to the
        /// <see cref="RecorderAPIProxies"/> so the garbage collector can reclaim the memory that the
        /// <see cref="RecorderAPIProxies"/> was occupying.</remarks>
        public void Dispose()
        {
            // The class does not implement IDisposable, so a using block will not call this. It
            // only clears the table, and Register can repopulate it afterwards.
            Clear();
        }
        #endregion
    }

}
