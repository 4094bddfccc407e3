using System;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
	/// <summary>
	/// Command for triggering an event (which in the system can be expressed as being an rule exchange interaction).
	/// </summary>
    [Serializable]
    public class TriggerEventAsGlobalCommand : CommonCommandBase
    {
	    #region Fields, properties

	    /// <summary>
		/// Gets or sets the source id.
		/// </summary>
		/// <value>The source id.</value>
		public Guid SourceId { get; set; }
        /// <summary>
        /// Gets the trigger event.
        /// </summary>
        /// <value>The event.</value>
        public Rule.TriggerEvent TriggerEvent { get; private set; }

		#endregion Fields, properties

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="TriggerEventAsGlobalCommand"/> class.
		/// </summary>
		/// <param name="sourceId">The source id of the event.</param>
		/// <param name="triggerEvent">The trigger event.</param>
		public TriggerEventAsGlobalCommand(Guid sourceId, Rule.TriggerEvent triggerEvent)
        {
            // SourceId keeps a public setter, while TriggerEvent is fixed after construction.
            SourceId = sourceId;
            TriggerEvent = triggerEvent;
        }
        #endregion
        #region Methods

        /// <summary>
        /// Invokes the <see cref="ICommandVisitor.Visit(TriggerEventAsGlobalCommand)" /> method.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override void Accept(ICommandVisitor visitor)
        {
            // A null visitor fails with ArgumentNullException before dispatch.
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            // The static type of this selects the TriggerEventAsGlobalCommand overload of Visit.
            visitor.Visit(this);
        }

        /// <summary>
        /// Invokes the <see cref="ICommonCommandVisitorAsync.Visit(TriggerEventAsGlobalCommand)" /> method.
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
