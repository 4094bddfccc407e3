/*
 * Defines serializable command objects that send themselves to visitors by double dispatch.
 * CommonCommandBase requires each command to have a synchronous Accept and an asynchronous
 * AcceptAsync. Each concrete command here implements both the same way: it rejects a null visitor,
 * then passes itself to the visitor's Visit overload for its own class. Two commands hold
 * data-contract members with private setters that are fixed at construction. The bulk command
 * instead wraps a mutable collection of command packages.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    [Serializable]
    [DataContract]
    public abstract class CommonCommandBase : CommandBase, IVisitableCommand, IVisitableCommandAsync
    {
        /// <summary>
        /// Subclasses implement this by calling visitor.Visit(this), so overload resolution on the
        /// subclass's own static type selects the handler for that exact class.
        /// </summary>
        public abstract void Accept(ICommandVisitor visitor);

        public abstract Task AcceptAsync(ICommonCommandVisitorAsync visitor);

        protected CommonCommandBase()
        {
        }
    }

    [Serializable]
    [DataContract]
    public class EventSubscriptionStateChangedCommand : CommonCommandBase
    {
        [DataMember]
        public bool EventSubscriptionState { get; private set; }

        [DataMember]
        public Guid ServiceId { get; private set; }

        public EventSubscriptionStateChangedCommand(bool eventSubscriptionState, Guid serviceId)
        {
            EventSubscriptionState = eventSubscriptionState;
            ServiceId = serviceId;
        }

        public override void Accept(ICommandVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
            visitor.Visit(this);
        }

        /// <summary>
        /// Because the method is async, a null visitor does not throw at the call. The
        /// ArgumentNullException is stored in the returned task and surfaces when it is awaited,
        /// unlike the immediate throw in Accept.
        /// </summary>
        public override async Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
            await visitor.Visit(this);
        }
    }

    [Serializable]
    [DataContract]
    public class ChangeHardwarePasswordCommand : CommonCommandBase
    {
        [DataMember]
        public Guid HardwareId { get; private set; }

        [DataMember]
        public string TargetUserName { get; private set; }

        [DataMember]
        public string NewPassword { get; private set; }

        /// <summary>
        /// The argument order is newPassword then targetUserName, the reverse of the property
        /// order, and both are strings, so swapping them at a call site still compiles.
        /// </summary>
        public ChangeHardwarePasswordCommand(Guid hardwareId, string newPassword, string targetUserName)
        {
            HardwareId = hardwareId;
            TargetUserName = targetUserName;
            NewPassword = newPassword;
        }

        public override void Accept(ICommandVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
            visitor.Visit(this);
        }

        public override async Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
            await visitor.Visit(this);
        }
    }

    /// <summary>
    /// Carries [Serializable] but not [DataContract], so its commands are not exposed through
    /// data-contract members the way the other commands' properties are.
    /// </summary>
    [Serializable]
    public class TriggerCustomEventBulkCommand : CommonCommandBase, ICommandBulk
    {
        private Collection<CommandPackage> _commands;

        public void AddCommand(CommandPackage command)
        {
            _commands.Add(command);
        }

        public Collection<CommandPackage> Commands
        {
            get
            {
                return _commands;
            }
        }

        public TriggerCustomEventBulkCommand()
        {
            _commands = new Collection<CommandPackage>();
        }

        /// <summary>
        /// Stores the passed collection by reference, so later AddCommand calls also change the
        /// caller's collection. If null is passed, Commands returns null and AddCommand throws
        /// NullReferenceException.
        /// </summary>
        public TriggerCustomEventBulkCommand(Collection<CommandPackage> commands)
        {
            _commands = commands;
        }

        public override void Accept(ICommandVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
            visitor.Visit(this);
        }

        public override async Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
            await visitor.Visit(this);
        }
    }
}
