using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// The command, which is used for signaling the start or stop of a Manual Recording session
    /// </summary>
    public class ReportManualRecordingStateCommand : CommonCommandBase, ICommandWithSource
    {
        /// <summary>
        /// DeviceId for row in Device table in configuration DB
        /// </summary>
        public Guid DeviceId { get; private set; }

        /// <summary>
        /// State of the SQL Agent job used for manual recording 
        /// </summary>
        public bool IsManualRecording { get; private set; }

        /// <inheritdoc />
        public Guid SourceId { [DebuggerStepThrough] get => DeviceId; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportManualRecordingStateCommand"/> class.
        /// </summary>
        /// <param name="deviceId">DeviceId for row in Device table in configuration DB</param>
        /// <param name="isManualRecording">Flag indicating the start or stop of manual recording</param>
        public ReportManualRecordingStateCommand(Guid deviceId, bool isManualRecording)
        {
            // DeviceId is also exposed as SourceId through ICommandWithSource, so changing it
            // changes the reported source.
            DeviceId = deviceId;
            IsManualRecording = isManualRecording;
        }

        /// <summary>
        /// Calls the <see cref="ICommandVisitor.Visit(ReportManualRecordingStateCommand)"/> method.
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
        /// Calls the <see cref="ICommandVisitor.Visit(ReportManualRecordingStateCommand)"/> method
        /// to complete the requests.
        /// </summary>
        /// <param name="visitor">
        /// The visitor of the object.
        /// </param>
        /// <returns>
        /// Task completing the execution of the request.
        /// </returns>
        public override async Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            await visitor.Visit(this);
        }
    }
}
