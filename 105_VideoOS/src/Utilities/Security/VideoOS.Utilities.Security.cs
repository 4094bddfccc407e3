/*
 * Defines internal constants for Windows security identifier account types and two Win32 error
 * codes.
 */
using System.Security.Principal;

namespace VideoOS.Utilities.Security
{
    #region Helper methods

    #region advapi32.dll method

    internal enum SID_NAME_USE
    {
        /// <summary>
        /// Starting at 1 makes the following members count upward, so SidTypeGroup is 2 and
        /// SidTypeComputer is 9.
        /// </summary>
        SidTypeUser = 1,
        SidTypeGroup,
        SidTypeDomain,
        SidTypeAlias,
        SidTypeWellKnownGroup,
        SidTypeDeletedAccount,
        SidTypeInvalid,
        SidTypeUnknown,
        SidTypeComputer
    }

    #endregion

    #region WinError.h

    static class Win32ErrorCodes
    {
        public const int NO_ERROR = 0;
        public const int ERROR_INSUFFICIENT_BUFFER = 122;
    }

    #endregion

    #endregion
}
