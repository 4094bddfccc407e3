/*
 * Adds a client-built object to a collection's key-indexed storage after a fixed sequence of
 * checks. Null and duplicate keys are rejected, an object with no collection is first attached to
 * this collection's parent, and the object's pending state and owning collection are checked
 * before storing.
 */
using System;
using VideoOS.Management.Client.Properties;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Base class for all collections which uses an arraylist as the inner storage.
    /// </summary>
    public abstract class VmoArrayListCollectionBase<T> : VmoCollectionBase<T> where T : VmoObject
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parentInstance">The parent object.</param>
        internal VmoArrayListCollectionBase(VmoObject parentInstance)
            : base(parentInstance)
        {
        }

        protected void AddInternal(VmoObject obj)
        {
            if (obj == null)
            {
                throw new FailedVmoOperationException(Resources.AddCollection, this, new ArgumentNullException());
            }

            // GetObjectByKey also asks the server when the key is not stored, so a key the server
            // already holds is rejected too.
            if (GetObjectByKey(obj.Key) != null)
            {
                throw new VmoException(string.Format(Resources.CannotAddObject, obj.GetType().Name, obj.Key.ToString()));
            }

            if (obj.ParentCollection == null)
            {
                obj.SetParent(ParentInstance);
            }

            obj.CheckPendingState();

            // An object that already belongs to another collection skips SetParent and fails here.
            ValidateParentObject(obj);

            base.AddVmoObject(obj);
        }
    }
}
