/*
 * Carries a list of user identities and an exception to event handlers; the constructor stores
 * both values and the read-only properties return them.
 */
using System;
using System.Collections.Generic;
using VideoOS.Management.Common;

namespace VideoOS.Event.PlatformPlugin.Admin
{
    public class OwnerUpdateEventArgs : EventArgs
    {
        #region private fields

        private List<Identity> _users;
        private Exception _error;

        #endregion

        /// <summary>
        /// Neither argument is checked, so Users and Error may both be null, and the list is kept
        /// by reference.
        /// </summary>
        public OwnerUpdateEventArgs(List<Identity> users, Exception error)
        {
            _users = users;
            _error = error;
        }

        public List<Identity> Users
        {
            get { return _users; }
        }

        public Exception Error
        {
            get { return _error; }
        }
    }
}
