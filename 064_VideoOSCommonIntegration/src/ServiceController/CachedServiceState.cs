using System;
using System.Collections;

namespace VideoOS.Common.Integration.ServiceController
{
    /// <summary>
    /// Class used to cache the state of some remote object, for example, a service.
    /// This class uses state objects to update its own internal state. Whenever any
    /// state object is updated in an instance of this class, <see cref="IsValid"/>
    /// will become true, indicating that the state stored in this object now
    /// reflects the actual state of the monitored object.<br/>
    /// Other means of updating the state is however possible, for example, through
    /// <see cref="Invalidate"/>, which will cause all properties in this class to
    /// get reset to some default value and <see cref="IsValid"/> to become <i>false</i>.
    /// </summary>
    public class CachedServiceState : ICachedState
    {
        /// <summary>
        /// False until the first UpdateState; Invalidate and Reset set it back to false.
        /// </summary>
        bool _isValid;
        /// <summary>
        /// Moves only when a StatusMessageState is applied, and then takes that object's
        /// LastTimestamp rather than the local clock.
        /// </summary>
        DateTime _lastChange = DateTime.MinValue;

        /// <summary>
        /// Default instances make GetSequenceNumbers report 0 before any update, so the first poll
        /// asks the server for every observed state.
        /// </summary>
        RecorderServiceState _basicRecorderServiceState = new RecorderServiceState();
        RecorderFailoverServiceState _basicRecorderFailoverServiceState = new RecorderFailoverServiceState();
        ServerServiceState _basicServerServiceState = new ServerServiceState();
        /// <summary>
        /// Unlike the other three states, this object is kept and merged into, not replaced, so its
        /// message queue builds up across updates.
        /// </summary>
        StatusMessageState _statusMessageState = new StatusMessageState(DateTime.MinValue);

        /// <summary>
        /// Create a new instance of CachedServiceState.
        /// </summary>
        public CachedServiceState()
        {
        }

        /// <summary>
        /// The synchronization object that synchronizes all access to the internal state of this
        /// object. All public members of this class provide synchronization through this object,
        /// so if several members are accessed in one operation, this object must be used (i.e. locked)
        /// for synchronization
        /// </summary>
        public object SyncRoot { get { return this; } }

        /// <summary>
        /// Returns whether the state is considered valid.<br/>
        /// The value becomes <i>false</i> if on the last attempt the monitoring mechanism
        /// detected that the object A) was not responding, or B) it was previously
        /// <i>not</i> detected as invalid, but on the next attempt it is.<br/>
        /// The value becomes <i>true</i> if it was previously <i>false</i>, but was set to
        /// <i>true</i> again, because the monitoring mechanism detected that the server
        /// again was responding.<br/>
        /// The <see cref="RecorderServiceState"/>, <see cref="RecorderFailoverServiceState"/>,
        /// <see cref="ServerServiceState"/> and <see cref="StatusMessageState"/> all derives
        /// from the <see cref="StateObjectBase"/> class, which provides a property called
        /// <see cref="StateObjectBase.SequenceNumber"/> that is increased, whenever any
        /// property of the state object is updated. The value of the <see cref="StateObjectBase.SequenceNumber"/>
        /// can be used to check for state change.
        /// </summary>
        /// <seealso cref="StateObjectBase.SequenceNumber"/>
        public bool IsValid
        {
            get
            {
                lock (SyncRoot)
                {
                    return _isValid;
                }
            }
        }

        /// <summary>
        /// Returns the time at which a state object was last updated.
        /// </summary>
        public DateTime LastChange
        {
            get
            {
                lock (SyncRoot)
                {
                    return _lastChange;
                }
            }
        }

