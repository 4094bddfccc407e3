using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// The AuditLogCommand class sends an AuditLogEntry object to the Management Server.
    /// </summary>
    [Serializable]
    [DataContract]
    public class AuditLogCommand : CommonCommandBase
    {
        /// <summary>
        /// Gets the audit log entry to send
        /// </summary>
        [DataMember]
        public LogEntryAudit AuditLog { get; private set; }

        /// <summary>
        /// Initializes a new instance of the AuditLogCommand class.
        /// </summary>
        /// <param name="auditLog">Audit log entry to send</param>
        public AuditLogCommand(LogEntryAudit auditLog)
        {
            // The entry is stored without a null check; a null entry is serialized as null.
            AuditLog = auditLog;
        }

        /// <summary>
        /// Accepts a command visitor by invoking its Visit method.
        /// </summary>
        /// <param name="visitor">The command visitor accepting the command.</param>
        public override void Accept(ICommandVisitor visitor)
        {
            // Null visitors are rejected before dispatch so the failure names the argument.
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts a command visitor by invoking its Visit method.
        /// </summary>
        /// <param name="visitor">The command visitor accepting the command.</param>
        public override async Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            // In an async method this exception is delivered through the returned task rather than
            // thrown synchronously.
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            await visitor.Visit(this);
        }
    }
}
