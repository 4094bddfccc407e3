using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Reports a status change of one recorder; the values are fixed at construction.
    /// </summary>
    [Serializable]
    public class UpdateRecorderStatusCommand : CommonCommandBase
    {
        private RecorderStatuses _recorderStatus;

        /// <summary>
        /// Id of the recorder which has changed statuses
        /// </summary>
        public Guid ServiceId { get; private set; }

        /// <summary>
        /// New status of the recorder
        /// </summary>
        public RecorderStatuses Status{ [DebuggerStepThrough] get { return _recorderStatus; } }

        /// <summary>
        /// Stored as given; neither value is checked.
        /// </summary>
        public UpdateRecorderStatusCommand(Guid serviceId, RecorderStatuses recorderStatus)
        {
            ServiceId = serviceId;
            _recorderStatus = recorderStatus;

        }

        /// <summary>
        /// The command accept method (called from the command itself)
        /// </summary>
        public override void Accept(ICommandVisitor visitor)
        {
            // A null visitor is rejected before dispatch.
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            visitor.Visit(this);
        }
        /// <summary>
        /// The async <see cref="M:VideoOS.Common.Integration.Command.CommandBase.AcceptAsync(ICommonCommandVisitorAsync)" />
        /// </summary>
        public override async Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            // Async counterpart with the same null rule.
            if (visitor == null) throw new ArgumentNullException(nameof(visitor));
            await visitor.Visit(this);
        }
    }
}
