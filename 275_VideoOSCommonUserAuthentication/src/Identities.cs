namespace VideoOS.Common.UserAuthentication
{
    using System.ServiceModel;

    internal static class Identities
    {
        /// <summary>
        /// When running within a WCF service, this will get the current user's identity.
        /// </summary>
        public static IUser GetServiceCaller()
        {
            // Outside a WCF operation there is no security context, so callers must handle a null
            // user.
            if (ServiceSecurityContext.Current == null)
            {
                return null;
            }

            // Sid stays null here; only LocalSid is known from the Windows identity of the caller.
            return new User
            {
                Name = ServiceSecurityContext.Current.WindowsIdentity.Name,
                Sid = null,
                LocalSid = ServiceSecurityContext.Current.WindowsIdentity.User.ToString(),
            };
        }

        /// <summary>
        /// Gets the Windows identity of the user running the current process.
        /// </summary>
        /// <returns>User object of the user that runs this process.</returns>
        public static IUser GetProcessOwner()
        {
            var identity = System.Security.Principal.WindowsIdentity.GetCurrent();
            // For the process owner both Sid and LocalSid are the same Windows SID, and Location
            // is the resolved local host name.
            return new User
            {
                Name = identity.Name,
                Sid = identity.User.ToString(),
                LocalSid = identity.User.ToString(),
                Location = System.Net.Dns.GetHostEntry("LocalHost").HostName,
                Type = UserType.WindowsUser
            };
        }
    }
}
