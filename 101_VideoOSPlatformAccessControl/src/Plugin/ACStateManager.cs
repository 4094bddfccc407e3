using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Remoting.Messaging;

namespace VideoOS.Platform.AccessControl.Plugin
{
    /// <summary>
    /// Abstract base class containing functionality to manage states in the external access control system
    /// </summary>
    public abstract class ACStateManager
    {
        /// <summary>
        /// Should be called whenever there are changes to any of the underlying states
        /// </summary>
        public event EventHandler<ACStatesChangedEventArgs> StatesChanged = (param0, param1) => { };

        /// <summary>
        /// Should be called whenever the underlying states of an entire operationable instance must be reset.
        /// </summary>
        public event EventHandler<ACStatesInvalidatedEventArgs> StatesInvalidated = (param0, param1) => { };


        /// <summary>
        /// Will be called whenever the access control system requires information about the sates of one or more operationables
        /// </summary>
        /// <param name="operationableInstanceIds">Ids of operationable instances</param>
        /// <returns>An enumerable containing the ACStates associated with the operationable instances</returns>
        public abstract IEnumerable<ACState> GetStates(IEnumerable<string> operationableInstanceIds);


        /// <summary>
        /// Raises the StatesChanged event
        /// </summary>
        protected void FireStatesChanged(IEnumerable<ACState> acStates)
        {
            // The args copy acStates once before the handlers run; null raises the event with an
            // empty list.
            StatesChanged(this, new ACStatesChangedEventArgs(acStates));
        }

        /// <summary>
        /// Raises the StatesInvalidated event
        ///  </summary>
        protected void FireStatesInvalidated(IEnumerable<string> operationableInstanceIds)
        {
            // Ids are copied the same way, so handlers see a fixed list even if the caller's
            // collection changes later.
            StatesInvalidated(this, new ACStatesInvalidatedEventArgs(operationableInstanceIds));
        }
    }



    /// <summary>
    /// Event args used by ACStateManager.StatesChanged event
    /// This event specifies which of the operationable instances that has changed states.
    /// Only operationables that has had states changed should be specified in the event.
    /// Operationables that has had its internal states reset should NOT be included in this event. 
    /// </summary>
    public sealed class ACStatesChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ACStatesChangedEventArgs(IEnumerable<ACState> acStates)
        {
            //Ensure not to write the IEnumerable multiple of times
            ACStates = new List<ACState>(acStates ?? new List<ACState>()).AsReadOnly();
        }

        /// <summary>
        /// Returns the ACState's the event refers to
        /// </summary>
        public IEnumerable<ACState> ACStates { get; private set; }
    }

    /// <summary>
    /// Event args used by ACStateManager.StatesInvalidated event
    /// This event specifies for which operationables the access control system should invalidate all states and update the states by calling StateManager.GetSates()
    /// </summary>
    public sealed class ACStatesInvalidatedEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ACStatesInvalidatedEventArgs(IEnumerable<string> operationableInstanceIds)
        {
            //Ensure not to write the IEnumerable multiple of times
            OperationableInstanceIds = new List<string>(operationableInstanceIds ?? new List<string>()).AsReadOnly();

        }

        /// <summary>
        /// Returns the id's of the operationable's the event refers to
        /// </summary>
        public IEnumerable<string> OperationableInstanceIds { get; private set; }
    }

    /// <summary>
    /// Value class containing information about an operationables state at any given moment
    /// </summary>
    public sealed class ACState
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="operationableInstanceId">Id of the operationable that the state belongs to</param>
        /// <param name="stateTypeIds">One or more state type Id's applicable to the operationable in its current state. Only alphanumeric characters allowed</param>
        /// <param name="iconKey">Specifying which icon to use as state icon for the operationable in its current state.</param>
        /// <param name="properties">Optional collection of state properties. 
        /// These properties will be visualized in the Management Client along with the standard state properties defined in the configuration.</param>
        public ACState(string operationableInstanceId, IEnumerable<string> stateTypeIds, string iconKey, IEnumerable<ACProperty> properties)
        {
            // The instance id and icon key are stored as given. The "one or more" rule for state
            // type ids is not enforced, so an empty list is accepted.
            OperationableInstanceId = operationableInstanceId;

            //Ensure not to write the IEnumerable multiple of times
            StateTypeIds = new List<string>(stateTypeIds ?? new List<string>()).AsReadOnly();
            IconKey = iconKey;
            // Null properties become an empty read-only list.
            Properties = new List<ACProperty>(properties ?? new List<ACProperty>()).AsReadOnly();            
        }

        /// <summary>
        /// Id of the operationable that the state belongs to
        /// </summary>
        public string OperationableInstanceId { get; private set; }

        /// <summary>
        /// One or more state type Id's applicable to the operationable in its current state. Only alphanumeric characters allowed
        /// </summary>
        public IEnumerable<string> StateTypeIds { get; private set; }

        /// <summary>
        /// Specifying which icon to use as state icon for the operationable in its current state.
        /// </summary>
        public string IconKey { get; private set; }

        /// <summary>
        /// Optional collection of state properties.
        /// These properties will be visualized in the Management Client along with the standard state properties defined in the configuration.
        /// </summary>
        public IEnumerable<ACProperty> Properties { get; private set; }

        /// <summary>
        /// Prints ACState properties representing this state.
        /// </summary>
        /// <returns>A string representation of this state.</returns>
        public override string ToString()
        {
            // Properties are not part of this text. An empty StateTypeIds prints as an empty
            // string.
            return string.Format("OperationableInstanceId: {0}, StateTypeIds: {1}, IconKey: {2}", OperationableInstanceId, string.Join(", ", StateTypeIds.ToArray()), IconKey);            
        }
    }
}
