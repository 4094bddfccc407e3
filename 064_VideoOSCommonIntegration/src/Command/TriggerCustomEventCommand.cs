using VideoOS.Common.Integration.Rule;
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Trigger a Custom Event in Management Server.
    /// </summary>
    [Serializable]
    public class TriggerCustomEventCommand : CommonCommandBase, ICanBulk<ICommandBulk>
    {
        /// <summary>
        /// <see cref="T:VideoOS.Common.Integration.Rule.TriggerEvent" />
        /// </summary>
        private TriggerEvent _triggerEvent;

        /// <summary>
        /// The event itself
        /// </summary>
        public TriggerEvent TriggerEvent
        {
            // Read-only: the event is fixed at construction. This class has no DataContract, so
            // only [Serializable] applies.
            [DebuggerStepThrough]
            get { return _triggerEvent; }
        }


        /// <summary>
        /// Returns a new bulk command on every read, so callers that compare instances get distinct
        /// objects.
        /// </summary>
        public ICommandBulk BulkCommand
        {
            get { return new TriggerCustomEventBulkCommand(); }
        }

        /// <summary>
        /// The trigger event is stored without a null check.
        /// </summary>
        public TriggerCustomEventCommand(TriggerEvent triggerEvent)
        {
            _triggerEvent = triggerEvent;
        }
        /// <summary>
        /// Needed to implement virtual abstract base method
        /// </summary>
        public override void Accept(ICommandVisitor visitor)
        {
            // A null visitor is rejected before dispatch.
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
            visitor.Visit(this);
        }
        /// <summary>
        /// Needed to implement virtual abstract base method
        /// </summary>
        public override async Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            // Async dispatch with the same null rule as Accept.
            if (visitor == null) throw new ArgumentNullException(nameof(visitor));
            await visitor.Visit(this);
        }
    }
}
