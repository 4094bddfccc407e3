using System;
using System.Collections.ObjectModel;

using VideoOS.Common.UserAuthentication;
using VideoOS.Platform.AccessControl.Plugin;

namespace VideoOS.EventServer.AccessControl.Domain
{
    /// <summary>
    /// Validates user credentials with integrated access control systems.
    /// </summary>
    public interface IAccessControlCredentialValidation
    {
        /// <summary>
        /// Validates user credentials with the access control system identified by accessControlSystemId.
        /// </summary>
        /// <param name="user">The user information.</param>
        /// <param name="accessControlSystemId">The id of the integrated access control system.</param>
        /// <param name="force">Bypass server wide login credential settings from being ignored, will always result in true if access control system does not support the feature.</param>
        /// <returns>True if the user can be authenticated, otherwise false.</returns>
        ACUserCredentialsValidationResult Validate(IUser user, Guid accessControlSystemId, bool force);

        /// <summary>
        /// Validates user credentials with the access control systems identified by accessControlSystemIds.
        /// </summary>
        /// <param name="userIds">An array containing the integrated user accounts.</param>
        /// <param name="accessControlSystemIds">An array of guids containing the ids of the integrated access control systems.</param>
        /// <param name="force">Bypass server wide login credential settings from being ignored, will always result in true if access control system does not support the feature.</param>
        /// <returns>True if the user can be authenticated, otherwise false.</returns>
        ReadOnlyCollection<ACUserCredentialsValidationResult> Validate(IUser[] userIds, Guid[] accessControlSystemIds, bool force);
    }
}
