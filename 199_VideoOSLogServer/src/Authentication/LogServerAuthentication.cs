using System;

namespace VideoOS.LogServer.Authentication
{
    /// <summary>
    ///     Authentication wrapper for validating log actions.
    /// </summary>
    internal interface IUserAuthenticationWrapper : Common.UserAuthentication.IUserAuthentication, IDisposable
    {
        /// <summary>
        ///     Validate the user with the stored credentials and check for specific permissions for the specified action.
        /// </summary>
        /// <param name="action">Log action to be performed.</param>
        /// <returns>The validated user if validation with credentials succeed.</returns>
        Common.UserAuthentication.IUser ValidateWithCredentials(LogAction action);

        /// <summary>
        ///     Validate the user and check for specific permissions for the specified action.
        /// </summary>
        /// <param name="token"> To validate, expected to be the token sent from MeltaLio Server.</param>
        /// <param name="action">Log action to be performed.</param>
        /// <returns>The validated user if validation with token succeed.</returns>
        Common.UserAuthentication.IUser ValidateWithToken(string token, LogAction action);
    }

    /// <summary>
    /// Each value except None maps to one permission in SecurityAction. A new value needs a case in
    /// both of its switches, or it is only validated and never permission-checked.
    /// </summary>
    internal enum LogAction
    {
        None,
        ReadSystemLogs,
        ReadAuditLogs,
        ReadRuleLogs,
        ReadLogSettings,
        WriteLogSettings
    }
}
