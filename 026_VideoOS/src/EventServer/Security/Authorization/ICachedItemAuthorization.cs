/*
 * Extends the item authorization contract, which checks a user's rights per item or list and
 * fetches or clears their cache, with a way to replace the security communication in use.
 */
using VideoOS.EventServer.Common.Infrastructure.Security;
using VideoOS.EventServer.Common.Cache;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Items;
using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Security.Authorization
{
    /// <summary>
    /// The factory returns this type for item repositories and event triggers.
    /// </summary>
    public interface ICachedItemAuthorization : IItemAuthorization
    {
        /// <summary>
        /// Changes the security communication.
        /// </summary>
        /// <param name="securityCommunication">The security communication.</param>
        void ChangeSecurityCommunication(ISecurityCommunication securityCommunication);
    }
}
