using System;

namespace VideoOS.RemoteClient.Plugin.Transact.Base
{
    /// <summary>
    /// Event args containing if it is a new transaction
    /// </summary>
    public class NewDataEventArgs : EventArgs
    {
        private bool _newCache = false;

        /// <summary>
        /// Constructor for NewDataEventArgs
        /// </summary>
        public NewDataEventArgs(bool newCache)
        {
            _newCache = newCache;
        }

        /// <summary>
        /// Read-only: the value is fixed when the event args are built, so every handler sees the
        /// same flag.
        /// </summary>
        public bool NewCache
        {
            get
            {
                return _newCache;
            }
        }
    }
}
