using System;

namespace VideoOS.EventServer.Alarms.Domain.Configuration.UserToAlarmDefinitionOwner
{
    /// <summary>
    /// Interface to convert user to alarm definition owner.
    /// </summary>
    public interface IUserToAlarmDefinitionOwnerConverter
    {
        /// <summary>
        /// Converts user to alarm definition owner
        /// </summary>
        /// <param name="user">User</param>
        string Convert(string user);
    }
}
