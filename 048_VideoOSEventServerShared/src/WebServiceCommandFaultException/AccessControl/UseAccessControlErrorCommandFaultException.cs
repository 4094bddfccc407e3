/*
 * Fault exception that pins ErrorReason to UseAccessControlError in every constructor, so callers
 * choose only the message, which defaults to a fixed text, and an optional inner exception.
 * Handlers for AccessControlCommandFaultException or CommonCommandFaultException catch it too.
 */
using System;

namespace VideoOS.EventServer.Shared.WebServiceCommandFaultException.AccessControl
{
    [Serializable]
    public class UseAccessControlErrorCommandFaultException : AccessControlCommandFaultException
    {
        public UseAccessControlErrorCommandFaultException()
            : base("User is not allowed to use Access Control", AccessControlCommandFaultExceptionErrorReason.UseAccessControlError)
        {
        }

        public UseAccessControlErrorCommandFaultException(string errorDescription)
            : base(errorDescription, AccessControlCommandFaultExceptionErrorReason.UseAccessControlError)
        {
        }

        public UseAccessControlErrorCommandFaultException(string errorDescription, Exception innerException)
            : base(errorDescription, AccessControlCommandFaultExceptionErrorReason.UseAccessControlError, innerException)
        {
        }
    }
}
