using VideoOS.Common.UserAuthentication;

namespace VideoOS.EventServer.Alarms.Domain
{
    /// <summary>
    /// Interface for alarm security handler.
    /// </summary>
    public interface IAlarmSecurityHandler
    {
        /// <summary>
        /// Checks whether read access is allowed.
        /// </summary>
        /// <param name="userIds">List of users</param>
        void CheckReadAccess(IUser[] userIds);

        /// <summary>
        /// Checks whether write access is allowed
        /// </summary>
        /// <param name="userIds">List of users</param>
        void CheckWriteAccess(IUser[] userIds);
    }
}
