using System.Runtime.Serialization;
using System;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Telling recorder/camera to activate after a change to a device ID (recreate as new).
    /// </summary>
    [Serializable]
    [DataContract]
    public class RecorderActivateCommand : CommonCommandBase
    {
        /// <summary>
        /// Recorder id that recieves the command.
        /// </summary>
        [DataMember]
        public Guid RecorderId { get; private set; } 

        /// <summary>
        /// Initializes a new instance of the RecorderActivateCommand class for use by the integration client to enable
        /// a device after it has been recreated.
        /// </summary>
        /// <param name="recorderId">Recorder id that recieves the command.</param>
        public RecorderActivateCommand(Guid recorderId)
        {
            // The id is the only data this command carries; it is settable only here.
            RecorderId = recorderId;
        }

        /// <inheritdoc/>
        public override void Accept(ICommandVisitor visitor)
        {
            // A null visitor is rejected before dispatch.
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            // Double dispatch: picks the ICommandVisitor overload for RecorderActivateCommand.
            visitor.Visit(this);
        }

        /// <summary>
        /// Invokes the <see cref="ICommonCommandVisitorAsync.Visit(RecorderActivateCommand)" /> method.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override async System.Threading.Tasks.Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
            await visitor.Visit(this);
        }
    }
}
