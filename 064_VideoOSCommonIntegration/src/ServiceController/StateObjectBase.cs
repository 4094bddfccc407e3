using System;
using System.Diagnostics;

namespace VideoOS.Common.Integration.ServiceController
{
	/// <summary>
	/// Abstract base class for objects carrying the state of some object.
	/// The sole purpose of this class is to be able to support basic sequence numbering.
	/// </summary>
	[Serializable]
	public abstract class StateObjectBase
	{
		/// <summary>
		/// Required by .NET Remoting and <see cref="IRemotingService"/>.
		/// </summary>
		protected StateObjectBase()
		{
		}

		/// <summary>
		/// Starts at 0, the value a fresh client cache also reports.
		/// </summary>
		int _sequenceNumber;

		/// <summary>
		/// The sequence number of the current state object.<br/>
		/// The value is set to <i>zero</i> on creation of the state object. When a sequence number
		/// is assigned to the <see cref="StateObjectBase.SequenceNumber"/> property, all other
		/// property values are assumed to have been updated to properly represent the state object.<br/>
		/// This potentially means, that the value <i>must not</i> be changed, unless some state has
		/// changed, this is an issue when derived classes implements setter properties, since the
		/// setter property will be able to test if the value actually has changed, before the value
		/// is assigned.
		/// </summary>
		public int SequenceNumber
		{
			[DebuggerStepThrough]
			get
			{
				return _sequenceNumber;
			} // Get SequenceNumber

			[DebuggerStepThrough]
			set
			{
				_sequenceNumber = value;
			} // Set SequenceNumber
		} // SequenceNumber

        /// <summary>
        /// Does nothing by default; a derived type overrides this when it must merge rather than be
        /// replaced.
        /// </summary>
        public virtual void Update(StateObjectBase newState)
		{
		}

        /// <summary>
        /// Any difference counts, not only a higher server number. For example, a client at 3 and a
        /// server at 5 gets an update, and a client at 7 after a server restart at 2 also gets one.
        /// This instance itself is returned.
        /// </summary>
        public virtual StateObjectBase GetUpdates(int sequenceNumber)
		{
            if (sequenceNumber != _sequenceNumber)
			{
				return this;
			} 
            return null;
		} // GetUpdates
	} // StateObjectBase
}
