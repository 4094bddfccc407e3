/*
 * Command carrying a security manager DTO to a command visitor, together with a PersistChanges
 * flag. Its source id is a fixed GUID that is reachable only through ICommandWithSource. Accept
 * and AcceptAsync reject a null visitor and then dispatch to the overload for this type.
 */
using VideoOS.Common.Integration.Security;
using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    [Serializable]
    [DataContract]
    public class UpdateSecurityManagerCommand : CommonCommandBase, ICommandWithSource
    {
        [DataMember]
        public bool PersistChanges { get; set; }

        public UpdateSecurityManagerCommand(SecurityManagerDataTransferObject securityManagerDto)
        {
            SecurityManagerDto = securityManagerDto;
            // PersistChanges starts as true here, not at the bool default of false, so a caller
            // that does not want the changes kept must clear it after construction.
            PersistChanges = true;
        }

        /// <summary>
        /// Gets an <see cref="SecurityManagerDataTransferObject"/> that contains the configuration that has been updated.
        /// </summary>
        /// <see cref="SecurityManagerDataTransferObject"/>
        [DataMember]
        public SecurityManagerDataTransferObject SecurityManagerDto
        {
            get;
            set;
        }

        /// <summary>
        /// Exposed only through an ICommandWithSource reference; each call returns an equal Guid
        /// parsed from the same string.
        /// </summary>
        Guid ICommandWithSource.SourceId
        {
            [DebuggerStepThrough]
            get { return new Guid("EB937612-44A6-49f0-ADE1-2573039D65F8"); }
        }

        /// <summary>
        /// The command accept method (called from the command itself)
        /// </summary>
        public override void Accept(ICommandVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            visitor.Visit(this);
        }

        /// <summary>
        /// The async <see cref="M:VideoOS.Common.Integration.Command.CommandBase.AcceptAsync(ICommonCommandVisitorAsync)" />
        /// </summary>
        public override async Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            if (visitor == null) throw new ArgumentNullException(nameof(visitor));
            await visitor.Visit(this);
        }
    }
}
