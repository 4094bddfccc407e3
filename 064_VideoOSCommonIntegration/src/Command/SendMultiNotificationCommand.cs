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
    public class SendMultiNotificationCommand : CommonCommandBase, ICommandWithSource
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
        /// All related source Ids. Cameras.
        /// </summary>
        [DataMember]
        public Guid[] SourceIds { get; set; }
        /// <summary>
        /// All related sourceGroup Ids. CameraGroups.
        /// </summary>
        [DataMember]
        public Guid[] SourceGroupIds { get; set; }

        /// <summary>
        /// Serial number of the input/event when the event is directly connected to a hardware device
        /// </summary>
        [DataMember]
        public Guid TriggerId { get; set; }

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
        /// Device where event is
        /// </summary>
        [DataMember]
        public Guid RecorderId { get; set; }

        /// <summary>
        /// Stores all arguments as given; the source and group arrays may be null or empty, and the
        /// order of assignment has no effect.
        /// </summary>
        public SendMultiNotificationCommand(Guid notificationProfileId, Guid ruleId, Guid eventTypeId, Guid triggerId, Guid recorderId, 
            Guid[] sourceIds, Guid[] sourceGroupIds, DateTime time)
        {
            IDNotificationProfile = notificationProfileId;
            RuleId = ruleId;
            EventTypeId = eventTypeId;
            TriggerId = triggerId;
            SourceIds = sourceIds;
            SourceGroupIds = sourceGroupIds;
            Time = time;
            RecorderId = recorderId;
        }

        /// <summary>
        /// The command id
        /// </summary>
        Guid ICommandWithSource.SourceId
        {
            // This constant Guid differs from the one for the single-camera command so receivers
            // can tell the two apart.
            [DebuggerStepThrough]
            get { return new Guid("9CAD5067-AB91-44c0-B6BB-B28CF166B272"); }
        }

        /// <summary>
        /// Accept method, called by the Command to do the work.
        /// </summary>
        public override void Accept(ICommandVisitor visitor)
        {
            // A null visitor is rejected before any dispatch takes place.
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            // Dispatches to the visitor overload for the multi-source command, which lists cameras
            // and camera groups instead of one camera with audio.
            visitor.Visit(this);
        }

        /// <summary>
        /// The async <see cref="M:VideoOS.Common.Integration.Command.CommandBase.AcceptAsync(ICommonCommandVisitorAsync)" />
        /// </summary>
        public override async Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            // Same null rule as the synchronous Accept, so both paths behave alike.
            if (visitor == null) throw new ArgumentNullException(nameof(visitor));
            await visitor.Visit(this);
        }
    }
}