        /// <summary>
        /// Maps a requested type to the object held for it; any other type gives null, and callers
        /// skip it.
        /// </summary>
        StateObjectBase GetStateObject(Type type)
        {
            if(type == typeof(ServerServiceState))
                return _basicServerServiceState;
            if(type == typeof(RecorderServiceState))
                return _basicRecorderServiceState;
            if(type == typeof(RecorderFailoverServiceState))
                return _basicRecorderFailoverServiceState;
            if(type == typeof(StatusMessageState))
                return _statusMessageState;
            return null;
        }

        /// <summary>
        /// Update the state being monitored with the information provided in the
        /// state object. One instance of <see cref="CachedServiceState"/> can be updated
        /// with any combination of the state objects: <see cref="RecorderServiceState"/>,
        /// <see cref="RecorderFailoverServiceState"/>, <see cref="ServerServiceState"/> or
        /// <see cref="StatusMessageState"/>.<br/>
        /// <see cref="IsValid"/> will always become <i>true</i> as a result of this method.<br/>
        /// The method shall only be called with the type of state object that match a call to
        /// <see cref="GetStateUpdate"/>.
        /// </summary>
        /// <param name="stateObject">The state object to update this object with. The state object shall
        /// be one of the types specified in a call to <see cref="GetStateUpdate"/>.</param>
        public void UpdateState(StateObjectBase stateObject)
        {
            lock(SyncRoot)
            {
                _isValid = true;

                // The three service states are replaced by reference with the received object, so
                // a reference fetched earlier keeps showing the old values.
                RecorderServiceState rss = stateObject as RecorderServiceState;
                if(rss != null)
                {
                    _basicRecorderServiceState = rss;
                }

                RecorderFailoverServiceState rfss = stateObject as RecorderFailoverServiceState;
                if(rfss != null)
                {
                    _basicRecorderFailoverServiceState = rfss;
                }

                ServerServiceState sss = stateObject as ServerServiceState;
                if(sss != null)
                {
                    _basicServerServiceState = sss;
                }

                // Status messages are merged so that earlier messages survive. LastChange then
                // follows the newest merged timestamp, which StateObserver compares with the
                // server during its sync check.
                if(stateObject is StatusMessageState)
                {
                    _statusMessageState.Update( stateObject );
                    _lastChange = _statusMessageState.LastTimestamp;
                }
            }
        }

