using System;
using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.Management.Common;
using System.Windows.Threading;

namespace VideoOS.Event.PlatformPlugin.Admin
{
    /// <summary>
    /// Base update manager to update the owner of the administration client
    /// </summary>
    public abstract class OwnerUpdateManager
    {
        /// <summary>
        /// Update event to subscribe on when one do an update in the background
        /// </summary>
        public event EventHandler<OwnerUpdateEventArgs> Updated;

        /// <summary>
        /// Close the update manager
        /// </summary>
        public abstract void Close();

        /// <summary>
        /// update the users in the background with the specificed users
        /// </summary>
        /// <param name="items">The users to update</param>
        public abstract void Update(Item[] items);

        /// <summary>
        /// Fire the update event
        /// </summary>
        /// <param name="users">The updated users</param>
        /// <param name="error">If an exception occured this is passed on</param>
        protected virtual void FireUpdatedEvent(List<Identity> users, Exception error)
        {
            // Subclasses call this when an Update finishes. A failure is reported through error
            // instead of being thrown. With no subscriber, both the users and the error are
            // dropped.
            if (Updated != null)
                Updated(this, new OwnerUpdateEventArgs(users, error));        
        }
    }
}
