/*
 * Carries a security manager DTO and an audit-log flag to a command visitor. Both properties are
 * data members, so a DataContract serializer sends them with the command. Accept and AcceptAsync
 * pass the command to the matching visitor overload.
 */
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using VideoOS.Common.Integration.Security;

namespace VideoOS.Common.Integration.Command
{
    [DataContract]
    public class AnalyzeUpdateSecurityManagerCommand : CommonCommandBase
    {
        [DataMember]
        public SecurityManagerDataTransferObject SecurityManagerDto { get; set; }

        [DataMember]
        public bool DoAuditLog { get; set; }

        public AnalyzeUpdateSecurityManagerCommand(SecurityManagerDataTransferObject securityManagerDto, bool doAuditLog)
        {
            SecurityManagerDto = securityManagerDto;
            DoAuditLog = doAuditLog;
        }

        public override void Accept(ICommandVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException(nameof(visitor));
            }

            // Passing this picks, at compile time, the visitor's Visit overload for this exact
            // class. A null visitor throws before any dispatch.
            visitor.Visit(this);
        }

        public override async Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException(nameof(visitor));
            }

            await visitor.Visit(this);
        }
    }
}
