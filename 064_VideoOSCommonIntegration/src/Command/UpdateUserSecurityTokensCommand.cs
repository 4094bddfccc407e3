using System;
using System.Threading.Tasks;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// The UpdateUserSecurityTokensCommand class encapsulates the data relevant for a UpdateUserSecurityTokens command
    /// </summary>
    [Serializable]
    public class UpdateUserSecurityTokensCommand : CommonCommandBase
    {
        private SecurityTokenCollectionDto2 _securityTokensDto;

        /// <summary>
        /// DTO class for holding all Security Tokens for a user.
        /// </summary>
        public SecurityTokenCollectionDto2 SecurityTokensDto 
        { 
            // The setter allows the DTO to be replaced after construction; readers may see a
            // different instance than was passed in.
            get => _securityTokensDto; 
            set => _securityTokensDto = value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateUserSecurityTokensCommand"/> class.
        /// </summary>
        /// <param name="securityTokensDto">A Security tokens DTO class</param>
        public UpdateUserSecurityTokensCommand(SecurityTokenCollectionDto2 securityTokensDto) 
        {
            // The DTO reference is kept as is, with no null check and no copy.
            _securityTokensDto = securityTokensDto;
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
