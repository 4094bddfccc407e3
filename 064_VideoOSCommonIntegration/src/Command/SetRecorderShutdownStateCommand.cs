using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Diagnostics;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// Command to Set the Recorder Shutdown state.
	/// </summary>
    [Serializable]
    [DataContract]
    public class SetRecorderShutdownStateCommand : CommonCommandBase
    {
	    #region Fields, properties

	    /// <summary>
	    /// DataMember sits on the properties, so the data contract serializer goes through the
	    /// accessors, while binary serialization under [Serializable] writes these fields.
	    /// </summary>
	    private Guid _recorderId;
        private RecorderShutdownState _state;

		/// <summary>
		/// Recorder Id.
		/// </summary>
        /// <value>The recorder id.</value>
        [DataMember]
        public Guid RecorderId
        {
            [DebuggerStepThrough]
            get => _recorderId;
            [DebuggerStepThrough]
            set => _recorderId = value;
        }

        /// <summary>
        /// State to set.
        /// </summary>
        /// <value>The state.</value>
        [DataMember]
        public RecorderShutdownState State
        {
            [DebuggerStepThrough]
            get => _state;
            [DebuggerStepThrough]
            set => _state = value;
        }

		#endregion Fields, properties

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="SetRecorderShutdownStateCommand"/> class.
		/// </summary>
		/// <param name="recorderId">The recorder id.</param>
		/// <param name="state">The state.</param>
		public SetRecorderShutdownStateCommand(Guid recorderId, RecorderShutdownState state)
        {
            // The recorder id goes through the property setter and the state is written straight
            // to the field; the result is the same, since neither setter does anything else.
            RecorderId = recorderId;
            _state = state;
        }
        #endregion Constructor

        #region Methods

        /// <summary>
        /// Invokes the <see cref="ICommandVisitor.Visit(SetRecorderShutdownStateCommand)" /> method.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override void Accept(ICommandVisitor visitor)
        {
            // A null visitor fails with ArgumentNullException before dispatch.
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            // The static type of this selects the SetRecorderShutdownStateCommand overload of
            // Visit.
            visitor.Visit(this);
        }

        /// <summary>
        /// Invokes the ICommonCommandVisitorAsync.Visit(SetRecorderShutdownStateCommand) method.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public async override Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            // In the async method a null visitor faults the returned Task.
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            // The visitor's Task is awaited so its failures reach the caller.
            await visitor.Visit(this);
        }

        #endregion Methods
    }
}
