using System;
using System.Collections;

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// This is used to provide the existing objects to other party of the application. 
    /// Internal use only. 
    /// </summary>
    public class RemotingObjectProvider : MarshalByRefObject, IRemotingObjectProvider
    {
        #region Private fields

        /// <summary>
        /// Holds registered objects by singleton name. Every access takes a lock on this table.
        /// </summary>
        private Hashtable _objects;
        #endregion Private fields

        #region Public constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public RemotingObjectProvider()
        {
            _objects = new Hashtable();
        }
        #endregion Public constructors

        #region Register/Unregister methods
        /// <summary>
        /// Registers a singleton object. This is only available to internal components.
        /// </summary>
        /// <param name="singletonName">Name of singleton, generated in the component.</param>
        /// <param name="remotingObject">Object to register.</param>
        public void RegisterObject(string singletonName, MarshalByRefObject remotingObject)
        {
            // Hashtable.Add throws ArgumentException if the name is already registered and
            // ArgumentNullException if the name is null.
            lock (_objects)
                _objects.Add(singletonName, remotingObject);
        }

        /// <summary>
        /// Unregisters a singleton object.  This is only available to internal components.
        /// </summary>
        /// <param name="singletonName">Name of singleton.</param>
        public void UnregisterObject(string singletonName)
        {
            // Removing a name that is not registered does nothing.
            lock (_objects)
                _objects.Remove(singletonName);
        }
        #endregion Register/Unregister methods

        #region GetObject
        /// <summary>
        /// Gives this object an unlimited remoting lifetime.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            // Returning null gives an infinite lease, so the remoting runtime never collects this
            // provider while it is published.
            return null;
        }

        /// <summary>
        /// Returns an object from its singleton name.
        /// </summary>
        /// <param name="singletonName">Name of singleton object.</param>
        public MarshalByRefObject GetObject(string singletonName)
        {
            // The check and the read run under the same lock as register and unregister, so an
            // object cannot disappear between them.
            lock (_objects)
            {
                if (_objects.ContainsKey(singletonName))
                {
                    return (MarshalByRefObject)_objects[singletonName];
                }
            }
            // An unknown name gives null rather than an exception, so callers must check for null.
            return null;
        }
        #endregion GetObject
    }
}
