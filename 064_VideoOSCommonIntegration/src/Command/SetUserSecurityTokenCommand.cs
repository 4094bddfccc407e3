/*
 * Command that carries a security token collection DTO to a command visitor. Its source id is a
 * fixed GUID that is reachable only through ICommandWithSource. Accept and AcceptAsync reject a
 * null visitor and then call the visitor's overload for this type.
 */
using VideoOS.Common.Integration.Communication;
using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// <see cref="CommonCommandBase"/> object for UserSecurityToken
    /// </summary>
    [Serializable]
    [DataContract]
    public class SetUserSecurityTokenCommand : CommonCommandBase, ICommandWithSource
    {
        private SecurityTokenCollectionDto _securityTokensDto;

        /// <summary>
        /// Get/set Security token Dto
        /// </summary>
        [DataMember]
        public SecurityTokenCollectionDto SecurityTokensDto
        {
            [DebuggerStepThrough]
            get { return _securityTokensDto; }
            [DebuggerStepThrough]
            set { _securityTokensDto = value; }
        }

        /// <summary>
        /// The DTO is stored as given, with no null check.
        /// </summary>
        public SetUserSecurityTokenCommand(SecurityTokenCollectionDto securityTokensDto)
        {
            _securityTokensDto = securityTokensDto;
        }

        /// <summary>
        /// Explicit interface implementation, so SourceId is reachable only through an
        /// ICommandWithSource reference. Each call builds a new Guid from the same string, so the
        /// value is always equal.
        /// </summary>
        Guid ICommandWithSource.SourceId
        {
            [DebuggerStepThrough]
            get { return new Guid("56CAC3AA-5407-4159-8099-1D9196D8D364"); }
        }

        /// <summary>
        /// The call to Visit binds to the overload for this command's own type, which is why each
        /// command repeats the method instead of inheriting it.
        /// </summary>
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
            if (visitor == null) throw new ArgumentNullException(nameof(visitor));
            await visitor.Visit(this);
        }
    }
}
