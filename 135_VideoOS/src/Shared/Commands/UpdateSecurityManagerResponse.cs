/*
 * Wraps another Response and returns it unchanged through the read-only Response property, so the
 * wrapped instance is fixed at construction.
 */
using System;
using VideoOS.Shared.CommandHandling;

namespace VideoOS.Shared.Commands
{
    /// <summary>
    /// A Response (UpdateSecurityManager)
    /// </summary>
    [Serializable]
    public class UpdateSecurityManagerResponse : Response
    {
        /// <summary>
        /// Holds whatever was passed in, including null.
        /// </summary>
        private Response _response;

        public UpdateSecurityManagerResponse(Response response)
        {
            _response = response;
        }

        public Response Response
        {
            get { return _response; }
        }
    }
}
