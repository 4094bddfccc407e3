using System;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// A collection of RecorderApiProxies, indexed by the Recording Server Guid.
    /// </summary>
    public class RecorderApiProxies
    {
        private System.Collections.Hashtable _recorders;

        /// <summary>
        /// Initializes a new instance of the <see cref="RecorderApiProxies"/> class.
        /// </summary>
        public RecorderApiProxies()
        {
            _recorders = new System.Collections.Hashtable();
        }

        /// <summary>
        /// Register a recording server.
        /// </summary>
        /// <param name="recorder">The recording server.</param>
        /// <exception cref="System.ArgumentNullException">recorder</exception>
        public void Register(VideoOS.Common.Integration.Configuration.Recorder recorder)
        {
            if (null == recorder)
                throw new ArgumentNullException("recorder");

            // Both locks are taken in the order this, then SyncRoot, in Register and Unregister;
            // keep that order to avoid deadlock.
            lock (this)
            {
                System.Guid guid = recorder.ID;
                lock (_recorders.SyncRoot)
                {
                    if (!_recorders.ContainsKey(guid))
                    {
                        _recorders[guid] = new VideoOS.Administration.Client.RecorderApiProxy(recorder);
                    }
                }
            }
        }

        /// <summary>
        /// Unregister a recording server.
        /// </summary>
        /// <param name="recorder">The recording server.</param>
        /// <exception cref="System.ArgumentNullException">recorder</exception>
        public void Unregister(VideoOS.Common.Integration.Configuration.Recorder recorder)
        {
            if (null == recorder)
                throw new ArgumentNullException("recorder");

            lock (this)
            {
                lock (_recorders.SyncRoot)
                {
                    System.Guid guid = recorder.ID;

                    if (_recorders.ContainsKey(guid))
                    {
                        _recorders.Remove(guid);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the RecorderApiProxy for a particular recording server, or <code>null</code> if no recording server has that id registered.
        /// </summary>
        /// <value>RecorderApiProxy for a particular recording server.</value>
        public RecorderApiProxy this[System.Guid recorderId]
        {
            get
            {
                // Reads lock only this, which still excludes writers because every writer also
                // holds this.
                lock (this)
                {
                    RecorderApiProxy ret = null;
                    if (_recorders.ContainsKey(recorderId))
                    {
                        ret = (RecorderApiProxy)_recorders[recorderId];
                    }

                    return ret;
                }
            }
        }

        /// <summary>
        /// Unregister all registered recording servers.
        /// </summary>
        public void Clear()
        {
            // Clear locks only this; Dispose is the same as Clear and releases nothing else.
            lock (this)
            {
                _recorders.Clear();
            }
        }

        /// <summary>
        /// Dispose this instance. Same as Clear().
        /// </summary>
        public void Dispose()
        {
            Clear();
        }
    }
}
