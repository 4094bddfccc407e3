/*
 * Carries a caller's user SID, domain account name and IP address, fixed at construction and
 * exposed only through read-only properties.
 */
using System;
using System.Diagnostics;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// For Web Client internal use
    /// </summary>
    [Serializable]
    public class CommunicationCallContextDto
    {
        string _userSid;
        string _userDomainAccountName;
        string _locationIPAddress;

        /// <summary>
        /// Arguments are stored as given, with no null or format checks, so any property may return
        /// null or an empty string.
        /// </summary>
        public CommunicationCallContextDto(string userSid, string userDomainAccountName, string locationIPAddress)
        {
            _userSid = userSid;
            _userDomainAccountName = userDomainAccountName;
            _locationIPAddress = locationIPAddress;
        }

        /// <summary>
        /// DebuggerStepThrough makes the debugger step over these trivial getters.
        /// </summary>
        public String LocationIPAddress { [DebuggerStepThrough] get { return _locationIPAddress; } }
        public String UserDomainAccountName { [DebuggerStepThrough] get { return _userDomainAccountName; } }
        public String UserSid { [DebuggerStepThrough] get { return _userSid; } }

    }
}
