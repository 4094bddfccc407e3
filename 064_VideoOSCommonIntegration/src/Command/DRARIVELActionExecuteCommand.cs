using System;
using System.Threading.Tasks;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// This command is used to initiate a ExecuteAction call in the Management Server
    /// </summary>
    public class DRARIVELActionExecuteCommand : CommonCommandBase
    {
        /// <summary>
        /// Guid that identifies the action (unique name)
        /// </summary>
        public Guid ActionId {get; private set;}

        /// <summary>
        /// Name of the action
        /// </summary>
        public string ActionName { get; private set;}

        /// <summary>
        /// List of device Ids to be set to the DRARIVEL action Triggering device (IDs extracted from triggering start event)
        /// </summary>
        public Guid[] Targets { get; private set;}

        /// <summary>
        /// Event which triggered the DRARIVEL action execution (the start event)
        /// </summary>
        public TriggerEvent TriggerEvent { get; private set;}


        /// <summary>
        /// Initializes a new instance of the <see cref="DRARIVELActionExecuteCommand"/> class.
        /// </summary>
        /// <param name="actionId">Guid that identifies the action (unique name), i.e. driverGuid.ActionKey in xml</param>
        /// <param name="actionName">Name of the action</param>
        /// <param name="targets">List of device Ids to be used by the DRARIVEL driver, extracted from triggering start event, empty list if none</param>
        /// <param name="triggerEvent">Event which triggered the DRARIVEL action execution (the start event)</param>
        public DRARIVELActionExecuteCommand(Guid actionId, string actionName, Guid[] targets, TriggerEvent triggerEvent)
        {
            ActionId = actionId;
            ActionName = actionName;
            // Stored as given; the documented contract is an empty array when there are no
            // targets, not null.
            Targets = targets;
            // The trigger event is kept by reference and not copied.
            TriggerEvent = triggerEvent;
        }

        /// <summary>
        /// Calls the <see cref="ICommandVisitor.Visit(DRARIVELActionExecuteCommand)"/> method.
        /// </summary>
        /// <param name="visitor">
        /// The visitor of the object.
        /// </param>
        public override void Accept(ICommandVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            visitor.Visit(this);
        }

        /// <summary>
        /// Calls the <see cref="ICommandVisitor.Visit(DRARIVELActionExecuteCommand)"/> method to
        /// complete the requests.
        /// </summary>
        /// <param name="visitor">
        /// The visitor of the object.
        /// </param>
        /// <returns>
        /// Task completing the execution of the request.
        /// </returns>
        public async override Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            // The async overload awaits the visitor, so exceptions surface to whoever awaits
            // AcceptAsync.
            await visitor.Visit(this);
        }
    }

    /// <summary>
    /// This command is used to initiate a ExecuteAction2 call in the Management Server
    /// </summary>
    public class DRARIVELAction2ExecuteCommand : CommonCommandBase
    {
        /// <summary>
        /// Guid that identifies the action (unique name)
        /// </summary>
        public Guid ActionId { get; private set; }

        /// <summary>
        /// Name of the action
        /// </summary>
        public string ActionName { get; private set; }

        /// <summary>
        /// List of ids "onDevice"  to be set to the DRARIVEL action Triggering ids (IDs extracted from triggering start event)
        /// </summary>
        public Guid[] Targets { get; private set; }

        /// <summary>
        /// List of ids "onGroup" to be set to the DRARIVEL action Triggering ids (IDs extracted from triggering start event)
        /// </summary>
        public Guid[] Targets2 { get; private set; }

        /// <summary>
        /// Event which triggered the DRARIVEL action execution (the start event)
        /// </summary>
        public TriggerEvent TriggerEvent { get; private set; }


        /// <summary>
        /// Initializes a new instance of the <see cref="DRARIVELAction2ExecuteCommand"/> class.
        /// </summary>
        /// <param name="actionId">Guid that identifies the action (unique name), i.e. driverGuid.ActionKey in xml</param>
        /// <param name="actionName">Name of the action</param>
        /// <param name="targets">List of device Ids to be used by the DRARIVEL driver, extracted from triggering start event, empty list if none</param>
        /// <param name="targets2">List of group Ids to be used by the DRARIVEL driver, extracted from triggering start event, empty list if none</param>
        /// <param name="triggerEvent">Event which triggered the DRARIVEL action execution (the start event)</param>
        public DRARIVELAction2ExecuteCommand(Guid actionId, string actionName, Guid[] targets, Guid[] targets2, TriggerEvent triggerEvent)
        {
            ActionId = actionId;
            ActionName = actionName;
            Targets = targets;
            // Targets holds "onDevice" ids and Targets2 holds "onGroup" ids; swapping the
            // arguments sends device ids to the group slot.
            Targets2 = targets2;
            TriggerEvent = triggerEvent;
        }

        /// <summary>
        /// Calls the <see cref="ICommandVisitor.Visit(DRARIVELAction2ExecuteCommand)"/> method.
        /// </summary>
        /// <param name="visitor">
        /// The visitor of the object.
        /// </param>
        public override void Accept(ICommandVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            visitor.Visit(this);
        }

        /// <summary>
        /// Calls the <see cref="ICommandVisitor.Visit(DRARIVELAction2ExecuteCommand)"/> method to
        /// complete the requests.
        /// </summary>
        /// <param name="visitor">
        /// The visitor of the object.
        /// </param>
        /// <returns>
        /// Task completing the execution of the request.
        /// </returns>
        public async override Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            await visitor.Visit(this);
        }
    }
}
