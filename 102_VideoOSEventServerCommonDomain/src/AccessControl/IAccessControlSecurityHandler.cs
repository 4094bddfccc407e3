using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.AccessControl.Common
{
    /// <summary>
    /// An instance of an implementation of this interface is published in the <see cref="VideoOS.Platform.EventServer.SecurityApiService"/>
    /// </summary>
    public interface IAccessControlSecurityHandler
    {
        /// <summary>
        /// Determines if a user has read access to access control resources
        /// </summary>
        /// <param name="userIds">The users that shall have access rights checked</param>
        /// <returns>true if the users have access, otherwise false</returns>
        bool HasAccessControlReadAccess(IUser[] userIds);

        /// <summary>
        /// Determines if a user may read an access control unit
        /// </summary>
        /// <param name="unitId">The id of the unit</param>
        /// <param name="user">The user whose rights are checked</param>
        /// <returns>true if the user may read the unit, otherwise false</returns>
        bool CanReadUnit(System.Guid unitId, IUser user);
    }
}
