using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Provides the specialized methods to manage a collection of members, e.g. group members.
    /// </summary>
    /// <typeparam name="T">The type of objects to store in a collection of instances.</typeparam>
    public class VmoMemberCollection<T> : VmoCollection<T> where T : VmoObject
    {
        private IVmoRepositories repositories;

        /// <summary>
        /// Keeps the parent's repositories to reach the server for membership changes.
        /// </summary>
        internal VmoMemberCollection(Func<bool, T[]> loadData, VmoObject parent, bool isInitialized)
            : base(loadData, parent, isInitialized)
        {
            this.repositories = parent.Repositories;
        }

        /// <summary>
        /// Adds the specified VMO instance to the collection.
        /// </summary>
        /// <param name="vmoObject">The instance of a vmo object that should be added to the collection.</param>
        public void AddMember(T vmoObject)
        {
            // The server is updated first; if it throws, the cache is left unchanged.
            repositories.ServerCommunication.AddGroupMembership(this.Parent.InternalId, this.Parent.GetType(), vmoObject.InternalId);
            // Has no effect on the cache until the collection has loaded; the member appears after
            // the first load.
            this.Add(vmoObject);
        }

        /// <summary>
        /// Removes the specified VMO instance from the collection.
        /// </summary>
        /// <param name="vmoObject">The instance of a vmo object that should be removed from the collection.</param>
        public void RemoveMember(T vmoObject)
        {
            // The server is updated first, then the object is dropped from the cache if it is
            // loaded.
            repositories.ServerCommunication.RemoveGroupMembership(this.Parent.InternalId, this.Parent.GetType(), vmoObject.InternalId);
            this.Remove(vmoObject.InternalId);
        }
    }
}
