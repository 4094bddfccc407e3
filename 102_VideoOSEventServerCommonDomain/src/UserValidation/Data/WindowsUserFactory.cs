/*
 * Builds a new user record for the Windows identity running the process on every read of Current,
 * marked as a VMS Windows user.
 */
using System.Net;
using VideoOS.Common.UserAuthentication;
using System.Security.Principal;

namespace VideoOS.EventServer.Common.Domain.UserValidation.Data
{
    public static class WindowsUserFactory
    {
        public static IUser Current
        {
            get
            {
                var desktopWindowsIdentity = WindowsIdentity.GetCurrent();
                // Sid and LocalSid both take the identity's own SID, and Location is the host name
                // that DNS resolves for LocalHost, a lookup repeated on each call.
                return new User
                {
                    Name = desktopWindowsIdentity.Name,
                    Sid = desktopWindowsIdentity.User.ToString(),
                    LocalSid = desktopWindowsIdentity.User.ToString(),
                    Location = Dns.GetHostEntry("LocalHost").HostName,
                    Type = UserType.VmsWindowsUser
                };
            }
        }
    }
}
