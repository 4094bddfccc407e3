using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Common.Domain.Authorization
{
    /// <summary>
    /// CanRead lets a caller branch, while ThrowIfCannotRead guards an operation. Both judge the
    /// same users array.
    /// </summary>
    public interface IModuleAuthorization
    {
        /// <summary>
        /// Indicates if user has permission to read module Configuration.
        /// </summary>
        /// <param name="users">User to check permission for</param>
        /// <returns>Boolean indicating if user has read permissions</returns>
        bool CanRead(IUser[] users);

        /// <summary>
        /// Throws authenticationFailedException if user doesn't have rights to read module
        /// </summary>
        /// <param name="users">User to check permission for</param>
        void ThrowIfCannotRead(IUser[] users);
    }
}
