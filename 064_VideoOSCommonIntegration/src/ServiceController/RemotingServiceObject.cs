using System;
using System.Collections;

namespace VideoOS.Common.Integration.ServiceController
{
    /// <summary>
    /// The object that may be remoted across appdomain boundaries in order to provide
    /// remote access to the state of a service.
    /// </summary>
    public class RemotingServiceObject : MarshalByRefObject, IRemotingService
    {
        /// <summary>
        /// Its SyncRoot is held for every state read, so a poll never sees a state in the middle of
        /// an update.
        /// </summary>
        readonly IServiceState _state;

        /// <summary>
        /// Create a new <see cref="RemotingServiceObject"/>.
        /// </summary>
        /// <param name="state"></param>
        public RemotingServiceObject(IServiceState state)
        {
            _state = state;
        }

        /// <summary>
        /// Determine if the state of a specific object has changed.<br/>
        /// The method will perform its job, and in case the state of the object has changed, it
        /// will return one or more state objects, provided it identified the state difference.
        /// </summary>
        /// <param name="objectType">The type of <see cref="StateObjectBase"/> state object to monitor.</param>
        /// <param name="cachedSequenceNumber">The client's cached sequence number. If the state of the object's
        /// sequence number changes, a new state object is provided.</param>
        /// <returns>An object derived from <see cref="StateObjectBase"/> that can be used to update the client's
        /// cached copy of the state object.</returns>
        public StateObjectBase GetUpdate(Type objectType, Int32 cachedSequenceNumber)
        {
            StateObjectBase update;
            lock(_state.SyncRoot)
            {
                update = _state.GetStateUpdate(objectType, cachedSequenceNumber);
            }
            return update;
        }

        /// <summary>
        /// Determine if the state of one or more objects has changed.<br/>
        /// The method will perform its job, and in case the state of one or more objects
        /// has changed, it will return one or more state objects, provided it identified
        /// any change (note that this method will <i>not</i> supply the server with sufficient
        /// information to determine exactly which changes were observed by the client, if
        /// the client monitors more than one state object).
        /// </summary>
        /// <param name="cachedSequenceNumbers">A <see cref="Hashtable"/> that provides the
        /// type of the <see cref="StateObjectBase"/> cached by the client and the client's
        /// current sequence number.</param>
        /// <returns>An array of <see cref="StateObjectBase"/> derived object, suitable for
        /// updating the client's cached set of states.</returns>
        public StateObjectBase[] GetUpdates(Hashtable cachedSequenceNumbers)
        {
            if(cachedSequenceNumbers == null)
                throw new ArgumentNullException("cachedSequenceNumbers");

            ArrayList updates = new ArrayList();
            lock(_state.SyncRoot)
            {
                // Keys that are not a Type are skipped. A value that is not a boxed int throws
                // InvalidCastException.
                foreach(DictionaryEntry kvp in cachedSequenceNumbers)
                {
                    Type type = kvp.Key as Type;
                    if(type == null)
                        continue;
                    int sequenceNumber = (int)kvp.Value;
                    StateObjectBase update = _state.GetStateUpdate(type, sequenceNumber);
                    if(update != null)
                    {
                        updates.Add(update);
                    }
                }
                // Null rather than an empty array means nothing changed; StateObserver relies on
                // this to decide when to run its periodic sync check.
                if(updates.Count == 0)
                    return null;
            }
            // Copied outside the lock because the list is local to this call.
            StateObjectBase[] result = new StateObjectBase[updates.Count];
            updates.CopyTo(result, 0);
            return result;
        }

        /// <summary>
        /// Retrieve the value of a named setting stored within the server/service.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public string GetSetting(string name)
        {
            return _state.GetSetting(name);
        }

        /// <summary>
        /// Allow the object to live forever (at the server).
        /// </summary>
        /// <returns></returns>
        public override object InitializeLifetimeService()
        {
            // A null lease means the remoting runtime never disconnects this object for
            // inactivity.
            return null;
        }
    }
}
