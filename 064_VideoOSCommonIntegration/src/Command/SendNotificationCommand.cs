using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Communication with AM that a rule has triggered.
    /// The event message that triggers the rule is sent along.
    /// Use only for INTERNAL events
    /// </summary>
    [Serializable]
    [DataContract]
    public class SendNotificationCommand : CommonCommandBase, ICommandWithSource
    {
        /// <summary>
        /// What notification profile to use
        /// </summary>
        [DataMember]
        public Guid IDNotificationProfile { get; set; }

        /// <summary>
        /// What event
        /// </summary>
        [DataMember]
        public Guid EventTypeId { get; set; }

        /// <summary>
        /// What camera
        /// </summary>
        [DataMember]
        public Guid CameraId { get; set; }

        /// <summary>
        /// What audio devices
        /// </summary>
        [DataMember]
        public Guid[] AudioIds { get; set; }

        /// <summary>
        /// Serial number of the input/event when the event is directly connected to a hardware device
        /// </summary>
        [DataMember]
        public Guid TriggerId { get; set; }

        /// <summary>
        /// Device where event is
        /// </summary>
        [DataMember]
        public Guid RecorderId { get; set; }

        /// <summary>
        /// Internal use: has to be set to original value from SetupClientAssembly.ruleStartedEvent.RuleId
        /// </summary>
        [DataMember]
        public Guid RuleId { get; set; }

        /// <summary>
        /// Time of event in utc
        /// </summary>
        [DataMember]
        public DateTime Time { get; set; }

        /// <summary>
        /// Every argument is stored as given, with no checks; a null audioIds array or a default
        /// Guid passes through unchanged to the visitor.
        /// </summary>
        public SendNotificationCommand(Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, Guid cameraId,
            Guid[] audioIds, DateTime time)
        {
            IDNotificationProfile = notificationProfileId;
            RuleId = ruleId;
            EventTypeId = eventTypeId;
            TriggerId = triggerId;
            RecorderId = recorderId;
            CameraId = cameraId;
            AudioIds = audioIds;
            Time = time;
        }

        /// <summary>
        /// The command id
        /// </summary>
        Guid ICommandWithSource.SourceId
        {
            // A fixed Guid identifies this command type as a source; receivers may match on it, so
            // it must not change between builds.
            [DebuggerStepThrough]
            get { return new Guid("AC4B5835-2895-4003-B6B6-183D6A0BF684"); }
        }

        /// <summary>
        /// Accept method, called by the Command to do the work.
        /// </summary>
        public override void Accept(ICommandVisitor visitor)
        {
            // Checked before dispatch so a missing visitor fails here with the parameter name
            // instead of as a null dereference.
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            // Double dispatch: the overload chosen is the one for SendNotificationCommand, so the
            // visitor needs a matching Visit method.
            visitor.Visit(this);
        }

        /// <summary>
        /// The async <see cref="M:VideoOS.Common.Integration.Command.CommandBase.AcceptAsync(ICommonCommandVisitorAsync)" />
        /// </summary>
        public override async Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            // The async path applies the same null rule as the synchronous Accept.
            if (visitor == null) throw new ArgumentNullException(nameof(visitor));
            await visitor.Visit(this);
        }
    }
}
