namespace VideoOS.Common.UserAuthentication
{
    using System;

    /// <summary>
    /// Interface representing the public surface of the UserAuthentication class.
    /// </summary>
    public interface IUserAuthentication : IDisposable
    {
        /// <summary>
        /// Validates a user with the user's (what should be a) windows username and password, using LogonUser.
        /// </summary>
        /// <returns>User object.</returns>
        IUser ValidateWithCredentials();

        /// <summary>
        /// Validates a user with a token.
        /// </summary>
        /// <returns>Returns a user object on successful validation, otherwise null.</returns>
        IUser ValidateWithToken(string token);

        /// <summary>
        /// Validates a user with the user's (what should be a) sid string, using LogonUser.
        /// </summary>
        /// <returns>User object.</returns>
        IUser ValidateWithSid(string sid);

        /// <summary>
        /// Validates a given user has permission to perform an action within the given security namespace.
        /// </summary>
        /// <param name="user">The user to check permission for.</param>
        /// <param name="securityNamespace">The namespace within the security model.</param>
        /// <param name="permission">The permission to check.</param>
        void VerifyPermission(IUser user, string securityNamespace, string permission);
    }
}
