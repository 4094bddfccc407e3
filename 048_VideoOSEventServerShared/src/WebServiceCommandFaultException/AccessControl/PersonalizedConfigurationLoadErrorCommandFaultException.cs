/*
 * Fault exception whose ErrorReason is always PersonalizedConfigurationLoadError, whichever
 * constructor runs; the overloads differ only in the message, a fixed default or the caller's, and
 * an optional inner exception. Because it derives from AccessControlCommandFaultException, catch
 * blocks for that type or for CommonCommandFaultException also handle it.
 */
using System;

namespace VideoOS.EventServer.Shared.WebServiceCommandFaultException.AccessControl
{
    [Serializable]
    public class PersonalizedConfigurationLoadErrorCommandFaultException : AccessControlCommandFaultException
    {
        public PersonalizedConfigurationLoadErrorCommandFaultException()
            : base("Error Loading Personalized Configuration", AccessControlCommandFaultExceptionErrorReason.PersonalizedConfigurationLoadError)
        {
        }

        public PersonalizedConfigurationLoadErrorCommandFaultException(string errorDescription)
            : base(errorDescription, AccessControlCommandFaultExceptionErrorReason.PersonalizedConfigurationLoadError)
        {
        }

        public PersonalizedConfigurationLoadErrorCommandFaultException(string errorDescription, Exception innerException)
            : base(errorDescription, AccessControlCommandFaultExceptionErrorReason.PersonalizedConfigurationLoadError, innerException)
        {
        }
    }
}
