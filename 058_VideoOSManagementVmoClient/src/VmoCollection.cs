using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Provides a base class for a collection of <see cref="VmoObject"/> instances.
    /// </summary>
    /// <typeparam name="T">The type of objects to store in a collection of instances.</typeparam>
    public abstract class VmoCollection<T> : VmoCollectionBase, IEnumerable<T> where T : VmoObject
    {
        /// <summary>
        /// Delegate LoadMethod.
        /// </summary>
        /// <param name="refreshCachedObjects">if set to <c>true</c> [refresh cached objects].</param>
        /// <returns>T[].</returns>
        internal delegate T[] LoadMethod(bool refreshCachedObjects);

        /// <summary>
        /// Called with the refresh flag; returns the objects that replace the whole cache, or null
        /// for an empty collection.
        /// </summary>
        private Func<bool, T[]> _loadData;

        /// <summary>
        /// Gets the parent object of this collection.
        /// </summary>
        /// <value>Parent object.</value>
        /// <remarks>All objects from a Management Client are organized as a hierarchy.</remarks>
        protected VmoObject Parent
        {
            get;
            private set;
        }

        /// <summary>
        /// Internal object storage
        /// </summary>
        internal Dictionary<string, T> _internalStorage = new Dictionary<string, T>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The collection registers itself with the parent under typeof(T), so a parent can hold
        /// only one collection per content type; a second one throws from Dictionary.Add.
        /// </summary>
        internal VmoCollection(Func<bool, T[]> loadData, VmoObject parent, bool isInitialized)
        {
            // Setup fields
            _loadData = loadData;
            // When false, the first read of Count, an index or the enumerator loads from the
            // server; until then Add and Remove are ignored.
            IsInitialized = isInitialized;

            // register collection with parent
            parent.RegisterCollection(typeof(T), this);
            Parent = parent;
        }

        internal bool IsInitialized
        {
            get;
            private set;
        }

        /// <summary>
        /// Always reloads from the server, even when already initialized, and discards every cached
        /// object.
        /// </summary>
        public virtual void Refresh(bool refreshChildObjects)
        {
            LoadData(refreshChildObjects);
        }

        /// <summary>
        /// Add the given object to the collection.
        /// </summary>
        /// <param name="value">The object to add.</param>
        internal void Add(T value)
        {
            // Adds before the first load are dropped, since the load replaces the cache anyway.
            if (IsInitialized)
            {
                // query internal storage if the object is already known
                T tmp = null;
                _internalStorage.TryGetValue(value.InternalId, out tmp);
                // A duplicate id (compared case-insensitively) keeps the first instance and does
                // not subscribe twice to Deleted.
                if (tmp == null)
                {
                    _internalStorage.Add(value.InternalId, value);
                    // Deleting the object removes it from this cache through ObjectDeleted.
                    value.Deleted += ObjectDeleted;
                }
            }
        }

        /// <summary>
        /// Removes the object with the given internal identifier from the collection.
        /// </summary>
        /// <param name="internalId">The internal identifier of the object that is to be removed.</param>
        internal void Remove(string internalId)
        {
            if (IsInitialized && _internalStorage.ContainsKey(internalId))
            {
                // Unsubscribe before removing so a later Deleted on the detached object does not
                // reach this collection.
                _internalStorage[internalId].Deleted -= new EventHandler(ObjectDeleted);
                _internalStorage.Remove(internalId);
            }
        }

        /// <summary>
        /// Gets the number of objects that are part of this collection.
        /// </summary>
        /// <value>The number of objects that are part of this collection.</value>
        public int Count
        {
            get
            {
                CheckForDataLoaded();
                return _internalStorage.Count;
            }
        }

        /// <summary>
        /// Objects the deleted.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ObjectDeleted(object sender, EventArgs e)
        {
            this.Remove(((VmoObject)sender).InternalId);
        }

        /// <summary>
        /// Checks if the content is loaded from the server.
        /// </summary>
        private void CheckForDataLoaded()
        {
            // Lazy load happens once; later reads use the cache until Refresh is called.
            if (!IsInitialized)
                LoadData(false);
        }

        /// <summary>
        /// Gets a VMO by index.
        /// </summary>
        protected T GetObjectByIndex(string index)
        {
            CheckForDataLoaded();

            T tmp = null;
            _internalStorage.TryGetValue(index, out tmp);
            return tmp;
        }

        /// <summary>
        /// Loads the data from the server.
        /// </summary>
        private void LoadData(bool refreshChildObjects)
        {
            // The server call comes first, so if it throws the old cache and IsInitialized stay
            // unchanged.
            T[] list = _loadData(refreshChildObjects);
            _internalStorage.Clear();
            // Set before adding, because Add ignores objects while the collection is not
            // initialized.
            IsInitialized = true;
            if (list != null)
            {
                foreach (T vmo in list)
                {
                    Add(vmo);
                }
            }
        }

        internal override void AddVmoObject(VmoObject vmoObject)
        {
            // The cast throws InvalidCastException if the object is not a T; callers match on
            // ContentType first.
            this.Add((T)vmoObject);
        }

        internal override void RemoveVmoObject(VmoObject vmoObject)
        {
            this.Remove(vmoObject.InternalId);
        }

        internal override Type ContentType
        {
            get
            {
                return typeof(T);
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            CheckForDataLoaded();

            // Enumerates the live dictionary, so adding or removing objects during enumeration
            // throws.
            return _internalStorage.Values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            CheckForDataLoaded();

            return _internalStorage.Values.GetEnumerator();
        }
    }
}
