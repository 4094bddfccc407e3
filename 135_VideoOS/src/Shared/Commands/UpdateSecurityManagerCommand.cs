/*
 * Holds a security manager data transfer object as a serializable command, and wraps whatever
 * response comes back in an UpdateSecurityManagerResponse so callers get the response type that
 * belongs to this command.
 */
using System;
using VideoOS.Shared.CommandHandling;
using VideoOS.Shared.Security;

namespace VideoOS.Shared.Commands
{
    [Serializable]
    public class UpdateSecurityManagerCommand : Command
    {
        private SecurityManagerDataTransferObject _securityManagerDto;

        public UpdateSecurityManagerCommand(SecurityManagerDataTransferObject securityManagerDto)
        {
            _securityManagerDto = securityManagerDto;
        }

        public SecurityManagerDataTransferObject SecurityManagerDto
        {
            get { return _securityManagerDto; }
            set { _securityManagerDto = value; }
        }

        /// <summary>
        /// The given response is stored by reference inside the wrapper, with no check or
        /// inspection.
        /// </summary>
        public override Response ResponseMapper(Response response)
        {
            return new UpdateSecurityManagerResponse(response);
        }
    }
}
