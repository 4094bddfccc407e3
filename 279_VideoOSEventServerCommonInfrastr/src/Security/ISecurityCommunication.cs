/*
 * Checks a user's access to one device or to several at once, reads an identity by user name, and
 * closes the connection.
 */
namespace VideoOS.EventServer.Common.Infrastructure.Security
{
    using System;
    using VideoOS.Common.UserAuthentication;

    public interface ISecurityCommunication
    {
        /// <summary>
        /// Close the connection.
        /// </summary>
        void Close();

        bool CheckAccess(Tuple<string, Guid> device, IUser user);

        bool[] CheckAccess(Tuple<string, Guid>[] devices, IUser user);

        IUser ReadIdentity(string userName);
    }
}