        /// <summary>
        /// Retrieves the sequence number for each of the states stored within this instance.
        /// The array of types passed, shall be one of the types: <see cref="RecorderServiceState"/>,
        /// <see cref="RecorderFailoverServiceState"/>, <see cref="ServerServiceState"/> or
        /// <see cref="StatusMessageState"/>. The values retrieved, may be inserted into a
        /// <see cref="System.Collections.Hashtable"/>, which may subsequently be passed to
        /// <see cref="IRemotingService.GetUpdates"/> in order to check if the state has
        /// been changed remotely.<br/>
        /// The values placed in the  <see cref="System.Collections.Hashtable"/> are
        /// instances of <see cref="int"/> that can receive <i>boxed</i> values without
        /// any type specific conversion.<br/>
        /// The type of the state objects is <i>also</i> used as key.
        /// </summary>
        /// <param name="objectTypes">An array of types being one of: <see cref="RecorderServiceState"/>,
        /// <see cref="RecorderFailoverServiceState"/>, <see cref="ServerServiceState"/> or
        /// <see cref="StatusMessageState"/>.</param>
        /// <returns>A hashtable with the sequence numbers as values and the corresponding types as keys.</returns>
        public Hashtable GetSequenceNumbers(Type[] objectTypes)
        {
            if(objectTypes == null)
                throw new ArgumentNullException("objectTypes");

            Hashtable result = new Hashtable();
            // Read under the same lock as UpdateState, so the returned numbers form one consistent
            // snapshot.
            lock(SyncRoot)
            {
                foreach(Type t in objectTypes)
                {
                    StateObjectBase sob = GetStateObject(t);
                    if(sob != null)
                    {
                        // Hashtable.Add throws if objectTypes holds the same type twice.
                        result.Add(t, sob.SequenceNumber);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Invalidate the information in this instance. The state information contained
        /// in state objects will be cleared. The <see cref="IsValid"/> value of this
        /// object will be set to <i>false</i>, and the <see cref="StateObjectBase.SequenceNumber"/>
        /// of the state objects that provides this functionality, will be reset to
        /// <i>zero</i>.
        /// </summary>
        public void Invalidate()
        {
            lock(SyncRoot)
            {
                // Setting the status properties increments each SequenceNumber, so the numbers are
                // zeroed after them. In the reverse order they would end at 2, not 0.
                _isValid = false;
                _basicRecorderServiceState.ConnectStatus = ConnectStatus.Disconnected;
                _basicRecorderServiceState.ServiceStatus = ServiceStatus.Stopped;
                _basicRecorderFailoverServiceState.ConnectStatus = ConnectStatus.Disconnected;
                _basicRecorderFailoverServiceState.ServiceStatus = ServiceStatus.Stopped;
                _basicServerServiceState.ServiceStatus = ServiceStatus.Stopped;
                // With zero cached, the next poll differs from any non-zero server number and
                // fetches the full state again.
                _basicRecorderServiceState.SequenceNumber = 0;
                _basicRecorderFailoverServiceState.SequenceNumber = 0;
                _basicServerServiceState.SequenceNumber = 0;
                _statusMessageState.SequenceNumber = 0;
            }
        }

        /// <summary>
        /// Reset the state of this instance. <see cref="Invalidate"/> has the same purpose.
        /// In addition to what is done in <see cref="Invalidate"/>, this method will clear the
        /// content of the <see cref="StatusMessageState"/> object. This object' state information
        /// is not directly related to the remote object being monitored, but only to the
        /// "monitoring system". The value must be cleared, if the "monitoring system" has to
        /// resynchronize with the remote object.
        /// </summary>
        public void Reset()
        {
            lock(SyncRoot)
            {
                _isValid = false;
                _basicRecorderServiceState.ConnectStatus = ConnectStatus.Disconnected;
                _basicRecorderServiceState.ServiceStatus = ServiceStatus.Stopped;
                _basicRecorderFailoverServiceState.ConnectStatus = ConnectStatus.Disconnected;
                _basicRecorderFailoverServiceState.ServiceStatus = ServiceStatus.Stopped;
                _basicServerServiceState.ServiceStatus = ServiceStatus.Stopped;
                // Emptying the queue while the number is also zeroed lets the next merge refill it
                // from the server's list.
                _statusMessageState.MessageQueue.Clear();
                _basicRecorderServiceState.SequenceNumber = 0;
                _basicRecorderFailoverServiceState.SequenceNumber = 0;
                _basicServerServiceState.SequenceNumber = 0;
                _statusMessageState.SequenceNumber = 0;
            }
        }

        /// <summary>
        /// Retrieves the <see cref="RecorderServiceState"/> object associated with this instance.
        /// </summary>
        public RecorderServiceState BasicRecorderServiceState
        {
            // Returned without taking SyncRoot; lock it yourself when several states must be read
            // together.
            get { return _basicRecorderServiceState; }
        }

        /// <summary>
        /// Retrieves the <see cref="RecorderFailoverServiceState"/> object associated with this instance.
        /// </summary>
        public RecorderFailoverServiceState BasicRecorderFailoverServiceState
        {
            get { return _basicRecorderFailoverServiceState; }
        }

        /// <summary>
        /// Retrieves the <see cref="ServerServiceState"/> object associated with this instance.
        /// </summary>
        public ServerServiceState BasicServerServiceState
        {
            get { return _basicServerServiceState; }
        }

        /// <summary>
        /// Retrieves the <see cref="StatusMessageState"/> object associated with this instance.
        /// </summary>
        public StatusMessageState StatusMessageState
        {
            get { return _statusMessageState; }
        }
    }
}
