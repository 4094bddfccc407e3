/*
 * Exposes the recording storages of one recording server as a collection indexed by position, by
 * Guid or by name, and fills itself by asking the server for the storages of the parent recording
 * server, creating one RecordingStorage per entry.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Collection of RecordingStorage objects.
    /// </summary>
    public sealed class RecordingStorageCollection : NamedVmoObjectCollectionBase<RecordingStorage>
    {
        #region accessors

        /// <summary>
        /// Null when the parent instance is not a RecordingServer; the server query below depends
        /// on this being set.
        /// </summary>
        public RecordingServer Parent { get { return ParentInstance as RecordingServer; } }

        #endregion

        #region instance methods

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public RecordingStorage this[int index]
        {
            get { return GetObjectByIndex(index); }
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public RecordingStorage this[Guid id]
        {
            get { return GetObjectById(id.ToString()); }
        }

        /// <summary>
        /// A null name is refused before a NamedObjectKey is built from it.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public RecordingStorage this[String name]
        {
            get
            {
                if (name == null)
                    throw new ArgumentNullException("name cannot be null");

                return GetObjectByKey(new NamedObjectKey(name));
            }
        }
        #endregion

        #region internal constructors
        internal RecordingStorageCollection(VmoObject parentInstance)
            : base(parentInstance)
        {
        }
        #endregion

        #region overridden methods
        /// <summary>
        /// Called with a key and state to make each item; the internal constructor ties the new
        /// storage to this collection.
        /// </summary>
        protected override VmoObject GetVmoObjectInstance(ObjectKeyBase key, VmoObjectState state)
        {
            return new RecordingStorage((GenericCollectionBase)this, key, state);
        }

        /// <summary>
        /// Passes the parent's object id as a string to query all its recording storages through
        /// the media storage proxy.
        /// </summary>
        protected override Proxy.IDataContract[] GetDataContractObjects()
        {
            return Parent.GetProxy<Proxy.MediaStorageClient>().QueryRecordingStorages(Parent.GetObjectId().ToString());
        }
        #endregion
    }
}
