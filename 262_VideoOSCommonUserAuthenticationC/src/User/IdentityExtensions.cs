using System;
using System.ServiceModel;
using VideoOS.Management.Common;

namespace VideoOS.Common.UserAuthenticationCache.User
{
    /// <summary>
    /// Static class with functions that gives information about the identity of a user.
    /// </summary>
        public static class Identities
    {
        /// <summary>
        /// Get the identity of the caller, if the context of the caller.
        /// </summary>
        public static IUser GetServiceCaller()
        {
            // Needs a WCF call context with a Windows identity. Only LocalSid is filled, and Sid
            // is left null.
            System.Security.Principal.WindowsIdentity callerContext = ServiceSecurityContext.Current.WindowsIdentity;

            return new VideoOS.Common.UserAuthenticationCache.User.User()
            {
                Name = callerContext.Name,
                Sid = null,
                LocalSid = callerContext.User.ToString()
            };
        }

        /// <summary>
        /// Get the identity of the current process owner.
        /// </summary>
        public static IUser GetProcessOwner()
        {
            // Current Windows identity
            System.Security.Principal.WindowsIdentity processOwner = System.Security.Principal.WindowsIdentity.GetCurrent();
            // Resolves the local host name through DNS on every call.
            return new VideoOS.Common.UserAuthenticationCache.User.User()
            {
                Name = processOwner.Name,
                Sid = processOwner.User.ToString(),
                LocalSid = processOwner.User.ToString(),
                Location = System.Net.Dns.GetHostEntry("LocalHost").HostName,
                Type = UserType.WindowsUser
            };
        }
    }

    /// <summary>
    /// EventArgs used for events containing user identity data. 
    /// </summary>
    public class UserEventArgs : EventArgs
    {
        public UserEventArgs(IUser user)
        {
            User = user;
        }

        /// <summary>
        /// The user that the event regards.
        /// </summary>
        public IUser User { get; set; }
    }
}
