using System;
using System.Runtime.ConstrainedExecution;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.Security.Permissions;
using System.Runtime.InteropServices.ComTypes;
using Microsoft.Win32;
using VideoOS.Utilities.Service;

namespace VideoOS.Utilities.Security
{
    /// <summary>
    /// Interface for handling account activities. Mocking of methods not possible. Those methods are ones that either use <see cref="WindowsPrincipal"/> or pinvoke calls.
    /// </summary>
    [CLSCompliant(true)]
    public interface IAccount
    {
        /// <summary>
        /// Adds an account right to an Account
        /// </summary>
        /// <param name="systemName">The name of the system, Passing null assumes local machine.</param>
        /// <param name="accountName">Name of the account.</param>
        /// <param name="accountRight">The account right constant.</param>
        /// <param name="domainName">Name of the domain used to search to the user. If search fails, lookup on local machine.</param>
        /// <returns>Whether the account right could be added</returns>
        bool AddAccountRightToAccount(string systemName, string accountName, string accountRight, out string domainName);

        /// <summary>
        /// Gets the current active log on user for a service.
        /// </summary>
        /// <param name="serviceName">Name of the service.</param>
        /// <returns>The logon user.</returns>
        string GetServiceLogOnUser(string serviceName);

        /// <summary>
        /// Checks if an account has a given account right
        /// </summary>
        /// <param name="systemName">The name of the system, Passing null assumes local machine.</param>
        /// <param name="accountName">Name of the account.</param>
        /// <param name="accountRight">The account right constant.</param>
        /// <returns>Whether the account has the account right.</returns>
        bool HasAccountAccountRight(string systemName, string accountName, string accountRight);

        /// <summary>
        /// Checks if an account (user name, domain, password) is valid.  
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <param name="domain">The domain can be the Netbios name of the domain or the local machine.</param>
        /// <param name="password">The user password.</param>
        bool IsAccountValid(string userName, string domain, string password);

        /// <summary>
        /// Determines whether the current user is a member of the administrator group in Windows Administration.
        /// </summary>
        /// <returns>
        /// 	<c>True</c> if the user is an administrator; otherwise, <c>false</c>.
        /// </returns>
        bool IsCurrentUserAdministrator();

        /// <summary>
        /// Checks if an account (user name, domain, password) is valid and that the account has been granted the account right <see cref="WellKnownAccountRight.SeServiceLogonRight"/>.  
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <param name="domain">The domain can be the Netbios name of the domain or the local machine.</param>
        /// <param name="password">The user password.</param>
        bool IsServiceAccountValid(string userName, string domain, string password);

        /// <summary>
        /// Determines whether the user is administrator.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <returns>
        /// 	<c>True</c> if the specified username has administrator privileges; otherwise, <c>False</c>.
        /// </returns>
        bool IsUserAdministrator(string userName);

        /// <summary>
        /// Retrieves the name of the account for this SID.
        /// </summary>
        /// <param name="systemName">The name of the system, Passing null assumes local machine.</param>
        /// <param name="accountName">Name of the account, i.e. NT Authority\Network Service</param>
        /// <returns>
        /// Valid Security Identifier (SID)
        /// </returns>
        string LookupAccountName(string systemName, string accountName);

        /// <summary>
        /// Returns the Security Identifier that belongs to the user account.
        /// </summary>
        /// <param name="systemName">The name of the system, Passing null assumes local machine.</param>
        /// <param name="accountName">Name of the account, i.e. NT Authority\Network Service</param>
        /// <returns>
        /// Valid Security Identifier (SID)
        /// </returns>
        string LookupSid(string systemName, string accountName);

        /// <summary>
        /// Gets the owner of a process.
        /// </summary>
        /// <param name="processId">The process id</param>
        /// <returns>The process owner user name</returns>
        string GetProcessOwner(int processId);
    }
}
